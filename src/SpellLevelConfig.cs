using UnityEngine;

/// <summary>
/// Snapshot of one spell level built by SpellConfig.MakeLevel; the level-independent settings are
/// read through from OriginalConfig.
/// </summary>
public class SpellLevelConfig
{
	public SpellConfig OriginalConfig { get; internal set; }

	public float AttackDamage { get; internal set; }
	public float AttackRange { get; internal set; }
	public float CastTime { get; internal set; }
	public float CooldownDelay { get; internal set; }
	public float GlobalCooldown { get; internal set; }
	public float SplashAttackDamage { get; internal set; }
	public float SplashAttackRadius { get; internal set; }
	public float SplashMaxMonsterCount { get; internal set; }

	public SpellKind SpellKind => OriginalConfig.SpellKind;
	public bool Automatic => OriginalConfig.Automatic;
	public TouchPhase RequiredTouchPhase => OriginalConfig.RequiredTouchPhase;
	public GameResources CastCost => OriginalConfig.CastCost;
}
