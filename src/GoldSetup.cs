/*
 * Builds lookup tables keyed by building, monster, spell and campaign kind, plus a small
 * drop-settings class. The static constructor fills all eight dictionaries once, before the
 * class's first use, so callers need no setup call. Most values are lfloat objects, some seeded
 * with Curve entries and read through GetIntValue with a level. MonsterUnlockCost and
 * SpellUnlockCost read level 1. MonsterConfig reads the per-level MonsterUpgradeCost value and
 * indexes MonsterDrop each time it builds a level.
 */
using System.Collections.Generic;

public static class GoldSetup
{
    /// <summary>
    /// A plain int set by its field initializer rather than by the static constructor; as a public
    /// non-readonly static, any code may change it at run time.
    /// </summary>
    public static int MedPackUseCost = 1;
    /// <summary>
    /// Each dictionary below is null until the static constructor runs, and the runtime runs that
    /// before the first access to any static member of GoldSetup. Reading a kind that is missing
    /// from a table through the indexer throws KeyNotFoundException, which is why both unlock
    /// helpers check ContainsKey first.
    /// </summary>
    public static Dictionary<BuildingKind, lfloat> BuildingResearchUnlockCost;
    /// <summary>
    /// Keyed by 16 monster kinds only. Variants such as MastadontSmall or ScorpionBoss have
    /// MonsterDrop entries but none here, so MonsterUnlockCost throws for them while
    /// MonsterConfig.GetUpgradeCost returns 0.
    /// </summary>
    public static Dictionary<MonsterKind, lfloat> MonsterUpgradeCost;
    public static Dictionary<SpellKind, lfloat> SpellUpgradeCost;
    public static Dictionary<Campaign, lfloat> GoldRewardForMissionOnce;
    public static Dictionary<Campaign, lfloat> GoldRewardForMissionEveryWin;
    public static Dictionary<Campaign, lfloat> GoldDropLimitPerMission;

    /// <summary>
    /// MonsterConfig.MakeLevel reads this through the indexer, so every monster kind that gets a
    /// level needs an entry here, even an empty new DropConfig(); otherwise MakeLevel throws
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<MonsterKind, DropConfig> MonsterDrop;
    public static Dictionary<BuildingKind, DropConfig> BuildingDrop;

    /// <summary>
    /// Collection initializers call Dictionary.Add, so a duplicated key throws ArgumentException.
    /// Inside a static constructor that surfaces as TypeInitializationException, and every later
    /// access to GoldSetup fails as well, so each key may appear only once per table.
    /// </summary>
    static GoldSetup()
    {
        // These entries use only the three-number lfloat constructor, with no Curve items added.
        BuildingResearchUnlockCost = new Dictionary<BuildingKind, lfloat>
        {
            {BuildingKind.HumanMain, new lfloat(0, 0, 0)},
            {BuildingKind.Lumbermill, new lfloat(0, 2000, 0)},
            {BuildingKind.CrystalMine, new lfloat(0, 10000, 0)},
            {BuildingKind.Boiler, new lfloat(5000, 5000, 0)},
            {BuildingKind.Bastion, new lfloat(10000, 5000, 0)},
            {BuildingKind.Cage, new lfloat(0, 0, 0)},
            {BuildingKind.NatureMain, new lfloat(0, 0, 0)},
            {BuildingKind.BloomingWood, new lfloat(0, 2000, 0)},
            {BuildingKind.CrystalTemple, new lfloat(0, 10000, 0)},
            {BuildingKind.PredatorFlower, new lfloat(5000, 5000, 0)},
            {BuildingKind.ElfCamp, new lfloat(10000, 5000, 0)},
            {BuildingKind.InvadersMain, new lfloat(0, 0, 0)},
            {BuildingKind.WoodPowerStation, new lfloat(0, 1000, 0)},
            {BuildingKind.PrismaticEnergiser, new lfloat(0, 5000, 0)},
            {BuildingKind.PrismaticTower, new lfloat(5000, 5000, 0)},
            {BuildingKind.WarpGate, new lfloat(10000, 5000, 0)}
        };

        // Each value's collection initializer adds one Curve, which compiles into a call to
        // lfloat's Add method. MonsterUnlockCost reads GetIntValue at level 1, and
        // MonsterConfig.GetUpgradeCost reads it at the requested level. GetUpgradeCost clamps a
        // negative result to 0, but MonsterUnlockCost does not, and several entries here pass a
        // negative third Curve argument.
        MonsterUpgradeCost = new Dictionary<MonsterKind, lfloat>
        {
            {MonsterKind.RevoGirl, new lfloat(250, 250, 0) {new Curve(1, 1, -250, 0)}},
            {MonsterKind.Hammer, new lfloat(250, 250, 0) {new Curve(1, 1, 2250, 0)}},
            {MonsterKind.SawMachine, new lfloat(500, 500, 0) {new Curve(1, 1, 9500, 0)}},
            {MonsterKind.SteamoCopter, new lfloat(1000, 1000, 0) {new Curve(1, 1, 14000, 0)}},
            {MonsterKind.SteamTank, new lfloat(2000, 2000, 0) {new Curve(1, 1, 38000, 0)}},
            {MonsterKind.Cannon, new lfloat(2500, 2500, 0) {new Curve(1, 1, 47500, 0)}},
            {MonsterKind.Airship, new lfloat(5000, 5000, 0) {new Curve(1, 1, 145000, 0)}},
            {MonsterKind.SteamHero, new lfloat(250, 250, 0) {new Curve(1, 1, -250, 0)}},
            {MonsterKind.ElfArcher, new lfloat(250, 250, 0) {new Curve(1, 1, -250, 0)}},
            {MonsterKind.Scorpion, new lfloat(250, 250, 0) {new Curve(1, 1, 2250, 0)}},
            {MonsterKind.Mastadont, new lfloat(500, 500, 0) {new Curve(1, 1, 9500, 0)}},
            {MonsterKind.Eagle, new lfloat(1000, 1000, 0) {new Curve(1, 1, 14000, 0)}},
            {MonsterKind.Ent, new lfloat(2500, 2500, 0) {new Curve(1, 1, 47500, 0)}},
            {MonsterKind.Druid, new lfloat(2000, 2000, 0) {new Curve(1, 1, 38000, 0)}},
            {MonsterKind.Dragon, new lfloat(5000, 5000, 0) {new Curve(1, 1, 145000, 0)}},
            {MonsterKind.Elf, new lfloat(250, 250, 0) {new Curve(1, 1, -250, 0)}}
        };

        // Healing maps to a plain 0, which compiles only through an implicit int-to-lfloat
        // conversion. It therefore has a key, and SpellUnlockCost takes the lookup path rather
        // than the missing-key branch.
        SpellUpgradeCost = new Dictionary<SpellKind, lfloat>
        {
            {SpellKind.Healing, 0},
            {SpellKind.SteamShot, new lfloat(750, 750, 0) {new Curve(1, 1, 4500, 0)}},
            {SpellKind.JetPack, new lfloat(500, 500, 0) {new Curve(1, 1, 2000, 0)}},
            {SpellKind.Grenade, new lfloat(1000, 1000, 0) {new Curve(1, 1, 6000, 0)}},
            {SpellKind.SmokeGrenade, new lfloat(500, 500, 0) {new Curve(1, 1, 4500, 0)}},
            {SpellKind.FlameThrower, new lfloat(3000, 3000, 0) {new Curve(1, 1, 27000, 0)}},
            {SpellKind.Follow, new lfloat(1000, 1000, 0) {new Curve(1, 1, 19000, 0)}},
            {SpellKind.CallTheBomb, new lfloat(5000, 5000, 0) {new Curve(1, 1, 95000, 0)}},
            {SpellKind.Lightning, new lfloat(750, 750, 0) {new Curve(1, 1, 4500, 0)}},
            {SpellKind.ChainLightning, new lfloat(500, 500, 0) {new Curve(1, 1, 2250, 0)}},
            {SpellKind.BallLightning, new lfloat(1000, 1000, 0) {new Curve(1, 1, 6000, 0)}},
            {SpellKind.Tornado, new lfloat(1000, 1000, 0) {new Curve(1, 1, 5000, 0)}},
            {SpellKind.Earthquake, new lfloat(3000, 3000, 0) {new Curve(1, 1, 27000, 0)}},
            {SpellKind.Blizzard, new lfloat(2000, 2000, 0) {new Curve(1, 1, 18000, 0)}},
            {SpellKind.VolcanoEruption, new lfloat(5000, 5000, 0) {new Curve(1, 1, 95000, 0)}}
        };

        // These curves use the overload that takes a DifficultyLevel first. Human and Nature list
        // Insane twice, the extra curve with different numbers, while Aliens has one curve per
        // difficulty. DemoCampaign uses the constant 1000*1000, that is 1,000,000, converted to
        // lfloat.
        GoldRewardForMissionOnce = new Dictionary<Campaign, lfloat>
        {
            {Campaign.HumanCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 0, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 0, 600), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 700), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 0, 800), new Curve(DifficultyLevel.Insane, 1, 1, 1000, 0)}},
            {Campaign.NatureCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 0, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 0, 600), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 700), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 0, 800), new Curve(DifficultyLevel.Insane, 1, 1, 1000, 0)}},
            {Campaign.AliensCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 0, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 0, 625), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 750), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 0, 875)}},
            {Campaign.DemoCampaign, 1000*1000}
        };

        // Every campaign here has exactly one curve per difficulty. The Aliens curves differ from
        // Human and Nature in the fourth argument (250 instead of 0) and in the fifth.
        // DemoCampaign gets 10000.
        GoldRewardForMissionEveryWin = new Dictionary<Campaign, lfloat>
        {
            {Campaign.HumanCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 0, 300), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 0, 400), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 500), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 0, 600)}},
            {Campaign.NatureCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 0, 300), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 0, 400), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 0, 500), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 0, 600)}},
            {Campaign.AliensCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 250, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 250, 625), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 250, 750), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 250, 875)}},
            {Campaign.DemoCampaign, 10000}
        };

        // All three curve-based campaigns share identical curves here, so a change meant for all
        // of them must be made three times. DemoCampaign gets 1000.
        GoldDropLimitPerMission = new Dictionary<Campaign, lfloat>
        {
            {Campaign.HumanCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 300, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 300, 625), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 300, 750), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 300, 875)}},
            {Campaign.NatureCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 300, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 300, 625), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 300, 750), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 300, 875)}},
            {Campaign.AliensCampaign, new lfloat(0, 0, 0) {new Curve(DifficultyLevel.Easy, 1, int.MaxValue, 300, 500), new Curve(DifficultyLevel.Normal, 1, int.MaxValue, 300, 625), new Curve(DifficultyLevel.Hard, 1, int.MaxValue, 300, 750), new Curve(DifficultyLevel.Insane, 1, int.MaxValue, 300, 875)}},
            {Campaign.DemoCampaign, 1000}
        };

        // Entries left as new DropConfig() keep all three empty defaults. RevoGirl, Elf and
        // MastadontBoss omit DropPercent, so it stays the default for them too. Every entry that
        // does set DropPercent passes null as its third value.
        MonsterDrop = new Dictionary<MonsterKind, DropConfig>
        {
            {MonsterKind.SteamHero,         new DropConfig()},
            {MonsterKind.RevoGirl,          new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropAbsolute = new GameResourcesLevel(0, 0, 100)}},
            {MonsterKind.Hammer,            new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 100)}},
            {MonsterKind.SawMachine,        new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 500)}},
            {MonsterKind.SteamoCopter,      new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 500)}},
            {MonsterKind.Cannon,            new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 1000)}},
            {MonsterKind.SteamTank,         new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.2f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 5000)}},
            {MonsterKind.Airship,           new DropConfig {DropChance = new GameResourcesLevel(1.0f, 1.0f, 1.0f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 800)}},
            {MonsterKind.Elf,               new DropConfig {DropChance = new GameResourcesLevel(1.0f, 1.0f, 0.2f), DropAbsolute = new GameResourcesLevel(0, 0, 500)}},
            {MonsterKind.Scorpion,          new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 100)}},
            {MonsterKind.ElfArcher,         new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 100)}},
            {MonsterKind.Mastadont,         new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 500)}},
            {MonsterKind.MastadontSmall,    new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 100)}},
            {MonsterKind.ScorpionBoss,      new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.5f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 1000)}},
            {MonsterKind.MastadontBoss,     new DropConfig {DropChance = new GameResourcesLevel(0.0f, 0.0f, 1.0f), DropAbsolute = new GameResourcesLevel(0, 0, 2000)}},
            {MonsterKind.Eagle,             new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 500)}},
            {MonsterKind.Ent,               new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 1000)}},
            {MonsterKind.Druid,             new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 1000)}},
            {MonsterKind.Dragon,            new DropConfig {DropChance = new GameResourcesLevel(0.2f, 0.2f, 0.1f), DropPercent = new GameResourcesLevel(1, 1, null), DropAbsolute = new GameResourcesLevel(0, 0, 5000)}},
            {MonsterKind.AlienHero,         new DropConfig()},
            {MonsterKind.WalkingMine,       new DropConfig()},
            {MonsterKind.AlienWithGun,      new DropConfig()},
            {MonsterKind.Interceptor,       new DropConfig()},
            {MonsterKind.DeathBall,         new DropConfig()},
            {MonsterKind.Disenergizer,      new DropConfig()},
            {MonsterKind.MindController,    new DropConfig()},
            {MonsterKind.Ufo,               new DropConfig()},
            {MonsterKind.LightningBall,     new DropConfig()},
            {MonsterKind.Tornado,           new DropConfig()},
            {MonsterKind.RootTrap,          new DropConfig()},
            {MonsterKind.WallPlant,         new DropConfig()},
            {MonsterKind.GiantAnt,          new DropConfig()},
            {MonsterKind.GiantAntSmall,     new DropConfig()},
            {MonsterKind.ScorpionSmall,     new DropConfig()},
            {MonsterKind.ElfArcherBoss,     new DropConfig()},
            {MonsterKind.EagleSmall,        new DropConfig()},
            {MonsterKind.EagleBoss,         new DropConfig()},
            {MonsterKind.EntSmall,          new DropConfig()},
            {MonsterKind.EntBoss,           new DropConfig()},
            {MonsterKind.CannonSmall,       new DropConfig()},
            {MonsterKind.CannonBoss,        new DropConfig()},
            {MonsterKind.EnergyWall,        new DropConfig()},
            {MonsterKind.SawMachineSmall,   new DropConfig()},
            {MonsterKind.SawMachineBoss,    new DropConfig()},
            {MonsterKind.SawMachineCrystal, new DropConfig()},
            {MonsterKind.SteamTankSmall,    new DropConfig()},
            {MonsterKind.SteamTankBoss,     new DropConfig()},
            {MonsterKind.RevoGirlSmall,     new DropConfig()},
            {MonsterKind.SteamHeroEnemy,    new DropConfig()},
            {MonsterKind.SteamoCopterBoss,  new DropConfig()},
            {MonsterKind.HammerBoss,        new DropConfig()},
            {MonsterKind.Atara,             new DropConfig()},
        };

        // Covers the same 16 building kinds as BuildingResearchUnlockCost. Only Lumbermill,
        // CrystalMine, BloomingWood and CrystalTemple set any values; the rest keep DropConfig's
        // defaults.
        BuildingDrop = new Dictionary<BuildingKind, DropConfig>
        {
            {BuildingKind.HumanMain,          new DropConfig()},
            {BuildingKind.Lumbermill,         new DropConfig {DropChance = new GameResourcesLevel(1.0f, 0.0f, null), DropAbsolute = new GameResourcesLevel(100.0f, 0.0f, null)}},
            {BuildingKind.CrystalMine,        new DropConfig {DropChance = new GameResourcesLevel(0.0f, 1.0f, null), DropAbsolute = new GameResourcesLevel(0.0f, 100.0f, null)}},
            {BuildingKind.Boiler,             new DropConfig()},
            {BuildingKind.Bastion,            new DropConfig()},
            {BuildingKind.NatureMain,         new DropConfig()},
            {BuildingKind.BloomingWood,       new DropConfig {DropChance = new GameResourcesLevel(1.0f, 0.0f, null), DropAbsolute = new GameResourcesLevel(100.0f, 0.0f, null)}},
            {BuildingKind.CrystalTemple,      new DropConfig {DropChance = new GameResourcesLevel(0.0f, 1.0f, null), DropAbsolute = new GameResourcesLevel(0.0f, 100.0f, null)}},
            {BuildingKind.PredatorFlower,     new DropConfig()},
            {BuildingKind.ElfCamp,            new DropConfig()},
            {BuildingKind.InvadersMain,       new DropConfig()},
            {BuildingKind.WoodPowerStation,   new DropConfig()},
            {BuildingKind.PrismaticEnergiser, new DropConfig()},
            {BuildingKind.PrismaticTower,     new DropConfig()},
            {BuildingKind.WarpGate,           new DropConfig()},
            {BuildingKind.Cage,               new DropConfig()},
        };
    }

    /// <summary>
    /// Returns the unclamped level-1 value, so it differs from MonsterConfig.GetUpgradeCost(1)
    /// whenever GetIntValue(1) is negative. A kind with no entry is a hard error here, unlike in
    /// SpellUnlockCost.
    /// </summary>
    public static int MonsterUnlockCost(MonsterKind monster)
    {
        // Checked first so that a missing kind raises an Exception naming it, instead of a bare
        // KeyNotFoundException from the indexer.
        if (!MonsterUpgradeCost.ContainsKey(monster))
            throw new System.Exception("No GoldSetup.MonsterUpgradeCost for " + monster);
        return MonsterUpgradeCost[monster].GetIntValue(1);
    }

    /// <summary>
    /// Reads the level-1 value like MonsterUnlockCost, but a missing spell kind only logs an error
    /// through Unity and yields 0, so callers keep running with a cost of 0.
    /// </summary>
    public static int SpellUnlockCost(SpellKind spell)
    {
        if (SpellUpgradeCost.ContainsKey(spell))
            return SpellUpgradeCost[spell].GetIntValue(1);
        UnityEngine.Debug.LogError("No SpellUnlockCost[spell] for " + spell);
        return 0;
    }

    /// <summary>
    /// Holds three per-resource settings for one drop source; the tables above set them only
    /// through object initializers.
    /// </summary>
    public class DropConfig
    {
        /// <summary>
        /// Each field starts as its own new GameResourcesLevel, so a config that sets only some
        /// fields, or none, never holds null and shares no default instance with another config.
        /// </summary>
        public GameResourcesLevel DropChance = new GameResourcesLevel();
        public GameResourcesLevel DropPercent = new GameResourcesLevel();
        public GameResourcesLevel DropAbsolute = new GameResourcesLevel();
    }
}
