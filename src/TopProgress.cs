/*
 * Drives the timing bar for each arrow round. It advances a slider by a difficulty-dependent step
 * and maps the slider's position to a timing state that DanceProgressControl reads when the player
 * beats. When the bar reaches 1, it reports a timeout if the run was armed and restarts from 0.
 * Each frame it also refreshes the music progress bar, track name, remaining time and score. In
 * the final second of the track it asks DanceControl to move to DanceEndReady. The tutorial
 * freezes the bar during its steps 2 and 3.
 */
using UnityEngine;

public class TopProgress : MonoBehaviour
{
    public enum TopProgressState
    {
        Begin,
        Normal,
        Good,
        Great,
        Perfect,
        End,
    }

    TopProgressState _current_progresstate;

    public UISlider _slider;
    float _value_add;
    /// <summary>
    /// Per-step increase: 0.007 on Easy, 0.0105 on Normal (one and a half times) and 0.014 on Hard
    /// (double).
    /// </summary>
    const float Value_Add = 0.007f;

    public DanceProgressControl _danceprogresscontrol;
    public DanceHowToPlay _dancehowtoplay;
    public DanceControl _dancecontrol;
    /// <summary>
    /// Whether the current bar run can time out into a miss. It is set at each restart from whether
    /// arrows are showing and cleared by a beat, so at most one timeout is reported per run.
    /// </summary>
    bool _progress_Iseffective;

    public UISlider _musicpro;
    float time_add;

    public UILabel _musicname;
    public UILabel _muisctime;

    public UILabel _fraction;

	// Use this for initialization
	void Start ()
    {
        ResetSliderValue();
	}

    // Update is called once per frame
    void Update()
    {
        ChangeSliderValue();
        ChangeProgressState();
    }

    public void SetProgressIsEffective(bool var)
    {
        _progress_Iseffective = var;
    }

    void ChangeSliderValue()
    {
        // During tutorial steps 2 and 3 the bar value freezes, and the state computed from it
        // stays where it stopped.
        if (_dancehowtoplay.GetIsStep2() || _dancehowtoplay.GetIsStep3())
        {
            return;
        }
        time_add += Time.deltaTime;
        // time_add is reset rather than reduced, so at most one step happens per frame and below
        // 50 fps the bar fills more slowly. On Easy a full bar takes about 143 steps, about 2.9 s
        // at 50 fps or more.
        if (time_add >= 0.02)
        {
            time_add = 0f;
            _value_add += GetValueAdd();

            _slider.value = _value_add;
        }
    }

    float GetValueAdd()
    {
        switch (_dancecontrol.GetCurrentDifficulty())
        {
            case DanceControl.DanceDifficulty.Easy:
                return Value_Add;
            case DanceControl.DanceDifficulty.Normal:
                return Value_Add + (Value_Add / 2.0f);
            case DanceControl.DanceDifficulty.Hard:
                return Value_Add + (Value_Add);
            default:
                return Value_Add;
        }
    }

    void ChangeProgressState()
    {
        // Windows: up to 0.6 Normal, to 0.65 Good, to 0.7 Great, to 0.8 Perfect, to 0.85 Great, to
        // 0.9 Good, below 1 Normal, and then End. For example, 0.72 is Perfect.
        if (_value_add >= 0f && _value_add <= 0.6f)
        {
            // From 0.5 on, every frame in this window asks the tutorial for step 2; the Perfect
            // window does the same for step 3 from 0.75.
            if (_value_add >= 0.5f)
            {
                _dancehowtoplay.ShowStep(2);
            }
            _current_progresstate = TopProgressState.Normal;
        }
        else
            if (_value_add > 0.6f && _value_add <= 0.650f)
            {
                _current_progresstate = TopProgressState.Good;
            }
            else
                if (_value_add > 0.65f && _value_add <= 0.7f)
                {
                    _current_progresstate = TopProgressState.Great;
                }
                else
                    if (_value_add > 0.7f && _value_add <= 0.8f)
                    {
                        if (_value_add >= 0.75f)
                        {
                            _dancehowtoplay.ShowStep(3);
                        }
                        _current_progresstate = TopProgressState.Perfect;
                    }
                    else
                        if (_value_add > 0.8f && _value_add <= 0.85f)
                        {
                            _current_progresstate = TopProgressState.Great;
                        }
                        else
                            if (_value_add > 0.85f && _value_add <= 0.9f)
                            {
                                _current_progresstate = TopProgressState.Good;
                            }
                            else
                                if (_value_add > 0.9f && _value_add < 1f)
                                {
                                    _current_progresstate = TopProgressState.Normal;
                                }
                                else
                                if (_value_add >= 1f)
                                {
                                    // End resets the value to 0, so the End state lasts only until
                                    // the next frame recomputes it as Normal.
                                    _current_progresstate = TopProgressState.End;
                                    End();
                                }
        // These display updates and the end-of-track check run every frame, whatever the bar
        // state.
        _musicpro.value = _dancecontrol.GetCurrentMusicTime() / _dancecontrol.GetMusicLength();
        _musicname.text = Commondata.music_list[_dancecontrol.GetCurrentMusicTag(),0];
        _muisctime.text = GetTime();
        _fraction.text = ""+_dancecontrol.GetCurrentFraction();
        // For example, a 180 s track triggers at 179 s, and the request repeats on every following
        // frame.
        if (_dancecontrol.GetCurrentMusicTime() >= _dancecontrol.GetMusicLength() - 1f)
        {
            _dancecontrol.SetCurrentState(DanceControl.DanceState.DanceEndReady);
        }
    }

    string GetTime()
    {
        string _time = string.Empty;
        // Remaining time over 60 s is shown as minutes:seconds and otherwise as 0:ss. The casts
        // truncate, so 45.7 s shows as 0:45.
        if (_dancecontrol.GetMusicLength() - _dancecontrol.GetCurrentMusicTime() > 60f)
        {
            // Seconds are zero-padded, so 125 s remaining shows as "2:05".
            _time = (int)((_dancecontrol.GetMusicLength() - _dancecontrol.GetCurrentMusicTime()) / 60) + ":" + ((int)((_dancecontrol.GetMusicLength() - _dancecontrol.GetCurrentMusicTime()) % 60)).ToString("00");
        }
        else
        {
            _time = "0:" + ((int)(_dancecontrol.GetMusicLength() - _dancecontrol.GetCurrentMusicTime())).ToString("00");
        }
        return _time;
    }

    void Begin() 
    {
        if (_danceprogresscontrol.GetArrowIsShow())
        {
            // Only a run that starts while a sequence is on screen is armed to report a timeout.
            _progress_Iseffective = true;
        }
        else
        {
            _progress_Iseffective = false;
        }

    }

    void End()
    {
        if (_danceprogresscontrol != null && _progress_Iseffective)
            {
             _danceprogresscontrol.ProgressTimeFlies();
            }
        // The bar restarts immediately and is rearmed from the arrow state at this moment.
        ResetSliderValue();
    }

    void ResetSliderValue()
    {
        _value_add = 0;
        _slider.value = _value_add;
        Begin();
    }

    public TopProgressState GetCurrentProgressState()
    {
        return _current_progresstate;
    }
}
