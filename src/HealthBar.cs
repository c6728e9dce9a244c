using UnityEngine;

/// <summary>
/// Follows its unit's health: the hero's HP listener on the HUD, and a building's upgrade button, are told each change.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public bool visible = true;
    internal Attackable attackable;
    internal HPListener hpListener;
    float shown = -1;

    void Update()
    {
        if (attackable == null || attackable.HpPercent == shown)
            return;
        shown = attackable.HpPercent;
        if (hpListener != null)
            hpListener.updateHp(shown);
        if (attackable.building != null)
            foreach (var listener in attackable.building.listeners.ToArray())
                listener.UpdateHealthPercent(shown);
    }
}
