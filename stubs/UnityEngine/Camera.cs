// Stand-in for the Unity engine: an orthographic camera looking along +z
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Host side: screen pixels per world unit.</summary>
        public float pixelsPerUnit = 100f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }

        /// <summary>(world - camera).xy * pixelsPerUnit + screen centre; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x * pixelsPerUnit + Screen.width / 2f, d.y * pixelsPerUnit + Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit + c.x, (position.y - Screen.height / 2f) / pixelsPerUnit + c.y, c.z + position.z);
        }

        /// <summary>From the screen point at the camera's depth, along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Vector3.forward);
        }
    }
}
