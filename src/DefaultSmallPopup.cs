/*
 * Base class for small in-game popups. Subclasses fill the text and icon with SetContents, style
 * buttons with SetButton and play particles on success. The level, cost and state fields mirror
 * those of DefaultUnlockButton.
 */
using UnityEngine;

public class DefaultSmallPopup : IngamePopup
{
    public UILabel popupName;
    public UILabel popupHeader;
    public UILabel popupDescription;
    public UILabel popupDetails;
    public UISprite popupIcon;
    public GameObject buttonUpgrade;
    public GameObject buttonUpgradeRuby;
    public GameObject successParticlesPrefab;
    public Transform ingamePopupPrefab;

    internal int currentLevel;
    internal int currentHeroLevel;
    internal int nextLevel;
    internal int maxLevel;
    internal int upgradeCost;
    internal string popupDescr = string.Empty;
    internal UnlockButtonState unlockButtonState;

    protected void SetContents(string name, string spriteName, string header, string description, string[] details)
    {
        popupName.text = name;
        popupIcon.spriteName = spriteName;
        popupHeader.text = header;
        popupDescription.text = description;
        // A null details array gives an empty block; otherwise each entry goes on its own line.
        popupDetails.text = details == null ? string.Empty : string.Join("\n", details);
    }

    protected static void SetButton(GameObject button, SmallPopupButton.ButtonType type, string text)
    {
        // The button needs children named "ButtonLabel" and "ButtonBg". If one is missing,
        // FindChild returns null and the following GetComponent call throws.
        var label = button.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
        label.text = text;
        SmallPopupButton.SetButtonColor(type, label, button.transform.FindChild("ButtonBg").GetComponent<UISprite>(), button.transform);
    }

    protected void RunSuccessParticles(GameObject button)
    {
        if (successParticlesPrefab != null)
        {
            NGUITools.AddChild(button, successParticlesPrefab);
        }
    }
}
