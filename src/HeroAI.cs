/*
 * Runs a hero unit's per-frame coroutine for as long as the unit lives. Each pass waits out any
 * cast in progress and picks a target for the default spell, then casts at it or aims at it. After
 * that it fires every other automatic spell. RunAI and StopAI start and stop the coroutine by the
 * same name string, which StopCoroutine needs in order to find it.
 */
using UnityEngine;
using System.Collections;

public class HeroAI : AbstractAI 
{
	public override void ManualStart(bool isIdle)
	{
		base.ManualStart(isIdle);
		RunAI();
	}

    public override void OnHit(float damage)
    {
        base.OnHit(damage);
    }

	public override void RunAI()
	{
		StartCoroutine("AI");
	}

	public override void StopAI()
	{
		StopCoroutine("AI");
	}
	
	IEnumerator AI()
	{
		while (IsAlive())
		{
			// Yielding first means the first pass waits a frame, and every continue below lands
			// back on this wait.
			yield return null;
            if (SpellContainer.IsCasting())
            {
                continue;
            }

            bool hasTarget = false;
            Spell spell = SpellContainer.DefaultSpell;
            if (spell != null)
            {
                // The call with true is tried first; the call with false runs only when it finds
                // nothing.
                Attackable target = SearchTarget(spell, true);
                if (target == null)
                {
                    target = SearchTarget(spell, false);
                }
                monster.SeeTarget = target != null;
                monster.CurrentTarget = target;
                if (target != null && monster.State != MonsterState.Walk)
                {
                    hasTarget = true;
                    monster.StartLookAtTarget(target);
                    if (spell.IsInAngle(target.transform) && spell.config.Automatic && spell.CanCast())
                    {
                        spell.Cast(target, true);
                        // After a default-spell cast the rest of the pass is skipped, so the other
                        // automatic spells and the turn-back wait for the next frame.
                        continue;
                    }
                    monster.AimAt(target.transform.position);
                }
            }
            else
            {
                monster.SeeTarget = false;
            }

            foreach (Spell s in SpellContainer.allSpells)
            {
                if (s != SpellContainer.DefaultSpell && s.config.Automatic)
                {
                    s.Cast(null, true);
                }
            }

            // A target seen while walking leaves hasTarget false, but the Walk check here keeps
            // the unit from turning.
            if (!hasTarget && monster.State != MonsterState.Walk)
            {
                monster.Turn(attackable.player.DefaultDirection);
                monster.AimAt(null);
            }
        }
	}
}
