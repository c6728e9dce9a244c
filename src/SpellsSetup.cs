/*
 * Holds the static registry of spell configs, filled once from the three hero spell lists by the
 * static constructor, and a lazily filled cache of per-level spell configs. GetSpellLevelConfig
 * calls SpellConfig.MakeLevel at most once per difficulty, spell kind, monster kind and packed
 * level key, then hands back the cached object. Two nested subclasses preset defaults for plain
 * ranged and melee attacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotImplementedSpellConfig : SpellConfig
{
}

public static class SpellsSetup
{
    public static Dictionary<DifficultyLevel, Dictionary<SpellKind, Map<MonsterKind, Dictionary<int, SpellLevelConfig>>>> SpellLevelCache;

    public static Map<SpellKind, SpellConfig> Spells;

    static SpellsSetup()
    {
        Spells = new Map<SpellKind, SpellConfig>();

        SpellLevelCache = new Dictionary<DifficultyLevel, Dictionary<SpellKind, Map<MonsterKind, Dictionary<int, SpellLevelConfig>>>>();

        // Registration order follows these calls; each list's own static constructor runs on its
        // first access here.
        AddSpells(AlienHeroSpells.Spells);
        AddSpells(ElfSpells.Spells);
        AddSpells(SteamHeroSpells.Spells);
    }

    public static SpellConfig GetSpellConfig(SpellKind spellKind)
    {
        if (!Spells.ContainsKey(spellKind))
        {
            throw new Exception(String.Format("Cannot find spell {0} config", spellKind));
        }
        return Spells[spellKind];
    }

    public static int GetMaxLevel(SpellKind spellKind)
    {
        if (!Spells.ContainsKey(spellKind))
        {
            throw new Exception(String.Format("Cannot find spell {0} max level", spellKind));
        }
        return Spells[spellKind].MaxLevel;
    }

    public static SpellLevelConfig GetSpellLevelConfig(SpellKind spellKind, MonsterKind monsterKind, int level, int? monsterLevel = null)
    {
        // Reads Spells without the presence check that GetSpellConfig makes before indexing.
        return GetSpellLevelConfig(spellKind, monsterKind, Spells[spellKind], level, monsterLevel);
    }

    public static SpellLevelConfig GetSpellLevelConfig(SpellKind spellKind, MonsterKind monsterKind, SpellConfig spellConfig, int spellLevel, int? monsterLevel = null)
    {
        // The difficulty is read from Session on every call, so each difficulty has its own cache,
        // and a difficulty switch never returns configs built for another.
        if (!SpellLevelCache.ContainsKey(Session.DifficultyLevel))
        {
            SpellLevelCache.Add(Session.DifficultyLevel, new Dictionary<SpellKind, Map<MonsterKind, Dictionary<int, SpellLevelConfig>>>());
        }

        var bySpell = SpellLevelCache[Session.DifficultyLevel];
        if (!bySpell.ContainsKey(spellKind))
        {
            bySpell.Add(spellKind, new Map<MonsterKind, Dictionary<int, SpellLevelConfig>>());
        }

        if (!bySpell[spellKind].ContainsKey(monsterKind))
        {
            bySpell[spellKind].Add(monsterKind, new Dictionary<int, SpellLevelConfig>());
        }

        // Monster level goes into the upper 16 bits and spell level into the lower ones: monster
        // level 3 with spell level 2 gives 3<<16 | 2 = 196610, and no monster level gives just 2.
        // Keys stay distinct only for spell levels 0 to 65535, and monster level 0 shares its key
        // with no monster level.
        int cacheKey = (monsterLevel.HasValue ? monsterLevel.Value << 16 : 0) | spellLevel;

        if (!bySpell[spellKind][monsterKind].ContainsKey(cacheKey))
        {
            // The stored object goes to every later caller with the same key, so changes to it are
            // seen by all of them.
            SpellLevelConfig config = spellConfig.MakeLevel(spellLevel, monsterLevel);
            bySpell[spellKind][monsterKind].Add(cacheKey, config);
        }
        return bySpell[spellKind][monsterKind][cacheKey];
    }

    private static void AddSpells(IEnumerable<SpellConfig> spells)
    {
        foreach (SpellConfig spellConfig in spells)
        {
            Spells.Add(spellConfig.SpellKind, spellConfig);
        }
    }

    /// <summary>
    /// Preset for an ordinary ranged attack on enemies; the melee preset below differs only in
    /// range kind and a fire angle limit of 45 instead of 10.
    /// </summary>
    [Serializable]
    public class DefaultRangedAttack : SpellConfig
    {
        public DefaultRangedAttack()
            : base()
        {
            SpellRange = SpellRange.Ranged;
            Kind = SpellTarget.OnEnemy;
            DefaultAttack = true;
            MaxFireAngle = 10;
            DamageEffects = DamageEffect.Blood;
        }
    }

    [Serializable]
    public class DefaultMeleeAttack : SpellConfig
    {
        public DefaultMeleeAttack()
            : base()
        {
            SpellRange = SpellRange.Melee;
            Kind = SpellTarget.OnEnemy;
            DefaultAttack = true;
            MaxFireAngle = 45;
            DamageEffects = DamageEffect.Blood;
        }
    }
}
