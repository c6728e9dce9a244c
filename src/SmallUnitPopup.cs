/*
 * Upgrade popup for one unit kind; SetMonsterKind stores the kind and fills the popup from the
 * unit's config.
 */
using System;

public class SmallUnitPopup : SmallUpgradePopup
{
    private MonsterKind monsterKind;

    public void SetMonsterKind(MonsterKind kind)
    {
        monsterKind = kind;
        UpdatePopupContents();
    }

    protected override Enum Kind
    {
        get { return monsterKind; }
    }

    protected override Requirements ReadLevels(SessionPlayer player)
    {
        MonsterConfig config = MonstersSetup.GetMonsterConfig(monsterKind);
        // Unlike spells, the stored upgrade level serves directly as the current level, and the
        // cap comes only from the config.
        currentLevel = player.GetMonsterUpgradeLevel(monsterKind);
        maxLevel = config.MaxLevel;
        upgradeCost = player.GetNextMonsterUpgradeCost(monsterKind);
        return config.Reqs;
    }

    protected override bool Upgrade(int rubyPrice)
    {
        return Session.sessionPlayer.UpgradeMonster(monsterKind, rubyPrice);
    }
}
