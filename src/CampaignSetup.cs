/*
 * Describes each campaign and discovers its levels from the scene list. The static Campaigns table
 * is built when the type is first used. Each constructor scans every scene name in
 * BuildSetup.OtherPacks for the campaign prefix followed by two digits, numbering matches from 1
 * and attaching a scenario class name when one exists. It also seeds AI construction levels for
 * every building of the enemy race.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class CampaignSetup
{
    /// <summary>
    /// Only HumanCampaign is unlocked by default, and only Human and Nature allow endless mode.
    /// Human and Demo fight Nature; the other two fight Human.
    /// </summary>
    public static Dictionary<Campaign, CampaignSetup> Campaigns = new Dictionary<Campaign, CampaignSetup>
    {
        { Campaign.HumanCampaign, new CampaignSetup(Campaign.HumanCampaign, "level", Race.Human, Race.Nature, MusicTrackKind.Human, true, true) },
        { Campaign.NatureCampaign, new CampaignSetup(Campaign.NatureCampaign, "nature", Race.Nature, Race.Human, MusicTrackKind.Nature, false, true) },
        { Campaign.AliensCampaign, new CampaignSetup(Campaign.AliensCampaign, "aliens", Race.Aliens, Race.Human, MusicTrackKind.Aliens, false, false) },
        { Campaign.DemoCampaign, new CampaignSetup(Campaign.DemoCampaign, "demo", Race.Human, Race.Nature, MusicTrackKind.Human, false, false) },
    };

    public readonly Campaign Campaign;
    public readonly Race Race;
    public readonly MusicTrackKind MusicTrack;
    public readonly List<LevelConfig> Levels = new List<LevelConfig>();
    public readonly bool ComingSoon;
    public lfloat ComputerMainHP = new lfloat(3000, 250);
    public lfloat ComputerMainArmor = new lfloat(0, 0.5f);
    public Dictionary<BuildingKind, lfloat> AiBuildingsConstructionLevel = new Dictionary<BuildingKind, lfloat>();

    private readonly bool unlockedByDefault;
    private readonly bool endlessEnabled;

    private CampaignSetup(Campaign campaign, string scenePrefix, Race race, Race enemyRace, MusicTrackKind music, bool unlocked, bool endless)
    {
        Campaign = campaign;
        Race = race;
        MusicTrack = music;
        unlockedByDefault = unlocked;
        endlessEnabled = endless;

        // For prefix "level", the scene "level03_intro" matches with group 1 = "03" and becomes
        // level "level03", while "level3" does not match. Two scenes that differ only in suffix
        // both become levels with the same Name.
        var levelScene = new Regex("^" + scenePrefix + @"(\d\d)(_\w+)?$");
        foreach (var pair in BuildSetup.OtherPacks.SelectMany(pack => pack))
        {
            Match match = levelScene.Match(pair.Key);
            if (!match.Success)
            {
                continue;
            }
            string name = scenePrefix + match.Groups[1].Value;
            // Index is read before the add, so levels get 1, 2, 3 in scene enumeration order, and
            // only the first one found defaults to Easy.
            Levels.Add(new LevelConfig
            {
                Name = name,
                Scene = pair.Key,
                Index = Levels.Count + 1,
                Scenario = FindScenario(name),
                DefaultDifficulty = Levels.Count == 0 ? DifficultyLevel.Easy : DifficultyLevel.None,
            });
        }
        // A campaign whose prefix matches no scene is flagged as coming soon.
        ComingSoon = Levels.Count == 0;

        // Every enemy building starts from the same construction-level curve; the human enemy list
        // also includes the Cage.
        foreach (BuildingKind kind in BuildingKinds(enemyRace))
        {
            AiBuildingsConstructionLevel[kind] = new lfloat(1, 0.15f);
        }
    }

    private static IEnumerable<BuildingKind> BuildingKinds(Race race)
    {
        switch (race)
        {
            case Race.Human:
                return new[] { BuildingKind.HumanMain, BuildingKind.Lumbermill, BuildingKind.CrystalMine, BuildingKind.Boiler, BuildingKind.Bastion, BuildingKind.Cage };
            case Race.Nature:
                return new[] { BuildingKind.NatureMain, BuildingKind.BloomingWood, BuildingKind.CrystalTemple, BuildingKind.PredatorFlower, BuildingKind.ElfCamp };
            case Race.Aliens:
                return new[] { BuildingKind.InvadersMain, BuildingKind.WoodPowerStation, BuildingKind.PrismaticEnergiser, BuildingKind.PrismaticTower, BuildingKind.WarpGate };
            default:
                return new BuildingKind[0];
        }
    }

    private static string FindScenario(string levelName)
    {
        // For "level03" this tries "Level03Scenario", then "Level03scenario". A name is returned
        // only when Type.GetType finds the type and it derives from MonoBehaviour; otherwise the
        // result is null.
        string baseName = char.ToUpper(levelName[0]) + levelName.Substring(1);
        foreach (string candidate in new[] { baseName + "Scenario", baseName + "scenario" })
        {
            Type type = Type.GetType(candidate);
            if (type != null && typeof(UnityEngine.MonoBehaviour).IsAssignableFrom(type))
            {
                return candidate;
            }
        }
        return null;
    }

    public static IEnumerable<CampaignSetup> GetUnlockedBydefaultCampaigns()
    {
        return Campaigns.Values.Where(c => c.IsUnlockedByDefault() && GlobalSetup.AllowedCampaigns.Contains(c.Campaign));
    }

    public bool IsUnlockedByDefault()
    {
        return unlockedByDefault;
    }

    public bool IsEndlessEnabled()
    {
        return endlessEnabled;
    }

    /// <summary>
    /// Past the last level lies endless mode, which the map marks with the next index; which level it plays is chosen when it
    /// starts (Session.ChooseEndlessLevel), so its config is named after no level of the campaign.
    /// </summary>
    public LevelConfig GetLevelByIndex(int index)
    {
        // With 10 levels, index 11 gives EndlessIndex 1 and index 12 gives 2. An index of 0 or
        // below reaches Levels[index - 1] and throws.
        if (index > Levels.Count)
        {
            return new LevelConfig { Name = "endless", Index = index, EndlessIndex = index - Levels.Count };
        }
        return Levels[index - 1];
    }

    public string GetLevelName(int index)
    {
        return GetLevelByIndex(index).Name;
    }

    public int GetNeededStartForLevel(int index)
    {
        // Index 1 needs 0, index 2 needs 2 and index 5 needs 8; Max holds index 0 and below at 0.
        return Math.Max(0, (index - 1) * 2);
    }
}
