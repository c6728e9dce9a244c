/*
 * Spawns monsters on its slot's node, limited to an allowed list and an optional count cap.
 * OnCreate places an initial monster for a set player and throws when none is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MonsterSpawn : Spawn 
{
    public List<MonsterKind> AllowedMonsters;
    public Player InitialPlayer;
    public MonsterKind InitialMonster;
    public int MonsterLimit;
    public bool ReuseDeadMonsters;
    /// <summary>
    /// Holds the latest AddMonster result and becomes null when the game refuses the spawn.
    /// </summary>
    internal Monster monster;
	public override void OnCreate () 
    {
        if (InitialMonster != MonsterKind.None)
        {
            if (InitialPlayer == Player.None)
            {
                throw new Exception("Failed to spawn initial monster without a player at slot " + name);
            }

            AddMonster(InitialMonster, The.Players.GetPlayer(InitialPlayer));
        }
	}

    /// <summary>
    /// Every successful spawn is recorded here, and the list counts toward MonsterLimit.
    /// </summary>
    List<Monster> spawnedMonsters = new List<Monster>();
    public Monster AddMonster(MonsterKind monsterKind, PlayerClass player)
    {
        if (!CanBuild(monsterKind))
        {
            return null;
        }
        monster = The.gameLogic.AddMonster(player, monsterKind, slot.Node, true, null, true);

        if (monster != null)
        {
            spawnedMonsters.Add(monster);
        }

        return monster;
    }

    /// <summary>
    /// With ReuseDeadMonsters, dead monsters are pruned first and stop counting. Otherwise they
    /// count toward the cap indefinitely. MonsterLimit 0 means no cap. For example, a limit of 2
    /// with one live and one dead monster allows a spawn only with reuse on.
    /// </summary>
    public bool CanBuild(MonsterKind monsterKind)
    {
        if (ReuseDeadMonsters)
        {
            spawnedMonsters.RemoveAll(x => !x.IsAlive());
        }

        return AllowedMonsters.Contains(monsterKind) &&
               (MonsterLimit == 0 || spawnedMonsters.Count < MonsterLimit);
    }
}
