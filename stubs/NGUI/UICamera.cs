// Stand-in for the NGUI interface kit: the UI camera and its raycast against UI colliders.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    // The camera of the object holding a UICamera.
    public static Camera mainCamera
    {
        get
        {
            UICamera ui = FindObjectOfType<UICamera>();
            return ui != null ? ui.GetComponent<Camera>() : null;
        }
    }

    public static Camera currentCamera
    {
        get { return mainCamera; }
    }

    // Casts the UI camera's ray through the screen point against colliders on the UI camera's layer.
    public static bool Raycast(Vector3 inPos)
    {
        lastHit = default(RaycastHit);
        UICamera ui = FindObjectOfType<UICamera>();
        if (ui == null)
            return false;
        Ray ray = ui.GetComponent<Camera>().ScreenPointToRay(inPos);
        return Physics.Raycast(ray, out lastHit, Mathf.Infinity, 1 << ui.gameObject.layer);
    }

    static void ResetStatics()
    {
        lastHit = default(RaycastHit);
    }
}
