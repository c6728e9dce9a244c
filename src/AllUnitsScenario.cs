/*
 * Lays out one unit of each monster kind side by side along the edge from The.AllGraph.Left to
 * The.AllGraph.Right, freezes them, and spins them in place so their models can be viewed.
 * StartScenario adds the tier-4 units of three races first, then every remaining kind race by
 * race. The shared added set stops a kind placed in the first pass from appearing twice. The
 * monsters list feeds both the rotation coroutine and the two custom spells, which replay cast or
 * walk animations on every listed unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AllUnitsScenario : NativeScenario
{
    const float RotationSpeed = 60f;

    public Texture2D PlayIccon;

    /// <summary>
    /// Running position along the edge, as a fraction of the edge length; Add advances it on each
    /// spawn so units do not overlap.
    /// </summary>
    private float lastPos;

    private readonly List<Monster> monsters = new List<Monster>();
    private readonly HashSet<MonsterKind> added = new HashSet<MonsterKind>();

    protected override void StartScenario()
    {
        The.Players.Local.Vision.DisableFog();
        
        // Both buttons share one icon: the first plays each unit's default spell animation, the
        // second its walk cycle.
        The.Players.Local.AddCustomSpell(CastAnimation, null, PlayIccon);
        The.Players.Local.AddCustomSpell(RunAnimation, null, PlayIccon);

        // Tier units go in before race units, so they take the first places along the edge; call
        // order decides placement.
        AddTierUnits(Race.Human);
        AddTierUnits(Race.Nature);
        AddTierUnits(Race.Aliens);

        AddRaceUnits(Race.Human);
        AddRaceUnits(Race.Nature);
        AddRaceUnits(Race.Aliens);
        AddRaceUnits(Race.Neutral);
        AddRaceUnits(Race.Effects);

        StartCoroutine(Rotate());
    }

    private void AddRaceUnits(Race race)
    {
        foreach (MonsterKind kind in Enum.GetValues(typeof(MonsterKind)))
        {
            // MonsterKind.None is never spawned.
            if (kind == MonsterKind.None) continue;
            if (added.Contains(kind)) continue;
            MonsterConfig config = MonstersSetup.GetMonsterConfig(kind);
            if (config.UnitConfig.Race == race)
                Add(kind);
        }
    }

    private void AddTierUnits(Race race)
    {
        // A kind is added only if its own config race matches, so a tier entry of another race is
        // skipped here and may still be added later by AddRaceUnits.
        var kinds = TiersSetup.GetMonsters(race, 4);
        foreach (MonsterKind kind in kinds)
        {
            if (added.Contains(kind)) continue;
            MonsterConfig config = MonstersSetup.GetMonsterConfig(kind);
            if (config.UnitConfig.Race == race)
                Add(kind);
        }
    }

    private void CastAnimation()
    {
        // Units with no default spell are skipped; every other unit gets its own coroutine, so all
        // of them animate at once.
        foreach (var monster in monsters)
            if (monster.SpellContainer.DefaultSpell != null)
                StartCoroutine(CastAnimationCoroutine(monster, monster.SpellContainer.DefaultSpell));
    }

    System.Collections.IEnumerator CastAnimationCoroutine(Monster monster, Spell spell)
    {
        // The cast pose lasts the spell's CastTime, then the shooting pose lasts its
        // GlobalCooldown.
        monster.animator.Casting(spell.animatorSpellKind ,true);
        yield return new WaitForSeconds(spell.config.CastTime);
        monster.animator.Casting(spell.animatorSpellKind, false);
        monster.animator.Shooting(spell.animatorSpellKind, true);
        yield return new WaitForSeconds(spell.config.GlobalCooldown);
        monster.animator.Shooting(spell.animatorSpellKind, false);
    }

    private void RunAnimation()
    {
        foreach (var monster in monsters)
            StartCoroutine(RunAnimationCoroutine(monster));
    }

    System.Collections.IEnumerator RunAnimationCoroutine(Monster monster)
    {
        monster.animator.Walking = true;
        monster.animator.Idle = false;
        yield return new WaitForSeconds(5);
        monster.animator.Walking = false;
        monster.animator.Idle = true;
    }

    void Add(MonsterKind monsterKind)
    {
        added.Add(monsterKind);
        var monster = Spawn(monsterKind, Player.Computer, The.AllGraph.Left, true, 1);
        monsters.Add(monster);
        Edge edge = The.AllGraph.Left.GetEdge(The.AllGraph.Right);
        
        // The gap is added twice: once to reach this unit's centre, once to pass its far half.
        // Example: edge length 10 and HalfWidth 0.75 give a step of (0.25 + 0.75) / 10 = 0.1, so
        // the unit sits 0.1 past the previous end and the next one starts 0.2 past it.
        lastPos += (0.25f + monster.config.UnitLevelConfig.HalfWidth) / edge.Length;
        monster.graphTraveler.SetGraphPosition(new GraphPosition(edge, The.AllGraph.Left, lastPos));
        // The AI, the monster component, the traveler and the attackable are turned off so the
        // unit stays where it was placed.
        if (monster.ai != null) 
            monster.ai.Disable();
        monster.enabled = false;
        monster.graphTraveler.enabled = false;
        monster.attackable.enabled = false;
        lastPos += (0.25f + monster.config.UnitLevelConfig.HalfWidth)/edge.Length;
    }

    System.Collections.IEnumerator Rotate()
    {
        float angle = 0;
        foreach (var m in monsters)
            m.graphTraveler.enabled = false;

        while (true)
        {
            yield return null;
            // The angle grows by 60 degrees per second of game time, and all units share it,
            // turning together about the Y axis.
            angle += Time.deltaTime * RotationSpeed;
            foreach (var m in monsters)
                m.transform.rotation = Quaternion.Euler(0, angle, 0);
        }
    }
}
