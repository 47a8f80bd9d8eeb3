// Stand-in for the Unity engine: ray casts against axis-aligned box colliders, and layers
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box of size around its object's position plus center (rotation and scale are ignored).</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            return Raycast(ray, out RaycastHit hit, maxDistance, layerMask);
        }

        /// <summary>The nearest enabled box on an active object and a layer in the mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            hitInfo = default(RaycastHit);
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) { continue; }
                float enter = Enter(ray, box.transform.position + box.center, box.size * 0.5f);
                if (enter >= 0f && enter <= maxDistance && (hitInfo.collider is null || enter < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = box, point = ray.GetPoint(enter), distance = enter };
                }
            }
            return !(hitInfo.collider is null);
        }

        /// <summary>Slab test: the distance where the ray enters the box, or -1 (also when it starts inside).</summary>
        private static float Enter(Ray ray, Vector3 c, Vector3 half)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z) };
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0f)
                {
                    if (Mathf.Abs(o[i]) > h[i]) { return -1f; }
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            return near <= far && near >= 0f ? near : -1f;
        }
    }

    public struct LayerMask
    {
        private static Dictionary<string, int> s_layers = new Dictionary<string, int> { { "Default", 0 } };

        private static void ResetStatics() { s_layers = new Dictionary<string, int> { { "Default", 0 } }; }

        public int value { get; set; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { value = intVal }; }

        /// <summary>"Default" is 0; every other name gets its own number from 8 on, first asked first numbered.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!s_layers.TryGetValue(layerName, out int layer)) { s_layers[layerName] = layer = s_layers.Count + 7; }
            return layer;
        }
    }
}
