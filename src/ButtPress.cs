/*
 * Turns UI pointer events into two flags that other scripts poll: buttonPressed is held from
 * pointer down to pointer up, and Clicked marks a completed click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{

    public bool buttonPressed;
    public bool Clicked;

    private void LateUpdate()
    {
        // Runs after every Update, so a click reads true only until the end of the frame in which
        // it arrived.
        Clicked = false;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        Clicked = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        buttonPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        buttonPressed = false;
    }


}
