/*
 * A single castable spell on a unit. Configure links it to its container, caster and owner. Cast
 * pays the cost and starts a coroutine that waits the cast time and applies damage or healing. It
 * then holds a cooldown before returning to Idle. State changes go to an optional listener for
 * display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Spell : MonoBehaviour
{
    public SpellKind spellKind;
    public SpellKind animatorSpellKind;
    internal SpellLevelConfig config;
    internal SpellPrefabConfig prefabConfig;
    internal Attackable caster;
    internal PlayerClass player;
    internal SpellContainer container;
    internal ISpellListener listener;
    internal SpellState spellState;
    internal bool IsInQueue;
    internal float cooldownStart;
    internal float cooldownEnd;
    internal Attackable target;
    /// <summary>
    /// Set by ProcessGraphTouchInput; Apply uses it as the splash centre when there is no target.
    /// </summary>
    internal GraphPosition targetPosition;
    /// <summary>
    /// A spell of a scene's own: what its cast does, and what its cancel undoes.
    /// </summary>
    internal Action onCast;
    internal Action onCancel;

    public virtual GameResources CastCost
    {
        get { return config != null ? config.CastCost : new GameResources(); }
    }

    public virtual float Range
    {
        get { return config != null ? config.AttackRange : 0; }
    }

    public virtual void Configure(SpellContainer spellContainer, SpellLevelConfig levelConfig, SpellPrefabConfig prefab)
    {
        container = spellContainer;
        caster = spellContainer.caster;
        player = spellContainer.player;
        config = levelConfig;
        prefabConfig = prefab;
        // Without a level config the serialized spellKind stays; either way the animator kind is
        // reset to match it.
        spellKind = levelConfig != null ? levelConfig.SpellKind : spellKind;
        animatorSpellKind = spellKind;
    }

    public void SetState(SpellState state)
    {
        var old = spellState;
        spellState = state;
        if (listener != null)
        {
            // The listener gets the new state first, then the change together with the old state.
            listener.SetState(state);
            listener.SpellStateChanged(old, state);
        }
    }

    public bool IsCasting()
    {
        return spellState == SpellState.Casting;
    }

    public virtual bool CanCast()
    {
        // A spell cannot be recast while it is casting or cooling down.
        if (spellState == SpellState.Casting || spellState == SpellState.Cooldown)
            return false;
        if (container != null && !container.AllowNextSpell)
            return false;
        // Without an owning player the cost is never checked.
        return player == null || player.Fits(CastCost, caster);
    }

    public bool IsInAngle(Transform target)
    {
        return true;
    }

    public virtual bool Cast(Attackable castTarget, bool automatic = false)
    {
        if (!CanCast())
            return false;
        // The cost is consumed only after CanCast has passed; if consuming fails, nothing else
        // changes.
        if (player != null && !player.Consume(CastCost, caster))
            return false;
        // The target is stored for CastRoutine, which reads it after the cast time.
        target = castTarget;
        if (listener != null)
            listener.AnimatePrice(CastCost);
        StartCoroutine(CastRoutine());
        return true;
    }

    /// <summary>
    /// The state runs Casting, then Cooldown, then Idle, and CanCast refuses during the first two.
    /// </summary>
    IEnumerator CastRoutine()
    {
        SetState(SpellState.Casting);
        float castTime = config != null ? config.CastTime : 0;
        if (castTime > 0)
            yield return new WaitForSeconds(castTime);
        Apply(target, targetPosition);
        cooldownStart = Time.time;
        // For example, a 4-second CooldownDelay starting at time 10 ends the cooldown at 14.
        cooldownEnd = Time.time + (config != null ? config.CooldownDelay : 0);
        SetState(SpellState.Cooldown);
        while (Time.time < cooldownEnd)
            yield return null;
        if (listener != null)
            listener.ResetCooldown();
        SetState(SpellState.Idle);
    }

    /// <summary>
    /// An attack hits its target, and with a splash radius also the enemies around it (or around the point or caster it was
    /// cast at) with the splash damage, up to the splash count; a spell on friends heals (its target, else its caster) the same
    /// way. A spell with neither a target nor a splash affects no one.
    /// </summary>
    protected virtual void Apply(Attackable castTarget, GraphPosition position)
    {
        if (onCast != null)
        {
            onCast();
            return;
        }
        if (config == null)
            return;
        // Friendly spells heal, and with no target they fall back to the caster.
        bool friendly = config.OriginalConfig.Kind == SpellTarget.OnFriend;
        if (friendly && castTarget == null)
            castTarget = caster;
        // A stolen unit is carried off the lane, whatever its HP.
        if (spellKind == SpellKind.StealUnit && castTarget != null && castTarget.monster != null)
        {
            castTarget.monster.Die();
            return;
        }
        // The main target is affected only while it is alive.
        if (castTarget != null && castTarget.IsAlive())
            Affect(castTarget, config.AttackDamage, friendly);
        // Splash needs a positive radius and an owning player, because allies and enemies are
        // judged against that player.
        if (config.SplashAttackRadius <= 0 || player == null)
            return;
        // The splash centre is the target, else the touched point, else the caster, else the spell
        // object itself.
        Vector3 center = castTarget != null ? castTarget.Position : position != null ? position.GetGraphPosition() : caster != null ? caster.Position : transform.position;
        // A splash damage of zero falls back to the main damage.
        float damage = config.SplashAttackDamage > 0 ? config.SplashAttackDamage : config.AttackDamage;
        var around = The.Cells.GetAllUnits()
            .Where(u => u != castTarget && u.IsAlive() && u.player != null && (friendly ? !u.player.IsEnemyOf(player) : u.player.IsEnemyOf(player)))
            .Where(u => Vector3.Distance(u.Position, center) <= config.SplashAttackRadius)
            .OrderBy(u => Vector3.Distance(u.Position, center));
        // Units are taken nearest first, so a count of 3 with 5 units in range affects the 3
        // closest; a count of 0 means no limit.
        foreach (Attackable unit in config.SplashMaxMonsterCount > 0 ? around.Take((int)config.SplashMaxMonsterCount) : around)
            Affect(unit, damage, friendly);
    }

    void Affect(Attackable unit, float amount, bool heal)
    {
        if (heal)
            unit.AddHP(amount);
        else
            unit.OnHit(amount, caster);
    }

    public void ProcessGraphTouchInput(GraphPosition position)
    {
        targetPosition = position;
    }

    public void AllowAction()
    {
    }

    public bool OnManualDequeue()
    {
        // Returns false when the spell is not queued; otherwise it clears the flag and hides the
        // queue marker.
        if (!IsInQueue)
            return false;
        IsInQueue = false;
        if (listener != null)
            listener.HideQueue();
        return true;
    }

    public float GetCooldownPercent()
    {
        float total = cooldownEnd - cooldownStart;
        // Gives the fraction of cooldown left, e.g. start 10, end 20 and now 15 give 0.5; it is 0
        // when there is no cooldown.
        return total > 0 ? Mathf.Clamp01((cooldownEnd - Time.time) / total) : 0;
    }

    public int GetCooldownSeconds()
    {
        // Rounds up, so 2.1 seconds left shows as 3; the result is never negative.
        return Mathf.CeilToInt(Mathf.Max(0, cooldownEnd - Time.time));
    }

    public virtual List<KeyValuePair<string, string>> ToPopup(SpellLevelConfig levelConfig, SpellKind kind)
    {
        // Each row pairs a localized label holding {0} with the value as a string.
        return new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>(Localization.Localize("Damage") + " {0}", levelConfig.AttackDamage.ToString()),
            new KeyValuePair<string, string>(Localization.Localize("Range") + " {0}", levelConfig.AttackRange.ToString()),
            new KeyValuePair<string, string>(Localization.Localize("Cooldown") + " {0}", levelConfig.CooldownDelay.ToString()),
        };
    }
}
