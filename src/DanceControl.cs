using UnityEngine;

/// <summary>
/// Runs the dance game: moves through its states, drives the panels and the music, and keeps the
/// score, the combo and the round and miss counts.
/// </summary>
public class DanceControl : MonoBehaviour
{
    public enum DanceState
    {
        DanceBegin,
        DanceReady,
        Dance,
        DanceEndReady,
        DanceEnd
    }

    public enum DanceDifficulty
    {
        Easy,
        Normal,
        Hard
    }

    public DancePanelSet _dancepanelset;
    public DancePanelReadyToDance _dancepanelready;
    public DanceProgressControl _danceprogresscontrol;
    public DancePanelShowEffect _dancepanelshoweffect;
    public DanceSoundManager _dancesoundmanager;
    public TopProgress _topprogress;
    /// <summary>
    /// Result panel shown at the end, with the score, rounds and misses.
    /// </summary>
    public GameObject _dance_end;
    public UILabel _end_fraction, _end_product, _end_miss;
    /// <summary>
    /// Camera object switched on while the character dances.
    /// </summary>
    public GameObject _dance_camera;

    const int Good_Fraction = 10;
    const int Great_Fraction = 20;
    const int Perfect_Fraction = 30;

    DanceState _current_state;
    DanceDifficulty _current_difficulty = DanceDifficulty.Easy;
    int _current_music_tag = 0;
    int _all_product, _all_miss, _fraction, _combo;

	// Use this for initialization
	void Start ()
    {
        SetCurrentState(DanceState.DanceBegin);
	}

    public void SetCurrentState(DanceState state)
    {
        // The timing bar asks for the end every frame near the track's end; only a running dance ends.
        if (state == DanceState.DanceEndReady && _current_state != DanceState.Dance)
        {
            return;
        }
        _current_state = state;
        _dancesoundmanager.SetGirlDanceMusic(state);
        switch (state)
        {
            case DanceState.DanceBegin:
                _dancepanelset.Show();
                break;
            case DanceState.DanceReady:
                _dancepanelready.StartReadyCountDown();
                break;
            case DanceState.Dance:
                _danceprogresscontrol.BeginToDance();
                break;
            case DanceState.DanceEndReady:
                // A bar still filling must not report a timeout for the cleared round.
                _topprogress.SetProgressIsEffective(false);
                _danceprogresscontrol.ClearAllData();
                SetCurrentState(DanceState.DanceEnd);
                break;
            case DanceState.DanceEnd:
                _end_fraction.text = "" + _fraction;
                _end_product.text = "" + _all_product;
                _end_miss.text = "" + _all_miss;
                _dance_end.SetActive(true);
                break;
            default:
                break;
        }
    }

    public DanceDifficulty GetCurrentDifficulty()
    {
        return _current_difficulty;
    }

    public void SetCurrentDifficulty(DanceDifficulty difficulty)
    {
        _current_difficulty = difficulty;
    }

    public int GetCurrentMusicTag()
    {
        return _current_music_tag;
    }

    public void SetCurrentMusicTag(int tag)
    {
        _current_music_tag = tag;
    }

    /// <summary>
    /// The settings panel was closed: before the dance it goes on to the countdown.
    /// </summary>
    public void SetDancePanelSetHide()
    {
        if (_current_state == DanceState.DanceBegin)
        {
            SetCurrentState(DanceState.DanceReady);
        }
    }

    public void PlaySound(AudioClip clip)
    {
        _dancesoundmanager.PlaySound(clip);
    }

    public void SetCurrentAllProduct(int num)
    {
        _all_product += num;
    }

    public void SetCurrentAllMiss(int num)
    {
        _all_miss += num;
    }

    public void SetGood()
    {
        _dancepanelshoweffect.ShowGood(AddFraction(Good_Fraction));
    }

    public void SetGreate()
    {
        _dancepanelshoweffect.ShowGreat(AddFraction(Great_Fraction));
    }

    public void SetPerfect()
    {
        _dancepanelshoweffect.ShowPerfect(AddFraction(Perfect_Fraction));
    }

    public void SetMiss()
    {
        _combo = 0;
        _dancepanelshoweffect.ShowMiss(0);
    }

    /// <summary>
    /// A rated beat grows the combo and adds its points; returns the points for the rating shown.
    /// </summary>
    int AddFraction(int num)
    {
        _combo++;
        _fraction += num;
        _dancepanelshoweffect.ShowCombo(_combo);
        return num;
    }

    public float GetMusicLength()
    {
        return _dancesoundmanager.GetMusicLength();
    }

    public float GetCurrentMusicTime()
    {
        return _dancesoundmanager.GetCurrentMusicTime();
    }

    public void SetCameraDanceState(bool var)
    {
        _dance_camera.SetActive(var);
    }

    public int GetCurrentFraction()
    {
        return _fraction;
    }
}
