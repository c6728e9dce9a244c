/*
 * Lists the nature hero's spell configs, built once on first use of the type. Research forms a
 * ladder in which each step needs both spells of the step below. BallLightning and Tornado need
 * Lightning and ChainLightning, Earthquake and Blizzard need BallLightning and Tornado, and
 * VolcanoEruption needs Earthquake and Blizzard. ChainLightning has no requirements.
 * GlobalLightning sets no ShowInUI, research cost, research time or requirements.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static table of the nature hero's spells, registered by SpellsSetup like SteamHeroSpells.
/// </summary>
public class ElfSpells
{
    /// <summary>
    /// Filled by the static constructor; as a public mutable field, any change made elsewhere is
    /// seen by every reader.
    /// </summary>
    public static List<SpellConfig> Spells;

    /// <summary>
    /// Runs before the first access to Spells. Only Lightning comes from the shared
    /// SpellConfig.HeroShot helper; every other entry is written out in full.
    /// </summary>
    static ElfSpells()
    {
        // Food cast cost climbs the ladder: 25 for ChainLightning, 50 for BallLightning and
        // Tornado, 75 for Earthquake and Blizzard, 100 for VolcanoEruption and GlobalLightning.
        // Cooldowns rise from 15 to 30 and research times from 10 to 25 the same way. Research for
        // the written-out spells totals 750 crystal and 550 wood. Only BallLightning, Tornado and
        // Earthquake have shortcut keys (G, S, C). Only VolcanoEruption sets a RequiredTouchPhase,
        // and only Earthquake is melee with IncludeCategory set to Ground. Earthquake,
        // VolcanoEruption and GlobalLightning use a 360 fire angle; the rest use 45.
        Spells = new List<SpellConfig>
        {
            SpellConfig.HeroShot(SpellKind.Lightning, Race.Nature),
            new SpellConfig
            {
                SpellKind = SpellKind.ChainLightning,
                Race = Race.Nature,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ResearchTime = 10,
                DamageEffects = DamageEffect.Sparks,
                CastCost = new GameResources(food: 25),
                ResearchCost = new GameResources(crystal: 100),
                AttackRange = 8,
                AttackRange2 = 4,
                AttackDamage = 150,
                SplashMaxMonsterCount = new lfloat(3, 0.25f, 0),
                CooldownDelay = 15,
                CastTime = 0.1f,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.BallLightning,
                Race = Race.Nature,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ShortKey = KeyCode.G,
                ResearchTime = 15,
                CastCost = new GameResources(food: 50),
                ResearchCost = new GameResources(crystal: 100, wood: 50),
                Reqs = new Requirements { new SpellRequirement(SpellKind.Lightning), new SpellRequirement(SpellKind.ChainLightning) },
                AttackRange = 9,
                Duration = 10,
                Special1 = 1,
                CooldownDelay = 20,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Tornado,
                Race = Race.Nature,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ShortKey = KeyCode.S,
                ResearchTime = 15,
                CastCost = new GameResources(food: 50),
                ResearchCost = new GameResources(crystal: 75, wood: 25),
                Reqs = new Requirements { new SpellRequirement(SpellKind.Lightning), new SpellRequirement(SpellKind.ChainLightning) },
                AttackRange = 9,
                Duration = 8,
                Special1 = 1,
                CooldownDelay = 20,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Earthquake,
                Race = Race.Nature,
                SpellRange = SpellRange.Melee,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ShortKey = KeyCode.C,
                ResearchTime = 20,
                DamageEffects = DamageEffect.Blood,
                CastCost = new GameResources(food: 75),
                ResearchCost = new GameResources(crystal: 125, wood: 125),
                Reqs = new Requirements { new SpellRequirement(SpellKind.BallLightning), new SpellRequirement(SpellKind.Tornado) },
                AttackRange = 10,
                SplashAttackRadius = 10,
                SplashAttackDamage = 400,
                SplashMaxMonsterCount = 99,
                Duration = 3,
                CooldownDelay = 25,
                CastTime = 0.2f,
                GlobalCooldown = 0.1f,
                IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Blizzard,
                Race = Race.Nature,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ResearchTime = 20,
                CastCost = new GameResources(food: 75),
                ResearchCost = new GameResources(crystal: 50, wood: 50),
                Reqs = new Requirements { new SpellRequirement(SpellKind.BallLightning), new SpellRequirement(SpellKind.Tornado) },
                AttackRange = 12,
                SplashAttackRadius = 5,
                SplashAttackDamage = 100,
                SplashMaxMonsterCount = 99,
                EffectPower = 0.5f,
                EffectDuration = 5,
                Duration = 5,
                CooldownDelay = 25,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.VolcanoEruption,
                Race = Race.Nature,
                SpellRange = SpellRange.Ranged,
                RequiredTouchPhase = TouchPhase.Ended,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ResearchTime = 25,
                DamageEffects = DamageEffect.Fire,
                CastCost = new GameResources(food: 100),
                ResearchCost = new GameResources(crystal: 300, wood: 300),
                Reqs = new Requirements { new SpellRequirement(SpellKind.Earthquake), new SpellRequirement(SpellKind.Blizzard) },
                AttackRange = 10,
                SplashAttackRadius = 8,
                SplashAttackDamage = 5000,
                Duration = 0.5f,
                CooldownDelay = 30,
                CastTime = 0.1f,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.GlobalLightning,
                Race = Race.Nature,
                SpellRange = SpellRange.Ranged,
                MaxFireAngle = 360,
                DamageEffects = DamageEffect.Sparks,
                CastCost = new GameResources(food: 100),
                AttackRange = 100,
                AttackDamage = 300,
                SplashMaxMonsterCount = 10,
                CooldownDelay = 30,
                GlobalCooldown = 0.1f
            }
        };
    }
}
