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
            label = GetComponent<UILabel>();
        }
        int value = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
        label.text = string.IsNullOrEmpty(format) ? value.ToString() : string.Format(format, value);
    }

    public static TweenLabelText Begin(GameObject go, float duration, int value)
    {
        var label = go.GetComponent<UILabel>();
        int current;
        int start = label != null && int.TryParse(label.text, out current) ? current : 0;
        TweenLabelText comp = UITweener.Begin<TweenLabelText>(go, duration);
        comp.from = start;
        comp.to = value;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
