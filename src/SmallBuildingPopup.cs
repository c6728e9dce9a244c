/*
 * Fills a small popup for unlocking or upgrading one building kind for the session player.
 * SetBuildingRole and SetBuildingKind each derive the other key and then call UpdatePopupContents.
 * That method loads the level configs, works out the button state, builds a current-versus-next
 * stats text, and labels and colours the gold and ruby buttons. The buy handlers recompute the
 * state before acting so they see current gold, try the upgrade, save to the server and refresh
 * the popup. A first unlock opens a share popup; later levels update dependent buttons directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SmallBuildingPopup : DefaultSmallPopup
{

  private BuildingKind buildingKind;
  private BuildingConfig buildingConfig;
  /// <summary>
  /// Config for the next level; loaded only while a next level exists.
  /// </summary>
  private BuildingLevelConfig buildingLevelConfig;
  /// <summary>
  /// Config for the level already unlocked; loaded only when that level is above 0.
  /// </summary>
  private BuildingLevelConfig buildingCurrentLevelConfig;
  BuildingRole buildingRole;

  public void SetBuildingRole(BuildingRole buildingRole)
  {
    this.buildingRole = buildingRole;
    // The kind comes from the session player's race together with the role.
    buildingKind = BuildingsSetup.GetBuildingKind(Session.sessionPlayer.Race, buildingRole);
    UpdatePopupContents();
  }

  public void SetBuildingKind(BuildingKind kind)
  {
    buildingKind = kind;
    buildingRole =  BuildingsSetup.GetBuildingRole(buildingKind);
    UpdatePopupContents();
  }

  /// <summary>
  /// Decision order: max level reached, then requirements (all, some or none met), then gold, then
  /// whether the kind is already unlocked. With maxLevel 5, currentLevel 2, all requirements met,
  /// too little gold and the kind unlocked, the result is UpgradeNoMoney. A max level of 0 or a
  /// current level above the max throws.
  /// </summary>
  private void GetButtonState()
  {
    SetConfigs();
    if (maxLevel > 0)
    {
      if (currentLevel < maxLevel)
      {
        if (buildingConfig.Reqs.Fits(Session.sessionPlayer))
        {
          if (Session.sessionPlayer.EnoughGold(upgradeCost))
          {
            if (Session.sessionPlayer.IsUnlocked(buildingKind))
            {
              unlockButtonState = UnlockButtonState.Upgrade;
            }
            else
            {
              unlockButtonState = UnlockButtonState.Unlock;
            }
          }
          else
          {
            if (Session.sessionPlayer.IsUnlocked(buildingKind))
            {
              unlockButtonState = UnlockButtonState.UpgradeNoMoney;
            }
            else
            {
              unlockButtonState = UnlockButtonState.UnlockNoMoney;
            }
          }
        }
        else if (buildingConfig.Reqs.FitsAtLeastOne(Session.sessionPlayer))
        {
          unlockButtonState = UnlockButtonState.LockedReqs;
        }
        else
        {
          unlockButtonState = UnlockButtonState.LockedReqsAll;
        }
      }
      else
      {
        unlockButtonState = UnlockButtonState.MaxLevel;
        // Equal levels are the normal max-level state; only a level above the max throws, after
        // the state is set.
        if (maxLevel < currentLevel)
        {
          throw new Exception("Building already [ff0000]GREATER than max level: " + currentLevel + "/" + maxLevel + "[-]\n");
        }
      }
    }
    else
    {
      throw new Exception("Alarmo!!! maxlevel for " + buildingKind + "==0! Pipec!");
    }
  }

  private  void SetConfigs()
  {
      // The popup object is renamed after the kind.
      transform.name = buildingKind.ToString();
      maxLevel = BuildingsSetup.GetMaxLevel(buildingKind);
      currentLevel = Session.sessionPlayer.GetBuildingUnlockedLevel(buildingKind);
      currentHeroLevel = Session.sessionPlayer.CurrentHeroLevel;
      nextLevel = Session.sessionPlayer.GetNextUpgradeLevel(buildingKind);
      // Next-level config and upgradeCost are loaded only while a next level exists; at max level
      // they keep the values from an earlier call or their defaults.
      if (nextLevel <= maxLevel)
      {
        buildingLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel);
        upgradeCost =(int)buildingLevelConfig.ResearchUnlockCost;
      }
      // Level 0 means nothing unlocked yet, so there is no current config to load.
      if (currentLevel > 0)
      {
        buildingCurrentLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, currentLevel);
      }
      buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);
    }

  private void UpdatePopupContents()
  {
    // GetButtonState must run first, since it loads the configs and levels that the description
    // and labels read.
    GetButtonState();
    SetPopupDescription();
    // The ruby price is derived from the gold cost.
    int costInRubies = IntegrationService.GetGoldCostInRubies(upgradeCost);

    var buildName = Localization.Localize(buildingKind.ToString());
    var buildingUpgradeCostText = string.Format(Localization.Localize("Upgrade"), upgradeCost);
    var rubyForMoreGoldText = string.Format(Localization.Localize("UpgradeForRuby"), costInRubies);
    // Red is the fallback for any state not listed below.
    SmallPopupButton.ButtonType buyButtonType = SmallPopupButton.ButtonType.Red;
    // Locked by all requirements and max level remove the buttons, and partly locked shows red.
    // Every unlock or upgrade state shows green whether or not there is enough gold; a no-money
    // press leads to a payment window in the buy handlers.
    switch (unlockButtonState)
    {
      case UnlockButtonState.LockedReqsAll:
        buyButtonType = SmallPopupButton.ButtonType.Removed;
        break;
      case UnlockButtonState.LockedReqs:
        buyButtonType = SmallPopupButton.ButtonType.Red;
        break;
      case UnlockButtonState.Unlock:
        buyButtonType = SmallPopupButton.ButtonType.Green;
        break;
      case UnlockButtonState.Upgrade:
        buyButtonType = SmallPopupButton.ButtonType.Green;
        break;
      case UnlockButtonState.MaxLevel:
        buyButtonType = SmallPopupButton.ButtonType.Removed;
        buildName = string.Format(Localization.Localize("BuildingMaxLevel"), Localization.Localize(buildingKind.ToString()), maxLevel);
        break;
      case UnlockButtonState.UpgradeNoMoney:
        buyButtonType = SmallPopupButton.ButtonType.Green;
        break;
      case UnlockButtonState.UnlockNoMoney:
        buyButtonType = SmallPopupButton.ButtonType.Green;
        break;
    }
    switch (unlockButtonState)
    {
      case UnlockButtonState.Upgrade:
      case UnlockButtonState.UpgradeNoMoney:
        // int.MaxValue as the max level marks an endless building, whose title leaves out the max.
        if (maxLevel < int.MaxValue)
          buildName = string.Format(Localization.Localize("UpgradeBuilding"), Localization.Localize(buildingKind.ToString()), currentLevel, nextLevel, maxLevel);
        else
        {
          buildName = string.Format(Localization.Localize("UpgradeBuildingEndless"), Localization.Localize(buildingKind.ToString()), currentLevel, nextLevel);
        }
        break;
    }
    switch (unlockButtonState)
    {
      // Unlock states replace both button texts and the title with unlock wording.
      case UnlockButtonState.Unlock:
      case UnlockButtonState.UnlockNoMoney:
        buildingUpgradeCostText = string.Format(Localization.Localize("Unlock"), upgradeCost);
        rubyForMoreGoldText = string.Format(Localization.Localize("UnlockForRuby"), costInRubies);
        buildName = string.Format(Localization.Localize("UnlockingBuilding"), Localization.Localize(buildingKind.ToString()));
        break;
    }
    // Assigning with = replaces the handlers on each refresh rather than stacking them.
    UIEventListener.Get(buttonUpgradeRuby).onClick = BuyForRubies;
    UIEventListener.Get(buttonUpgrade).onClick = BuyForGold;
    var rubyButtonLabel = buttonUpgradeRuby.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
    rubyButtonLabel.text = string.Format(rubyForMoreGoldText, costInRubies);
    SmallPopupButton.SetButtonColor(buyButtonType, rubyButtonLabel, buttonUpgradeRuby.transform.FindChild("ButtonBg").GetComponent<UISprite>(), buttonUpgradeRuby.transform);
    var goldButtonLabel = buttonUpgrade.transform.FindChild("ButtonLabel").GetComponent<UILabel>();
    goldButtonLabel.text = buildingUpgradeCostText;
    SmallPopupButton.SetButtonColor(buyButtonType, goldButtonLabel, buttonUpgrade.transform.FindChild("ButtonBg").GetComponent<UISprite>(), buttonUpgrade.transform);
    // popupDescr, built by SetPopupDescription above, is passed as the second description block
    // after the building config's own popup text.
    SetContents(buildName, Utils.GetSpriteName(buildingKind, "icon90"), Localization.Localize(buildingKind.ToString()), Localization.Localize(buildingKind + "DescriptionMedium"), new[] { buildingConfig.ToPopup(Session.sessionPlayer), popupDescr });
  }

  private void BuyForGold(GameObject go)
  {
    // The state is recomputed so any change in gold since the popup was drawn is seen.
    GetButtonState();

    bool showGoldPayment = false;
    switch (unlockButtonState)
    {
      case UnlockButtonState.UpgradeNoMoney:
      case UnlockButtonState.UnlockNoMoney:
        showGoldPayment = true;
        break;
    }
    if (showGoldPayment)
    {
      // With too little gold a payment window opens; it refreshes the popup and, through the
      // second callback, retries this purchase.
      GuiBase.OpenGoldPaymentWindow(transform, upgradeCost, "YouNeedMoreGoldDescr2", UpdatePopupContents, () => BuyForGold(go));
    }
    else
    {
      // Any other state, locked ones included, goes to UpgradeBuilding with 0 where the ruby path
      // passes the ruby price; a refusal shows the cannot-upgrade popup.
      if (Session.sessionPlayer.UpgradeBuilding(buildingRole, 0))
      {
        Session.SaveToServer(false, true, false);
        RunSuccessParticles(buttonUpgrade);
        // The refresh reloads currentLevel, so the check below sees the level just reached: 1
        // means a first unlock and opens the share popup, while higher levels update dependencies
        // at once.
        UpdatePopupContents();
        if (currentLevel == 1)
          ShowSharePopup();
        else
          DefaultUnlockButton.UpdateDependenciesGeneric(buildingKind, currentLevel);
      }
      else
      {
        SmallPopup.CallSmallPopup(transform, Localization.Localize("CannotUpgrade"), Utils.GetSpriteName(buildingKind, "icon90"), string.Empty, string.Format(Localization.Localize("CannotUpgradeBuilding"), Localization.Localize(buildingKind.ToString())), null);
      }
    }
  }

  private void BuyForRubies(GameObject go)
  {
    GetButtonState();
    // Price comes from the upgradeCost that GetButtonState has just recomputed.
    var rubyPrice = IntegrationService.GetGoldCostInRubies(upgradeCost);
    if (Session.sessionPlayer.UpgradeBuilding(buildingRole, rubyPrice))
    {
      Session.SaveToServer(false, true, false);
      RunSuccessParticles(buttonUpgradeRuby);
      UpdatePopupContents();
      if (currentLevel == 1)
        ShowSharePopup();
      else
        DefaultUnlockButton.UpdateDependenciesGeneric(buildingKind, currentLevel);
    }
    else if (unlockButtonState == UnlockButtonState.LockedReqs)
    {
      // A failure while requirements are only partly met shows the cannot-upgrade popup; any other
      // failure opens the payment window, which refreshes the popup when done.
      SmallPopup.CallSmallPopup(transform, Localization.Localize("CannotUpgrade"), Utils.GetSpriteName(buildingKind, "icon90"), string.Empty, string.Format(Localization.Localize("CannotUpgradeBuilding"), Localization.Localize(buildingKind.ToString())), null);
    }
    else
    {
      GuiBase.OpenPaymentWindow(transform, UpdatePopupContents);
    }
  }

  private void SetPopupDescription()
  {
    // Builds popupDescr: one row per stat, then a block per spell.
    var descriptions = new StringBuilder(1024);
    List<KeyValuePair<string, string>> currentConfigPopup = null;
    // Rows come from the level config and its unit level config together.
    if (currentLevel > 0)
    {
      currentConfigPopup = buildingCurrentLevelConfig.ToPopup();
      currentConfigPopup.AddRange(buildingCurrentLevelConfig.UnitLevelConfig.ToPopupList());
    }
    List<KeyValuePair<string, string>> nextConfigPopup = null;
    if (nextLevel <= maxLevel)
    {
      nextConfigPopup = buildingLevelConfig.ToPopup();
      nextConfigPopup.AddRange(buildingLevelConfig.UnitLevelConfig.ToPopupList());
    }
    // Row count follows the current list when there is one, else the next list. Rows are paired by
    // index, so the next list must have at least as many rows as the current one.
    int count = currentConfigPopup != null ? currentConfigPopup.Count : nextConfigPopup.Count;

    for (int i = 0; i < count; i++)
    {
      if (currentConfigPopup == null)
      {
        var kv = nextConfigPopup[i];
        // kv.Key is a format string whose placeholder takes kv.Value.
        descriptions.Append(string.Format(kv.Key, kv.Value)).Append("\n");
      }
      else if (nextConfigPopup == null)
      {

        var kv = currentConfigPopup[i];
        descriptions.Append(string.Format(kv.Key, kv.Value)).Append("\n");
      }
      else
      {

        var kv = currentConfigPopup[i];
        var kvNew = nextConfigPopup[i];

        float currentValue, nextValue;
        string additionalColoredInfo = string.Empty;
        // Numeric pairs show the next value in yellow plus the difference, rounded to 3 places, in
        // green: current 12 and next 15 give (+3); current 0.5 and next 0.25 give (-0.25). Equal
        // numbers add nothing, and non-numeric pairs that differ show only the new value.
        if (float.TryParse(kv.Value, out currentValue) && float.TryParse(kvNew.Value, out nextValue))
        {
          var v = (float)Math.Round((decimal)(nextValue - currentValue),3);
          if (v > 0)
          {
            additionalColoredInfo = " [right] [ffff00]" + kvNew.Value + "[-] [008800](+" + v + ")[-]";
          }
          else if (v < 0)
          {
            additionalColoredInfo = " [right] [ffff00]" + kvNew.Value + "[-] [008800](" + v + ")[-]";
          }
        }
        else if (kv.Value != kvNew.Value)
        {
          additionalColoredInfo = " [right] [ffff00]" + kvNew.Value + "[-]";

        }

        descriptions.Append(string.Format(kv.Key, kv.Value)).Append(additionalColoredInfo).Append("\n");
      }
    }
    // A blank line separates the stats from the spells.
    descriptions.AppendLine();
    foreach (var spellConfig in buildingConfig.SpellConfig)
    {
      SpellKind spellKind = spellConfig.SpellKind;
      SpellPrefabConfig spellPrefabConfig = PrefabLibrary.GetSpellPrefabConfig(spellKind, true);
      Spell spell = spellPrefabConfig.GetComponent<Spell>();
      SpellLevelConfig currentSpellLevelConfig = null;
      // Spell levels follow the building levels, with the same gaps at level 0 and beyond the max.
      if (currentLevel > 0)
      {
        currentSpellLevelConfig = spellConfig.MakeLevel(currentLevel);
      }
      SpellLevelConfig nextSpellLevelConfig = null;
      if (nextLevel <= maxLevel)
      {
        nextSpellLevelConfig = spellConfig.MakeLevel(nextLevel);
      }

      List<KeyValuePair<string, string>> currentPopupSpell = null;
      List<KeyValuePair<string, string>> nextPopupSpell = null;
      if (currentSpellLevelConfig != null)
      {
        currentPopupSpell = spell.ToPopup(currentSpellLevelConfig, spellKind);
      }
      if (nextSpellLevelConfig != null)
      {
        nextPopupSpell = spell.ToPopup(nextSpellLevelConfig, spellKind);
      }
      var spellRowCount = currentPopupSpell != null ? currentPopupSpell.Count : nextPopupSpell.Count;
      // A spell with no rows is skipped, header included.
      if (spellRowCount == 0)
        continue;

      // Yellow header with the localized spell name.
      descriptions.Append("[ffff00]").Append(Localization.Localize(spellKind.ToString())).Append("[-]\n"); ;
      for (int i = 0; i < spellRowCount; i++)
      {
        if (currentPopupSpell == null)
        {
          var kv = nextPopupSpell[i];
          descriptions.Append(string.Format(kv.Key, kv.Value)).Append("\n");
        }
        else if (nextPopupSpell == null)
        {
          var kv = currentPopupSpell[i];
          descriptions.Append(string.Format(kv.Key, kv.Value)).Append("\n");
        }
        else
        {
          var kv = currentPopupSpell[i];
          var kvNew = nextPopupSpell[i];

          float currentValue, nextValue;
          string additionalColoredInfo = string.Empty;
          // Same comparison as the building stats above.
          if (float.TryParse(kv.Value, out currentValue) && float.TryParse(kvNew.Value, out nextValue))
          {
            var v = (float)Math.Round((decimal)(nextValue - currentValue), 3);
            if (v > 0)
            {
              additionalColoredInfo = " [right] [ffff00]" + kvNew.Value + "[-] [008800](+" + v + ")[-]";
            }
            else if (v < 0)
            {
              additionalColoredInfo = " [right] [ffff00]" + kvNew.Value + "[-] [008800](" + v + ")[-]";
            }
          }
          else if (kv.Value != kvNew.Value)
          {
            additionalColoredInfo = " [right] [ffff00]" + kvNew.Value + "[-]";

          }

          descriptions.Append(string.Format(kv.Key, kv.Value)).Append(additionalColoredInfo).Append("\n");
        }
      }
      // A blank line follows each spell block.
      descriptions.Append("\n");
    }
    // Stored for UpdatePopupContents to pass into SetContents.
    popupDescr = descriptions.ToString();
  }

  private void ShowSharePopup()
  {
    // Instantiated from ingamePopupPrefab under the centre panel.
    var ingamePopup = NGUITools.AddChild(GuiBase.PanelCenter, ingamePopupPrefab.gameObject).GetComponent<ArtifactPopup>();
    ingamePopup.StartAnimation(transform);
    ingamePopup.SetBuilding(buildingKind, currentLevel);
    // A level above 1 uses upgrade wording, otherwise unlock wording; the buy handlers call this
    // only at level 1.
    if (currentLevel > 1)
    {
      ingamePopup.SetText(ArtifactPopup.PopupType.BuildingUpgrade, Localization.Localize("BuildingUpgradeDone"), string.Format(Localization.Localize("BuildingUpgradeDoneDescr")), "sharpen-blue", false, false);
    }
    else
    {
      ingamePopup.SetText(ArtifactPopup.PopupType.BuildingUnlock, Localization.Localize("BuildingUnlockDone"), string.Format(Localization.Localize("BuildingUnlockDoneDescr")), "sharpen-orange", false, false);

    }
    // Dependencies update when the popup closes, matching what the non-share path does at once.
    ingamePopup.onClose = () => DefaultUnlockButton.UpdateDependenciesGeneric(buildingKind, currentLevel);
  }
}
