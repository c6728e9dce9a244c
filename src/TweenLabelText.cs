/*
 * Tweens a label's number from one integer to another. Each frame it writes the rounded value,
 * passed through the format string when one is set.
 */
using UnityEngine;

public class TweenLabelText : UITweener
{
    public int from;
    public int to;
    public string format;

    private UILabel label;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (label == null)
        {
            // The label is fetched on the first update, so this component must sit on the same
            // object as a UILabel.
            label = GetComponent<UILabel>();
        }
        // For example, from 0 to 100 at factor 0.555 gives 55.5, which rounds to 56.
        int value = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
        label.text = string.IsNullOrEmpty(format) ? value.ToString() : string.Format(format, value);
    }

    public static TweenLabelText Begin(GameObject go, float duration, int value)
    {
        int start;
        // Label text that is not an integer leaves start at 0, so the tween then counts up from
        // zero.
        int.TryParse(go.GetComponent<UILabel>().text, out start);
        TweenLabelText comp = UITweener.Begin<TweenLabelText>(go, duration);
        comp.from = start;
        comp.to = value;
        return comp;
    }
}
