/*
 * Tracks what a player can see. Revealed circles pile up as UpdateVision is called, and IsVisible
 * tests a point against those circles and then against the player's units. Until ManualStart runs,
 * or once fog is disabled, every point counts as visible.
 */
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
        // Reveals a hero-sized circle around the default spawn, when there is one.
        if (player.DefaultSpawn != null)
            UpdateVision(player.DefaultSpawn.transform, HeroRadius);
    }

    public void DisableFog()
    {
        fogDisabled = true;
    }

    public void UpdateVision(Transform center, float radius)
    {
        // Stores the centre's position at call time; the circle never moves afterwards, and
        // nothing shown removes it.
        revealed.Add(new KeyValuePair<Vector3, float>(center.position, radius));
    }

    public bool IsVisible(Vector3 position)
    {
        if (fogDisabled || !started)
            return true;
        // Vector2.Distance drops z, so distances are measured in the x-y plane only.
        foreach (var circle in revealed)
            if (Vector2.Distance(circle.Key, position) <= circle.Value)
                return true;
        // Units and buildings see as far as their vision range (a unit without one, UnitRadius).
        foreach (var unit in The.Cells.GetAllUnitsForPlayer(player))
            if (Vector2.Distance(unit.Position, position) <= (unit.VisionRange > 0 ? unit.VisionRange : UnitRadius))
                return true;
        return false;
    }
}
