using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// The computer's hero in a skirmish: fights as a hero does (HeroAI) and shoots its default attack at what it sees, walks on
/// while a unit of its side is ahead of it, and falls back towards its start when hurt until it has healed.
/// </summary>
public class SkirmishHeroAI : HeroAI
{
    /// <summary>
    /// Below this share of its HP it falls back, and it comes on again above HealedPercent.
    /// </summary>
    const float HurtPercent = 0.3f;
    const float HealedPercent = 0.8f;
    bool fallingBack;

    /// <summary>
    /// The hero's AI, and its walking beside it.
    /// </summary>
    public override void RunAI()
    {
        base.RunAI();
        StartCoroutine("Advance");
    }

    public override void StopAI()
    {
        base.StopAI();
        StopCoroutine("Advance");
    }

    /// <summary>
    /// One pass a frame: back towards its start while hurt; stopped and shooting while it sees a target; else on with its units.
    /// </summary>
    IEnumerator Advance()
    {
        while (IsAlive())
        {
            yield return null;
            PlayerClass player = attackable.player;
            float forward = player.DefaultDirection == GraphDirection.Right ? 1 : -1;
            fallingBack = attackable.HpPercent < (fallingBack ? HealedPercent : HurtPercent);
            if (fallingBack)
            {
                if ((attackable.Position.x - player.DefaultSpawn.transform.position.x) * forward > 1)
                    monster.MoveStep(forward > 0 ? GraphDirection.Left : GraphDirection.Right);
                else if (monster.State == MonsterState.Walk)
                    monster.StopMove();
                continue;
            }
            Spell spell = SpellContainer.DefaultSpell;
            if (monster.SeeTarget && spell != null)
            {
                if (monster.State == MonsterState.Walk)
                    monster.StopMove();
                else if (!SpellContainer.IsCasting() && spell.CanCast())
                    spell.Cast(monster.CurrentTarget, true);
                continue;
            }
            if (The.Cells.GetAllUnitsForPlayer(player).Any(u => u.IsAlive() && u.monster != null && !u.monster.IsHero && (u.Position.x - attackable.Position.x) * forward > 1))
                monster.MoveStep(player.DefaultDirection);
            else if (monster.State == MonsterState.Walk)
                monster.StopMove();
        }
    }
}
