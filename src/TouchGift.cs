using UnityEngine;

/// <summary>
/// A gift in the room: a tap opens its panel.
/// </summary>
public class TouchGift : MonoBehaviour
{
    public GameObject _GiftPanel;

    public void Click()
    {
        _GiftPanel.SetActive(true);
    }
}
