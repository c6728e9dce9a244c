/*
 * Drives a mob with a coroutine that picks a target for its default spell each frame and casts
 * when it can. While aggro lasts, it chases a recent attacker; otherwise it walks on.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

public class SimpleMobAI : AbstractAI
{
    static readonly Random random = new Random();

    /// <summary>
    /// Fills 16 random bytes; the lock serializes use of the shared System.Random, which is not
    /// thread-safe.
    /// </summary>
    public static byte[] GetAiRandom()
    {
        var bytes = new byte[16];
        lock (random)
            random.NextBytes(bytes);
        return bytes;
    }

    public override void ManualStart(bool isIdle)
    {
        base.ManualStart(isIdle);
        RunAI();
    }

    public override void RunAI()
    {
        // The coroutine is started by name so that StopAI can stop it by the same name.
        StartCoroutine("AI");
    }

    public override void StopAI()
    {
        StopCoroutine("AI");
    }

    Attackable aggroTarget;
    float aggroUntil;

    /// <summary>
    /// Hit by an enemy, the unit turns on it for its aggro time (where the level allows aggro), even out of its range.
    /// </summary>
    public override void OnHit(float damage)
    {
        base.OnHit(damage);
        Attackable attacker = attackable.lastAttacker;
        if (The.gameLogic.AllowAggro && attackable.AggroTime > 0 && attacker != null && attacker.IsAlive())
        {
            aggroTarget = attacker;
            aggroUntil = Time.time + attackable.AggroTime;
        }
    }

    IEnumerator AI()
    {
        while (IsAlive())
        {
            yield return null;
            Spell spell = SpellContainer != null ? SpellContainer.DefaultSpell : null;
            Attackable target = spell != null ? SearchTarget(spell, true) : null;
            // Aggro is used only when the normal search found nothing and the aggro window is
            // still open.
            if (target == null && spell != null && aggroTarget != null && aggroTarget.IsAlive() && Time.time < aggroUntil)
            {
                // Out of spell range, the unit steps along x toward the attacker and skips this
                // frame's targeting, so SeeTarget and CurrentTarget keep their last values.
                if (Vector3.Distance(aggroTarget.Position, attackable.Position) > spell.Range)
                {
                    monster.MoveStep(aggroTarget.Position.x < attackable.Position.x ? GraphDirection.Left : GraphDirection.Right);
                    continue;
                }
                target = aggroTarget;
            }
            monster.SeeTarget = target != null;
            monster.CurrentTarget = target;
            if (target != null)
            {
                isIdle = false;
                monster.StopMove();
                monster.StartLookAtTarget(target);
                if (spell.CanCast())
                    spell.Cast(target, true);
            }
            else if (AllowMove && !isIdle && !SpellContainer.IsCasting())
            {
                // The unit wanders only when moving is allowed, it is not idle and none of its
                // spells is mid-cast.
                monster.MoveStep(monster.MoveDirection);
            }
        }
    }
}
