using UnityEngine;

public class SmallSpellPopup : DefaultSmallPopup
{
    private SpellKind spellKind;

    public void SetSpellKind(SpellKind kind)
    {
        spellKind = kind;
        UpdatePopupContents();
    }

    private void UpdatePopupContents()
    {
        SessionPlayer player = Session.sessionPlayer;
        var reqs = SpellsSetup.GetSpellConfig(spellKind).Reqs;
        currentLevel = player.GetNextUpgradeLevel(spellKind) - 1;
        nextLevel = currentLevel + 1;
        currentHeroLevel = player.CurrentHeroLevel;
        maxLevel = player.IsEndlessUnlocked() ? int.MaxValue : SpellsSetup.GetMaxLevel(spellKind);
        upgradeCost = player.GetNextSpellUpgradeCost(spellKind);
        if (currentLevel >= maxLevel)
        {
            unlockButtonState = UnlockButtonState.MaxLevel;
        }
        else if (!reqs.Fits(player))
        {
            unlockButtonState = reqs.FitsAtLeastOne(player) ? UnlockButtonState.LockedReqs : UnlockButtonState.LockedReqsAll;
        }
        else if (player.EnoughGold(upgradeCost))
        {
            unlockButtonState = currentLevel > 0 ? UnlockButtonState.Upgrade : UnlockButtonState.Unlock;
        }
        else
        {
            unlockButtonState = currentLevel > 0 ? UnlockButtonState.UpgradeNoMoney : UnlockButtonState.UnlockNoMoney;
        }

        bool removed = unlockButtonState == UnlockButtonState.MaxLevel || unlockButtonState == UnlockButtonState.LockedReqsAll;
        var buttonType = removed ? SmallPopupButton.ButtonType.Removed : unlockButtonState == UnlockButtonState.LockedReqs ? SmallPopupButton.ButtonType.Red : SmallPopupButton.ButtonType.Green;
        int costInRubies = IntegrationService.GetGoldCostInRubies(upgradeCost);
        bool unlock = currentLevel == 0;
        SetButton(buttonUpgrade, buttonType, string.Format(Localization.Localize(unlock ? "Unlock" : "Upgrade"), upgradeCost));
        UIEventListener.Get(buttonUpgrade).onClick = BuyForGold;
        SetButton(buttonUpgradeRuby, buttonType, string.Format(Localization.Localize(unlock ? "UnlockForRuby" : "UpgradeForRuby"), costInRubies));
        UIEventListener.Get(buttonUpgradeRuby).onClick = BuyForRubies;

        string title = Localization.Localize(spellKind.ToString());
        popupDescr = string.Format(Localization.Localize("Requirements"), reqs.ToString(player));
        SetContents(title + " " + currentLevel + "/" + maxLevel, Utils.GetSpriteName(spellKind, "icon90"), title, Localization.Localize(spellKind + "DescriptionMedium"), new[] { popupDescr });
    }

    private static void SetButton(GameObject button, SmallPopupButton.ButtonType type, string text)
    {
        var label = button.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
        label.text = text;
        SmallPopupButton.SetButtonColor(type, label, button.transform.FindChild("ButtonBg").GetComponent<UISprite>(), button.transform);
    }

    private void BuyForGold(GameObject go)
    {
        UpdatePopupContents();
        if (unlockButtonState == UnlockButtonState.UpgradeNoMoney || unlockButtonState == UnlockButtonState.UnlockNoMoney)
        {
            GuiBase.OpenGoldPaymentWindow(transform, upgradeCost, "YouNeedMoreGoldDescr2", UpdatePopupContents, () => BuyForGold(go));
        }
        else if (Session.sessionPlayer.UpgradeSpell(spellKind, 0))
        {
            Bought(go);
        }
    }

    private void BuyForRubies(GameObject go)
    {
        UpdatePopupContents();
        if (Session.sessionPlayer.UpgradeSpell(spellKind, IntegrationService.GetGoldCostInRubies(upgradeCost)))
        {
            Bought(go);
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
        DefaultUnlockButton.UpdateDependenciesGeneric(spellKind, currentLevel);
    }
}
