using System;
using System.Collections;
using System.Collections.Generic;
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
    internal GraphPosition targetPosition;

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
        spellKind = levelConfig != null ? levelConfig.SpellKind : spellKind;
        animatorSpellKind = spellKind;
    }

    public void SetState(SpellState state)
    {
        var old = spellState;
        spellState = state;
        if (listener != null)
        {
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
        if (spellState == SpellState.Casting || spellState == SpellState.Cooldown)
            return false;
        if (container != null && !container.AllowNextSpell)
            return false;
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
        if (player != null && !player.Consume(CastCost, caster))
            return false;
        target = castTarget;
        if (listener != null)
            listener.AnimatePrice(CastCost);
        StartCoroutine(CastRoutine());
        return true;
    }

    IEnumerator CastRoutine()
    {
        SetState(SpellState.Casting);
        float castTime = config != null ? config.CastTime : 0;
        if (castTime > 0)
            yield return new WaitForSeconds(castTime);
        Apply(target, targetPosition);
        cooldownStart = Time.time;
        cooldownEnd = Time.time + (config != null ? config.CooldownDelay : 0);
        SetState(SpellState.Cooldown);
        while (Time.time < cooldownEnd)
            yield return null;
        if (listener != null)
            listener.ResetCooldown();
        SetState(SpellState.Idle);
    }

    protected virtual void Apply(Attackable castTarget, GraphPosition position)
    {
        if (castTarget == null || config == null)
            throw new NotImplementedException();
        castTarget.OnHit(config.AttackDamage, caster);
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
        return total > 0 ? Mathf.Clamp01((cooldownEnd - Time.time) / total) : 0;
    }

    public int GetCooldownSeconds()
    {
        return Mathf.CeilToInt(Mathf.Max(0, cooldownEnd - Time.time));
    }

    public virtual List<KeyValuePair<string, string>> ToPopup(SpellLevelConfig levelConfig, SpellKind kind)
    {
        return new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>(Localization.Localize("Damage") + " {0}", levelConfig.AttackDamage.ToString()),
            new KeyValuePair<string, string>(Localization.Localize("Range") + " {0}", levelConfig.AttackRange.ToString()),
            new KeyValuePair<string, string>(Localization.Localize("Cooldown") + " {0}", levelConfig.CooldownDelay.ToString()),
        };
    }
}
