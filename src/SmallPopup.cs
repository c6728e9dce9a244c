/*
 * Builds a generic popup with up to two buttons; each button runs its action and then closes the
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallPopup : DefaultSmallPopup
{
    public static SmallPopup CallSmallPopup(Transform parent, string name, string spriteName, string header, string description, string[] details, List<SmallPopupButton> buttons = null, bool showCloseCross = true)
    {
        var prefab = PrefabLibrary.GetPopup(typeof(SmallPopup));
        // The popup is parented to GuiBase.PopupPanelNoResize; parent is only handed to
        // StartAnimation.
        var popup = NGUITools.AddChild(GuiBase.PopupPanelNoResize, prefab.gameObject).GetComponent<SmallPopup>();
        popup.SetContents(name, spriteName, header, description, details);
        // With no buttons given, one green localized Close button is shown.
        popup.SetButtons(buttons ?? new List<SmallPopupButton> { new SmallPopupButton(Localization.Localize("Close"), SmallPopupButton.ButtonType.Green, null) });
        if (popup.CloseCross != null)
        {
            NGUITools.SetActive(popup.CloseCross.gameObject, showCloseCross);
        }
        popup.StartAnimation(parent);
        return popup;
    }

    private void SetButtons(List<SmallPopupButton> buttons)
    {
        GameObject[] targets = { buttonUpgrade, buttonUpgradeRuby };
        for (int i = 0; i < targets.Length; i++)
        {
            GameObject target = targets[i];
            // Slots beyond the given list get a Removed button, which hides them; buttons past the
            // second are ignored.
            SmallPopupButton button = i < buttons.Count ? buttons[i] : new SmallPopupButton(string.Empty, SmallPopupButton.ButtonType.Removed, null);
            SetButton(target, button.type, button.text);
            // button is declared inside the loop, so each handler keeps its own button rather than
            // the last one.
            UIEventListener.Get(target).onClick = go =>
            {
                if (button.action != null)
                {
                    button.action();
                }
                Close();
            };
        }
    }
}
