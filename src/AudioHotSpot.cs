using UnityEngine;

/// <summary>
/// A hotspot that plays its sound when tapped (GLIptController sends it "ClickFace"); the
/// microphone does not listen while any of them plays.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioHotSpot : MonoBehaviour
{
    public static bool IsAnyHotSpotPlaying()
    {
        foreach (AudioHotSpot spot in FindObjectsOfType<AudioHotSpot>())
        {
            if (spot.GetComponent<AudioSource>().isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    void ClickFace()
    {
        GetComponent<AudioSource>().Play();
    }
}
