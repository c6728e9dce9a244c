/// <summary>
/// Parameters a spell is configured by, such as damage, range, durations and splash settings.
/// </summary>
public enum SpellParamKind
{
	AttackDamage,
	AttackRange,
	AttackRange2,
	EffectPower,
	EffectDuration,
	Duration,
	CooldownDelay,
	CastTime,
	SplashAttackDamage,
	SplashAttackRadius,	
	SplashMaxMonsterCount,
	Special1
}
