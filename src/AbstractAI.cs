/*
 * Base for unit AI components: subclasses override RunAI, StopAI and OnHit, while Enable and
 * Disable always stop the running AI before switching the component. The static SearchTarget picks
 * the nearest enemy for a spell and is also used by Building.Defend.
 */
using System.Linq;
using UnityEngine;

public abstract class AbstractAI : MonoBehaviour
{
    internal Monster monster;
    internal Attackable attackable;
    internal SpellContainer SpellContainer;
    internal bool AllowMove = true;
    /// <summary>
    /// Set by ManualStart and cleared by the first hit.
    /// </summary>
    internal bool isIdle;

    public virtual void ManualStart(bool isIdle)
    {
        this.isIdle = isIdle;
    }

    public virtual void OnHit(float damage)
    {
        isIdle = false;
    }

    public virtual void RunAI()
    {
    }

    public virtual void StopAI()
    {
    }

    public bool IsAlive()
    {
        return Monster.IsAlive(monster);
    }

    public void Enable()
    {
        // Stopping first keeps a running AI from being started twice.
        StopAI();
        enabled = true;
        RunAI();
    }

    public void Disable()
    {
        StopAI();
        enabled = false;
    }

    public Attackable SearchTarget(Spell spell, bool onlyVisible)
    {
        return SearchTarget(attackable, spell, onlyVisible);
    }

    /// <summary>
    /// The attacker's nearest living enemy (a unit or a building, reached at its edge) in the spell's range, seen by the
    /// attacker's player if asked.
    /// </summary>
    public static Attackable SearchTarget(Attackable attacker, Spell spell, bool onlyVisible)
    {
        // A building counts as in range up to its HalfWidth beyond the spell range: range 6
        // reaches a building with HalfWidth 2 at distance 8; ordering uses centre distance.
        float range = spell.Range;
        return The.Cells.GetAllUnits()
            .Where(u => u.IsAlive() && u.player != null && attacker.player != null && u.player.IsEnemyOf(attacker.player))
            .Where(u => !onlyVisible || The.gameLogic.IsVisible(attacker.player, u, attacker))
            .Where(u => Vector3.Distance(u.Position, attacker.Position) <= range + (u.building != null ? u.building.levelConfig.UnitLevelConfig.HalfWidth : 0))
            .OrderBy(u => Vector3.Distance(u.Position, attacker.Position))
            .FirstOrDefault();
    }
}
