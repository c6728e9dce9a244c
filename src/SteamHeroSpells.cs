/*
 * Builds the static list of nine spell configs, seven of them tagged Race.Human. SpellsSetup's
 * static constructor reads this list and registers each entry by SpellKind. The list is created
 * once per process on first access to the class, and SpellsSetup holds these same objects rather
 * than copies. Research requirements chain the spells in tiers: SteamShot and JetPack unlock
 * Grenade and SmokeGrenade, those two unlock FlameThrower and Follow, and those two unlock
 * CallTheBomb. UltimateShot needs only SteamShot.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Not marked static, but all its state lives in the static Spells field, so every reader shares
/// one list.
/// </summary>
public class SteamHeroSpells
{
    /// <summary>
    /// A public mutable field: entries added or removed after SpellsSetup has read it do not reach
    /// SpellsSetup.Spells. Edits made to a config object do show there, because both hold the same
    /// instance.
    /// </summary>
    public static List<SpellConfig> Spells;

    /// <summary>
    /// Runs once, before the first access to Spells; SpellsSetup's static constructor triggers it
    /// through AddSpells if it has not run already. Fields left out of an initializer keep whatever
    /// SpellConfig's constructor gives them, so Healing and UltimateShot carry no Race, and Healing
    /// leaves ShowInUI unset. Grenade and CallTheBomb set AttackDamage to 0 and carry their damage
    /// in SplashAttackDamage instead, 600 within radius 4 capped at 5 monsters for Grenade, and
    /// 5000 within radius 8 for CallTheBomb. FlameThrower's SplashMaxMonsterCount is 99.
    /// </summary>
    static SteamHeroSpells()
    {
        // Plain numbers assigned to CooldownDelay, GlobalCooldown and Special1 go through lfloat's
        // implicit conversion and give the same value at every level. The explicit new lfloat(a,
        // b, c) forms grow with level instead: JetPack's Special1 of (2, 0.1) is 2 at level 1 and
        // 2.2 at level 3. Requirements and DamageBonus use collection initializers, so
        // FlameThrower's DamageKoef holds one entry pairing UnitCategory.Wooden with 2.
        // DamageEffects values are combined with |, as in SteamShot's Blood | Sparks.
        Spells = new List<SpellConfig>
        {
            new SpellConfig()
            {
                // SteamShot's cooldown (0.15, -0.0025) shortens with level: 0.15 at level 1, 0.14
                // at level 5 and 0.125 at level 11. Its global cooldown (0.075, -0.00125) goes
                // from 0.075 to 0.07 at level 5. All of these are up to float rounding from the
                // encoded coefficients. It is the only entry here flagged DefaultAttack, costs 7
                // food per cast, and has an empty research cost and requirement list.
                SpellKind = SpellKind.SteamShot,
                Race = Race.Human,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanCancelCast = true,
                CanWalkAndCast = true,
                RequiredTouchPhase = TouchPhase.Stationary,
                DefaultAttack = true,
                MaxFireAngle = 50,
                DamageEffects = DamageEffect.Blood | DamageEffect.Sparks,
                CastCost = new GameResources(food: 7),
                ResearchCost = new GameResources(),
                Reqs = new Requirements(),
                AttackRange = 7,
                AttackDamage = 40,
                CooldownDelay = new lfloat(0.15f, -0.0025f, 0),
                GlobalCooldown = new lfloat(0.075f, -0.00125f, 0),
                IncludeCategory = new List<UnitCategory>()
            },
            new SpellConfig
            {
                SpellKind = SpellKind.JetPack,
                Race = Race.Human,
                SpellRange = SpellRange.Melee,
                ShowInUI = true,
                CanWalkAndCast = true,
                Kind = SpellTarget.OnFriend,
                MaxFireAngle = 360,
                ResearchTime = 10,
                CastCost = new GameResources(food: 25),
                ResearchCost = new GameResources(crystal: 100),
                Reqs = new Requirements(),
                AttackDamage = 40,
                AttackRange = 0,
                CastTime = 0,
                Duration = 7.5f,
                EffectDuration = 3,
                CooldownDelay = 15,
                GlobalCooldown = 0,
                Special1 = new lfloat(2, 0.1f, 0),
                IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Grenade,
                Race = Race.Human,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                ResearchTime = 15,
                RequiredTouchPhase = TouchPhase.Ended,
                DamageEffects = DamageEffect.Blood,
                ShortKey = KeyCode.G,
                CastCost = new GameResources(food: 50),
                ResearchCost = new GameResources(crystal: 100, wood: 50),
                Reqs = new Requirements
                {
                    new SpellRequirement(SpellKind.SteamShot),
                    new SpellRequirement(SpellKind.JetPack)
                },
                CastTime = 0,
                Duration = 2.5f,
                CooldownDelay = 20,
                AttackRange = 9,
                AttackRange2 = 9,
                SplashAttackRadius = 4,
                AttackDamage = 0,
                MinDamage = -1,
                SplashAttackDamage = 600,
                SplashMaxMonsterCount = 5,
                PunchSpeed = 13,
                PunchOffset = new Vector3(0, -3, 0),
                GlobalCooldown = 0.1f,
                IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
            },
            new SpellConfig
            {
                SpellKind = SpellKind.SmokeGrenade,
                Race = Race.Human,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 45,
                RequiredTouchPhase = TouchPhase.Ended,
                ShortKey = KeyCode.S,
                ResearchTime = 15,
                CastCost = new GameResources(food: 50),
                ResearchCost = new GameResources(crystal: 75, wood: 25),
                Reqs = new Requirements
                {
                    new SpellRequirement(SpellKind.SteamShot),
                    new SpellRequirement(SpellKind.JetPack)
                },
                CastTime = 0.1f,
                Duration = 5,
                CooldownDelay = 15,
                GlobalCooldown = 0.1f,
                EffectPower = 3,
                EffectDuration = 10,
                Special1 = 2,
                AttackRange = 7,
                IncludeCategory = new List<UnitCategory>(),
                DisablePrediction = true
            },
            new SpellConfig
            {
                SpellKind = SpellKind.FlameThrower,
                Race = Race.Human,
                SpellRange = SpellRange.Ranged,
                ShortKey = KeyCode.C,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 30,
                ResearchTime = 20,
                RequiredTouchPhase = TouchPhase.Stationary,
                DamageEffects = DamageEffect.Blood,
                CastCost = new GameResources(food: 75),
                ResearchCost = new GameResources(crystal: 125, wood: 125),
                DamageKoef = new DamageBonus
                {
                    {UnitCategory.Wooden, 2}
                },
                Reqs = new Requirements
                {
                    new SpellRequirement(SpellKind.Grenade),
                    new SpellRequirement(SpellKind.SmokeGrenade)
                },
                AttackDamage = 200,
                EffectPower = 200,
                EffectDuration = 3,
                Duration = 5,
                CooldownDelay = 25,
                AttackRange = 10,
                CastTime = 0.2f,
                GlobalCooldown = 0.1f,
                SplashMaxMonsterCount = 99,
                IncludeCategory = new List<UnitCategory> {UnitCategory.Ground}
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Follow,
                Race = Race.Human,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                CanWalkAndCast = true,
                Kind = SpellTarget.OnFriend,
                ResearchTime = 20,
                CooldownDelay = 25,
                Duration = 10,
                CastCost = new GameResources(food: 75),
                ResearchCost = new GameResources(crystal: 50, wood: 50),
                Reqs = new Requirements
                {
                    new SpellRequirement(SpellKind.Grenade),
                    new SpellRequirement(SpellKind.SmokeGrenade)
                },
                AttackRange = 15,
                AttackRange2 = 15,
                EffectPower = 2,
                Special1 = 2,
                IncludeCategory = new List<UnitCategory> { UnitCategory.Ground, UnitCategory.Flying }
            },
            new SpellConfig()
            {
                SpellKind = SpellKind.CallTheBomb,
                Race = Race.Human,
                SpellRange = SpellRange.Melee,
                RequiredTouchPhase = TouchPhase.Ended,
                ShowInUI = true,
                CanWalkAndCast = true,
                MaxFireAngle = 360,
                ResearchTime = 25,
                DamageEffects = DamageEffect.Blood,
                CastCost = new GameResources(food: 100),
                ResearchCost = new GameResources(crystal: 300, wood: 300),
                Reqs = new Requirements
                {
                    new SpellRequirement(SpellKind.FlameThrower),
                    new SpellRequirement(SpellKind.Follow)
                },
                CastTime = 0.1f,
                Duration = 0.5f,
                EffectDuration = 3,
                CooldownDelay = 30,
                AttackDamage = 0,
                AttackRange = 10,
                AttackRange2 = 0.1f,
                SplashAttackRadius = 8,
                SplashAttackDamage = 5000,
                PunchSpeed = 25f,
                PunchOffset = new Vector3(0, -3, 0),
                GlobalCooldown = 0.1f,
                IncludeCategory = new List<UnitCategory>()
            },
            new SpellConfig
            {
                SpellKind = SpellKind.Healing,
                SpellRange = SpellRange.Ranged,
                CanWalkAndCast = true,
                Kind = SpellTarget.OnFriend,
                MaxFireAngle = 90,
                CastCost = new GameResources(0, 0, 100, 0),
                AttackDamage = 1000000,
                CooldownDelay = 2,
                Duration = .5f,
                CastTime = 0,
                EffectDuration = 0,
                EffectPower = 0
            },
            new SpellConfig
            {
                SpellKind = SpellKind.UltimateShot,
                SpellRange = SpellRange.Ranged,
                ShowInUI = true,
                MaxFireAngle = 90,
                DamageEffects = DamageEffect.Blood,
                CastCost = new GameResources(crystal: 75),
                ResearchCost = new GameResources(crystal: 75),
                Reqs = new Requirements
                {
                    new SpellRequirement(SpellKind.SteamShot)
                },
                ResearchTime = 5,
                AttackDamage = 150,
                CooldownDelay = 4,
                AttackRange = 10,
                CastTime = 0.1f,
                SplashAttackRadius = 1,
                SplashMaxMonsterCount = 3,
                GlobalCooldown = 0.3f,
                IncludeCategory = new List<UnitCategory>()
            }
        };
    }
}
