/*
 * Runs an unattended battle between the two players. Each side gets a large stock of wood and
 * crystal. One coroutine per side keeps spawning random units from a fixed list up to a cap of 30.
 * The computer casts a set of area spells and the human one spell, each tried every frame. Empty
 * building spawns are rebuilt every ten seconds. Every loop runs forever with no end condition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotWarsScenario : NativeScenario
{
    protected override void StartScenario()
    {
        The.Players.Human.Increase(ResourceType.Wood, 100000);
        The.Players.Human.Increase(ResourceType.Crystal, 100000);
        The.Players.Computer.Increase(ResourceType.Wood, 100000);
        The.Players.Computer.Increase(ResourceType.Crystal, 100000);
        StartCoroutine(
            AutoSpawn(30, Player.Human,
                new List<MonsterKind>
                {
                    MonsterKind.RevoGirl,
                    MonsterKind.SawMachine,
                    MonsterKind.Hammer,
                    MonsterKind.SteamoCopter,
                    MonsterKind.Cannon,
                    MonsterKind.SteamTank,
                    MonsterKind.Airship
                }));
        StartCoroutine(
            AutoSpawn(30, Player.Computer,
                new List<MonsterKind>
                {
                    MonsterKind.Mastadont,
                    MonsterKind.ElfArcher,
                    MonsterKind.Scorpion,
                    MonsterKind.Eagle,
                    MonsterKind.Ent,
                    MonsterKind.Druid,
                    MonsterKind.Dragon
                }));
        StartCoroutine(
            AutoCast(Player.Computer,
                new List<SpellKind>
                {
                    SpellKind.GlobalLightning,
                    SpellKind.ChainLightning,
                    SpellKind.BallLightning,
                    SpellKind.Tornado,
                    SpellKind.Blizzard,
                    SpellKind.Earthquake,
                    SpellKind.VolcanoEruption
                }));

        StartCoroutine(
        AutoCast(Player.Human,
        new List<SpellKind>
            {
        SpellKind.CallTheBomb
        }));

        StartCoroutine(RespawnBuildings());
    }

    IEnumerator RespawnBuildings()
    {
        while (true)
        {
            foreach (var spawn in The.gameLogic.buildingSpawns)
            {
                // Only spawns that are empty and have an initial role are rebuilt, for the player
                // given by InitialPlayer.
                if (spawn.building == null && spawn.InitialBuilding != BuildingRole.None)
                    spawn.ImmediateBuild(spawn.InitialBuilding, The.Players.GetPlayer(spawn.InitialPlayer));
            }

            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// Adds 100 wood and 100 crystal to the player every second.
    /// </summary>
    IEnumerator ResGen(Player player)
    {
        while (true)
        {
            The.Players.GetPlayer(player).Increase(ResourceType.Wood, 100);
            The.Players.GetPlayer(player).Increase(ResourceType.Crystal, 100);
            yield return new WaitForSeconds(1f);
        }
    }

    IEnumerator AutoCast(Player player, List<SpellKind> spells)
    {
        foreach (var spell in spells)
        {
            // Each spell is unlocked and researched once, before the casting loop.
            The.Players.GetPlayer(player).UnlockSpellForScene(spell);
            The.Players.GetPlayer(player).ResearchSpell(spell, false);
        }
        while (true)
        {
            // Cast is tried for every spell on every frame; whether a cast happens is left to
            // Cast.
            foreach (var spell in spells)
                Cast(spell, player);
            yield return null;
        }
    }

    IEnumerator AutoSpawn(int count, Player player, List<MonsterKind> allowed)
    {
        int i = 0;
        while (true)
        {
            // Random.Range with int arguments excludes the upper bound, so any index of allowed
            // can be chosen.
            MonsterKind next = allowed[UnityEngine.Random.Range(0, allowed.Count)];
            MonsterConfig config = MonstersSetup.GetMonsterConfig(next);
            // With more than 10 units the spawner waits the kind's BuildTime before spawning and
            // its BuildCooldown after; with 10 or fewer it skips both waits.
            if (GetUnitCount(player) > 10)
                yield return new WaitForSeconds(config.BuildTime);
            // Waits frame by frame while the player is at or above the cap, 30 in both calls.
            while (GetUnitCount(player) >= count)
                yield return null;
            i++;
            Spawn(next, player);
            if (GetUnitCount(player) > 10)
                yield return new WaitForSeconds(config.BuildCooldown);
        }
    }
}
