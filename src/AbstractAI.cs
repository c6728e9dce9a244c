using System.Linq;
using UnityEngine;

public abstract class AbstractAI : MonoBehaviour
{
    internal Monster monster;
    internal Attackable attackable;
    internal SpellContainer SpellContainer;
    internal bool AllowMove = true;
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
        float range = spell.Range;
        return The.Cells.GetAllUnits()
            .Where(u => u.IsAlive() && u.player != null && attackable.player != null && u.player.IsEnemyOf(attackable.player))
            .Where(u => !onlyVisible || The.gameLogic.IsVisible(attackable.player, u, attackable))
            .Where(u => Vector3.Distance(u.Position, attackable.Position) <= range)
            .OrderBy(u => Vector3.Distance(u.Position, attackable.Position))
            .FirstOrDefault();
    }
}
