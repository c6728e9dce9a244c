/*
 * Unlock-screen tile for the player's building of one role. SetBuildingRole resolves the kind from
 * the session player's race, marks the tile initialized and refreshes it. GetNewState gathers
 * levels, price and requirement checks for DetectState and ShowState, and a click opens the small
 * building popup with GetNewState passed along.
 */
using UnityEngine;

public class BuildingUnlockButton : DefaultUnlockButton
{
    internal BuildingKind buildingKind;

    private void Awake()
    {
        ManualStart();
    }

    public void SetBuildingRole(BuildingRole role)
    {
        initialized = true;
        buildingKind = BuildingsSetup.GetBuildingKind(Session.sessionPlayer.Race, role);
        buttonName.text = Localization.Localize(buildingKind.ToString());
        name = buildingKind.ToString();
        GetNewState();
    }

    public void SetPositionIndex(int i)
    {
        // Two-column grid: index 0 sits at (-235, 155), 1 at (246, 155), 2 at (-235, 7).
        transform.localPosition = new Vector3(481 * (i % 2) - 235, -148 * (i / 2) + 155, -30);
    }

    protected internal override void GetNewState()
    {
        SessionPlayer player = Session.sessionPlayer;
        currentLevel = player.GetBuildingUnlockedLevel(buildingKind);
        nextLevel = player.GetNextUpgradeLevel(buildingKind);
        maxLevel = BuildingsSetup.GetMaxLevel(buildingKind);
        // A cost of -1 marks that no next level exists.
        upgradeCost = nextLevel <= maxLevel ? (int)BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel).ResearchUnlockCost : -1;
        var reqs = BuildingsSetup.GetBuildingConfig(buildingKind).Reqs;
        unlockButtonState = DetectState(currentLevel, maxLevel, reqs.Fits(player), reqs.FitsAtLeastOne(player), player.IsUnlocked(buildingKind), player.EnoughGold(upgradeCost));
        ShowState(Utils.GetSpriteName(buildingKind, "icon90"), reqs.ToString(player));
    }

    protected override void Activate(GameObject go)
    {
        GuiBase.ShowSmallBuildingPopup(transform, buildingKind, GetNewState);
    }
}
