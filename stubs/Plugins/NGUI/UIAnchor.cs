// Stands in for NGUI's UIAnchor: which side of the screen or of a widget its object keeps to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        Center
    }

    public UIWidget widgetContainer;
    public Side side = Side.Center;
}
