/*
 * Holds one building kind's fixed tuning and turns it into per-level snapshots. MakeLevel combines
 * the role with leveled unit stats, upgrade cost and resource generation, plus the gold drop and
 * research unlock price that GoldSetup keys by BuildingKind. ToPopup builds tooltip text from the
 * requirements and the construction cost, adding the requirements line only when there is at least
 * one requirement.
 */
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Per-kind building setup that builds level snapshots; gold unlock prices and drops come from
/// GoldSetup.
/// </summary>
public class BuildingConfig
{
	public BuildingKind BuildingKind;
	public BuildingRole BuildingRole;
	/// <summary>
	/// BuildingsSetup.Add always overwrites this default, and the Cage is then set to 1.
	/// </summary>
	public int MaxLevel = 5;
	public Requirements Reqs = new Requirements();
	public GameResources ConstructionCost = new GameResources();
	public GameResourcesLevel UpgradeCost = new GameResourcesLevel();
	public GameResourcesLevel ResourceGeneration = new GameResourcesLevel();
	public UnitConfig UnitConfig;
	public List<SpellConfig> SpellConfig = new List<SpellConfig>();
	public float Zoffset;

	public BuildingLevelConfig MakeLevel(int level)
	{
		return new BuildingLevelConfig(
			BuildingRole,
			UnitConfig.MakeLevel(level, MaxLevel, GoldSetup.BuildingDrop[BuildingKind]),
			new GameResources(UpgradeCost.MakeLevel(level)),
			new GameResources(ResourceGeneration.MakeLevel(level)),
			lfloat.GetValue(GoldSetup.BuildingResearchUnlockCost[BuildingKind], level));
	}

	public string ToPopup(SessionPlayer player)
	{
		StringBuilder result = new StringBuilder(256);

		if (Reqs.Count > 0)
			result.Append(string.Format(Localization.Localize("Requirements"), Reqs.ToString(player))).Append("\n");

		result.Append(string.Format(Localization.Localize("BuyCost"), ConstructionCost)).Append("\n");
		return result.ToString();
	}
}
