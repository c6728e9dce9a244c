/*
 * Base of the unit and spell upgrade popups. A subclass reads the levels and cost for its kind,
 * and this class derives the button state and text from them. The gold and ruby buttons refresh
 * the popup, pay, and report back.
 */
using System;
using UnityEngine;

public abstract class SmallUpgradePopup : DefaultSmallPopup
{
    protected abstract Enum Kind { get; }

    // Sets currentLevel, maxLevel and upgradeCost for the kind and returns its requirements.
    protected abstract Requirements ReadLevels(SessionPlayer player);

    protected abstract bool Upgrade(int rubyPrice);

    protected void UpdatePopupContents()
    {
        SessionPlayer player = Session.sessionPlayer;
        // ReadLevels must run first: it fills currentLevel, maxLevel and upgradeCost, which
        // everything below reads.
        Requirements reqs = ReadLevels(player);
        unlockButtonState = DefaultUnlockButton.DetectState(currentLevel, maxLevel, reqs.Fits(player), reqs.FitsAtLeastOne(player), currentLevel > 0, player.EnoughGold(upgradeCost));

        // Both buttons vanish at the cap or when no requirement at all is met; unmet requirements
        // make them red, otherwise they are green.
        bool removed = unlockButtonState == UnlockButtonState.MaxLevel || unlockButtonState == UnlockButtonState.LockedReqsAll;
        var buttonType = removed ? SmallPopupButton.ButtonType.Removed : unlockButtonState == UnlockButtonState.LockedReqs ? SmallPopupButton.ButtonType.Red : SmallPopupButton.ButtonType.Green;
        int costInRubies = IntegrationService.GetGoldCostInRubies(upgradeCost);
        // Level 0 means the item is not owned yet, so the labels say Unlock instead of Upgrade.
        bool unlock = currentLevel == 0;
        SetButton(buttonUpgrade, buttonType, string.Format(Localization.Localize(unlock ? "Unlock" : "Upgrade"), upgradeCost));
        UIEventListener.Get(buttonUpgrade).onClick = BuyForGold;
        SetButton(buttonUpgradeRuby, buttonType, string.Format(Localization.Localize(unlock ? "UnlockForRuby" : "UpgradeForRuby"), costInRubies));
        UIEventListener.Get(buttonUpgradeRuby).onClick = BuyForRubies;

        string title = Localization.Localize(Kind.ToString());
        popupDescr = string.Format(Localization.Localize("Requirements"), reqs.ToString(player));
        // The first text joins the title with level and cap, e.g. level 2 of 5 gives "<title>
        // 2/5".
        SetContents(title + " " + currentLevel + "/" + maxLevel, Utils.GetSpriteName(Kind, "icon90"), title, Localization.Localize(Kind + "DescriptionMedium"), new[] { popupDescr });
    }

    private void BuyForGold(GameObject go)
    {
        // The popup is refreshed first so that the state reflects the player's gold right now.
        UpdatePopupContents();
        if (unlockButtonState == UnlockButtonState.UpgradeNoMoney || unlockButtonState == UnlockButtonState.UnlockNoMoney)
        {
            // When gold is short, the payment window gets a refresh callback and a retry of this
            // same purchase.
            GuiBase.OpenGoldPaymentWindow(transform, upgradeCost, "YouNeedMoreGoldDescr2", UpdatePopupContents, () => BuyForGold(go));
        }
        else if (Upgrade(0))
        {
            Bought(go);
        }
        else
        {
            // Refused for its requirements, which the popup names.
            SmallPopup.CallSmallPopup(transform, Localization.Localize("CannotUpgrade"), Utils.GetSpriteName(Kind, "icon90"), string.Empty, popupDescr, null);
        }
    }

    private void BuyForRubies(GameObject go)
    {
        UpdatePopupContents();
        // The ruby purchase is tried before any state check; only on refusal does the state pick
        // the message.
        if (Upgrade(IntegrationService.GetGoldCostInRubies(upgradeCost)))
        {
            Bought(go);
        }
        else if (unlockButtonState == UnlockButtonState.LockedReqs)
        {
            SmallPopup.CallSmallPopup(transform, Localization.Localize("CannotUpgrade"), Utils.GetSpriteName(Kind, "icon90"), string.Empty, popupDescr, null);
        }
        else
        {
            GuiBase.OpenPaymentWindow(transform, UpdatePopupContents);
        }
    }

    private void Bought(GameObject go)
    {
        Session.SaveToServer(false, true, false);
        RunSuccessParticles(go);
        UpdatePopupContents();
        // This runs after the refresh, so dependents are updated with the new level.
        DefaultUnlockButton.UpdateDependenciesGeneric(Kind, currentLevel);
    }
}
