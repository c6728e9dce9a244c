// Stands in for NGUI's TweenColor: tweens the colour of the first widget under it, or of its renderer's material.
using UnityEngine;

public class TweenColor : UITweener
{
    public Color from = Color.white;
    /// <summary>
    /// to is private in this stub, so only Begin sets it; in NGUI it is a public field.
    /// </summary>
    Color to = Color.white;

    Color color
    {
        get
        {
            UIWidget widget = NGUITools.FindIn<UIWidget>(gameObject, true);
            if (widget != null)
                return widget.color;
            Renderer ren = NGUITools.FindIn<Renderer>(gameObject, false);
            return ren != null ? ren.material.color : Color.black;
        }
        set
        {
            UIWidget widget = NGUITools.FindIn<UIWidget>(gameObject, true);
            Renderer ren = widget == null ? NGUITools.FindIn<Renderer>(gameObject, false) : null;
            if (widget != null)
                widget.color = value;
            else if (ren != null)
                ren.material.color = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        color = Color.Lerp(from, to, factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.from = comp.color;
        comp.to = color;
        comp.EndIfInstant();
        return comp;
    }
}
