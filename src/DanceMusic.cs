using UnityEngine;

/// <summary>
/// One track entry of the settings panel: the track's name, and a mark shown while it is the chosen one.
/// </summary>
public class DanceMusic : MonoBehaviour
{
    public UILabel _musicname;
    public GameObject _select;

    public void SetMusicValue(int tag)
    {
        _musicname.text = Commondata.music_list[tag, 0];
    }

    public void SetMusicIsCurrentSelect(bool var)
    {
        _select.SetActive(var);
    }
}
