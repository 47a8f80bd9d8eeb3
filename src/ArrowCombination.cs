using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of arrow sprites: shows a sequence's directions ("arrow_up", "arrow_down", "arrow_left",
/// "arrow_right") and marks each arrow the player has entered with its "_hide" sprite.
/// </summary>
public class ArrowCombination : MonoBehaviour
{
    public UISprite[] _arrows;
    List<DanceProgressControl.ArrowOrientation> _listarrow = new List<DanceProgressControl.ArrowOrientation>();
    int _entered_num;

    public void SetArrowSprite(List<DanceProgressControl.ArrowOrientation> _listArrow)
    {
        // A copy, since the caller clears its list when the round ends.
        _listarrow = new List<DanceProgressControl.ArrowOrientation>(_listArrow);
        _entered_num = 0;
        for (int a = 0; a < _listarrow.Count; a++)
        {
            _arrows[a].spriteName = GetSpriteName(_listarrow[a]);
        }
    }

    public void SetArrowhideSprite(int index)
    {
        _arrows[index].spriteName = GetSpriteName(_listarrow[index]) + "_hide";
        // Arrows are entered in order, so this one completes the first index + 1.
        _entered_num = index + 1;
    }

    public bool GetIsAllArrowEntered()
    {
        return _entered_num >= _listarrow.Count;
    }

    string GetSpriteName(DanceProgressControl.ArrowOrientation state)
    {
        return "arrow_" + state.ToString().ToLower();
    }
}
