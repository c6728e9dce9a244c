// Stands in for NGUI's UIButtonKeys: keyboard navigation links between buttons.
using UnityEngine;

public class UIButtonKeys : MonoBehaviour
{
    public bool startsSelected;
    public UIButtonKeys selectOnUp;
    public UIButtonKeys selectOnDown;
    public UIButtonKeys selectOnLeft;
    public UIButtonKeys selectOnRight;

    void OnEnable()
    {
        if (startsSelected && !NGUITools.GetActive(UICamera.selectedObject))
            UICamera.selectedObject = gameObject;
    }
}
