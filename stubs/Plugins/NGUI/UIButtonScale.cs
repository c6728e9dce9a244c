// Stands in for NGUI's UIButtonScale: scales its object up while hovered.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
    const float duration = 0.2f;
    const float hover = 1.1f;

    Vector3 mScale;
    bool mStarted;

    void Start()
    {
        if (mStarted)
            return;
        mStarted = true;
        mScale = transform.localScale;
    }

    public void OnHover(bool isOver)
    {
        if (!enabled)
            return;
        Start();
        TweenScale.Begin(gameObject, duration, isOver ? mScale * hover : mScale).method = UITweener.Method.EaseInOut;
    }
}
