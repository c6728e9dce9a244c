// Stands in for NGUI's UISprite: a widget drawing a named sprite of an atlas.
using UnityEngine;

public class UISprite : UIWidget
{
    string mSpriteName = "";
    float mFillAmount = 1f;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? ""; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
