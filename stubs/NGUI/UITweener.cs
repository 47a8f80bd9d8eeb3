// Stand-in for the NGUI interface kit: tweens of alpha, scale and position, with callbacks at the end.
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    Action m_Callback;

    // Calls the named method (public or private, no arguments) of the target.
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m_Callback = () => method.Invoke(target, null);
    }

    public void Execute()
    {
        m_Callback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float m_Factor;
    float m_Direction = 1f;

    protected abstract void OnUpdate(float factor);

    public void ResetToBeginning()
    {
        m_Factor = m_Direction < 0 ? 1f : 0f;
        OnUpdate(m_Factor);
    }

    public void PlayForward()
    {
        m_Direction = 1f;
        enabled = true;
    }

    // Plays back toward the start when it has moved, else forward.
    public void Toggle()
    {
        m_Direction = m_Factor > 0f ? -1f : 1f;
        enabled = true;
    }

    void Update()
    {
        // Each step here is linear and plays once, with no delay, animation curve or loop and
        // ping-pong styles, all of which NGUI's UITweener applies.
        m_Factor = Mathf.Clamp01(m_Factor + m_Direction * (duration > 0f ? Time.deltaTime / duration : 1f));
        OnUpdate(m_Factor);
        if (m_Factor == (m_Direction > 0 ? 1f : 0f))
        {
            enabled = false;
            foreach (EventDelegate d in onFinished.ToArray())
                d.Execute();
        }
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
            widget.alpha = Mathf.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public void SetStartToCurrentValue()
    {
        from = transform.localPosition;
    }

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}
