// Stands in for NGUI's UIPanel: the group its child widgets are drawn in, with alpha and clipping.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    float mAlpha = 1f;

    public float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector4 clipRange { get; set; }
}
