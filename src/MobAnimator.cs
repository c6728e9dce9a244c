/*
 * Holds walking, idle and death flags that Monster sets; Casting and Shooting have no effect.
 */
using UnityEngine;

public class MobAnimator : MonoBehaviour
{
    public bool Walking;
    public bool Idle = true;
    public bool Death;

    public void Casting(SpellKind spellKind, bool value)
    {
    }

    public void Shooting(SpellKind spellKind, bool value)
    {
    }
}
