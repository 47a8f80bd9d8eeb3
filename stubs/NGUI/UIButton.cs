// Stand-in for the NGUI interface kit: a button's sprite names; its normal sprite is shown on the UISprite of its object.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;
    string m_NormalSprite;

    // Until set, the normal sprite is the one the object's UISprite shows.
    public string normalSprite
    {
        get
        {
            UISprite sprite = GetComponent<UISprite>();
            if (m_NormalSprite == null && sprite != null)
                m_NormalSprite = sprite.spriteName;
            return m_NormalSprite;
        }
        set
        {
            m_NormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
                sprite.spriteName = value;
        }
    }
}
