// Stand-in for the Unity engine: base objects, components, scripts, attributes and yield instructions
using System.Collections;

namespace UnityEngine
{
    public class Object
    {
        private string m_name = string.Empty;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        // Like Unity: a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o) { return !(o is null) && !o.m_destroyed; }
        public static bool operator ==(Object a, Object b) { return !a || !b ? !a && !b : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other is null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return m_destroyed ? "null" : name + " (" + GetType().FullName + ")"; }
        internal Object CopyMembers() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }

        /// <summary>
        /// This marks any object, root or child, with no check, but Unity keeps only root game
        /// objects and warns for the others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.m_keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, true); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays = false) where T : Object
        {
            return (T)Host.Clone(original, parent, worldPositionStays);
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>Components (or game objects) of that type on active objects, in creation order.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            IEnumerable<Object> all = type == typeof(GameObject) ? Host.s_objects : Host.s_components;
            return all.Where(o => type.IsInstanceOfType(o) && (o as GameObject ?? ((Component)o).gameObject).activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        internal bool m_awoken, m_started, m_onEnabled;

        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
        /// <summary>
        /// Any string is compared here, but Unity reports an error when the tag is not defined in
        /// the project.
        /// </summary>
        public bool CompareTag(string tag) { return m_go.tag == tag; }

        public T GetComponent<T>() { return m_go.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_go.GetComponentInParent<T>(); }

        public void SendMessage(string methodName, SendMessageOptions options) { m_go.SendMessage(methodName, null, options); }

        /// <summary>Called by the Host once a frame while this component runs (see Host).</summary>
        internal virtual void EngineTick() { }
    }

    public class Behaviour : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) { return; }
                m_enabled = value;
                if (value) { Host.Live(this); } else { Host.Sleep(this, false); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public void Invoke(string methodName, float time) { Host.s_invokes.Add(new Host.Invocation(this, methodName, time)); }

        public static void print(object message) { Debug.Log(message); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>Resumes later in the same frame, after LateUpdate and OnGUI.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal object m_wait;
        internal int m_frame;
        internal float m_until;
        internal bool m_done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    /// <summary>Adding a script with this attribute first adds the components it names, when missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// Only one or two types fit here, but Unity's attribute also takes three.
        /// </summary>
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
    }
}
