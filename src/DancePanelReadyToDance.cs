/*
 * Counts down one step per second of frame time, showing 3, 2, 1 and Go. One second after Go it
 * switches DanceControl into the Dance state and hides its own panel. StartReadyCountDown shows
 * the panel to start the countdown.
 */
using UnityEngine;

public class DancePanelReadyToDance : MonoBehaviour
{
    public UILabel _label;
    public DanceControl _dancecontrol;
    float _time_add = 0f;
    int _begin_num = 3;
	// Use this for initialization
	void Start ()
    {
        _begin_num = 3;
	}

    // Update is called once per frame
    void Update()
    {
        ChangeUIlabel();
    }

    void ChangeUIlabel()
    {
        _time_add += Time.deltaTime;
        if (_time_add >= 1f)
        {
            _time_add = 0f;
            _begin_num --;
            // Trace from 3: the ticks give 2, 1, 0 ("Go"), and then -1, which ends the countdown.
            if (_begin_num <= -1)
            {
                ChangeToDanceState();
            }
            else
                if (_begin_num <= 0)
                {
                    _label.text = "Go";
                }
                else
                {
                    _label.text = "" + _begin_num;
                }
        }
    }

    void ChangeToDanceState()
    {
        // Start runs only once, so this reset is what lets the next StartReadyCountDown replay the
        // full 3-2-1-Go sequence.
        _begin_num = 3;
        _dancecontrol.SetCurrentState(DanceControl.DanceState.Dance);
        gameObject.SetActive(false);
    }

    public void StartReadyCountDown()
    {
        _label.text = "3";
        gameObject.SetActive(true);
    }
}
