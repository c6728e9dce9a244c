/*
 * Builds a table from every MonsterKind to its MonsterConfig, once, in the static constructor, and
 * answers lookups from it. Add makes a base entry and derives most unit stats from the category
 * flags. Variant clones an entry already in the table and changes only its kind, hit points and
 * health bar scale. Ranged, Melee and Heal build the spell entries passed to Add. After all
 * entries exist, each unit of a tier gets a requirement on every unit of the tier below, per
 * TiersSetup. A Variant must come after the Add of its base, and every kind named in TiersSetup
 * must have been added, or the indexer throws.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Static table of unit configs, one per MonsterKind. Variant kinds (small, boss and the like) copy
/// their base unit with other hit points.
/// </summary>
public static class MonstersSetup
{
	/// <summary>
	/// Public and writable. Add and Variant insert with Dictionary.Add, so listing a kind twice
	/// throws while the static constructor runs and the type fails to initialize.
	/// </summary>
	public static Dictionary<MonsterKind, MonsterConfig> Monsters = new Dictionary<MonsterKind, MonsterConfig>();

	/// <summary>
	/// Presets combined with bitwise OR. Add reads the Hero, Mechanical and Massive bits of the
	/// category it gets to pick heal, energy, damage effect, width and mass.
	/// </summary>
	const UnitCategory Infantry = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Average;
	const UnitCategory Machine = UnitCategory.Ground | UnitCategory.Mechanical | UnitCategory.Armored;
	const UnitCategory Beast = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Massive;
	const UnitCategory Flyer = UnitCategory.Flying | UnitCategory.Biological;
	const UnitCategory Aircraft = UnitCategory.Flying | UnitCategory.Mechanical;
	const UnitCategory Hero = UnitCategory.Ground | UnitCategory.Biological | UnitCategory.Hero;

	static MonstersSetup()
	{
		// After the category come hit points, armor, speed, buy cost, crystal research cost and
		// build time, then the spells. Hero entries take ready spell configs from SpellsSetup. Add
		// clears DefaultAttack on every spell after the first, here the Healing config.
		Add(MonsterKind.SteamHero, Race.Human, Hero, 1000, 2, 3.5f, new GameResources(), 0, 0, SpellsSetup.GetSpellConfig(SpellKind.SteamShot), SpellsSetup.GetSpellConfig(SpellKind.Healing));
		// Worked example: 200 hit points, no armor, 50 wood to buy, no research crystal and build
		// time 3, so BuildCooldown 3 and ResearchTime 6. Ranged with damage 20, range 6 and
		// cooldown 1 gives lfloat(20, 2) and GlobalCooldown 0.5.
		Add(MonsterKind.RevoGirl, Race.Human, Infantry, 200, 0, 2.5f, new GameResources(wood: 50), 0, 3, Ranged(SpellKind.DefaultRangedAttack, 20, 6, 1));
		// Of the two melee spells, FuriousHit keeps its flags and HammerHitHigh loses
		// DefaultAttack in Add. Both keep Melee's default range of 1.5.
		Add(MonsterKind.Hammer, Race.Human, Infantry, 400, 2, 2.2f, new GameResources(wood: 75), 50, 4, Melee(SpellKind.FuriousHit, 40, 1.2f), Melee(SpellKind.HammerHitHigh, 60, 3));
		Add(MonsterKind.SawMachine, Race.Human, Machine, 900, 4, 2, new GameResources(wood: 100, crystal: 50), 100, 6, Melee(SpellKind.DefaultMeleeAttack, 60, 1));
		Add(MonsterKind.SteamoCopter, Race.Human, Aircraft, 500, 1, 3, new GameResources(wood: 100, crystal: 75), 150, 6, Ranged(SpellKind.CopterShot, 35, 6, 1));
		// Machine plus Massive: the Mechanical bit gives Sparks, and Massive gives HalfWidth 1 and
		// Mass 5 instead of 0.5 and 1.
		Add(MonsterKind.SteamTank, Race.Human, Machine | UnitCategory.Massive, 2000, 8, 1.5f, new GameResources(wood: 200, crystal: 150), 250, 10, Ranged(SpellKind.TankShot, 100, 7, 2));
		Add(MonsterKind.Cannon, Race.Human, Machine, 700, 2, 1.2f, new GameResources(wood: 150, crystal: 200), 250, 10, Ranged(SpellKind.CannonShot, 150, 12, 3));
		// Add returns the stored config, so the death spell lands on the object the table holds.
		// No other entry here gets a DeathSpell.
		Add(MonsterKind.Airship, Race.Human, Aircraft | UnitCategory.Massive, 4000, 6, 1, new GameResources(wood: 300, crystal: 300), 400, 15, Ranged(SpellKind.AirShipShot, 200, 8, 2))
			.DeathSpell = new SpellConfig { SpellKind = SpellKind.AirCrash, SplashAttackDamage = 500, SplashAttackRadius = 4, SplashMaxMonsterCount = 10 };
		// Variant sets the health bar scale from the new kind's name suffix, so SteamHeroEnemy,
		// with neither Boss nor Small, keeps scale 1.
		Variant(MonsterKind.SteamHeroEnemy, MonsterKind.SteamHero, 1000);
		Variant(MonsterKind.RevoGirlSmall, MonsterKind.RevoGirl, 100);
		Variant(MonsterKind.HammerBoss, MonsterKind.Hammer, 2000);
		Variant(MonsterKind.SawMachineSmall, MonsterKind.SawMachine, 450);
		Variant(MonsterKind.SawMachineBoss, MonsterKind.SawMachine, 4500);
		Variant(MonsterKind.SawMachineCrystal, MonsterKind.SawMachine, 900);
		Variant(MonsterKind.SteamoCopterBoss, MonsterKind.SteamoCopter, 2500);
		Variant(MonsterKind.SteamTankSmall, MonsterKind.SteamTank, 1000);
		Variant(MonsterKind.SteamTankBoss, MonsterKind.SteamTank, 10000);
		Variant(MonsterKind.CannonSmall, MonsterKind.Cannon, 350);
		Variant(MonsterKind.CannonBoss, MonsterKind.Cannon, 3500);

		Add(MonsterKind.Elf, Race.Nature, Hero, 1000, 2, 3.5f, new GameResources(), 0, 0, SpellsSetup.GetSpellConfig(SpellKind.Lightning), SpellsSetup.GetSpellConfig(SpellKind.Healing));
		Add(MonsterKind.ElfArcher, Race.Nature, Infantry, 200, 0, 2.5f, new GameResources(wood: 50), 0, 3, Ranged(SpellKind.ArcherAttack, 20, 7, 1));
		Add(MonsterKind.Scorpion, Race.Nature, Beast, 400, 3, 2.2f, new GameResources(wood: 75), 50, 4, Melee(SpellKind.DefaultMeleeAttack, 40, 1.2f));
		// Charge passes an explicit range of 4 instead of Melee's 1.5, with damage 120 and
		// cooldown 10.
		Add(MonsterKind.Mastadont, Race.Nature, Beast, 1000, 4, 1.8f, new GameResources(wood: 100, crystal: 50), 100, 6, Melee(SpellKind.BearAttack, 60, 1), Melee(SpellKind.Charge, 120, 10, 4));
		// Grab deals zero damage, so its lfloat is built from 0 and 0.
		Add(MonsterKind.Eagle, Race.Nature, Flyer, 500, 1, 3, new GameResources(wood: 100, crystal: 75), 150, 6, Ranged(SpellKind.EagleAttack, 35, 5, 1), Ranged(SpellKind.Grab, 0, 3, 15));
		// The second spell comes from Heal, which targets friends and, unlike Ranged and Melee,
		// sets no GlobalCooldown.
		Add(MonsterKind.Druid, Race.Nature, Infantry, 700, 2, 2, new GameResources(wood: 150, crystal: 150), 250, 10, Ranged(SpellKind.DefaultRangedAttack, 40, 8, 1.5f), Heal(SpellKind.DruidHeal, 100, 8, 5));
		Add(MonsterKind.Ent, Race.Nature, Beast | UnitCategory.Wooden, 2500, 6, 1.2f, new GameResources(wood: 200, crystal: 200), 250, 10, Melee(SpellKind.TreeAttack, 150, 2));
		Add(MonsterKind.Dragon, Race.Nature, Flyer | UnitCategory.Massive, 4000, 6, 1.5f, new GameResources(wood: 300, crystal: 300), 400, 15, Ranged(SpellKind.FireWindGround, 200, 6, 2), Ranged(SpellKind.FireWindAir, 150, 6, 2));
		Add(MonsterKind.GiantAnt, Race.Nature, Beast, 300, 2, 2.5f, new GameResources(wood: 50), 0, 3, Melee(SpellKind.GiantAntPoison, 30, 1));
		// Neither Biological nor Mechanical. Without Mechanical the damage effect falls to Blood,
		// and without Massive it gets HalfWidth 0.5 and Mass 1.
		Add(MonsterKind.LightningBall, Race.Nature, UnitCategory.Flying | UnitCategory.Invul, 100, 0, 4, new GameResources(), 0, 0, Ranged(SpellKind.BallLightningShot, 60, 5, 1));
		Add(MonsterKind.Tornado, Race.Nature, UnitCategory.Ground | UnitCategory.Invul, 100, 0, 3, new GameResources(), 0, 0, Melee(SpellKind.TornadoAttack, 40, 0.5f, 2));
		Add(MonsterKind.RootTrap, Race.Nature, UnitCategory.Ground | UnitCategory.Wooden, 500, 2, 0, new GameResources(), 0, 0, Melee(SpellKind.DefaultMeleeAttack, 20, 1));
		Add(MonsterKind.WallPlant, Race.Nature, UnitCategory.Ground | UnitCategory.Wooden, 3000, 8, 0, new GameResources(), 0, 0, Melee(SpellKind.DefaultMeleeAttack, 10, 2));
		// A Hero-category unit with an ordinary Ranged attack. The Hero bit alone gives it
		// auto-heal 5, energy 100 and energy regeneration 5.
		Add(MonsterKind.Atara, Race.Nature, Hero, 1500, 3, 3, new GameResources(), 0, 0, Ranged(SpellKind.ElfAttackRanged, 60, 7, 1));
		Variant(MonsterKind.ElfArcherBoss, MonsterKind.ElfArcher, 1000);
		Variant(MonsterKind.ScorpionSmall, MonsterKind.Scorpion, 200);
		Variant(MonsterKind.ScorpionBoss, MonsterKind.Scorpion, 2000);
		Variant(MonsterKind.MastadontSmall, MonsterKind.Mastadont, 500);
		Variant(MonsterKind.MastadontBoss, MonsterKind.Mastadont, 5000);
		Variant(MonsterKind.EagleSmall, MonsterKind.Eagle, 250);
		Variant(MonsterKind.EagleBoss, MonsterKind.Eagle, 2500);
		Variant(MonsterKind.EntSmall, MonsterKind.Ent, 1250);
		Variant(MonsterKind.EntBoss, MonsterKind.Ent, 12500);
		Variant(MonsterKind.GiantAntSmall, MonsterKind.GiantAnt, 150);

		Add(MonsterKind.AlienHero, Race.Aliens, Hero, 1000, 2, 3.5f, new GameResources(), 0, 0, SpellsSetup.GetSpellConfig(SpellKind.AlienShot), SpellsSetup.GetSpellConfig(SpellKind.Healing));
		Add(MonsterKind.AlienWithGun, Race.Aliens, Infantry, 200, 0, 2.5f, new GameResources(wood: 50), 0, 3, Ranged(SpellKind.AlienGunShot, 20, 6, 1));
		// Only 150 hit points but a 300-damage melee spell, giving lfloat(300, 30).
		Add(MonsterKind.WalkingMine, Race.Aliens, Machine, 150, 0, 3, new GameResources(wood: 75), 50, 4, Melee(SpellKind.MineExplode, 300, 1));
		Add(MonsterKind.Interceptor, Race.Aliens, Aircraft, 500, 1, 3.5f, new GameResources(wood: 100, crystal: 75), 100, 6, Ranged(SpellKind.DefaultRangedAttack, 35, 6, 1));
		Add(MonsterKind.DeathBall, Race.Aliens, Machine, 900, 4, 2, new GameResources(wood: 100, crystal: 50), 150, 6, Melee(SpellKind.DeathBallAttack, 60, 1));
		Add(MonsterKind.Disenergizer, Race.Aliens, Machine, 700, 2, 1.5f, new GameResources(wood: 150, crystal: 200), 250, 10, Ranged(SpellKind.DisenergizerShot, 80, 9, 2), Ranged(SpellKind.ChainLightning, 100, 9, 10));
		Add(MonsterKind.MindController, Race.Aliens, Infantry, 600, 2, 2, new GameResources(wood: 150, crystal: 150), 250, 10, Ranged(SpellKind.DefaultRangedAttack, 40, 8, 1.5f), Ranged(SpellKind.MindControl, 0, 8, 20));
		Add(MonsterKind.Ufo, Race.Aliens, Aircraft | UnitCategory.Massive, 4000, 6, 1, new GameResources(wood: 300, crystal: 300), 400, 15, Ranged(SpellKind.DefaultRangedAttack, 200, 8, 2), Ranged(SpellKind.StealUnit, 0, 10, 30));
		Add(MonsterKind.EnergyWall, Race.Aliens, UnitCategory.Ground | UnitCategory.Mechanical, 3000, 8, 0, new GameResources(), 0, 0, Melee(SpellKind.DefaultMeleeAttack, 10, 2));

		// A tier's units require the units of the tier below (TiersSetup), as the hero spells require the spells below them.
		foreach (Dictionary<int, List<MonsterKind>> tiers in TiersSetup.Monsters.Values)
			foreach (KeyValuePair<int, List<MonsterKind>> tier in tiers)
				if (tiers.ContainsKey(tier.Key - 1))
					foreach (MonsterKind kind in tier.Value)
						foreach (MonsterKind below in tiers[tier.Key - 1])
							Monsters[kind].Reqs.Add(new MonsterRequirement(below));
	}

	/// <summary>
	/// Builds and stores one base entry. The buy cost is kept as given and the research cost is
	/// crystal only. BuildCooldown equals the build time and ResearchTime is twice it, so Cannon
	/// with build time 10 gets ResearchTime 20. Vision, aggro, auto-heal delay and Z limits are the
	/// same for every unit.
	/// </summary>
	static MonsterConfig Add(MonsterKind kind, Race race, UnitCategory category, float hp, float armor, float speed, GameResources buyCost, int researchCrystal,
		float buildTime, params SpellConfig[] spells)
	{
		bool hero = (category & UnitCategory.Hero) != 0;
		// Starts at 1, so the first spell keeps its DefaultAttack and every later one is marked
		// not default. PlayerClass.ResearchDefaultAttack picks the first flagged spell. With no
		// spells the loop does nothing and the list is empty.
		for (int i = 1; i < spells.Length; i++)
			spells[i].DefaultAttack = false;
		var config = new MonsterConfig
		{
			MonsterKind = kind,
			Reqs = new Requirements(),
			BuyCost = buyCost,
			ResearchCost = new GameResources(crystal: researchCrystal),
			BuildTime = buildTime,
			BuildCooldown = buildTime,
			SpellConfig = new List<SpellConfig>(spells),
			UnitConfig = new UnitConfig
			{
				Race = race,
				Category = category,
				MaxHP = hp,
				Armor = armor,
				Speed = speed,
				VisionRange = 10,
				AutoHealSpeed = hero ? 5 : 0,
				AutoHealDelay = 5,
				MaxEnergy = hero ? 100 : 0,
				InitialEnergy = hero ? 100 : 0,
				EnergyRegenSpeed = hero ? 5 : 0,
				DamageEffects = (category & UnitCategory.Mechanical) != 0 ? DamageEffect.Sparks : DamageEffect.Blood,
				HalfWidth = (category & UnitCategory.Massive) != 0 ? 1 : 0.5f,
				Mass = (category & UnitCategory.Massive) != 0 ? 5 : 1,
				ResearchTime = buildTime * 2,
				AggroTime = 3,
				AggroRangeFront = 8,
				AggroRangeBack = 3,
				AggroMemory = 5,
				MinZ = -1,
				MaxZ = 1
			}
		};
		Monsters.Add(kind, config);
		return config;
	}

	/// <summary>
	/// Needs baseKind in the table already; a missing base throws KeyNotFoundException from the
	/// indexer.
	/// </summary>
	static void Variant(MonsterKind kind, MonsterKind baseKind, float hp)
	{
		var config = Monsters[baseKind].Clone();
		config.MonsterKind = kind;
		config.UnitConfig.MaxHP = hp;
		// Boss gives 1.5, Small gives 0.75 and any other suffix gives 1. Boss is tested first.
		config.UnitConfig.HealthBarSizeScale = kind.ToString().EndsWith("Boss") ? 1.5f : kind.ToString().EndsWith("Small") ? 0.75f : 1;
		Monsters.Add(kind, config);
	}

	/// <summary>
	/// The damage pair is the damage and a tenth of it, GlobalCooldown is half the cooldown and the
	/// cast time is 0.1. For example, CannonShot 150, 12, 3 gives lfloat(150, 15), range 12,
	/// cooldown 3 and global cooldown 1.5.
	/// </summary>
	internal static SpellConfig Ranged(SpellKind kind, float damage, float range, float cooldown)
	{
		return new SpellsSetup.DefaultRangedAttack
		{
			SpellKind = kind, AttackDamage = new lfloat(damage, damage * 0.1f), AttackRange = range,
			CooldownDelay = cooldown, GlobalCooldown = cooldown / 2, CastTime = 0.1f
		};
	}

	/// <summary>
	/// Same shape as Ranged, plus IncludeCategory limited to Ground, with range defaulting to 1.5.
	/// For example, TreeAttack 150, 2 gives lfloat(150, 15), range 1.5, cooldown 2 and global
	/// cooldown 1.
	/// </summary>
	internal static SpellConfig Melee(SpellKind kind, float damage, float cooldown, float range = 1.5f)
	{
		return new SpellsSetup.DefaultMeleeAttack
		{
			SpellKind = kind, AttackDamage = new lfloat(damage, damage * 0.1f), AttackRange = range,
			CooldownDelay = cooldown, GlobalCooldown = cooldown / 2, CastTime = 0.1f, IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
		};
	}

	/// <summary>
	/// An automatic, friend-targeted ranged spell with fire angle 360 and cast time 0.5. For
	/// example, DruidHeal 100, 8, 5 gives lfloat(100, 10), range 8 and cooldown 5.
	/// </summary>
	static SpellConfig Heal(SpellKind kind, float power, float range, float cooldown)
	{
		return new SpellConfig
		{
			SpellKind = kind, Kind = SpellTarget.OnFriend, SpellRange = SpellRange.Ranged, Automatic = true, MaxFireAngle = 360,
			AttackDamage = new lfloat(power, power * 0.1f), AttackRange = range, CooldownDelay = cooldown, CastTime = 0.5f
		};
	}

	/// <summary>
	/// Throws a plain Exception naming the kind instead of returning null.
	/// </summary>
	public static MonsterConfig GetMonsterConfig(MonsterKind monsterKind)
	{
		MonsterConfig config;
		if (!Monsters.TryGetValue(monsterKind, out config))
			throw new Exception(String.Format("Cannot find monster {0} config", monsterKind));
		return config;
	}

	/// <summary>
	/// Throws like GetMonsterConfig for an unknown kind; otherwise hands the level to the config's
	/// MakeLevel.
	/// </summary>
	public static MonsterLevelConfig GetMonsterLevelConfig(MonsterKind monsterKind, int level)
	{
		return GetMonsterConfig(monsterKind).MakeLevel(level);
	}
}
