// Stand-in for the Unity engine: the player loop (frames, script messages, coroutines, Invoke, Destroy, Instantiate) and Time
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's own side, driven by tests, the example and every run. A frame: Time advances; pending
    /// Awake/OnEnable, then Start; Update; due coroutines and Invokes; LateUpdate; engine ticks; OnGUI;
    /// WaitForEndOfFrame coroutines; then Destroy and scene loads take effect. Objects built outside a
    /// frame are awoken at the next Step; inside a frame at once, as in Unity.
    /// </summary>
    public static class Host
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour m_owner;
            internal readonly string m_method;
            internal readonly float m_time;
            internal readonly int m_frame = Time.frameCount;

            internal Invocation(MonoBehaviour owner, string method, float delay)
            {
                m_owner = owner;
                m_method = method;
                m_time = Time.time + delay;
            }
        }

        private const BindingFlags AnyStatic = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const float Eps = 1e-4f;   // keeps float sums of 1/60 from losing a frame

        internal static List<GameObject> s_objects = new List<GameObject>();
        internal static List<Component> s_components = new List<Component>();
        internal static List<Invocation> s_invokes = new List<Invocation>();
        private static List<Component> s_pending = new List<Component>(), s_toStart = new List<Component>();
        private static List<Coroutine> s_routines = new List<Coroutine>();
        private static List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        private static List<Action> s_frameEnd = new List<Action>();
        private static bool s_inFrame;
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static MethodInfo[] s_ticks;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) { Frame(); }
        }

        public static void Run(float seconds) { Step(Mathf.RoundToInt(seconds / Time.deltaTime)); }

        /// <summary>Forgets every object (no OnDestroy) and calls each static ResetStatics() of the stand-ins.</summary>
        public static void Reset()
        {
            s_objects.ForEach(go => go.m_destroyed = true);
            s_components.ForEach(c => c.m_destroyed = true);
            foreach (MethodInfo m in StaticMethods("ResetStatics")) { m.Invoke(null, null); }
        }

        private static void ResetStatics()
        {
            s_objects = new List<GameObject>();
            s_components = new List<Component>();
            s_invokes = new List<Invocation>();
            s_pending = new List<Component>();
            s_toStart = new List<Component>();
            s_routines = new List<Coroutine>();
            s_destroys = new List<KeyValuePair<Object, float>>();
            s_frameEnd = new List<Action>();
            s_inFrame = false;
        }

        private static IEnumerable<MethodInfo> StaticMethods(string name)
        {
            return typeof(Host).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .Select(t => t.GetMethod(name, AnyStatic, Type.EmptyTypes)).Where(m => m != null).ToArray();
        }

        private static void Frame()
        {
            s_inFrame = true;
            Time.frameCount++;
            Time.time = Time.frameCount * Time.deltaTime;
            Input.BeginFrame();
            while (s_pending.Count > 0)
            {
                Component[] pending = s_pending.ToArray();
                s_pending.Clear();
                foreach (Component c in pending) { Wake(c); }
            }
            for (int i = 0; i < s_toStart.Count; i++)
            {
                Component c = s_toStart[i];
                if (!Running(c)) { continue; }   // waits until active and enabled
                s_toStart.RemoveAt(i--);
                c.m_started = true;
                Send(c, "Start");
            }
            Broadcast("Update");
            RunRoutines(false);
            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (Time.frameCount > inv.m_frame && Time.time + Eps >= inv.m_time && s_invokes.Remove(inv)) { Send(inv.m_owner, inv.m_method); }
            }
            Broadcast("LateUpdate");
            foreach (Component c in s_components.ToArray())
            {
                if (Running(c)) { c.EngineTick(); }
            }
            foreach (MethodInfo m in s_ticks ??= StaticMethods("EngineTick").ToArray()) { m.Invoke(null, null); }
            GUI.BeginPass();
            Broadcast("OnGUI");
            RunRoutines(true);
            Input.EndFrame();
            s_inFrame = false;
            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
            {
                if (Time.time + Eps >= d.Value && s_destroys.Remove(d)) { DestroyNow(d.Key); }
            }
            Action[] ends = s_frameEnd.ToArray();
            s_frameEnd.Clear();
            foreach (Action a in ends) { a(); }
        }

        /// <summary>Runs the action at the end of the current frame, or now when no frame runs.</summary>
        internal static void AtFrameEnd(Action action)
        {
            if (s_inFrame) { s_frameEnd.Add(action); } else { action(); }
        }

        private static bool Running(Component c)
        {
            return !c.m_destroyed && c.m_go.m_inScene && c.m_go.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
        }

        private static void Broadcast(string message)
        {
            foreach (Component c in s_components.ToArray())
            {
                if (c.m_started && Running(c)) { Send(c, message); }
            }
        }

        /// <summary>The component became able to run (added, activated or enabled): Awake/OnEnable now in a frame, else at the next Step.</summary>
        internal static void Live(Component c)
        {
            if (s_inFrame) { Wake(c); } else if (!s_pending.Contains(c)) { s_pending.Add(c); }
        }

        private static void Wake(Component c)
        {
            if (c.m_destroyed || !c.m_go.m_inScene || !c.m_go.activeInHierarchy) { return; }
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                Send(c, "Awake");
            }
            if (!Running(c) || c.m_onEnabled) { return; }
            c.m_onEnabled = true;
            Send(c, "OnEnable");
            if (!c.m_started && !s_toStart.Contains(c)) { s_toStart.Add(c); }
        }

        /// <summary>The component stopped running: OnDisable; its coroutines end when its object went inactive.</summary>
        internal static void Sleep(Component c, bool stopRoutines)
        {
            if (stopRoutines) { StopCoroutines(c); }
            if (!c.m_onEnabled) { return; }
            c.m_onEnabled = false;
            Send(c, "OnDisable");
        }

        /// <summary>The instance method of that name (any visibility, inherited too) taking no parameter, or one when oneArg.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool oneArg)
        {
            string key = type.AssemblyQualifiedName + ":" + name + oneArg;
            if (!s_methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(Object); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= (oneArg ? 1 : 0));
                }
                s_methods[key] = m;
            }
            return m;
        }

        private static void Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message, false);
            if (m != null) { Call(c, m, null); }
        }

        /// <summary>Calls a script method like Unity: an exception is logged, an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                if (m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine) { StartCoroutine((MonoBehaviour)c, routine); }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
            s_routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Component owner)
        {
            s_routines.ForEach(r => r.m_done |= r.m_owner == (object)owner);
        }

        private static void Advance(Coroutine c)
        {
            try
            {
                c.m_done = !c.m_routine.MoveNext();
            }
            catch (Exception e)
            {
                c.m_done = true;
                Debug.LogException(e);
            }
            if (c.m_done) { return; }
            object wait = c.m_routine.Current;
            c.m_wait = wait is IEnumerator nested ? StartCoroutine(c.m_owner, nested) : wait;
            c.m_frame = Time.frameCount;
            c.m_until = wait is WaitForSeconds s ? Time.time + s.m_seconds : 0f;
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (c.m_wait is WaitForEndOfFrame) { return endOfFrame; }
            if (endOfFrame) { return false; }
            if (c.m_wait is AsyncOperation op) { return op.isDone; }
            if (c.m_wait is Coroutine nested) { return nested.m_done; }
            return Time.frameCount > c.m_frame && Time.time + Eps >= c.m_until;
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_routines.ToArray())
            {
                c.m_done |= c.m_owner.m_destroyed;
                if (!c.m_done && Ready(c, endOfFrame)) { Advance(c); }
            }
            s_routines.RemoveAll(c => c.m_done);
        }

        internal static void Destroy(Object obj, float t)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) { return; }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.m_children.ToArray()) { DestroyNow(child.gameObject); }
                foreach (Component c in go.m_components.ToArray()) { Kill(c); }
                go.transform.parent?.m_children.Remove(go.transform);
                s_objects.Remove(go);
            }
            else if (o is Component c)
            {
                Kill(c);
                c.m_go.m_components.Remove(c);
            }
            o.m_destroyed = true;
        }

        private static void Kill(Component c)
        {
            Sleep(c, true);
            if (c.m_awoken) { Send(c, "OnDestroy"); }
            c.m_destroyed = true;
            s_components.Remove(c);
            s_toStart.Remove(c);
            s_invokes.RemoveAll(i => i.m_owner == (object)c);
        }

        /// <summary>Destroys every root object not kept by DontDestroyOnLoad (a scene load).</summary>
        internal static void DestroyScene()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.transform.parent is null && !go.m_keep) { DestroyNow(go); }
            }
        }

        /// <summary>Instantiate: copies a hierarchy with its components (fields copied as they are), then wakes it.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original is Component comp)
            {
                GameObject copy = (GameObject)Clone(comp.gameObject, parent, worldPositionStays);
                return copy.m_components[comp.gameObject.m_components.IndexOf(comp)];
            }
            if (!(original is GameObject src))
            {
                Object o = original.CopyMembers();
                o.name = original.name + "(Clone)";
                return o;
            }
            GameObject root = CloneTree(src);
            root.name = src.name + "(Clone)";
            if (parent is null || worldPositionStays)
            {
                root.transform.position = src.transform.position;
                root.transform.rotation = src.transform.rotation;
            }
            root.transform.SetParent(parent, worldPositionStays);
            foreach (Component c in root.GetComponentsInChildren<Component>(true)) { Live(c); }
            return root;
        }

        private static GameObject CloneTree(GameObject src)
        {
            GameObject go = new GameObject(src.name) { layer = src.layer, tag = src.tag, m_active = src.activeSelf };
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)c.CopyMembers();
                copy.m_awoken = copy.m_started = copy.m_onEnabled = false;
                go.Attach(copy);
            }
            foreach (Transform child in src.transform.m_children) { CloneTree(child.gameObject).transform.SetParent(go.transform, false); }
            return go;
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at 1/60 s, so Run(1f) is exactly 60 frames; in Unity deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f; } }
        public static int frameCount { get; internal set; }

        private static void ResetStatics()
        {
            time = 0f;
            frameCount = 0;
        }
    }
}
