using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Editable spell template; the lfloat fields vary by level, and MakeLevel resolves the ones a
/// spell reads.
/// </summary>
public class SpellConfig
{
	public SpellKind SpellKind;
	public Race Race;
	public SpellTarget Kind;
	public SpellRange SpellRange;
	public int MaxLevel = 10;

	public bool ShowInUI;
	public bool CanCancelCast;
	public bool CanWalkAndCast;
	public bool DefaultAttack;
	public bool DisablePrediction;
	public bool Automatic;
	public TouchPhase RequiredTouchPhase = TouchPhase.Began;
	public KeyCode ShortKey;

	public float MaxFireAngle;
	public float ResearchTime;
	public DamageEffect DamageEffects;
	public GameResources CastCost = new GameResources();
	public GameResources ResearchCost = new GameResources();
	public Requirements Reqs = new Requirements();
	public DamageBonus DamageKoef = new DamageBonus();
	public List<UnitCategory> IncludeCategory = new List<UnitCategory>();

	public float PunchSpeed;
	public Vector3 PunchOffset;

	public lfloat AttackDamage;
	public lfloat MinDamage;
	public lfloat AttackRange;
	public lfloat AttackRange2;
	public lfloat CastTime;
	public lfloat Duration;
	public lfloat EffectDuration;
	public lfloat EffectPower;
	public lfloat CooldownDelay;
	public lfloat GlobalCooldown;
	public lfloat Special1;
	public lfloat SplashAttackDamage;
	public lfloat SplashAttackRadius;
	public lfloat SplashMaxMonsterCount;

	/// <summary>
	/// monsterLevel only tells cached snapshots of one spell level apart; the values follow the
	/// spell level.
	/// </summary>
	public SpellLevelConfig MakeLevel(int level = 1, int? monsterLevel = null)
	{
		return new SpellLevelConfig
		{
			OriginalConfig = this,
			AttackDamage = lfloat.GetValue(AttackDamage, level),
			AttackRange = lfloat.GetValue(AttackRange, level),
			CastTime = lfloat.GetValue(CastTime, level),
			CooldownDelay = lfloat.GetValue(CooldownDelay, level),
			GlobalCooldown = lfloat.GetValue(GlobalCooldown, level),
			SplashAttackDamage = lfloat.GetValue(SplashAttackDamage, level),
			SplashAttackRadius = lfloat.GetValue(SplashAttackRadius, level),
			SplashMaxMonsterCount = lfloat.GetValue(SplashMaxMonsterCount, level)
		};
	}

	public SpellConfig Clone()
	{
		return Cloner.Clone(this);
	}

	/// <summary>
	/// Every hero's default attack is the steam hero's shot under another kind and race.
	/// </summary>
	internal static SpellConfig HeroShot(SpellKind kind, Race race)
	{
		var shot = SteamHeroSpells.Spells.Find(s => s.SpellKind == SpellKind.SteamShot).Clone();
		shot.SpellKind = kind;
		shot.Race = race;
		return shot;
	}
}
