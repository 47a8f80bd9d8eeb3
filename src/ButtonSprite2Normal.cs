using UnityEngine;

/// <summary>
/// Makes every child button keep its normal sprite for hover, pressed and disabled, so states show
/// no sprite change.
/// </summary>
public class ButtonSprite2Normal : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		UIButton[] allObj = this.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < allObj.Length; i++)
		{
			allObj [i].hoverSprite = allObj [i].normalSprite;
			allObj [i].pressedSprite = allObj [i].normalSprite;
			allObj [i].disabledSprite = allObj [i].normalSprite;
		}

	}
}
