using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Snapshot of one spell level built by SpellConfig.MakeLevel; the level-independent settings are
/// read through from OriginalConfig.
/// </summary>
public class SpellLevelConfig
{
	public SpellConfig OriginalConfig { get; internal set; }
	public int Level { get; internal set; }

	public float AttackDamage { get; internal set; }
	public float MinDamage { get; internal set; }
	public float AttackRange { get; internal set; }
	public float AttackRange2 { get; internal set; }
	public float CastTime { get; internal set; }
	public float Duration { get; internal set; }
	public float EffectDuration { get; internal set; }
	public float EffectPower { get; internal set; }
	public float CooldownDelay { get; internal set; }
	public float GlobalCooldown { get; internal set; }
	public float Special1 { get; internal set; }
	public float SplashAttackDamage { get; internal set; }
	public float SplashAttackRadius { get; internal set; }
	public int SplashMaxMonsterCount { get; internal set; }

	public SpellKind SpellKind => OriginalConfig.SpellKind;
	public Race Race => OriginalConfig.Race;
	public SpellTarget Kind => OriginalConfig.Kind;
	public SpellRange SpellRange => OriginalConfig.SpellRange;
	public bool ShowInUI => OriginalConfig.ShowInUI;
	public bool CanCancelCast => OriginalConfig.CanCancelCast;
	public bool CanWalkAndCast => OriginalConfig.CanWalkAndCast;
	public bool DefaultAttack => OriginalConfig.DefaultAttack;
	public bool DisablePrediction => OriginalConfig.DisablePrediction;
	public bool Automatic => OriginalConfig.Automatic;
	public TouchPhase RequiredTouchPhase => OriginalConfig.RequiredTouchPhase;
	public KeyCode ShortKey => OriginalConfig.ShortKey;
	public float MaxFireAngle => OriginalConfig.MaxFireAngle;
	public DamageEffect DamageEffects => OriginalConfig.DamageEffects;
	public GameResources CastCost => OriginalConfig.CastCost;
	public DamageBonus DamageKoef => OriginalConfig.DamageKoef;
	public List<UnitCategory> IncludeCategory => OriginalConfig.IncludeCategory;
	public float PunchSpeed => OriginalConfig.PunchSpeed;
	public Vector3 PunchOffset => OriginalConfig.PunchOffset;
}
