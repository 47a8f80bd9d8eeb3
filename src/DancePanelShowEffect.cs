/*
 * Shows rating text effects (perfect, great, good, miss) and a combo counter that follow anchor
 * points in the 3D scene. Each frame, an anchor's world position is projected to the screen with
 * the main camera and back into world space with the UI camera. A Show call activates one rating
 * effect, hides the others, restarts its alpha and scale tweens and sets its number. Non-miss
 * ratings also turn the combo effect on, a frame later through a coroutine. EndAnimation and
 * EndComboAnimation hide the effects again, and a miss also plays a sound through DanceControl.
 */
using UnityEngine;
using System.Collections;

public class DancePanelShowEffect : MonoBehaviour
{
    public DanceControl _dancecontrol;
    public DanceFontEffect _effect_perfect, _effect_good, _effect_great, _effect_miss;
    public DanceFontEffect _effect_combo;

    public GameObject _head_position;
    public GameObject _head_combo_position;

    public AudioClip _clipmiss;

    /// <summary>
    /// The rating effect shown most recently. CheckObjVisible never sets it back to null, so once
    /// any rating has appeared Update keeps repositioning it.
    /// </summary>
    DanceFontEffect _current_effect;
	// Use this for initialization
	void Start ()
    {
	}

    void Update()
    {
        // Nothing is positioned until the first rating is shown, because the field starts null.
        if (_current_effect != null)
        {
            CheckCurrentEffectPosition();
        }
        if (_effect_combo.gameObject.activeSelf)
        { 
            CheckComboPosition(); 
        }
    }

    public void ShowGood(int num)
    {
        CheckObjVisible(_effect_good);
        _effect_good.SetCurrentNum(num);
    }

    public void ShowGreat(int num)
    {
        CheckObjVisible(_effect_great);
        _effect_great.SetCurrentNum(num);
    }

    public void ShowPerfect(int num)
    {
        CheckObjVisible(_effect_perfect);
        _effect_perfect.SetCurrentNum(num);
    }

    /// <summary>
    /// Only updates the number. Showing the combo and restarting its tweens happen in
    /// WaitComboEffectShow, started from CheckObjVisible.
    /// </summary>
    public void ShowCombo(int num)
    {
        _effect_combo.SetCurrentNum(num);
    }

    public void ShowMiss(int num)
    {
        CheckObjVisible(_effect_miss);
        _effect_miss.SetCurrentNum(num);
        _dancecontrol.PlaySound(_clipmiss);
    }

    void CheckCurrentEffectPosition()
    {
        // Converting screen pixels back through the UI camera places the effect on the UI layer
        // directly over the anchor in the 3D view.
        _current_effect.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(_head_position.transform.position));
    }

    void CheckComboPosition()
    { 
        _effect_combo.transform.position = UICamera.currentCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(_head_combo_position.transform.position));
    }

    void CheckObjVisible(DanceFontEffect _effect)
    {
        // No Show method passes the combo effect, and this guard keeps such a call from hiding the
        // rating effects.
        if (_effect_combo == _effect)
        {     
            return;
        }
        // Each block shows the matching effect and hides the others, so at most one rating effect
        // is active. When EndAnimation passes null, all four are hidden.
        if (_effect_perfect == _effect)
        {
            // Perfect, good and great also reveal the combo counter; miss does not.
            StartCoroutine(WaitComboEffectShow());
            _effect_perfect.gameObject.SetActive(true);
            _current_effect = _effect_perfect;
        }
        else
        {
            _effect_perfect.gameObject.SetActive(false);
        }
        if (_effect_good == _effect)
        {
            StartCoroutine(WaitComboEffectShow());
            _effect_good.gameObject.SetActive(true);
            _current_effect = _effect_good;
        }
        else
        {
            _effect_good.gameObject.SetActive(false);
        }
        if (_effect_great == _effect)
        {
            StartCoroutine(WaitComboEffectShow());
            _effect_great.gameObject.SetActive(true);
            _current_effect = _effect_great;
        }
        else
        {
            _effect_great.gameObject.SetActive(false);
        }
        if (_effect_miss == _effect)
        {
            _effect_miss.gameObject.SetActive(true);
            _current_effect = _effect_miss;
        }
        else
        {
            _effect_miss.gameObject.SetActive(false);
        }

        // Resetting before playing replays the fade and scale from the start, even when the same
        // rating is shown twice in a row.
        if (_current_effect != null)
        {
            _current_effect.gameObject.GetComponent<TweenAlpha>().enabled = true;
            _current_effect.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
            _current_effect.gameObject.GetComponent<TweenAlpha>().PlayForward();

            _current_effect.gameObject.GetComponent<TweenScale>().enabled = true;
            _current_effect.gameObject.GetComponent<TweenScale>().ResetToBeginning();
            _current_effect.gameObject.GetComponent<TweenScale>().PlayForward();
        }
    }

    /// <summary>
    /// 头效果播放完回调此函数
    /// </summary>
    public void EndAnimation()
    {
        if (_current_effect != null)
        {
            CheckObjVisible(null);
        }
    }
    /// <summary>
    /// combo 效果播放完回调改函数
    /// </summary>
    public void EndComboAnimation()
    {
        if (_current_effect != null)
        {
            _effect_combo.gameObject.SetActive(false);
        }
    }

    IEnumerator WaitComboEffectShow()
    {
        // A zero-second wait still yields, so the combo effect activates on a later frame than the
        // rating effect.
        yield return new WaitForSeconds(0f);
        _effect_combo.gameObject.SetActive(true);
        _effect_combo.gameObject.GetComponent<TweenAlpha>().enabled = true;
        _effect_combo.gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        _effect_combo.gameObject.GetComponent<TweenAlpha>().PlayForward();

        _effect_combo.gameObject.GetComponent<TweenScale>().enabled = true;
        _effect_combo.gameObject.GetComponent<TweenScale>().ResetToBeginning();
        _effect_combo.gameObject.GetComponent<TweenScale>().PlayForward();

    }

}
