/*
 * Shows the arrow combination for a sequence's length. Each ArrowCombination slot serves one
 * length, at index arrow count minus 1, and only that slot is active while a sequence is shown.
 * SetCurrentArrow forwards the position of each correctly pressed arrow to the active slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class DownProgress : MonoBehaviour
{
    public ArrowCombination[] _arrowcombination;
    public int _current_tag = 0;
	// Use this for initialization
	void Start ()
    {
	}

    public void SetCurrentArrow(int tag)
    {
        if (_current_tag < 0)
        {
            return;
        }
        _arrowcombination[_current_tag].SetArrowhideSprite(tag);
    }

    public void SetCurrentArrowCombination(List<DanceProgressControl.ArrowOrientation> _listArrow)
    {
        if (_listArrow == null || _listArrow.Count <= 0)
        {
            return;
        }
        for (int a = 0; a < _arrowcombination.Length; a++)
        {
            _arrowcombination[a].gameObject.SetActive(false);
        }
        // A 4-arrow list activates slot 3. The longest sequence DanceProgressControl produces (7
        // arrows on Hard) needs slot index 6.
        _current_tag = _listArrow.Count - 1;
        if (_current_tag < 0)
        {
            _current_tag = 0;
            return;
        }
        _arrowcombination[_current_tag].gameObject.SetActive(true);
        _arrowcombination[_current_tag].SetArrowSprite(_listArrow);
    }

    public void SetAllArrowCombinationHide()
    {
        for (int a = 0; a < _arrowcombination.Length; a++)
        {
            _arrowcombination[a].gameObject.SetActive(false);
        }
    }
}
