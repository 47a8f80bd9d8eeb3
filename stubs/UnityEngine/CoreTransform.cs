// Stand-in for the Unity engine: Transform (hierarchy; positions are translation only)
using System.Collections;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_children = new List<Transform>();
        private Transform m_parent;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        /// <summary>The sum of the local positions up the hierarchy (parents' rotation and scale are not applied).</summary>
        public Vector3 position
        {
            get { return m_parent is null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent is null ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_parent is null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>
        /// With worldPositionStays only the world position and rotation are restored afterwards,
        /// and localScale is left as it was; Unity also adjusts localScale to keep the world scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            m_parent?.m_children.Remove(this);
            m_parent = parent;
            parent?.m_children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                foreach (Component c in gameObject.GetComponentsInChildren<Component>(true))
                {
                    if (wasActive) { Host.Sleep(c, true); } else { Host.Live(c); }
                }
            }
        }

        /// <summary>The descendant at that relative path ("a/b"), active or not; null when missing.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.m_children.FirstOrDefault(c => c.name == part);
                if (t is null) { return null; }
            }
            return t;
        }

        /// <summary>
        /// This only subtracts this transform's world position; Unity's InverseTransformPoint also
        /// undoes the transform's rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 position) { return position - this.position; }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
