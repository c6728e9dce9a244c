/*
 * Bit flags for damage effects; several combine with bitwise OR.
 */
using System;

[Flags]
public enum DamageEffect
{
    None  = 0,
    Blood = 1,
    Fire  = 2,
    Sparks = 4,
    StealUnitEffect = 16,
    Any   = Blood | Fire | Sparks | StealUnitEffect,
    /// <summary>
    /// Unlike Any, leaves out StealUnitEffect (16), so it is 1 | 2 | 4 = 7.
    /// </summary>
    AnyDamage = Fire | Sparks | Blood
}
