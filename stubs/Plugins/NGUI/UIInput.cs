// Stands in for NGUI's UIInput: an editable text field, selected when clicked.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    void OnClick()
    {
        UICamera.selectedObject = gameObject;
    }
}
