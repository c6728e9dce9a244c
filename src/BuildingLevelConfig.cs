using System.Collections.Generic;

/// <summary>
/// Immutable snapshot of one building level, built by BuildingConfig.MakeLevel.
/// </summary>
public class BuildingLevelConfig
{
	public BuildingLevelConfig(BuildingRole buildingRole, UnitLevelConfig unitLevelConfig, GameResources upgradeIngameCost, GameResources resourceGenerationSpeed, float researchUnlockCost)
	{
		BuildingRole = buildingRole;
		UnitLevelConfig = unitLevelConfig;
		UpgradeIngameCost = upgradeIngameCost;
		ResourceGenerationSpeed = resourceGenerationSpeed;
		ResearchUnlockCost = researchUnlockCost;
	}

	public BuildingRole BuildingRole { get; private set; }
	public UnitLevelConfig UnitLevelConfig { get; private set; }
	/// <summary>
	/// Wood and crystal paid in the level to raise a building to this level.
	/// </summary>
	public GameResources UpgradeIngameCost { get; private set; }
	public GameResources ResourceGenerationSpeed { get; private set; }
	/// <summary>
	/// Gold paid on the upgrade screen to unlock this level.
	/// </summary>
	public float ResearchUnlockCost { get; private set; }

	/// <summary>
	/// One row per generated resource, the key being the format string for the value, as in
	/// UnitLevelConfig.ToPopupList.
	/// </summary>
	public List<KeyValuePair<string, string>> ToPopup()
	{
		var list = new List<KeyValuePair<string, string>>();
		foreach (var pair in ResourceGenerationSpeed)
		{
			list.Add(new KeyValuePair<string, string>("+{0} [" + pair.Key.ToString().ToLower() + "]", pair.Value.ToString()));
		}
		return list;
	}
}
