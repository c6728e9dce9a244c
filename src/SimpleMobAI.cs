using System;
using System.Collections;

public class SimpleMobAI : AbstractAI
{
    static readonly Random random = new Random();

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
            yield return null;
            Spell spell = SpellContainer != null ? SpellContainer.DefaultSpell : null;
            Attackable target = spell != null ? SearchTarget(spell, true) : null;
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
                monster.MoveStep(monster.MoveDirection);
            }
        }
    }
}
