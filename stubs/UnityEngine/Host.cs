// Stand-in for Unity's engine (UnityEngine): the host's controls (scenes, prefabs, frames, input) and the frame loop with the lifecycle messages. Written for this game's calls; no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static float FixedStep = 1f / 30f;                   // game seconds per Tick
        public static readonly List<string> Log = new List<string>(); // every Debug line

        internal const double Eps = 1e-5;
        internal static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
        internal static readonly List<Component> components = new List<Component>(); // their components, creation order
        internal static int frame;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> destroyLater = new List<KeyValuePair<Object, double>>();
        static readonly List<KeyValuePair<string, bool>> loads = new List<KeyValuePair<string, bool>>();  // name, additive
        static readonly List<Component> pendingWake = new List<Component>();
        static int deferDepth, assetDepth;
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // Drops everything without sending any message.
        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); scenes.Clear(); prefabs.Clear(); Resources.cache.Clear();
            toDestroy.Clear(); destroyLater.Clear(); loads.Clear(); pendingWake.Clear();
            MonoBehaviour.routines.Clear(); MonoBehaviour.invokes.Clear();
            deferDepth = assetDepth = frame = 0;
            Time.now = 0; Time.deltaTime = 0f; Time.timeScale = 1f;
            Input.Clear();
            Screen.width = 1024; Screen.height = 768;
            Application.loadedLevelName = ""; Application.isLoadingLevel = false;
            Log.Clear();
            Random.seed = 0;
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        // Everything made while build runs is an asset: it never wakes or ticks and Find* does not see it.
        public static GameObject MakePrefab(Func<GameObject> build)
        {
            assetDepth++;
            try { return build(); }
            finally { assetDepth--; }
        }

        public static void RegisterPrefab(string resourcePath, Func<GameObject> build)
        {
            prefabs[resourcePath] = build;
            Resources.cache.Remove(resourcePath);
        }

        public static void SetMouse(float x, float y, bool held) { Input.SetMouse(x, y, held); }
        public static void SetTouches(params Touch[] touches) { Input.current = (Touch[])(touches ?? new Touch[0]).Clone(); }

        public static void Run(float seconds)
        {
            double left = seconds;
            while (left > Eps) { left -= FixedStep * (Time.timeScale > 0f ? Time.timeScale : 1f); Tick(); }
        }

        // One frame: time, input, Start, Update, coroutines, Invoke, OnGUI, then destroys and scene loads.
        public static void Tick()
        {
            frame++;
            // Each frame here is exactly FixedStep game seconds times timeScale. Unity instead
            // measures deltaTime from the real time between frames.
            Time.deltaTime = FixedStep * Time.timeScale;
            Time.now += Time.deltaTime;
            Input.NextFrame();
            RunStarts();
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started && mb.enabled) Send(mb, "Update", null);
            // Objects made during Update start before their own coroutines and Invokes run.
            RunStarts();
            MonoBehaviour.StepAll();
            MonoBehaviour.RunInvokes();
            // This stub sends OnGUI once per frame with no event. Unity calls OnGUI once for each
            // GUI event, so it runs at least twice in a frame (layout and repaint).
            foreach (MonoBehaviour mb in Behaviours()) if (Live(mb) && mb.started && mb.enabled) Send(mb, "OnGUI", null);
            EndOfFrame();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Behaviours())
                // One destroyed before its first frame (in Awake, say) never starts.
                if (Live(mb) && !mb.started && mb.enabled && !toDestroy.Contains(mb) && !toDestroy.Contains(mb.gameObject))
                {
                    mb.started = true;
                    if (Send(mb, "Start", null) is IEnumerator e) mb.StartCoroutine(e);
                }
        }

        static MonoBehaviour[] Behaviours() { return components.OfType<MonoBehaviour>().ToArray(); }
        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.awake && mb.gameObject.activeInHierarchy; }

        static void EndOfFrame()
        {
            List<Object> due = new List<Object>(toDestroy);
            toDestroy.Clear();
            foreach (var d in destroyLater.ToArray())
                if (d.Value <= Time.now + Eps) { destroyLater.Remove(d); due.Add(d.Key); }
            foreach (Object o in due) DestroyNow(o);
            var todo = loads.ToArray();
            loads.Clear();
            foreach (var l in todo) Load(l.Key, l.Value);
            Application.isLoadingLevel = loads.Count > 0;
        }

        internal static void QueueLoad(string name, bool additive)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered with Host.RegisterScene.");
            loads.Add(new KeyValuePair<string, bool>(name, additive));
            Application.isLoadingLevel = true;
        }

        static void Load(string name, bool additive)
        {
            if (!additive)
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && (object)g.transform._parent == null && !g.keep) DestroyNow(g);
                Application.loadedLevelName = name;
            }
            BeginDefer();
            try { scenes[name](); }
            finally { EndDefer(); }
        }

        // While deferred (scene build, Instantiate), new components wake only when the outermost build ends.
        internal static bool InAssetMode { get { return assetDepth > 0; } }
        internal static void BeginDefer() { deferDepth++; }
        internal static void EndDefer()
        {
            if (--deferDepth > 0) return;
            Component[] list = pendingWake.ToArray();
            pendingWake.Clear();
            foreach (Component c in list) c.pending = false;
            foreach (Component c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        // A component was just added to a GameObject.
        internal static void Added(Component c)
        {
            if (c.gameObject.asset) return;
            components.Add(c);
            if (deferDepth > 0) { c.pending = true; pendingWake.Add(c); }
            else if (c.gameObject.activeInHierarchy) Wake(c);
        }

        // Awake once, then OnEnable if enabled (MonoBehaviours on active objects).
        static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null || mb.pending || mb.destroyed || mb.gameObject.asset || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awake) { mb.awake = true; Send(mb, "Awake", null); }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.onEnabled = true; Send(mb, "OnEnable", null); }
        }

        static void Sleep(Component c)
        {
            if (c is MonoBehaviour mb && mb.onEnabled) { mb.onEnabled = false; Send(mb, "OnDisable", null); }
        }

        // g's activeInHierarchy changed: wake or put to sleep its components and its active children.
        // Deactivation stops the coroutines.
        internal static void ActiveChanged(GameObject g, bool active)
        {
            foreach (Component c in g.comps.ToArray())
            {
                if (active) Wake(c);
                else { Sleep(c); if (c is MonoBehaviour mb) MonoBehaviour.StopAll(mb); }
            }
            foreach (Transform t in g.transform.children.ToArray())
                if (t.gameObject.activeSelf) ActiveChanged(t.gameObject, active);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled) Wake(b); else Sleep(b);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t > 0f) destroyLater.Add(new KeyValuePair<Object, double>(o, Time.now + t));
            else toDestroy.Add(o);
        }

        // OnDisable and OnDestroy (for woken behaviours), then the object is gone (== null).
        internal static void DestroyNow(Object o)
        {
            if ((object)o == null || o.destroyed) return;
            if (o is GameObject g)
            {
                DestroyTree(g);
                if ((object)g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                Sleep(c);
                if (c.awake) Send(c, "OnDestroy", null);
                c.destroyed = true;
                if (c is MonoBehaviour mb) MonoBehaviour.Forget(mb);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
            components.RemoveAll(x => x.destroyed);
        }

        static void DestroyTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray()) { Sleep(c); if (c.awake) Send(c, "OnDestroy", null); }
            foreach (Transform t in g.transform.children.ToArray()) DestroyTree(t.gameObject);
            g.destroyed = true;
            foreach (Component c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) MonoBehaviour.Forget(mb); }
        }

        // A message method by name: public or not, declared in the type or a base class (most derived first).
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[key] = m;
        }

        // Calls the message if the component has it; an exception is logged, as Unity does, and play goes on.
        internal static object Send(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
            catch (Exception e) { Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, c, name); return null; }
        }

        internal static void Report(Exception e, Component c, string where)
        {
            Write("Exception in " + c.GetType().Name + "." + where + " (" + c.name + "): " + e);
        }

        internal static void Write(string line)
        {
            Console.Out.WriteLine(line);
            Log.Add(line);
        }
    }
}
