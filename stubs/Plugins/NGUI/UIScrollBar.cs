// Stands in for NGUI's UIScrollBar: a 0..1 scroll position.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
    float mScroll;

    public float scrollValue
    {
        get { return mScroll; }
        set { mScroll = Mathf.Clamp01(value); }
    }
}
