// Stand-in for what the scripts set and read on the engine's particles, animators, renderers, materials
// and audio (see README.md): values only, nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        MinMaxGradient startColor;
        MinMaxCurve startRotation, startLifetime, rateOverTime, rateOverDistance;
        float shapeRadius;

        /// <summary>How many particles Emit has added.</summary>
        public int particleCount { get; private set; }

        /// <summary>
        /// particleCount only grows here because no particle ever dies, unlike Unity, where it
        /// counts the particles alive now.
        /// </summary>
        public void Emit(int count) => particleCount += count;

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        // Each module is a handle that writes through to its system.
        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public MinMaxGradient startColor { get => s.startColor; set => s.startColor = value; }
            public MinMaxCurve startRotation { get => s.startRotation; set => s.startRotation = value; }
            public MinMaxCurve startLifetime { get => s.startLifetime; set => s.startLifetime = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public MinMaxCurve rateOverTime { get => s.rateOverTime; set => s.rateOverTime = value; }
            public MinMaxCurve rateOverDistance { get => s.rateOverDistance; set => s.rateOverDistance = value; }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem s;
            internal ShapeModule(ParticleSystem s) { this.s = s; }
            public float radius { get => s.shapeRadius; set => s.shapeRadius = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    // No clips play here: Play sets the current state, and no animation event fires.
    public class Animator : Behaviour
    {
        string state = "";

        public RuntimeAnimatorController runtimeAnimatorController;

        public void Play(string stateName) => state = stateName;

        /// <summary>
        /// layerIndex is ignored and one state is kept for all layers, unlike Unity's per-layer
        /// states.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
    }

    public class Renderer : Behaviour
    {
        Material shared;

        public Material material { get => shared ??= new Material(null); set => shared = value; }
        public Bounds bounds => new Bounds(transform.position);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public Gradient colorGradient;

        public int positionCount { get => points.Length; set => System.Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] positions) => System.Array.Copy(positions, points, System.Math.Min(positions.Length, points.Length));
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        internal static readonly HashSet<string> built = new HashSet<string>();

        // Only a shader that the host declared as one of the build's is found.
        public static Shader Find(string name) => built.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        /// <summary>
        /// The shader is ignored and not kept.
        /// </summary>
        public Material(Shader shader) { }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0;
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Texture2D texture { get; } = new Texture2D();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop however long the clip is, unlike Unity, where a clip
        /// that does not loop stops playing at its end.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj) => Object.Destroy(obj);
    }
}
