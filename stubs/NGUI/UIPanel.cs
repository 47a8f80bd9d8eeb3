// Stand-in for the NGUI interface kit: the scroll panel, wrap content and centring on a child.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    // The clip size; the screen's by default, the host may set another.
    public float width = Screen.width;
    public float height = Screen.height;
    public Vector2 clipOffset;
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
}

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    public GameObject centeredObject;

    // Moves the scroll view (the UIPanel on this object or above it) so the target sits at the
    // panel's centre, at once; the clip offset follows so the clipped area moves with the content.
    public void CenterOn(Transform target)
    {
        UIPanel panel = GetComponentInParent<UIPanel>();
        if (panel == null)
            return;
        Transform t = panel.transform;
        Vector3 local = t.InverseTransformPoint(target.position);
        Vector3 delta = new Vector3(local.x - panel.clipOffset.x, local.y - panel.clipOffset.y, 0);
        t.localPosition = t.localPosition - delta;
        panel.clipOffset = new Vector2(panel.clipOffset.x + delta.x, panel.clipOffset.y + delta.y);
        centeredObject = target.gameObject;
    }
}

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
        if (center != null)
            center.CenterOn(transform);
    }
}
