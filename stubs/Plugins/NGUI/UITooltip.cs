// Stands in for NGUI's UITooltip: the one tooltip label, shown with a text or hidden.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
    static UITooltip mInstance;

    public UILabel text;

    void Awake()
    {
        mInstance = this;
    }

    public static void ShowText(string tooltipText)
    {
        if (mInstance == null || mInstance.text == null)
            return;
        mInstance.text.text = tooltipText;
        NGUITools.SetActive(mInstance.text.gameObject, !string.IsNullOrEmpty(tooltipText));
    }
}
