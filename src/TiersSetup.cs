/*
 * The tables map a race to its tiers and each tier to the unit or spell kinds unlocked there. The
 * queries collect everything up to a tier or find the tier of one unit.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Which units and hero spells each race unlocks per tier; the tier is the level of the main
/// building.
/// </summary>
public static class TiersSetup
{
	/// <summary>
	/// Each race has tiers 1 to 4, with two units at each of tiers 1 to 3 and one unit at tier 4.
	/// </summary>
	public static Dictionary<Race, Dictionary<int, List<MonsterKind>>> Monsters = new Dictionary<Race, Dictionary<int, List<MonsterKind>>>
	{
		{Race.Human, new Dictionary<int, List<MonsterKind>>
		{
			{1, new List<MonsterKind> {MonsterKind.RevoGirl, MonsterKind.Hammer}},
			{2, new List<MonsterKind> {MonsterKind.SawMachine, MonsterKind.SteamoCopter}},
			{3, new List<MonsterKind> {MonsterKind.SteamTank, MonsterKind.Cannon}},
			{4, new List<MonsterKind> {MonsterKind.Airship}}
		}},
		{Race.Nature, new Dictionary<int, List<MonsterKind>>
		{
			{1, new List<MonsterKind> {MonsterKind.ElfArcher, MonsterKind.Scorpion}},
			{2, new List<MonsterKind> {MonsterKind.Mastadont, MonsterKind.Eagle}},
			{3, new List<MonsterKind> {MonsterKind.Druid, MonsterKind.Ent}},
			{4, new List<MonsterKind> {MonsterKind.Dragon}}
		}},
		{Race.Aliens, new Dictionary<int, List<MonsterKind>>
		{
			{1, new List<MonsterKind> {MonsterKind.AlienWithGun, MonsterKind.WalkingMine}},
			{2, new List<MonsterKind> {MonsterKind.Interceptor, MonsterKind.DeathBall}},
			{3, new List<MonsterKind> {MonsterKind.Disenergizer, MonsterKind.MindController}},
			{4, new List<MonsterKind> {MonsterKind.Ufo}}
		}}
	};

	/// <summary>
	/// Same shape as Monsters: two spells at each of tiers 1 to 3 and one spell at tier 4.
	/// </summary>
	public static Dictionary<Race, Dictionary<int, List<SpellKind>>> Spells = new Dictionary<Race, Dictionary<int, List<SpellKind>>>
	{
		{Race.Human, new Dictionary<int, List<SpellKind>>
		{
			{1, new List<SpellKind> {SpellKind.SteamShot, SpellKind.JetPack}},
			{2, new List<SpellKind> {SpellKind.Grenade, SpellKind.SmokeGrenade}},
			{3, new List<SpellKind> {SpellKind.FlameThrower, SpellKind.Follow}},
			{4, new List<SpellKind> {SpellKind.CallTheBomb}}
		}},
		{Race.Nature, new Dictionary<int, List<SpellKind>>
		{
			{1, new List<SpellKind> {SpellKind.Lightning, SpellKind.ChainLightning}},
			{2, new List<SpellKind> {SpellKind.BallLightning, SpellKind.Tornado}},
			{3, new List<SpellKind> {SpellKind.Earthquake, SpellKind.Blizzard}},
			{4, new List<SpellKind> {SpellKind.VolcanoEruption}}
		}},
		{Race.Aliens, new Dictionary<int, List<SpellKind>>
		{
			{1, new List<SpellKind> {SpellKind.AlienShot, SpellKind.Invisibility}},
			{2, new List<SpellKind> {SpellKind.AlienShield, SpellKind.Replicate}},
			{3, new List<SpellKind> {SpellKind.InstantReinforcements, SpellKind.ReverseTeleportation}},
			{4, new List<SpellKind> {SpellKind.Capture}}
		}}
	};

	public static List<MonsterKind> GetMonsters(Race race, int maxTier)
	{
		// The result is cumulative: Human with maxTier 2 gives RevoGirl, Hammer, SawMachine and
		// SteamoCopter, and maxTier 0 gives none. A race missing from the table makes the indexer
		// throw KeyNotFoundException.
		return Monsters[race].Where(tier => tier.Key <= maxTier).SelectMany(tier => tier.Value).ToList();
	}

	public static List<SpellKind> GetSpells(Race race, int maxTier)
	{
		// Works like GetMonsters, e.g. Nature with maxTier 1 gives Lightning and ChainLightning.
		return Spells[race].Where(tier => tier.Key <= maxTier).SelectMany(tier => tier.Value).ToList();
	}

	/// <summary>
	/// Units outside the tier lists (heroes, bosses, summoned units) count as tier 0.
	/// </summary>
	public static int GetMonsterTier(Race race, MonsterKind monsterKind)
	{
		Dictionary<int, List<MonsterKind>> tiers;
		// TryGetValue avoids the exception the indexer would throw for an unlisted race.
		if (Monsters.TryGetValue(race, out tiers))
		{
			foreach (var tier in tiers)
			{
				// Returns the first tier whose list holds the kind, e.g. Dragon under Nature gives
				// 4; a Nature unit looked up under Human falls through.
				if (tier.Value.Contains(monsterKind))
					return tier.Key;
			}
		}
		// Also reached when the race has no table, so such a race gives 0.
		return 0;
	}
}
