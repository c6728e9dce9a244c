/*
 * Builds the alien hero's spell list once, when the class is first used. Each entry is a
 * SpellConfig filled by an object initializer, so only the fields set here differ from
 * SpellConfig's defaults. The Reqs lists form a research tree in which research cost and time rise
 * step by step, so renaming a SpellKind in one entry means checking every requirement that names
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static table of the alien hero's spells, registered by SpellsSetup like SteamHeroSpells.
/// </summary>
public class AlienHeroSpells
{
    /// <summary>
    /// The one shared list; changes made to it by any code reach every later reader.
    /// </summary>
    public static List<SpellConfig> Spells;

    /// <summary>
    /// The static constructor runs once, before Spells is first read.
    /// </summary>
    static AlienHeroSpells()
    {
        // AlienShot comes from SpellConfig.HeroShot and Invisibility needs nothing; AlienShield
        // and Replicate need both of those; InstantReinforcements and ReverseTeleportation need
        // Shield and Replicate, and Capture needs those two. Every entry set here costs food to
        // cast and crystal to research, all but Invisibility also wood. Only Shield, Replicate and
        // Reinforcements have short keys. ReverseTeleportation alone leaves Kind unset, Capture
        // alone waits for TouchPhase.Ended and carries StealUnitEffect, and Invisibility and
        // ReverseTeleportation list only the Ground category.
        Spells = new List<SpellConfig>
        {
            SpellConfig.HeroShot(SpellKind.AlienShot, Race.Aliens),
            new SpellConfig
            {
                SpellKind = SpellKind.Invisibility,
                Race = Race.Aliens,
                SpellRange = SpellRange.Melee,
                Kind = SpellTarget.OnFriend,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ResearchTime = 10,
                CastCost = new GameResources(food: 25),
                ResearchCost = new GameResources(crystal: 100),
                Duration = new lfloat(5, 0.5f, 0),
                CooldownDelay = 15,
                IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
            },
            new SpellConfig
            {
                SpellKind = SpellKind.AlienShield,
                Race = Race.Aliens,
                SpellRange = SpellRange.Ranged,
                Kind = SpellTarget.OnFriend,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ShortKey = KeyCode.G,
                ResearchTime = 15,
                CastCost = new GameResources(food: 50),
                ResearchCost = new GameResources(crystal: 100, wood: 50),
                Reqs = new Requirements { new SpellRequirement(SpellKind.AlienShot), new SpellRequirement(SpellKind.Invisibility) },
                AttackRange = 8,
                EffectPower = new lfloat(300, 50, 0),
                EffectDuration = 10,
                CooldownDelay = 20,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Replicate,
                Race = Race.Aliens,
                SpellRange = SpellRange.Ranged,
                Kind = SpellTarget.OnFriend,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ShortKey = KeyCode.S,
                ResearchTime = 15,
                CastCost = new GameResources(food: 50),
                ResearchCost = new GameResources(crystal: 75, wood: 25),
                Reqs = new Requirements { new SpellRequirement(SpellKind.AlienShot), new SpellRequirement(SpellKind.Invisibility) },
                AttackRange = 8,
                Duration = 15,
                Special1 = 1,
                CooldownDelay = 20,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.InstantReinforcements,
                Race = Race.Aliens,
                SpellRange = SpellRange.Melee,
                Kind = SpellTarget.OnFriend,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ShortKey = KeyCode.C,
                ResearchTime = 20,
                CastCost = new GameResources(food: 75),
                ResearchCost = new GameResources(crystal: 125, wood: 125),
                Reqs = new Requirements { new SpellRequirement(SpellKind.AlienShield), new SpellRequirement(SpellKind.Replicate) },
                Special1 = new lfloat(3, 0.25f, 0),
                CooldownDelay = 25,
                CastTime = 0.2f,
                GlobalCooldown = 0.1f
            },
            new SpellConfig
            {
                SpellKind = SpellKind.ReverseTeleportation,
                Race = Race.Aliens,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ResearchTime = 20,
                CastCost = new GameResources(food: 75),
                ResearchCost = new GameResources(crystal: 50, wood: 50),
                Reqs = new Requirements { new SpellRequirement(SpellKind.AlienShield), new SpellRequirement(SpellKind.Replicate) },
                AttackRange = 12,
                SplashAttackRadius = 4,
                SplashMaxMonsterCount = 5,
                CooldownDelay = 25,
                GlobalCooldown = 0.1f,
                IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Capture,
                Race = Race.Aliens,
                SpellRange = SpellRange.Ranged,
                RequiredTouchPhase = TouchPhase.Ended,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ResearchTime = 25,
                DamageEffects = DamageEffect.StealUnitEffect,
                CastCost = new GameResources(food: 100),
                ResearchCost = new GameResources(crystal: 300, wood: 300),
                Reqs = new Requirements { new SpellRequirement(SpellKind.InstantReinforcements), new SpellRequirement(SpellKind.ReverseTeleportation) },
                AttackRange = 10,
                Duration = new lfloat(10, 1, 0),
                CooldownDelay = 30,
                CastTime = 0.5f,
                GlobalCooldown = 0.1f
            }
        };
    }
}
