/*
 * Describes one monster kind and turns it into a per-level MonsterLevelConfig. MakeLevel combines
 * the unit's level data, new GameResources built from the buy and research costs, the build
 * timings and an upgrade cost read from GoldSetup. ToPopup builds a localized text summary.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;

public class MonsterConfig
{
    public MonsterKind MonsterKind;
    public int MaxLevel = 20;
    public Requirements Reqs;
    public GameResources BuyCost = new GameResources();
    public GameResources ResearchCost = new GameResources();
    public UnitConfig UnitConfig;
    public float BuildTime;
    public float BuildCooldown;
    public List<SpellConfig> SpellConfig = new List<SpellConfig>();
    public SpellConfig DeathSpell;

    public int UnlockCost
    {
        get
        {
            return GoldSetup.MonsterUnlockCost(MonsterKind);
        }
    }

    /// <summary>
    /// Indexes GoldSetup.MonsterDrop directly, so a kind with no drop entry throws; UnitConfig must
    /// also be set.
    /// </summary>
    public MonsterLevelConfig MakeLevel(int level)
    {
        return new MonsterLevelConfig(
            UnitConfig.MakeLevel(level, MaxLevel, GoldSetup.MonsterDrop[MonsterKind]),
            new GameResources(BuyCost),
            new GameResources(ResearchCost),
            BuildTime,
            BuildCooldown, 
            GetUpgradeCost(level));
    }

    private int GetUpgradeCost(int level)
    {
        if (!GoldSetup.MonsterUpgradeCost.ContainsKey(MonsterKind))
            return 0;
        // A negative curve value, say -250, becomes Mathf.Max(0, -250) = 0. Kinds missing from the
        // table also cost 0.
        return Mathf.Max(0, GoldSetup.MonsterUpgradeCost[MonsterKind].GetIntValue(level));
    }

    public MonsterConfig Clone()
    {
        return Cloner.Clone(this);
    }

    public string ToPopup(SessionPlayer player)
    {
        StringBuilder result = new StringBuilder(256);

        // Reqs must not be null; the requirements line appears only when Reqs has at least one
        // item.
        if (Reqs.Count > 0)
            result.Append(string.Format(Localization.Localize("Requirements"), Reqs.ToString(player))).Append("\n");

        result.Append(string.Format(Localization.Localize("BuyCost"), BuyCost)).Append("\n");
        result.Append(string.Format(Localization.Localize("BuildCooldown"), BuildCooldown)).Append("\n");
        
        return result.ToString();
    }
}
