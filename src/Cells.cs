/*
 * Keeps a duplicate-free list of attackables and hands out snapshots of it, optionally filtered by
 * player.
 */
using System.Collections.Generic;
using System.Linq;

public class Cells
{
    readonly List<Attackable> units = new List<Attackable>();

    public void Add(Attackable attackable)
    {
        if (!units.Contains(attackable))
            units.Add(attackable);
    }

    public void Remove(Attackable attackable)
    {
        units.Remove(attackable);
    }

    public IEnumerable<Attackable> GetAllUnits()
    {
        // Null entries are pruned on every read, and ToList returns a copy, so callers may add or
        // remove while iterating.
        units.RemoveAll(u => u == null);
        return units.ToList();
    }

    public IEnumerable<Attackable> GetAllUnitsForPlayer(PlayerClass player)
    {
        return GetAllUnits().Where(u => u.player == player).ToList();
    }
}
