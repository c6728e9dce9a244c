// Stands in for NGUI's UICamera: sends the NGUI messages (OnClick, OnHover, OnSelect...) to objects and keeps the selection.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject mSel;

    public static GameObject selectedObject
    {
        get { return mSel; }
        set
        {
            if (mSel == value)
                return;
            if (mSel != null)
                Notify(mSel, "OnSelect", false);
            mSel = value;
            if (mSel != null)
                Notify(mSel, "OnSelect", true);
        }
    }

    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null)
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
