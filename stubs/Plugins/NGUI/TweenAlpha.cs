// Stands in for NGUI's TweenAlpha: tweens the alpha of a panel or of the first widget under it.
using UnityEngine;

public class TweenAlpha : UITweener
{
    public float from = 1f;
    /// <summary>
    /// to is private in this stub, so only Begin sets it; in NGUI it is a public field.
    /// </summary>
    float to = 1f;

    float alpha
    {
        get
        {
            UIPanel panel = NGUITools.FindIn<UIPanel>(gameObject, false);
            if (panel != null)
                return panel.alpha;
            UIWidget widget = NGUITools.FindIn<UIWidget>(gameObject, true);
            return widget != null ? widget.alpha : 0f;
        }
        set
        {
            UIPanel panel = NGUITools.FindIn<UIPanel>(gameObject, false);
            UIWidget widget = panel == null ? NGUITools.FindIn<UIWidget>(gameObject, true) : null;
            if (panel != null)
                panel.alpha = value;
            else if (widget != null)
                widget.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = Mathf.Lerp(from, to, factor);
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        comp.EndIfInstant();
        return comp;
    }
}
