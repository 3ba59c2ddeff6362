// Stand-in for the engine's player loop (see README.md): scripts, coroutines, invokes, time, input
// and scene loads, run frame by frame by the host through the Host class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();
        [NonSerialized] internal readonly List<(string name, double due, float rate)> invokes = new List<(string, double, float)>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            routines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>
        /// A name with no matching parameterless method gives a NullReferenceException here, unlike
        /// Unity, which logs an error that the coroutine couldn't be started.
        /// </summary>
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in routines.ToArray())
                if (c.root == routine) c.Stop();
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add((methodName, Engine.time + time, repeatRate));
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int frame;
        double until;
        bool stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator root)
        {
            this.owner = owner;
            this.root = root;
            stack.Push(root);
        }

        internal bool Ready => !stopped && Engine.frame > frame && (wait is WaitForSecondsRealtime ? Engine.realtime : Engine.time) >= until - 1e-5;

        // Runs the routine up to its next yield; a yielded IEnumerator runs nested in it.
        internal void Step()
        {
            while (!stopped)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Console.Error.WriteLine(e); Stop(); return; }
                if (stopped) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) Stop();
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = top.Current;
                frame = Engine.frame;
                // Any other yielded value, including a yielded Coroutine, resumes the routine on
                // the next frame, unlike Unity, which holds the caller until a yielded Coroutine
                // has finished.
                until = wait is WaitForSecondsRealtime r ? Engine.realtime + r.seconds : wait is WaitForSeconds w ? Engine.time + w.seconds : 0;
                return;
            }
        }

        internal void Stop()
        {
            stopped = true;
            owner.routines.Remove(this);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public static class Time
    {
        public static float timeScale { get => Engine.timeScale; set => Engine.timeScale = value; }
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : Engine.deltaTime;
        public static float unscaledDeltaTime => Engine.unscaledDeltaTime;
        /// <summary>
        /// This is fixed at 0.02 with no setter, unlike Unity, where fixedDeltaTime starts at 0.02
        /// but can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Inside FixedUpdate this is still the frame's time, already advanced by the whole frame,
        /// unlike Unity, which returns Time.fixedTime there.
        /// </summary>
        public static float time => (float)Engine.time;
    }

    /// <summary>
    /// Only these keys exist, numbered from zero in this order, so their numeric values are not
    /// Unity's.
    /// </summary>
    public enum KeyCode
    {
        None,
        A,
        D,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Mouse0
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.held.Contains(key) && !Engine.heldBefore.Contains(key);
        public static int touchCount => Engine.touches.Length;
        public static Touch GetTouch(int index) => Engine.touches[index];
    }

    /// <summary>
    /// Host-only members, not the engine's API: what the engine's player does and the example and the
    /// tests call to drive it (start, frames, input, prefabs, the build's shaders, a test's ad, reset
    /// between tests).
    /// </summary>
    public static class Host
    {
        /// <summary>Starts the player: runs every [RuntimeInitializeOnLoadMethod] of the game.</summary>
        public static void Start(Assembly game)
        {
            foreach (var t in game.GetTypes())
                foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))) m.Invoke(null, null);
        }

        public static void Frame(float deltaTime = 1f / 60) => Engine.Frame(deltaTime);

        /// <summary>The keys held from the next frame on.</summary>
        public static void Keys(params KeyCode[] held)
        {
            Engine.held.Clear();
            Engine.held.UnionWith(held);
        }

        /// <summary>The touches from the next frame on.</summary>
        public static void Touches(params TouchPhase[] phases) => Engine.touches = Array.ConvertAll(phases, p => new Touch { phase = p });

        /// <summary>An asset outside the scene: its scripts never run, its copies are scene objects.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>The shaders that the build holds, which Shader.Find finds.</summary>
        public static void Shaders(params string[] names) => Shader.built.UnionWith(names);

        /// <summary>For a test's own call only: an ad is ready to show.</summary>
        public static void MarkAdReady() => Advertisement.ready = true;

        public static bool QuitRequested => Engine.quit;

        /// <summary>A new run: every object destroyed, time, input, prefs and services as at start.</summary>
        public static void Reset() => Engine.Reset();
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        internal static Touch[] touches = new Touch[0];
        internal static string sceneToLoad;
        internal static LoadSceneMode loadMode;
        internal static int frame;
        internal static double time, realtime, gathered;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1;
        internal static bool inFixedStep, quit;

        internal static void Frame(float dt)
        {
            frame++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtime += dt;
            gathered += deltaTime;
            // No cap applies, so a long frame runs as many fixed steps as fit, unlike Unity, which
            // limits the time caught up per frame by Time.maximumDeltaTime; for example, a 0.1 s
            // frame at timeScale 1 runs five steps.
            while (gathered >= Time.fixedDeltaTime - 1e-6)
            {
                gathered -= Time.fixedDeltaTime;
                RunStarts();
                inFixedStep = true;
                Each("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            RunStarts();
            Each("Update");
            foreach (var mb in behaviours.ToArray())
                if (mb.gameObject.Live)
                    foreach (var c in mb.routines.ToArray())
                        if (c.Ready) c.Step();
            foreach (var mb in behaviours.ToArray())
                for (int i = 0; i < mb.invokes.Count; i++)
                {
                    var (name, due, rate) = mb.invokes[i];
                    if (time < due - 1e-5) continue;
                    if (rate > 0) mb.invokes[i] = (name, due + rate, rate);
                    else mb.invokes.RemoveAt(i--);
                    Call(mb, name);
                }
            Each("LateUpdate");
            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                foreach (var g in objects.ToArray())
                    if (g.transform.parent is null && !g.kept && !g.prefab) Kill(g);
                SceneManager.Loaded(name, loadMode);
            }
            behaviours.RemoveAll(b => b.destroyed);
            heldBefore.Clear();
            heldBefore.UnionWith(held);
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.Live;

        static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && !mb.started && Runs(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Runs(mb)) Call(mb, message);
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            if (!methods.TryGetValue((type, name, parameters), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                        x => x.Name == name && x.GetParameters().Length == parameters);
                methods[(type, name, parameters)] = m;
            }
            return m;
        }

        // Calls a script's message or named method; as in the engine, an exception is logged and the
        // loop goes on.
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            try { Method(mb.GetType(), name, args.Length)?.Invoke(mb, args); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        // Awake for each script of an object that is now active, and of its active children.
        internal static void Wake(GameObject g)
        {
            if (!g.Live) return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && g.Live)
                {
                    mb.awoken = true;
                    // Only Awake is sent here, unlike Unity, which follows it with OnEnable for an
                    // enabled script.
                    Call(mb, "Awake");
                }
            foreach (var k in g.transform.kids.ToArray()) Wake(k.gameObject);
        }

        internal static void StopCoroutines(GameObject g)
        {
            foreach (var c in g.components)
                if (c is MonoBehaviour mb)
                    foreach (var r in mb.routines.ToArray()) r.Stop();
            foreach (var k in g.transform.kids) StopCoroutines(k.gameObject);
        }

        internal static void Destroy(Object o)
        {
            if (o is object) doomed.Add(o);
        }

        /// <summary>
        /// Kill sends no OnDestroy message, unlike Unity, which calls OnDestroy on each destroyed
        /// script.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var k in g.transform.kids.ToArray()) Kill(k.gameObject);
                foreach (var c in g.components.ToArray()) Kill(c);
                g.transform.parent?.kids.Remove(g.transform);
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                c.gameObject.components.Remove(c);
                if (c is MonoBehaviour mb)
                {
                    foreach (var r in mb.routines.ToArray()) r.Stop();
                    mb.invokes.Clear();
                }
            }
            o.destroyed = true;
        }

        // A copy of the whole hierarchy, its fields copied as the engine serializes them.
        internal static GameObject Clone(GameObject original, Transform parent, (Vector3, Quaternion)? pose)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            copy.name = original.name + "(Clone)";
            if (parent is object)
            {
                copy.transform.p = parent;
                parent.kids.Add(copy.transform);
            }
            if (pose is (Vector3 position, Quaternion rotation)) copy.transform.SetPositionAndRotation(position, rotation);
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var g = new GameObject(original.name) { active = original.active, layer = original.layer, tag = original.tag };
            if (original.transform is RectTransform) g.UseRectTransform();
            map[original] = g;
            map[original.transform] = g.transform;
            foreach (var c in original.components.GetRange(1, original.components.Count - 1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
            }
            foreach (var k in original.transform.kids)
            {
                var kid = CopyTree(k.gameObject, map);
                kid.transform.p = g.transform;
                g.transform.kids.Add(kid.transform);
            }
            return g;
        }

        // Scripts' public fields and the engine components' own state; references into the copied
        // hierarchy point at the copies, lists and arrays are copied element by element.
#pragma warning disable SYSLIB0050 // [NonSerialized] marks the engine's own bookkeeping, as in the engine
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0 && (f.IsPublic || t.Assembly == typeof(Engine).Assembly))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }
#pragma warning restore SYSLIB0050

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList l && value.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in l) n.Add(CopyValue(e, map));
                return n;
            }
            // Any other reference, such as a plain class instance, is shared by the original and
            // the copy, unlike Unity, which gives the copy its own instance of a [Serializable]
            // class field.
            return value;
        }

        internal static void Reset()
        {
            foreach (var g in objects.ToArray()) Kill(g);
            behaviours.Clear();
            doomed.Clear();
            held.Clear();
            heldBefore.Clear();
            touches = new Touch[0];
            sceneToLoad = null;
            frame = 0;
            time = realtime = gathered = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1;
            quit = false;
            Physics2D.Reset();
            PlayerPrefs.values.Clear();
            Advertisement.ready = false;
            Shader.built.Clear();
            SceneManager.Reset();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Raised after a load, once the old scene's objects are gone; the host builds the scene.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.sceneToLoad = sceneName;
            Engine.loadMode = mode;
        }

        internal static void Loaded(string name, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene { name = name }, mode);

        internal static void Reset() => sceneLoaded = null;
    }
}
