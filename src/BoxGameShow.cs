using UnityEngine;

/// <summary>
/// The box game's hotspot: a tap shows the box game.
/// </summary>
public class BoxGameShow : MonoBehaviour
{
    public GameObject _BoxGame;

    public void Click()
    {
        _BoxGame.SetActive(true);
    }
}
