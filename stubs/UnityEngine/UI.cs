// Stand-in for the engine's UI and event system (see README.md): values only, nothing is drawn; the
// host calls the pointer handlers as the event system would.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Rect pixelRect;
    }
}

namespace UnityEngine.UI
{
    // Adding a graphic gives its object a RectTransform.
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
