/*
 * Keeps the children of center-side anchors over a border widget by copying its world position and
 * local scale. The children are gathered once in Awake, and only when border is set. Update copies
 * again every frame when the border is a drag panel, and in the editor outside play mode.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class WindowPanelBackground : MonoBehaviour
{
    public Transform border;
    private List<Transform> target = new List<Transform>();

    private bool isDragPanel = false;

    void Awake()
    {
        if (border != null)
        {
            // Clearing first keeps a repeated Awake in edit mode from adding the same children
            // twice.
            target.Clear();
            var anchors = transform.GetComponentsInChildren<UIAnchor>();
            foreach (var anchor in anchors)
            {
                // Every anchor, not only the center ones, is pointed at the border's widget.
                anchor.widgetContainer = border.GetComponent<UIWidget>();
                if (anchor.side == UIAnchor.Side.Center)
                {
                    foreach (Transform t in anchor.transform)
                    {
                        target.Add(t);
                    }
                }
            }
            if (border.GetComponent<UIDragPanelContents>() != null)
            {
                isDragPanel = true;
            }
            onResize();
        }
    }

    public void onResize()
    {
        if (target != null && border != null)
        {
            foreach (var t in target)
            {
                // Position is copied in world space, while scale is copied as local scale.
                t.position = border.position;
                t.localScale = border.localScale;
            }
        }
    }

    void Update()
    {
        if (isDragPanel)
        {
            onResize();
        }

        if (Application.isEditor && !Application.isPlaying)
        {
            onResize();
        }
    }
}
