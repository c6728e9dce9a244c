using UnityEngine;

public class SmallUnitPopup : DefaultSmallPopup
{
    private MonsterKind monsterKind;

    public void SetMonsterKind(MonsterKind kind)
    {
        monsterKind = kind;
        UpdatePopupContents();
    }

    private void UpdatePopupContents()
    {
        SessionPlayer player = Session.sessionPlayer;
        var reqs = MonstersSetup.GetMonsterConfig(monsterKind).Reqs;
        currentLevel = player.GetMonsterUpgradeLevel(monsterKind);
        nextLevel = currentLevel + 1;
        currentHeroLevel = player.CurrentHeroLevel;
        maxLevel = MonstersSetup.GetMonsterConfig(monsterKind).MaxLevel;
        upgradeCost = player.GetNextMonsterUpgradeCost(monsterKind);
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

        string title = Localization.Localize(monsterKind.ToString());
        popupDescr = string.Format(Localization.Localize("Requirements"), reqs.ToString(player));
        SetContents(title + " " + currentLevel + "/" + maxLevel, Utils.GetSpriteName(monsterKind, "icon90"), title, Localization.Localize(monsterKind + "DescriptionMedium"), new[] { popupDescr });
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
        else if (Session.sessionPlayer.UpgradeMonster(monsterKind, 0))
        {
            Bought(go);
        }
    }

    private void BuyForRubies(GameObject go)
    {
        UpdatePopupContents();
        if (Session.sessionPlayer.UpgradeMonster(monsterKind, IntegrationService.GetGoldCostInRubies(upgradeCost)))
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
        DefaultUnlockButton.UpdateDependenciesGeneric(monsterKind, currentLevel);
    }
}
