/*
 * Builds maxed-out starting progress for Human and Nature: hero level 10, with every tier monster
 * and spell at its max level. Both fields are built on first use of the type.
 */
using System.Linq;

public static class DevSetup
{
	public static InitialProgress HumanRace = FullProgress(Race.Human);
	public static InitialProgress NatureRace = FullProgress(Race.Nature);

	static InitialProgress FullProgress(Race race)
	{
		var progress = new InitialProgress { Race = race, HeroLevel = 10 };
		foreach (MonsterKind kind in TiersSetup.Monsters[race].Values.SelectMany(tier => tier))
			progress.MonsterLevels[kind] = MonstersSetup.GetMonsterConfig(kind).MaxLevel;
		foreach (SpellKind kind in TiersSetup.Spells[race].Values.SelectMany(tier => tier))
			progress.SpellLevels[kind] = SpellsSetup.GetMaxLevel(kind);
		return progress;
	}
}
