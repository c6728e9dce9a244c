/*
 * Places objects against a screen edge, a corner or the centre, measured from the parent's origin.
 * Every enabled instance sits in one shared static list, so a single OnResize call moves them all
 * after the screen size changes. Each object places itself once when enabled and leaves the list
 * when disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIOptimizedAnchor : MonoBehaviour
{
    public enum Side
    {
        BottomLeft,
        Left,
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        Center
    }

    private static readonly List<UIOptimizedAnchor> anchors = new List<UIOptimizedAnchor>();

    public Side side = Side.Center;
    public Vector2 relativeOffset = Vector2.zero;

    void OnEnable()
    {
        anchors.Add(this);
        Reposition();
    }

    void OnDisable()
    {
        anchors.Remove(this);
    }

    public static void OnResize()
    {
        // The loop runs over a copy so the list may change while it runs, and destroyed entries
        // are skipped.
        foreach (var anchor in anchors.ToArray())
        {
            if (anchor != null)
            {
                anchor.Reposition();
            }
        }
    }

    private void Reposition()
    {
        float halfWidth = GuiBase.screenWidth / 2f;
        float halfHeight = GuiBase.screenHeight / 2f;
        float x = 0, y = 0;
        switch (side)
        {
            case Side.BottomLeft: x = -halfWidth; y = -halfHeight; break;
            case Side.Left: x = -halfWidth; break;
            case Side.TopLeft: x = -halfWidth; y = halfHeight; break;
            case Side.Top: y = halfHeight; break;
            case Side.TopRight: x = halfWidth; y = halfHeight; break;
            case Side.Right: x = halfWidth; break;
            case Side.BottomRight: x = halfWidth; y = -halfHeight; break;
            case Side.Bottom: y = -halfHeight; break;
        }
        // The offset is a fraction of the screen size. On an 800-wide screen, Right with an x
        // offset of -0.1 gives 400 - 80 = 320.
        x += relativeOffset.x * GuiBase.screenWidth;
        y += relativeOffset.y * GuiBase.screenHeight;
        // The position is rounded to whole units, and the existing z is kept.
        transform.localPosition = new Vector3(Mathf.Round(x), Mathf.Round(y), transform.localPosition.z);
    }
}
