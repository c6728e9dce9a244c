/*
 * Maps spell, building, monster, damage-effect, music, dialog-face and popup keys to prefab assets
 * registered from scene PrefabConfig components. Add copies each config's lists into static
 * tables, so the data lives for the whole process and a later config overwrites earlier entries
 * for the same key. The Get methods read those tables and differ on a miss: GetFace logs and
 * returns null, the spell and monster lookups return null when assert is false, and the others
 * throw. Spell gameplay data comes from SpellsSetup instead, through GetSpellConfig.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public static class PrefabLibrary
{
    internal static Map<SpellKind, SpellPrefabConfig> spells = new Map<SpellKind, SpellPrefabConfig>();
    internal static Dictionary<BuildingKind, BuildingPrefabConfig> buildings = new Dictionary<BuildingKind, BuildingPrefabConfig>();
    internal static Map<MonsterKind, UnitPrefabConfig> monsters = new Map<MonsterKind, UnitPrefabConfig>();
    internal static Dictionary<DamageEffect, DamageEffectPrefab> damageEffects = new Dictionary<DamageEffect, DamageEffectPrefab>();

    /// <summary>
    /// Keyed by texture asset name, so two faces with the same name collide and the later one wins.
    /// </summary>
    internal static Dictionary<String, Texture2D> dialogFaces = new Dictionary<String, Texture2D>();

    /// <summary>
    /// Holds one popup per concrete runtime type; see the registration in Add.
    /// </summary>
    internal static Dictionary<Type, IngamePopup> popups = new Dictionary<Type, IngamePopup>();

    /// <summary>
    /// Filled by AddMusic; a later config for the same track kind replaces the earlier one.
    /// </summary>
    internal static Dictionary<MusicTrackKind, MusicConfig> musics = new Dictionary<MusicTrackKind, MusicConfig>();

    static void CheckComponent<T>(GameObject go) where T : MonoBehaviour
    {
    }

    static void CheckNetworkView(GameObject go)
    {
    }

    /// <summary>
    /// A miss is logged, not thrown, so callers receive null and must handle a missing texture.
    /// </summary>
    public static Texture2D GetFace(string faceId)
    {
        if (!dialogFaces.ContainsKey(faceId))
        {
            Debug.LogError("Cannot find face " + faceId);
            return null;
        }
        return dialogFaces[faceId];
    }

    /// <summary>
    /// A miss throws with the number of registered popups in the message; a count of 0 means no
    /// config with popups was added.
    /// </summary>
    public static IngamePopup GetPopup(Type type)
    {
        if (!popups.ContainsKey(type))
            throw new Exception("Cannot find popup from " + popups.Count + ": " + type);
        return popups[type];
    }

    /// <summary>
    /// A stored null counts as missing. With assert false, a miss returns null instead of throwing,
    /// for callers that treat the prefab as optional.
    /// </summary>
    public static SpellPrefabConfig GetSpellPrefabConfig(SpellKind spellKind, bool assert = true)
    {
        SpellPrefabConfig prefabConfig;
        if (spells.TryGetValue(spellKind, out prefabConfig)
            && prefabConfig != null)
        {
            return prefabConfig;
        }
        if (assert)
        {
            throw new Exception(String.Format("Cannot find spell {0} prefab", spellKind));
        }
        return null;
    }

    /// <summary>
    /// Comes from SpellsSetup, not from the prefab tables, so it works for kinds with no registered
    /// prefab and throws for kinds absent from the hero spell lists.
    /// </summary>
    public static SpellConfig GetSpellConfig(SpellKind spellKind)
    {
        return SpellsSetup.GetSpellConfig(spellKind);
    }

    public static BuildingPrefabConfig GetBuildingPrefabConfig(BuildingKind buildingKind)
    {
        if (!buildings.ContainsKey(buildingKind))
        {
            throw new Exception(String.Format("Cannot find building {0} prefab", buildingKind));
        }
        return buildings[buildingKind];
    }

    /// <summary>
    /// Checks key presence only, unlike GetSpellPrefabConfig, which also treats a stored null as
    /// missing.
    /// </summary>
    internal static UnitPrefabConfig GetMonsterPrefabConfig(MonsterKind monsterKind, bool assert = true)
    {
        if (!monsters.ContainsKey(monsterKind))
        {
            if (assert)
            {
                throw new Exception(String.Format("Cannot find monster {0} prefab", monsterKind));
            }
            return null;
        }
        return monsters[monsterKind];
    }

    internal static DamageEffectPrefab GetDamageEffectPrefab(DamageEffect damageEffect)
    {
        if (!damageEffects.ContainsKey(damageEffect))
        {
            throw new Exception(String.Format("Cannot find damage effects {0} prefab", damageEffect));
        }
        return damageEffects[damageEffect];
    }

    /// <summary>
    /// Duplicate checks use sets created per config, so a kind repeated within one PrefabConfig
    /// throws, while the same kind in a later config replaces the earlier entry. A throw aborts
    /// midway and leaves everything registered before it in the tables.
    /// </summary>
    public static void Add(IEnumerable<PrefabConfig> list)
    {
        foreach (var config in list)
        {
            var spellKinds = new HashSet<SpellKind>();
            var buildingKinds = new HashSet<BuildingKind>();
            var monsterKinds = new HashSet<MonsterKind>();
            var dmgFx = new HashSet<DamageEffect>();

            foreach (var spellPrefabConfig in config.Spells)
            {
                if (spellKinds.Contains(spellPrefabConfig.SpellKind))
                {
                    throw new Exception("Spell already exists " + spellPrefabConfig.name + " " + spellPrefabConfig.SpellKind);
                }
                spellKinds.Add(spellPrefabConfig.SpellKind);

                // Registered before the component check, so a prefab lacking a Spell stays
                // registered and is only logged.
                spells[spellPrefabConfig.SpellKind] = spellPrefabConfig;
                Spell spell = spellPrefabConfig.GetComponent<Spell>();
                if (spell != null)
                {
                    // Gives the Spell component on the prefab a link back to its config.
                    spell.prefabConfig = spellPrefabConfig;
                }
                else
                {
                    Debug.LogError("No Spell in " + spellPrefabConfig);
                }
            }

            foreach (var buildingPrefabConfig in config.Buildings)
            {
                if (buildingKinds.Contains(buildingPrefabConfig.BuildingKind))
                {
                    throw new Exception("Building already exists " + buildingPrefabConfig.name + " " + buildingPrefabConfig.BuildingKind);
                }
                buildingKinds.Add(buildingPrefabConfig.BuildingKind);

                buildings[buildingPrefabConfig.BuildingKind] = buildingPrefabConfig;
                CheckComponent<Building>(buildingPrefabConfig.gameObject);
                CheckComponent<Attackable>(buildingPrefabConfig.gameObject);
                CheckComponent<GraphTraveler>(buildingPrefabConfig.gameObject);
                CheckComponent<HealthBar>(buildingPrefabConfig.gameObject);
                CheckNetworkView(buildingPrefabConfig.gameObject);
            }
            foreach (var monsterPrefabConfig in config.Monsters)
            {
                // A null slot is logged with the loaded scene index and skipped rather than
                // aborting the load.
                if (monsterPrefabConfig != null)
                {
                    if (monsterKinds.Contains(monsterPrefabConfig.MonsterKind))
                    {
                        throw new Exception("Monster already exists " + monsterPrefabConfig.name + " " + monsterPrefabConfig.MonsterKind);
                    }
                    monsterKinds.Add(monsterPrefabConfig.MonsterKind);

                    monsters[monsterPrefabConfig.MonsterKind] = monsterPrefabConfig;
                    CheckNetworkView(monsterPrefabConfig.gameObject);
                    CheckComponent<Monster>(monsterPrefabConfig.gameObject);
                    CheckComponent<Attackable>(monsterPrefabConfig.gameObject);
                    CheckComponent<GraphTraveler>(monsterPrefabConfig.gameObject);
                    CheckComponent<HealthBar>(monsterPrefabConfig.gameObject);

                    // These edit the prefab object itself, so copies made from it afterwards start
                    // with AI disabled and root motion off.
                    var ai = monsterPrefabConfig.GetComponent<AbstractAI>();
                    if (ai != null)
                    {
                        ai.enabled = false;
                    }
                    var animator = monsterPrefabConfig.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.applyRootMotion = false;
                    }
                }
                else
                {
                    Debug.LogError("No Monster prefab in level + " + Application.loadedLevel);
                }
            }
            foreach (var damageEffectPrefab in config.DamageEffects)
            {
                if (dmgFx.Contains(damageEffectPrefab.DamageEffect))
                {
                    throw new Exception("Damage effect already exists " + damageEffectPrefab.name + " " + damageEffectPrefab.DamageEffect);
                }
                dmgFx.Add(damageEffectPrefab.DamageEffect);

                damageEffects[damageEffectPrefab.DamageEffect] = damageEffectPrefab;
            }
            // Music, faces and popups have no duplicate check and overwrite by key.
            foreach (var musicConfig in config.MusicTracks)
            {
                AddMusic(musicConfig);
            }
            foreach (var dialogFace in config.DialogFaces)
            {
                dialogFaces[dialogFace.name] = dialogFace;
            }
            foreach (var popup in config.Popups)
            {
                // GetType gives the concrete class, so GetPopup must be asked with that exact
                // type; a base class misses.
                popups[popup.GetType()] = popup;
            }
        }
    }

    /// <summary>
    /// Public so a track can be registered outside a PrefabConfig; the same track kind overwrites.
    /// </summary>
    public static void AddMusic(MusicConfig musicConfig)
    {
        musics[musicConfig.TrackKind] = musicConfig;
    }
}
