/*
 * At start, every UIButton under this object gets its normal sprite as hover, pressed and disabled
 * sprite, so state changes never swap its image.
 */
using UnityEngine;

public class ButtonSprite2Normal : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		UIButton[] buttons = this.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons [i].hoverSprite = buttons [i].normalSprite;
			buttons [i].pressedSprite = buttons [i].normalSprite;
			buttons [i].disabledSprite = buttons [i].normalSprite;
		}

	}
}
