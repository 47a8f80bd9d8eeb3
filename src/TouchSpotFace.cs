using UnityEngine;

/// <summary>
/// The pet's face: a tap or a stroke plays the touch-face clip.
/// </summary>
public class TouchSpotFace : MonoBehaviour
{
    public void Click(GLAniController ani, GLMicController mic)
    {
        ani.MStartTouchFaceAniamtion();
    }

    public void Touch(GLAniController ani, GLMicController mic)
    {
        ani.MStartTouchFaceAniamtion();
    }
}
