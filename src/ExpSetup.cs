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
