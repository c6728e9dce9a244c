/*
 * Collects one player's statistics for a game. It counts units and buildings per kind as made,
 * lost or destroyed, and it keeps hero kills and losses, gold flows and the level's duration. Sum
 * helpers total each dictionary. GenerateStats formats three lines from these totals through
 * Utils.AppendFormatLine under the keys UnitsStat, BuildingsStat and HeroStat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class GameInfo
{
    public GameResources TotalResourcesGenerated = new GameResources();
    /// <summary>
    /// Filled per kind while playing; Monster.Die passes this and Lost to Building.Count.
    /// </summary>
    public Dictionary<MonsterKind, int> Killed = new Dictionary<MonsterKind, int>();
    public Dictionary<MonsterKind, int> Built = new Dictionary<MonsterKind, int>();
    public Dictionary<MonsterKind, int> Lost = new Dictionary<MonsterKind, int>();
    public Dictionary<BuildingKind, int> BuildingsBuilt = new Dictionary<BuildingKind, int>();
    public Dictionary<BuildingKind, int> BuildingsLost = new Dictionary<BuildingKind, int>();
    public Dictionary<BuildingKind, int> BuildingsKilled = new Dictionary<BuildingKind, int>();
    public List<Artifact> BrokenArtifacts = new List<Artifact>();
    public int heroKilled;
    public int heroLost;
    public int CollectedGold;
    public int SpentGold;
    public int lastWinGoldOnce;
    public int lastWinGoldEveryWin;
    /// <summary>
    /// How long the level was played, in seconds.
    /// </summary>
    public float LevelTime;

    public int TotalGold
    {
        // Net gold is collected gold plus both win bonuses minus spent gold: 100 + 20 + 5 - 40
        // gives 85. It goes negative when more is spent than earned.
        get { return CollectedGold + lastWinGoldOnce + lastWinGoldEveryWin - SpentGold; }
    }

    public int TotalKilled()
    {
        // Sums the per-kind counts; an empty dictionary gives 0.
        return Killed.Values.Sum();
    }

    public int TotalBuilt()
    {
        return Built.Values.Sum();
    }

    public int TotalLost()
    {
        return Lost.Values.Sum();
    }

    public int TotalBuildingsBuilt()
    {
        return BuildingsBuilt.Values.Sum();
    }

    public int TotalBuildingsLost()
    {
        return BuildingsLost.Values.Sum();
    }

    public int TotalBuildingsKilled()
    {
        return BuildingsKilled.Values.Sum();
    }

    public string GenerateStats()
    {
        var sb = new StringBuilder();
        Utils.AppendFormatLine(sb, "UnitsStat", TotalKilled(), TotalBuilt(), TotalLost());
        Utils.AppendFormatLine(sb, "BuildingsStat", TotalBuildingsBuilt(), TotalBuildingsLost(), TotalBuildingsKilled());
        // Hero figures go in the order lost, then killed, unlike the unit line above.
        Utils.AppendFormatLine(sb, "HeroStat", heroLost, heroKilled);
        return sb.ToString();
    }
}
