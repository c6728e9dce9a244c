// Stands in for NGUI's UIWidget: the base of every drawn element, keeping its colour and pivot.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot
    {
        Left,
        Right
    }

    Color mColor = Color.white;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot { get; set; }

    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
        pos.z = Mathf.Round(pos.z);
        transform.localPosition = pos;
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Round(scale.x), Mathf.Round(scale.y), 1f);
    }
}
