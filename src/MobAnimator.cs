using System.Collections.Generic;
using UnityEngine;

public class MobAnimator : MonoBehaviour
{
    public bool Walking;
    public bool Idle = true;
    public bool Death;
    internal readonly HashSet<SpellKind> casting = new HashSet<SpellKind>();
    internal readonly HashSet<SpellKind> shooting = new HashSet<SpellKind>();

    public void Casting(SpellKind spellKind, bool value)
    {
        if (value)
            casting.Add(spellKind);
        else
            casting.Remove(spellKind);
    }

    public void Shooting(SpellKind spellKind, bool value)
    {
        if (value)
            shooting.Add(spellKind);
        else
            shooting.Remove(spellKind);
    }
}
