using System.Collections.Generic;
using UnityEngine;

public class Vision
{
    internal const float HeroRadius = 12f;
    internal const float UnitRadius = 8f;
    readonly PlayerClass player;
    readonly List<KeyValuePair<Vector3, float>> revealed = new List<KeyValuePair<Vector3, float>>();
    internal bool fogDisabled;
    internal bool started;

    public Vision(PlayerClass player)
    {
        this.player = player;
    }

    public void ManualStart()
    {
        started = true;
        if (player.DefaultSpawn != null)
            UpdateVision(player.DefaultSpawn.transform, HeroRadius);
    }

    public void DisableFog()
    {
        fogDisabled = true;
    }

    public void UpdateVision(Transform center, float radius)
    {
        revealed.Add(new KeyValuePair<Vector3, float>(center.position, radius));
    }

    public bool IsVisible(Vector3 position)
    {
        if (fogDisabled || !started)
            return true;
        foreach (var circle in revealed)
            if (Vector2.Distance(circle.Key, position) <= circle.Value)
                return true;
        foreach (var unit in The.Cells.GetAllUnitsForPlayer(player))
            if (Vector2.Distance(unit.Position, position) <= UnitRadius)
                return true;
        if (The.gameLogic != null)
            foreach (var spawn in The.gameLogic.buildingSpawns)
                if (spawn.building != null && spawn.building.attackable != null && spawn.building.attackable.player == player
                    && Vector2.Distance(spawn.building.transform.position, position) <= UnitRadius)
                    return true;
        return false;
    }
}
