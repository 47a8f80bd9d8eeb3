// Stand-in for the Unity engine: GameObject (components, activity, tags, layers, Find, SendMessage)
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_inScene, m_keep, m_active = true;

        public int layer;
        /// <summary>
        /// Any string is accepted here, but in Unity, setting a tag that the project does not
        /// define throws.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type t in components) { AddComponent(t); }
        }

        /// <summary>inScene false makes an asset (a Resources prefab): never awoken, never found.</summary>
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            m_inScene = inScene;
            if (inScene) { Host.s_objects.Add(this); }
            transform = new Transform();
            Attach(transform);
        }

        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy { get { return m_active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (m_active == value) { return; }
            m_active = value;
            foreach (Component c in GetComponentsInChildren<Component>(true))
            {
                if (value) { Host.Live(c); } else { Host.Sleep(c, true); }
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type t in new[] { r.m_Type0, r.m_Type1 })
                {
                    if (t != null && GetComponent(t) is null) { AddComponent(t); }
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Host.Live(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.m_go = this;
            m_components.Add(c);
            if (m_inScene) { Host.s_components.Add(c); }
        }

        public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return m_components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        /// <summary>This object's and its descendants' components, depth first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy) { return; }
            found.AddRange(go.m_components.OfType<T>());
            foreach (Transform child in go.transform.m_children) { Collect(child.gameObject, includeInactive, found); }
        }

        /// <summary>
        /// Inactive parents are searched too here, but Unity by default returns components on
        /// active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) { return c; }
            }
            return default(T);
        }

        /// <summary>Calls the method with that name (no parameter, or one taking value) on every component.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            // Inactive objects receive the message here too, but Unity sends no message to an
            // inactive object.
            foreach (Component c in m_components.ToArray())
            {
                MethodInfo m = Host.FindMethod(c.GetType(), methodName, true);
                if (m == null) { continue; }
                received = true;
                Host.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>An active object by name, or by path ("a/b"; a leading "/" starts at the roots).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Host.s_objects)
            {
                if (go.name != parts[0] || (name.StartsWith("/") && !(go.transform.parent is null))) { continue; }
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (!(t is null) && t.gameObject.activeInHierarchy) { return t.gameObject; }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag gives an empty array here, but Unity throws for it.
            return Host.s_objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
