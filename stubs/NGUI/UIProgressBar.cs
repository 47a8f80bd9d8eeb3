// Stand-in for the NGUI interface kit: progress bar and slider holding a value in 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float m_Value = 1f;

    public float value
    {
        get { return m_Value; }
        set { m_Value = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}
