using UnityEngine;

/// <summary>
/// A touchable part of the pet's body: a tap or a stroke plays one of its clips with its sounds;
/// quick taps in a row make the pet react to being poked.
/// </summary>
public class TouchSpot : MonoBehaviour
{
    public string[] _AniNames = new string[0];
    public string[] _SoundNames = new string[0];
    const int ContinueClickCount = 3;
    const float ContinueClickTime = 1f;
    int m_clicks = 0;
    float m_lastClickTime = -10f;

    public void Click(GLAniController ani, GLMicController mic, Vector3 point)
    {
        Click(ani);
    }

    public void Click(GLAniController ani)
    {
        m_clicks = (Time.time - m_lastClickTime < ContinueClickTime) ? m_clicks + 1 : 1;
        m_lastClickTime = Time.time;
        if (m_clicks >= ContinueClickCount)
        {
            m_clicks = 0;
            ani.MStartIdleContinueClick();
        }
        else
        {
            ani.MStartInteractiveAnimation(_AniNames, _SoundNames, true);
        }
    }

    public void Touch(GLAniController ani, GLMicController mic, Vector3 point)
    {
        // A stroke right after the tap that just poked the pet keeps the poke reaction.
        if (m_clicks == 0 && Time.time - m_lastClickTime < ContinueClickTime)
        {
            return;
        }
        ani.MStartInteractiveAnimation(_AniNames, _SoundNames, true);
    }
}
