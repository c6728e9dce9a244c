/*
 * Owns a unit's spells. It instantiates them from prefabs, configures each one against this
 * container, picks the default spell and tells a listener about every addition.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpellContainer
{
    internal Attackable caster;
    internal MobAnimator animator;
    internal PlayerClass player;
    internal List<Spell> allSpells = new List<Spell>();
    internal Spell DefaultSpell;
    /// <summary>
    /// Read by Spell.CanCast; false blocks every spell in this container.
    /// </summary>
    internal bool AllowNextSpell = true;
    internal ISpellContainerListener listener;

    public SpellContainer(Attackable caster, MobAnimator animator, PlayerClass player)
    {
        this.caster = caster;
        this.animator = animator;
        this.player = player;
    }

    public bool IsCasting()
    {
        // True if any spell is mid-cast, which SimpleMobAI uses to hold movement.
        return allSpells.Any(s => s != null && s.IsCasting());
    }

    public Spell Get(SpellKind spellKind)
    {
        return allSpells.FirstOrDefault(s => s != null && s.spellKind == spellKind);
    }

    public void AddSpells(List<SpellConfig> spells, MonsterKind monsterKind, int level, bool firstIsDefault, int? monsterLevel = null)
    {
        foreach (var spellConfig in spells)
        {
            var levelConfig = SpellsSetup.GetSpellLevelConfig(spellConfig.SpellKind, monsterKind, spellConfig, level, monsterLevel);
            var spell = AddSpell(levelConfig, PrefabLibrary.GetSpellPrefabConfig(spellConfig.SpellKind, true));
            // The default is set only once: to the first added spell flagged DefaultAttack, or
            // with firstIsDefault to the first added at all. Spells without a prefab are skipped.
            if (spell != null && DefaultSpell == null && (spellConfig.DefaultAttack || firstIsDefault))
                DefaultSpell = spell;
        }
    }

    public Spell AddSpell(SpellLevelConfig levelConfig, SpellPrefabConfig prefab)
    {
        if (prefab == null)
            return null;
        var instance = (GameObject)Object.Instantiate(prefab.gameObject);
        instance.SetActive(true);
        // Parenting to the caster keeps the spell object with its unit.
        if (caster != null)
            instance.transform.parent = caster.transform;
        // A Spell already on the prefab is reused; otherwise a plain one is added.
        var spell = instance.GetComponent<Spell>() ?? instance.AddComponent<Spell>();
        spell.Configure(this, levelConfig, prefab);
        return AddSpell(spell);
    }

    public Spell AddSpell(Spell spell)
    {
        // The container is set here too, so spells added directly also point back to it.
        spell.container = this;
        allSpells.Add(spell);
        if (listener != null)
            listener.SpellAdded(spell);
        return spell;
    }
}
