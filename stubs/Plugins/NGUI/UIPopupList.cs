// Stands in for NGUI's UIPopupList: a list of choices and the selected one, reported when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    public GameObject eventReceiver;

    string mSelection;

    public string selection
    {
        get { return mSelection; }
        set
        {
            if (mSelection == value)
                return;
            mSelection = value;
            if (eventReceiver != null)
                eventReceiver.SendMessage("OnSelectionChange", mSelection, SendMessageOptions.DontRequireReceiver);
        }
    }
}
