// Stand-in for the iTween animation library: RotateTo, done by an iTween component that turns its object and then removes itself.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Quaternion m_From;
    Quaternion m_To;
    float m_Time;
    float m_Elapsed;

    // Turns the target to the world euler angles over time seconds.
    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_From = target.transform.rotation;
        tween.m_To = Quaternion.Euler(rotation);
        tween.m_Time = time;
    }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float t = m_Time > 0f ? Mathf.Clamp01(m_Elapsed / m_Time) : 1f;
        transform.rotation = Quaternion.Lerp(m_From, m_To, t);
        if (t >= 1f)
            Destroy(this);
    }
}
