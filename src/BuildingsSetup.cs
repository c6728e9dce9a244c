/*
 * Builds and serves the fixed table of building configs keyed by BuildingKind. The static
 * constructor registers every kind through Add, which fills in the role-dependent defaults and
 * stores the config. All lookups then go through GetBuildingConfig, which throws for an
 * unregistered kind. Each race has exactly one building per role, and the neutral Cage sits under
 * role None.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static table of building configs: for each race one building per role, and the neutral Cage.
/// </summary>
public static class BuildingsSetup
{
	public static Dictionary<BuildingKind, BuildingConfig> Buildings = new Dictionary<BuildingKind, BuildingConfig>();

	static BuildingsSetup()
	{
		// These two generation tables are shared by reference: all three wood generators use one
		// object and all three crystal generators the other. Changing one at run time therefore
		// changes its counterparts in the other races.
		var wood = new GameResourcesLevel(wood: new lfloat(4, 2));
		var crystal = new GameResourcesLevel(crystal: new lfloat(2, 1));

		Add(BuildingKind.HumanMain, BuildingRole.Main, Race.Human, 5000, 5, new GameResources(), null, MonstersSetup.Ranged(SpellKind.DefaultRangedAttack, 30, 8, 1));
		Add(BuildingKind.Lumbermill, BuildingRole.WoodGenerator, Race.Human, 1000, 2, new GameResources(wood: 50), wood);
		Add(BuildingKind.CrystalMine, BuildingRole.CrystalGenerator, Race.Human, 1000, 2, new GameResources(wood: 100), crystal);
		Add(BuildingKind.Boiler, BuildingRole.Tower, Race.Human, 1500, 4, new GameResources(wood: 150, crystal: 50), null, MonstersSetup.Ranged(SpellKind.WaveOfSteam, 60, 10, 1.5f));
		Add(BuildingKind.Bastion, BuildingRole.Barracks, Race.Human, 2500, 6, new GameResources(wood: 200, crystal: 100), null, MonstersSetup.Ranged(SpellKind.DefaultRangedAttack, 40, 8, 1));
		// Add returns the stored config, so this line caps the Cage at one level; it gets no
		// generation and no attack.
		Add(BuildingKind.Cage, BuildingRole.None, Race.Neutral, 1500, 2, new GameResources()).MaxLevel = 1;

		Add(BuildingKind.NatureMain, BuildingRole.Main, Race.Nature, 5000, 5, new GameResources(), null, MonstersSetup.Ranged(SpellKind.DefaultRangedAttack, 30, 8, 1));
		Add(BuildingKind.BloomingWood, BuildingRole.WoodGenerator, Race.Nature, 1000, 2, new GameResources(wood: 50), wood);
		Add(BuildingKind.CrystalTemple, BuildingRole.CrystalGenerator, Race.Nature, 1000, 2, new GameResources(wood: 100), crystal);
		Add(BuildingKind.PredatorFlower, BuildingRole.Tower, Race.Nature, 1500, 4, new GameResources(wood: 150, crystal: 50), null, MonstersSetup.Melee(SpellKind.DefaultMeleeAttack, 80, 1.5f, 3));
		Add(BuildingKind.ElfCamp, BuildingRole.Barracks, Race.Nature, 2500, 6, new GameResources(wood: 200, crystal: 100), null, MonstersSetup.Ranged(SpellKind.ArcherAttack, 40, 8, 1));

		Add(BuildingKind.InvadersMain, BuildingRole.Main, Race.Aliens, 5000, 5, new GameResources(), null, MonstersSetup.Ranged(SpellKind.DefaultRangedAttack, 30, 8, 1));
		Add(BuildingKind.WoodPowerStation, BuildingRole.WoodGenerator, Race.Aliens, 1000, 2, new GameResources(wood: 50), wood);
		Add(BuildingKind.PrismaticEnergiser, BuildingRole.CrystalGenerator, Race.Aliens, 1000, 2, new GameResources(wood: 100), crystal);
		Add(BuildingKind.PrismaticTower, BuildingRole.Tower, Race.Aliens, 1500, 4, new GameResources(wood: 150, crystal: 50), null, MonstersSetup.Ranged(SpellKind.DefaultRangedAttack, 60, 10, 1.5f));
		Add(BuildingKind.WarpGate, BuildingRole.Barracks, Race.Aliens, 2500, 6, new GameResources(wood: 200, crystal: 100), null, MonstersSetup.Ranged(SpellKind.DefaultRangedAttack, 40, 8, 1));
	}

	/// <summary>
	/// Main buildings grow to 4 levels, one per tier; upgrades of the main cost three times as much.
	/// </summary>
	static BuildingConfig Add(BuildingKind kind, BuildingRole role, Race race, float hp, float armor, GameResources cost,
		GameResourcesLevel generation = null, SpellConfig attack = null)
	{
		bool main = role == BuildingRole.Main;
		// Role decides the upgrade-cost table and whether MainBuilding joins the Building flag. A
		// missing generation becomes an empty table, so MakeLevel can always level it. Every
		// building gets the same vision, width, mass and health-bar placement.
		var config = new BuildingConfig
		{
			BuildingKind = kind,
			BuildingRole = role,
			MaxLevel = main ? 4 : 5,
			ConstructionCost = cost,
			UpgradeCost = main ? new GameResourcesLevel(new lfloat(300, 150), new lfloat(150, 75)) : new GameResourcesLevel(new lfloat(100, 50), new lfloat(50, 25)),
			ResourceGeneration = generation ?? new GameResourcesLevel(),
			UnitConfig = new UnitConfig
			{
				Race = race,
				MaxHP = hp,
				MaxHpKoef = 0.1f,
				Armor = armor,
				Category = main ? UnitCategory.Building | UnitCategory.MainBuilding : UnitCategory.Building,
				DamageEffects = DamageEffect.Sparks,
				VisionRange = 10,
				HalfWidth = 2,
				Mass = 1000,
				HealthBarOffset = new Vector3(0, 5, 0),
				HealthBarSizeScale = 2
			}
		};
		// Only attacking buildings get a spell; generators and the Cage keep an empty SpellConfig
		// list.
		if (attack != null)
			config.SpellConfig.Add(attack);
		// Dictionary.Add throws on a kind registered twice, which inside the static constructor
		// surfaces as a TypeInitializationException.
		Buildings.Add(kind, config);
		return config;
	}

	public static BuildingConfig GetBuildingConfig(BuildingKind buildingKind)
	{
		BuildingConfig config;
		// Unknown kinds, including BuildingKind.None, throw instead of returning null.
		if (!Buildings.TryGetValue(buildingKind, out config))
			throw new Exception(String.Format("Cannot find building {0} config", buildingKind));
		return config;
	}

	public static BuildingLevelConfig GetBuildingLevelConfig(BuildingKind buildingKind, int level)
	{
		return GetBuildingConfig(buildingKind).MakeLevel(level);
	}

	public static BuildingRole GetBuildingRole(BuildingKind buildingKind)
	{
		return GetBuildingConfig(buildingKind).BuildingRole;
	}

	public static int GetMaxLevel(BuildingKind buildingKind)
	{
		return GetBuildingConfig(buildingKind).MaxLevel;
	}

	/// <summary>
	/// Linear scan over all configs. Because each race has one building per role, the first match
	/// is the only one: Nature with Tower gives PredatorFlower, and Neutral with None gives the
	/// Cage. Pairs with no building, such as Neutral with Main, throw.
	/// </summary>
	public static BuildingKind GetBuildingKind(Race race, BuildingRole role)
	{
		foreach (var config in Buildings.Values)
		{
			if (config.BuildingRole == role && config.UnitConfig.Race == race)
				return config.BuildingKind;
		}
		throw new Exception(String.Format("Cannot find {0} building of race {1}", role, race));
	}
}
