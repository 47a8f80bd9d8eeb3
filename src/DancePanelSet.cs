/*
 * Settings panel where the player picks a difficulty and a music track. Show seeds the pending
 * choices from DanceControl's current values. Button callbacks then change only the local copies,
 * updating the label, stars and track list as they go. Sure writes both choices back to
 * DanceControl before hiding, while Close hides without writing, so the pending choices are
 * dropped. Button callbacks pass their own GameObject, and its name is parsed as a number to pick
 * the value.
 */
using UnityEngine;
using DAL;

public class DancePanelSet : MonoBehaviour
{
    public DanceControl _dancecontrol;
    public UILabel _difficulty;
    public UIButton _star1, _star2, _star3;
    /// <summary>
    /// Pending difficulty and track (_current_tag below); nothing outside this panel sees them
    /// until Sure runs.
    /// </summary>
    DanceControl.DanceDifficulty _current_difficulty;
    public DanceMusic[] _dancemuisc_list;
    int _current_tag;
	// Use this for initialization
	void Start ()
    {
	}

    public void Show()
    {
        gameObject.SetActive(true);
        ChangeDifficultyValue(_dancecontrol.GetCurrentDifficulty());
        ChangeMusicValue(_dancecontrol.GetCurrentMusicTag());
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        _dancecontrol.SetDancePanelSetHide();
    }

    public void Close()
    {
        Hide();
    }

    public void Sure()
    {
        // Both values are written before Hide, so they are already in place when Hide notifies
        // DanceControl that the panel closed.
        _dancecontrol.SetCurrentDifficulty(_current_difficulty);
        _dancecontrol.SetCurrentMusicTag(_current_tag);
        Hide();
    }

    public void SetDifficulty(GameObject tag)
    {
        // The button object's name must be a decimal integer, or int.Parse throws. Numbers other
        // than 1 to 3 are ignored and leave the pending difficulty unchanged.
        switch (int.Parse(tag.gameObject.name))
        {
            case 1:
                ChangeDifficultyValue(DanceControl.DanceDifficulty.Easy);
                break;
            case 2:
                ChangeDifficultyValue(DanceControl.DanceDifficulty.Normal);
                break;
            case 3:
                ChangeDifficultyValue(DanceControl.DanceDifficulty.Hard);
                break;
            default:
                break;
        }
    }

    void ChangeDifficultyValue(DanceControl.DanceDifficulty difficulty)
    {
        _current_difficulty = difficulty;
        switch (_current_difficulty)
        {
            case DanceControl.DanceDifficulty.Easy:
                _difficulty.text = Localization.Get("easy");
                ChangeStar(1);
                break;
            case DanceControl.DanceDifficulty.Normal:
                _difficulty.text = Localization.Get("normal");
                ChangeStar(2);
                break;
            case DanceControl.DanceDifficulty.Hard:
                _difficulty.text = Localization.Get("hard");
                ChangeStar(3);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the first num stars to star_1 and the rest to star_2; for example, 2 gives star_1,
    /// star_1, star_2. Values outside 1 to 3 leave the sprites as they were.
    /// </summary>
    void ChangeStar(int num)
    {
        switch (num)
        {
            case 1:
                _star1.normalSprite = "star_1";
                _star2.normalSprite = "star_2";
                _star3.normalSprite = "star_2";
                break;
            case 2:
                _star1.normalSprite = "star_1";
                _star2.normalSprite = "star_1";
                _star3.normalSprite = "star_2";
                break;
            case 3:
                _star1.normalSprite = "star_1";
                _star2.normalSprite = "star_1";
                _star3.normalSprite = "star_1";
                break;
            default:
                break;
        }
    }

    public void SetMusic(GameObject obj)
    {
        // Object names are 1-based while track indices are 0-based, so a button named "2" selects
        // index 1.
        ChangeMusicValue(int.Parse(obj.name) - 1);
    }

    void ChangeMusicValue(int tag)
    {
        _current_tag = tag;
        // Every entry is refreshed with its own index, so exactly one entry is flagged as
        // selected. A tag outside the array leaves none flagged.
        for (int a = 0; a < _dancemuisc_list.Length; a++)
        {
            _dancemuisc_list[a].SetMusicValue(a);
            if (_current_tag == a)
            {
                _dancemuisc_list[a].SetMusicIsCurrentSelect(true);
            }
            else
            {
                _dancemuisc_list[a].SetMusicIsCurrentSelect(false);
            }
        }
    }
}
