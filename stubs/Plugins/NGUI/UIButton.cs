// Stands in for NGUI's UIButton: tints its target on hover and is enabled while its collider is.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    const float duration = 0.2f;

    public GameObject tweenTarget;
    public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
    /// <summary>
    /// Never used in this stub, whereas NGUI tweens the target to the pressed colour while the
    /// button is held down.
    /// </summary>
    public Color pressed = Color.grey;

    Color mColor = Color.white;
    bool mStarted;

    public bool isEnabled
    {
        get
        {
            Collider col = collider;
            return col != null && col.enabled;
        }
        set
        {
            Collider col = collider;
            if (col != null)
                col.enabled = value;
        }
    }

    void Start()
    {
        if (mStarted)
            return;
        mStarted = true;
        if (tweenTarget == null)
            tweenTarget = gameObject;
        UIWidget widget = NGUITools.FindIn<UIWidget>(tweenTarget, false);
        if (widget != null)
            mColor = widget.color;
    }

    public void OnHover(bool isOver)
    {
        if (!enabled)
            return;
        Start();
        TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
    }
}
