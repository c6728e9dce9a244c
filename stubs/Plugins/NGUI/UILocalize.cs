// Stands in for NGUI's UILocalize: puts the localized text of its key on the label beside it.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    bool mStarted;

    void OnEnable()
    {
        if (mStarted)
            Localize();
    }

    void Start()
    {
        mStarted = true;
        Localize();
    }

    public void Localize()
    {
        UIWidget w = NGUITools.FindIn<UIWidget>(gameObject, false);
        if (w == null)
            w = GetComponent<UILabel>();
        UILabel lbl = w as UILabel;
        UISprite sp = w as UISprite;
        if (string.IsNullOrEmpty(key) && lbl != null)
            key = lbl.text;
        // An empty key gives empty text in this stub; NGUI looks up the widget's name instead.
        string val = string.IsNullOrEmpty(key) ? "" : Localization.Localize(key);
        if (lbl != null)
        {
            lbl.text = val;
        }
        else if (sp != null)
        {
            sp.spriteName = val;
            sp.MakePixelPerfect();
        }
    }
}
