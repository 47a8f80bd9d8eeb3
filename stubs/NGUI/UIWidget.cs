// Stand-in for the NGUI interface kit: widgets (base, label, sprites, texture) holding the values the scripts set; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100;
    public int height = 100;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}

public class UILabel : UIWidget
{
    public string text = "";
    public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;

    // The stand-in has no anchors: sizes are set directly, so there is nothing to recompute.
    public void ResetAnchors()
    {
    }
}

public class UI2DSprite : UIWidget
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}
