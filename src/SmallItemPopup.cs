/*
 * Popup showing one item sprite and a text label, both assigned in SetItem.
 */
using UnityEngine;

public class SmallItemPopup : IngamePopup
{
    public UILabel PopupName;
    public UISprite PopupItem;

    public void SetItem(string spriteName, string text)
    {
        PopupItem.spriteName = spriteName;
        PopupName.text = text;
    }
}
