using System.Collections.Generic;

public static class ExpSetup
{
	public static Dictionary<SkillKind, SkillConfig> Skills = new Dictionary<SkillKind, SkillConfig>
	{
		{SkillKind.MaxHp, new SkillConfig {MaxLevel = 10, Value = new lfloat(0, 0.1f)}},
		{SkillKind.AutoHealSpeed, new SkillConfig {MaxLevel = 10, Value = new lfloat(0, 0.1f)}},
		{SkillKind.EnergyRegenSpeed, new SkillConfig {MaxLevel = 10, Value = new lfloat(0, 0.1f)}},
		{SkillKind.MaxEnergy, new SkillConfig {MaxLevel = 10, Value = new lfloat(0, 0.1f)}},
		{SkillKind.Armor, new SkillConfig {MaxLevel = 10, Value = new lfloat(0, 1)}},
		{SkillKind.Speed, new SkillConfig {MaxLevel = 5, Value = new lfloat(0, 0.05f)}},
		{SkillKind.Vision, new SkillConfig {MaxLevel = 5, Value = new lfloat(0, 0.5f)}},
		{SkillKind.Luck, new SkillConfig {MaxLevel = 5, Value = new lfloat(0, 0.1f), ShowInUI = false}},
		{SkillKind.Wisdom, new SkillConfig {MaxLevel = 5, Value = new lfloat(0, 0.1f), ShowInUI = false}},
	};

	/// <summary>
	/// The experience a hero of a level needs for the next level, and the highest level.
	/// </summary>
	public static lfloat ExpToNextLevel = new lfloat(100, 50);
	public static int MaxHeroLevel = 30;

	/// <summary>
	/// Experience for an enemy unit, hero or building that the local player kills, and for a won level per star of its
	/// difficulty; the Wisdom skill multiplies all of it.
	/// </summary>
	public static int UnitKillExp = 10;
	public static int HeroKillExp = 50;
	public static int BuildingKillExp = 25;
	public static int WinExpPerStar = 50;

	public static bool ShowInUI(SkillKind kind)
	{
		return Skills[kind].ShowInUI;
	}

	public class SkillConfig
	{
		public int MaxLevel;
		public lfloat Value;
		public bool ShowInUI = true;
	}
}
