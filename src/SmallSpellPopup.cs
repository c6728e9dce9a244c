/*
 * Upgrade popup for one spell kind; SetSpellKind stores the kind and fills the popup.
 */
using System;

public class SmallSpellPopup : SmallUpgradePopup
{
    private SpellKind spellKind;

    public void SetSpellKind(SpellKind kind)
    {
        spellKind = kind;
        UpdatePopupContents();
    }

    protected override Enum Kind
    {
        get { return spellKind; }
    }

    protected override Requirements ReadLevels(SessionPlayer player)
    {
        // The current level is one below the next upgrade level, e.g. a next level of 3 gives 2.
        currentLevel = player.GetNextUpgradeLevel(spellKind) - 1;
        // Endless mode lifts the cap to int.MaxValue.
        maxLevel = player.IsEndlessUnlocked() ? int.MaxValue : SpellsSetup.GetMaxLevel(spellKind);
        upgradeCost = player.GetNextSpellUpgradeCost(spellKind);
        return SpellsSetup.GetSpellConfig(spellKind).Reqs;
    }

    protected override bool Upgrade(int rubyPrice)
    {
        return Session.sessionPlayer.UpgradeSpell(spellKind, rubyPrice);
    }
}
