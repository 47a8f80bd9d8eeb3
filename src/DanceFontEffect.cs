using UnityEngine;

/// <summary>
/// A rating or combo text over the character's head, with its number.
/// </summary>
public class DanceFontEffect : MonoBehaviour
{
    public UILabel _label;

    public void SetCurrentNum(int num)
    {
        _label.text = "" + num;
    }
}
