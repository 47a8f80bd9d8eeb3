/*
 * Runs the arrow-sequence rounds of the dance game. After a delay it builds a list of arrow
 * directions and shows it through DownProgress. It then checks the player's direction inputs
 * against the list in order. Beat judges the round from TopProgress's current timing state: a
 * fully matched sequence earns good, great or perfect in DanceControl, and anything else is a
 * miss. ProgressTimeFlies always records a miss. Every judgement clears the round and, while at
 * least 15 seconds of music remain, schedules the next sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DanceProgressControl : MonoBehaviour
{
    public enum ArrowOrientation
    {
        UP,
        Down,
        Left,
        Right
    }

    public TopProgress _topprogress;
    public DownProgress _downprogress;
    public DanceControl _dancecontrol;
    public DanceHowToPlay _dancehowtoplay;

    /// <summary>
    /// _listarrow holds the directions of the sequence on screen, and _current_arrow_tag is the
    /// index of the next arrow the player must press.
    /// </summary>
    List<ArrowOrientation> _listarrow = new List<ArrowOrientation>();
    int _current_arrow_tag = 0;
    /// <summary>
    /// Set once every arrow has been pressed in order, after which further inputs are ignored until
    /// the round is reset.
    /// </summary>
    bool _allArrowMatch;
    bool _analyzingmatch;
    /// <summary>
    /// True from the moment a sequence appears until it is judged; TopProgress reads it through
    /// GetArrowIsShow.
    /// </summary>
    bool _arrowIsShow;

    /// <summary>
    /// Round counter within a 15-round cycle; it sets how many arrows the next sequence gets.
    /// </summary>
    int _current_product_arrow = 0;

	// Use this for initialization
	void Start ()
    {
	}

    IEnumerator WaitGameToShowArrow(float time)
    {
        yield return new WaitForSeconds(time);
        ProgressArrowShow();
    }

    void ProgressArrowShow()
    {
        _arrowIsShow = true;
        ProduceArrow();
        _downprogress.SetCurrentArrowCombination(_listarrow);
    }

    void ProduceArrow()
    {
        // The upper bound of Random.Range for ints is exclusive, so the random _num is 3..4 on
        // Easy, 3..5 on Normal and 3..6 on Hard (4..5, 4..6 and 4..7 arrows).
        int _num_max = 0;
        switch (_dancecontrol.GetCurrentDifficulty())
        {
            case DanceControl.DanceDifficulty.Easy:
                _num_max = 5;
                break;
            case DanceControl.DanceDifficulty.Normal:
                _num_max = 6;
                break;
            case DanceControl.DanceDifficulty.Hard:
                _num_max = 7;
                break;
            default:
                break;
        }
        int _num = 0;
        // Length ramps up: counter 0 gives 1 arrow, 1 to 2 give 2 arrows, 3 to 4 give 3, and 5
        // gives 4. Counters 6 to 14 use the random count described above. The loop adds _num + 1
        // arrows.
        if (_current_product_arrow <= 0)
        {
            _num = 0;
        }
        else
        {
            if (_current_product_arrow <= 2)
            {
                _num = 1;
            }
            else
            {
                if (_current_product_arrow <= 4)
                {
                    _num = 2;
                }
                else
                {
                    if (_current_product_arrow <= 5)
                    {
                        _num = 3;
                    }
                    else
                    {
                        _num = Random.Range(3, _num_max);
                    }
                }
            }
        }
        
        for (int a = 0; a <= _num; a++)
        {
            // While the tutorial is showing, every arrow is UP so the player only needs one key.
            if (_dancehowtoplay.GetIsShowHowToPlay())
            {
               _listarrow.Add(ArrowOrientation.UP);
            }
            else
            {
                _listarrow.Add(getArrowOrientation(Random.Range(0, 4)));
            }
        }
        _dancecontrol.SetCurrentAllProduct(1);
        _current_product_arrow++;

        // After 15 rounds the counter wraps to 0, so the next sequence is again a single arrow.
        if (_current_product_arrow >= 15)
        {
            _current_product_arrow = 0;
        }
    }

    ArrowOrientation getArrowOrientation(int tag)
    {
        // Tags outside 0 to 3 fall back to UP. The only caller passes Random.Range(0, 4), which
        // yields 0 to 3.
        ArrowOrientation state = ArrowOrientation.UP;
        switch (tag)
        {
            case 0:
                state = ArrowOrientation.UP;
                break;
            case 1:
                state = ArrowOrientation.Down;
                break;
            case 2:
                state = ArrowOrientation.Left;
                break;
            case 3:
                state = ArrowOrientation.Right;
                break;
            default:
                break;
        }
        return state;
    }

    public void SetCurrentArrow(ArrowOrientation state)
    {
        // Inputs are ignored after a full match, or when no sequence is loaded, because the count
        // is then 0.
        if (_allArrowMatch)
        {
            return;
        }
        if (_current_arrow_tag >= _listarrow.Count)
        {
            return;
        }
        // A wrong direction neither advances nor counts as a miss. Only the expected arrow moves
        // the index on, and DownProgress is told its position.
        if (state == _listarrow[_current_arrow_tag])
        {
            _downprogress.SetCurrentArrow(_current_arrow_tag);
            _current_arrow_tag++;
            if (_current_arrow_tag >= _listarrow.Count)
            { 
                _allArrowMatch = true;
            }
        }
    }

    public void Beat() 
    {
        // After a judgement the list is cleared, so each sequence is judged at most once and beats
        // between sequences do nothing.
        if (_listarrow == null || _listarrow.Count <= 0)
        {
            return;
        }
        // Disarms the timing bar so that TopProgress.End does not also report a timeout miss for
        // this round.
        _topprogress.SetProgressIsEffective(false);
        Analyzingmatch();
    }

    void Analyzingmatch()
    {
        if (!_allArrowMatch)
        {
            _analyzingmatch = false;
        }
        else
        {
            // A full match in the Normal or End state matches no case. _analyzingmatch then stays
            // false (its value since the last reset), so the beat counts as a miss.
            switch(_topprogress.GetCurrentProgressState())
            {
                case TopProgress.TopProgressState.Good:
                    _dancecontrol.SetGood();
                    _analyzingmatch = true;
                    break;
                case TopProgress.TopProgressState.Great:
                    _dancecontrol.SetGreate();
                    _analyzingmatch = true;
                    break;
                case TopProgress.TopProgressState.Perfect:
                    _dancecontrol.SetPerfect();
                    _analyzingmatch = true;
                    break;
            }
        }

        if (_analyzingmatch)
        {
            // Delays before the next sequence: 0 s after a hit, 1 s after a missed beat, and 2 s
            // after a timeout (see ProgressTimeFlies).
            AnalyzingGood(0f);
        }
        else
        {
            AnalyzingError(1f);
        }
    }

    public void ProgressTimeFlies()
    {
        AnalyzingError(2f);
    }

    void AnalyzingError(float time)
    {
        _dancecontrol.SetMiss();
        _dancecontrol.SetCurrentAllMiss(1);
        ResetProgressData(time);
    }

    void AnalyzingGood(float time)
    {
        ResetProgressData(time);
    }

    void ResetProgressData(float time)
    {
        _arrowIsShow = false;
        _allArrowMatch = false;
        _analyzingmatch = false;
        _current_arrow_tag = 0;
        _listarrow.Clear();
        _downprogress.SetAllArrowCombinationHide();
        // No new sequence is scheduled once fewer than 15 s of music remain. For example, a 180 s
        // track at 170 s leaves 10 s, so the rounds stop there.
        if (_dancecontrol.GetMusicLength() - _dancecontrol.GetCurrentMusicTime() >= 15f)
        { 
            StartCoroutine(WaitGameToShowArrow(time));
        }
    }

    /// <summary>
    /// Unlike ResetProgressData, this also restarts the 15-round length cycle and schedules no
    /// sequence.
    /// </summary>
    public void ClearAllData()
    {
        _arrowIsShow = false;
        _allArrowMatch = false;
        _analyzingmatch = false;
        _current_arrow_tag = 0;
        _current_product_arrow = 0;
        _listarrow.Clear();
        _downprogress.SetAllArrowCombinationHide();
    }

    public void BeginToDance() 
    {
        // The first sequence appears 2 seconds after dancing begins.
        StartCoroutine(WaitGameToShowArrow(2f));    
    }

    public bool GetArrowIsShow()
    {
        return _arrowIsShow;
    }
    public void SetDanceCamera(bool var)
    {
        _dancecontrol.SetCameraDanceState(var);
    }
}
