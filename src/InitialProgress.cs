/*
 * Starting state for a player: its race, a hero level starting at 1, and per-kind monster and
 * spell levels that are empty by default.
 */
using System.Collections.Generic;

public class InitialProgress
{
	public Race Race;
	public int HeroLevel = 1;
	public Dictionary<MonsterKind, int> MonsterLevels = new Dictionary<MonsterKind, int>();
	public Dictionary<SpellKind, int> SpellLevels = new Dictionary<SpellKind, int>();
}
