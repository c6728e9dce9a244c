using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A side played by the computer, each on the clock its SkirmishConfig gives: which unit it needs (UnitPriorityCheckInterval),
/// what it saves for (StrategyCheckInterval), whether its Main is due for the next tier (NextTierCheckInterval), and, every
/// GoalImplementorInterval, what it does about it: researches the units of its tiers, builds or upgrades what it saves for,
/// else sends units down the lane. It starts with the units of the tiers up to InitialTier researched.
/// </summary>
public class SkirmishAI : MonoBehaviour
{
    internal PlayerClass player;
    SkirmishConfig config;
    /// <summary>
    /// The kind of unit it sends next.
    /// </summary>
    MonsterKind nextUnit;
    /// <summary>
    /// What it saves for, and what that costs: true once done; null while it only sends units.
    /// </summary>
    Func<bool> goal;
    GameResources goalCost;
    /// <summary>
    /// Its Main is due for the next tier.
    /// </summary>
    bool nextTier;

    public void ManualStart(PlayerClass player, SkirmishConfig config)
    {
        this.player = player;
        this.config = config;
        player.Control = PlayerControl.Computer;
        StartCoroutine("Run");
    }

    /// <summary>
    /// Researches the units of the tiers up to InitialTier, then starts its clocks.
    /// </summary>
    IEnumerator Run()
    {
        player.ResearchMonsters(TiersSetup.Monsters[player.Race].Where(tier => tier.Key <= config.InitialTier).SelectMany(tier => tier.Value));
        StartCoroutine(Every(config.UnitPriorityCheckInterval, CheckUnitPriority));
        StartCoroutine(Every(config.StrategyCheckInterval, CheckStrategy));
        StartCoroutine(Every(config.NextTierCheckInterval, () => nextTier = true));
        yield return StartCoroutine(Every(config.GoalImplementorInterval, ImplementGoal));
    }

    /// <summary>
    /// Runs the check every interval, the first an interval after the start, until the game ends.
    /// </summary>
    IEnumerator Every(float interval, Action check)
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            if (The.gameLogic.GameEnded)
                yield break;
            check();
        }
    }

    /// <summary>
    /// The role the army needs (TacticSetup's weights: the enemy's flying HP an anti-air unit answers, the HP of its other units
    /// a support unit backs), then of its researched units one of that role, the kind it has fewest of, of the highest tier.
    /// </summary>
    void CheckUnitPriority()
    {
        var own = Army(player).ToList();
        float air = Army(player.Enemy).Where(u => (u.Category & UnitCategory.Flying) != 0).Sum(u => u.MaxHP);
        float front = own.Where(u => Tactic(u.monster.MonsterKind) == TacticKind.Tank).Sum(u => u.MaxHP);
        TacticKind need = air > own.Sum(u => Weight(TacticSetup.AntiAirUnits, u)) ? TacticKind.AntiAir
            : front > own.Sum(u => Weight(TacticSetup.SupportUnits, u)) ? TacticKind.Support : TacticKind.Tank;
        nextUnit = player.researchedMonsters.OrderByDescending(kind => Tactic(kind) == need).ThenBy(kind => own.Count(u => u.monster.MonsterKind == kind))
            .ThenByDescending(kind => TiersSetup.GetMonsterTier(player.Race, kind)).FirstOrDefault();
    }

    /// <summary>
    /// What it saves for: a generator in a free slot, wood and crystal in turn (or a tower where neither can stand); while its
    /// army outweighs the enemy's (hero and all), a generator's upgrade, of the resource it holds less of first and the lowest
    /// first, as long as that is no higher than its tier or the next tier is not due, else the next tier; else nothing, and it
    /// sends units.
    /// </summary>
    void CheckStrategy()
    {
        ResourceType scarce = player[ResourceType.Wood] < player[ResourceType.Crystal] ? ResourceType.Wood : ResourceType.Crystal;
        var roles = Generators().Count(b => Speed(b, ResourceType.Wood) > 0) <= Generators().Count(b => Speed(b, ResourceType.Crystal) > 0)
            ? new[] { BuildingRole.WoodGenerator, BuildingRole.CrystalGenerator, BuildingRole.Tower }
            : new[] { BuildingRole.CrystalGenerator, BuildingRole.WoodGenerator, BuildingRole.Tower };
        BuildingSpawn spawn = The.gameLogic.buildingSpawns.FirstOrDefault(s => roles.Any(r => s.IsAllowedToBuidNow(r, player)));
        Building main = player.Main;
        Building generator = Generators().Where(b => !b.IsMaxLevel()).OrderByDescending(b => Speed(b, scarce) > 0).ThenBy(b => b.level).FirstOrDefault();
        if (spawn != null)
        {
            BuildingRole role = roles.First(r => spawn.IsAllowedToBuidNow(r, player));
            goalCost = spawn.GetBuildingConstructionCost(role, player);
            goal = () => Build(spawn, role);
        }
        else if (Army(player).Sum(u => u.HP) <= Army(player.Enemy, true).Sum(u => u.HP))
            goal = null;
        else if (generator != null && (generator.level <= player.CurrentTier || !nextTier))
            goal = Upgrade(generator);
        else if (nextTier && Building.IsAlive(main) && !main.IsMaxLevel())
            goal = Upgrade(main);
        else
            goal = null;
    }

    /// <summary>
    /// The building's upgrade as a goal: done once it starts (the next tier no longer due for a Main), or the building falls.
    /// </summary>
    Func<bool> Upgrade(Building building)
    {
        goalCost = BuildingsSetup.GetBuildingLevelConfig(building.buildingKind, building.level + 1).UpgradeIngameCost;
        return () =>
        {
            if (Building.IsAlive(building) && !building.StartUpgrade())
                return false;
            nextTier &= building != player.Main;
            return true;
        };
    }

    /// <summary>
    /// One step: research what its tiers offer, then work at its goal, paying for it once it can; it sends a unit unless the
    /// unit costs what the goal still lacks.
    /// </summary>
    void ImplementGoal()
    {
        foreach (MonsterKind kind in TiersSetup.GetMonsters(player.Race, player.CurrentTier))
            player.ResearchMonster(kind, true);
        if (goal != null && goal())
            goal = null;
        var lacking = new HashSet<ResourceType>();
        if (goal != null)
            player.Fits(goalCost, null, lacking);
        Spell spell = player.UnitBuildContainer.allSpells.OfType<UnitBuildSpell>().FirstOrDefault(s => s.monsterKind == nextUnit);
        if (spell != null && spell.CanCast() && !spell.CastCost.Any(cost => cost.Value > 0 && lacking.Contains(cost.Key)))
            spell.Cast(null, true);
    }

    /// <summary>
    /// The building as a goal: done once it is built, or the slot no longer takes it.
    /// </summary>
    bool Build(BuildingSpawn spawn, BuildingRole role)
    {
        if (!spawn.IsAllowedToBuidNow(role, player))
            return true;
        if (!player.Fits(spawn.GetBuildingConstructionCost(role, player)))
            return false;
        spawn.Build(role, player);
        return true;
    }

    /// <summary>
    /// Its living wood and crystal generators.
    /// </summary>
    IEnumerable<Building> Generators()
    {
        return The.gameLogic.buildingSpawns.Select(s => s.building).Where(b => Building.IsAlive(b) && b.attackable.player == player
            && (b.buildingRole == BuildingRole.WoodGenerator || b.buildingRole == BuildingRole.CrystalGenerator));
    }

    /// <summary>
    /// What the generator, built or being built, makes of the resource a second.
    /// </summary>
    static int Speed(Building generator, ResourceType type)
    {
        int speed;
        return generator.levelConfig.ResourceGenerationSpeed.TryGetValue(type, out speed) ? speed : 0;
    }

    /// <summary>
    /// The side's living units, with its hero if asked.
    /// </summary>
    static IEnumerable<Attackable> Army(PlayerClass side, bool hero = false)
    {
        return The.Cells.GetAllUnitsForPlayer(side).Where(u => u.IsAlive() && u.monster != null && (hero || !u.monster.IsHero));
    }

    /// <summary>
    /// A unit's role: anti-air or support as TacticSetup lists it, else a tank.
    /// </summary>
    static TacticKind Tactic(MonsterKind kind)
    {
        return TacticSetup.AntiAirUnits.ContainsKey(kind) ? TacticKind.AntiAir : TacticSetup.SupportUnits.ContainsKey(kind) ? TacticKind.Support : TacticKind.Tank;
    }

    /// <summary>
    /// The unit's weight in a TacticSetup table, 0 where it is not listed.
    /// </summary>
    static float Weight(Dictionary<MonsterKind, float> weights, Attackable unit)
    {
        float weight;
        return weights.TryGetValue(unit.monster.MonsterKind, out weight) ? weight : 0;
    }
}
