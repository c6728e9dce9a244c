/*
 * Represents level-dependent numbers. An lfloat evaluates a quadratic in (level − 1) from
 * coefficients a, b and c, plus every Curve covering the level for the active difficulty. An
 * nfloat has no formula and returns the first matching Curve's integer value, or null.
 * Coefficients are stored through linear Encode functions and decoded on each evaluation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One level range, inclusive at both ends; with no difficulty set it applies at every difficulty.
/// </summary>
public class Curve
{
    public int from, to;
    public float add, addPerLevel;
    public DifficultyLevel? difficultyLevel;

    public Curve(int from, int to, float add, float addPerLevel = 0)
    {
        this.from = from;
        this.to = to;
        this.add = add;
        this.addPerLevel = addPerLevel;
        this.difficultyLevel = null;
    }

    public Curve(DifficultyLevel difficultyLevel, int from, int to, float add, float addPerLevel = 0)
    {
        this.from = from;
        this.to = to;
        this.add = add;
        this.addPerLevel = addPerLevel;
        this.difficultyLevel = difficultyLevel;
    }

    public float GetValue(int level, DifficultyLevel currentDifficulty)
    {
        if (from <= level && level <= to)
        {
            if (!difficultyLevel.HasValue || difficultyLevel.Value == currentDifficulty)
            {
                // Grows linearly from the range start: from 3, to 6, add 10 and addPerLevel 2 give
                // 14 at level 5 and 0 at level 7.
                return add + (level - from) * addPerLevel;
            }
        }
        return 0;
    }

    public int? GetNullableValue(int level, DifficultyLevel currentDifficulty)
    {
        if (from <= level && level <= to)
        {
            if (!difficultyLevel.HasValue || difficultyLevel.Value == currentDifficulty)
            {
                // Truncates toward zero; null rather than 0 signals no match, so nfloat can move
                // on to the next curve.
                return (int)(add + (level - from) * addPerLevel);
            }
        }
        return null;
    }
}

public class lfloat : List<Curve>
{
    public lfloat(IEnumerable<Curve> values)
        : base(values)
    {
        a = EncodeA(0);
        b = EncodeB(0);
        c = EncodeC(0);
    }

    public lfloat(lfloat lf)
        : base(lf)
    {
        a = lf.a;
        b = lf.b;
        c = lf.c;
    }

    /// <summary>
    /// _a is the level-1 value, _b the linear step and _c the quadratic term.
    /// </summary>
    public lfloat(float _a, float _b, float _c = 0)
        : base()
    {
        a = EncodeA(_a);
        b = EncodeB(_b);
        c = EncodeC(_c);
    }

    public lfloat()
        : base()
    {
        a = EncodeA(0);
        b = EncodeB(0);
        c = EncodeC(0);
    }

    private float a, b, c;

    /// <summary>
    /// Public and mutable: changing them after values were encoded makes existing lfloats decode to
    /// different numbers.
    /// </summary>
    public static float lfloatA1 = -2.345f, lfloatA2 = 16.865f;
    public static float lfloatB1 = 1.6976f, lfloatB2 = -4.35f;
    public static float lfloatC1 = 0.3112f, lfloatC2 = 234.9898f;

    static float EncodeC(float x)
    {
        return x * lfloatC1 + lfloatC2;
    }

    static float DecodeC(float x)
    {
        return (x - lfloatC2) / lfloatC1;
    }

    static float EncodeB(float x)
    {
        return x * lfloatB1 + lfloatB2;
    }

    static float DecodeB(float x)
    {
        return (x - lfloatB2) / lfloatB1;
    }

    static float EncodeA(float x)
    {
        return x * lfloatA1 + lfloatA2;
    }

    static float DecodeA(float x)
    {
        return (x - lfloatA2) / lfloatA1;
    }

    public static float GetValue(lfloat a, int level)
    {
        if (a == null)
        {
            return 0;
        }
        return a.GetValue(level);
    }

    public static int GetIntValue(lfloat a, int level)
    {
        if (a == null)
        {
            return 0;
        }
        return a.GetIntValue(level);
    }

    /// <summary>
    /// df overrides the session difficulty for curves only. Example: a 2, b 0.1 and c 0 give 2 +
    /// 0.1 * 2 = 2.2 at level 3; c 1 would add 1 * 2 * 2 = 4.
    /// </summary>
    public float GetValue(int level, DifficultyLevel? df = null)
    {
        float curves = 0;
        foreach (var curve in this)
        {
            curves += curve.GetValue(level, df ?? Session.DifficultyLevel);
        }
        return DecodeA(a) + DecodeB(b) * (level - 1) + DecodeC(c) * (level - 1) * (level - 1) + curves;
    }

    public static lfloat Clone(lfloat original)
    {
        if (original == null)
        {
            return null;
        }
        else
        {
            return original.Clone();
        }
    }

    public lfloat Clone()
    {
        return new lfloat(this) { a = a, b = b, c = c};
    }

    public int GetIntValue(int level, DifficultyLevel? df = null)
    {
        return GetValue(level, df).CeilToInt();
    }

    /// <summary>
    /// Adds the level-1 value times a delta. The delta is koef*(level-1) below maxLevel, half that
    /// at level 0 or below, and koef*level at or above maxLevel. A constant 10 with koef 0.1 and
    /// maxLevel 5 gives 12 at level 3, 15 at level 5 and 9.5 at level 0.
    /// </summary>
    public static float ApplyKoef(lfloat param, float koef, int level, int maxLevel)
    {        
        float delta;
        if (level >= maxLevel)
        {
            delta = koef * level;
        }
        else
        {
            if (level <= 0)
            {
                delta = koef / 2.0f * (level - 1);
            }
            else
            {
                delta = koef * (level - 1);
            }
        }
        return GetValue(param, level) + (GetValue(param, 1) * delta);        
    }

    /// <summary>
    /// Lets plain numbers be assigned where an lfloat is expected, yielding the same value at every
    /// level.
    /// </summary>
    public static implicit operator lfloat(float x)
    {
        return new lfloat{a = EncodeA(x), b = EncodeB(0), c = EncodeC(0)};
    }
}

public class nfloat : List<Curve>
{
    public nfloat() { }

    /// <summary>
    /// The first curve in list order that matches wins, so overlapping ranges resolve by order.
    /// </summary>
    public int? GetIntValue(int level)
    {
        foreach (var curve in this)
        {
            var res = curve.GetNullableValue(level, Session.DifficultyLevel);
            if (res.HasValue)
            {
                return res;
            }
        }
        return null;
    }
}
