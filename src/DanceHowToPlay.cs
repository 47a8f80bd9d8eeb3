using UnityEngine;

/// <summary>
/// First-dance tutorial, on until the PlayerPrefs flag is stored. When the timing bar reaches them,
/// step 2 (enter the arrows) shows while the shown arrows are not all entered, and step 3 (beat now)
/// while they are; the bar pauses while a step shows. Each step hides once its condition ends: step 2
/// when the player has entered the arrows, step 3 when the Beat has judged the round, which also stores
/// the flag.
/// </summary>
public class DanceHowToPlay : MonoBehaviour
{
    const string Key_HowToPlay = "DanceHowToPlayShown";

    public GameObject _step2, _step3;
    public DanceProgressControl _danceprogresscontrol;
    public DownProgress _downprogress;

    void Start()
    {
        _step2.SetActive(false);
        _step3.SetActive(false);
    }

    void Update()
    {
        if (_step2.activeSelf && !IsStep2Due())
        {
            _step2.SetActive(false);
        }
        if (_step3.activeSelf && !IsStep3Due())
        {
            _step3.SetActive(false);
            PlayerPrefs.SetInt(Key_HowToPlay, 1);
            PlayerPrefs.Save();
        }
    }

    public bool GetIsShowHowToPlay()
    {
        return PlayerPrefs.GetInt(Key_HowToPlay, 0) == 0;
    }

    public void ShowStep(int step)
    {
        if (!GetIsShowHowToPlay())
        {
            return;
        }
        if (step == 2 && IsStep2Due())
        {
            _step2.SetActive(true);
        }
        if (step == 3 && IsStep3Due())
        {
            _step3.SetActive(true);
        }
    }

    public bool GetIsStep2()
    {
        return _step2.activeSelf;
    }

    public bool GetIsStep3()
    {
        return _step3.activeSelf;
    }

    bool IsStep2Due()
    {
        return _danceprogresscontrol.GetArrowIsShow() && !GetCurrentRow().GetIsAllArrowEntered();
    }

    bool IsStep3Due()
    {
        return _danceprogresscontrol.GetArrowIsShow() && GetCurrentRow().GetIsAllArrowEntered();
    }

    ArrowCombination GetCurrentRow()
    {
        return _downprogress._arrowcombination[_downprogress._current_tag];
    }
}
