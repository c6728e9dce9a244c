/*
 * A button for upgrading one monster kind. SetMonsterKind binds the kind, and GetNewState then
 * reads the session player's level, next cost, requirements and gold to pick the button's state
 * and show it. Pressing the button opens a small unit popup, which is given GetNewState as its
 * callback.
 */
using UnityEngine;

public class UnitUnlockButton : DefaultUnlockButton
{
    internal MonsterKind monsterKind;

    private void Awake()
    {
        ManualStart();
    }

    public void SetMonsterKind(MonsterKind kind)
    {
        initialized = true;
        monsterKind = kind;
        buttonName.text = Localization.Localize(kind.ToString());
        name = kind.ToString();
        GetNewState();
    }

    public void SetPositionIndex(int i)
    {
        // Lays the buttons out in two columns and steps down one row for every two. For i=3 this
        // gives x = 481 - 235 = 246 and y = -148 + 155 = 7.
        transform.localPosition = new Vector3(481 * (i % 2) - 235, -148 * (i / 2) + 155, -30);
    }

    protected internal override void GetNewState()
    {
        SessionPlayer player = Session.sessionPlayer;
        MonsterConfig config = MonstersSetup.GetMonsterConfig(monsterKind);
        currentLevel = player.GetMonsterUpgradeLevel(monsterKind);
        nextLevel = currentLevel + 1;
        maxLevel = config.MaxLevel;
        // A cost of -1 marks that there is no level past MaxLevel to buy.
        upgradeCost = nextLevel <= maxLevel ? player.GetNextMonsterUpgradeCost(monsterKind) : -1;
        unlockButtonState = DetectState(currentLevel, maxLevel, config.Reqs.Fits(player), config.Reqs.FitsAtLeastOne(player), player.IsUnlocked(monsterKind), player.EnoughGold(upgradeCost));
        ShowState(Utils.GetSpriteName(monsterKind, "icon90"), config.Reqs.ToString(player));
    }

    protected override void Activate(GameObject go)
    {
        GuiBase.ShowSmallUnitPopup(transform, monsterKind, GetNewState);
    }
}
