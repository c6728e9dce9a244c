/*
 * Sets up and runs one unit or hero. ConfigureComponents finds or adds its Attackable,
 * GraphTraveler, MobAnimator, HealthBar and AI components, links them back to this monster and
 * places it on the graph. Update moves the monster itself only while it is walking and alive and
 * its AI exists but is disabled. Die records the loss and the kill in both players' game info and
 * gives experience. It also drops loot for enemies of the local player and destroys the object
 * over the network. Destroy removes the monster without any of that bookkeeping.
 */
using System;
using UnityEngine;

public class Monster : Script
{
    internal AbstractAI ai;
    internal MobAnimator animator;
    internal Attackable attackable;
    internal GraphTraveler graphTraveler;
    internal HealthBar healthBar;
    internal SpellContainer SpellContainer;
    internal SpellContainer DeathSpellContainer;
    internal MonsterKind MonsterKind;
    /// <summary>
    /// May be null; stat scaling and drops are then skipped.
    /// </summary>
    internal MonsterLevelConfig config;
    internal MonsterState State;
    internal bool SeeTarget;
    internal Attackable CurrentTarget;
    internal bool IsHero;
    /// <summary>
    /// When set, Update walks toward it and stops within 0.5 units of its x.
    /// </summary>
    internal Node targetNode;
    /// <summary>
    /// Walking direction used when no target node is set; it starts as the owner's default.
    /// </summary>
    internal GraphDirection direction;

    public static bool IsAlive(Monster monster)
    {
        // The static form also treats a null reference as dead.
        return monster != null && monster.IsAlive();
    }

    public bool IsAlive()
    {
        // The this != null check uses Unity's overloaded comparison, so a destroyed component
        // counts as dead.
        return this != null && attackable != null && attackable.HP > 0 && State != MonsterState.Death;
    }

    public void ConfigureComponents(PlayerClass player, MonsterKind monsterKind, MonsterLevelConfig monsterConfig, string unitName, int level, bool hero, Node spawn, bool idle)
    {
        name = unitName;
        gameObject.name = unitName;
        MonsterKind = monsterKind;
        config = monsterConfig;
        IsHero = hero;
        // Each component is reused if present and added only otherwise, so configuring twice does
        // not stack duplicates.
        attackable = GetComponent<Attackable>() ?? gameObject.AddComponent<Attackable>();
        attackable.monster = this;
        attackable.SetPlayer(player);
        if (monsterConfig != null)
            attackable.Configure(monsterConfig.UnitLevelConfig);
        graphTraveler = GetComponent<GraphTraveler>() ?? gameObject.AddComponent<GraphTraveler>();
        graphTraveler.monster = this;
        if (monsterConfig != null && monsterConfig.UnitLevelConfig != null)
            graphTraveler.speed = monsterConfig.UnitLevelConfig.Speed;
        animator = GetComponent<MobAnimator>() ?? gameObject.AddComponent<MobAnimator>();
        healthBar = GetComponent<HealthBar>() ?? gameObject.AddComponent<HealthBar>();
        healthBar.attackable = attackable;
        ai = GetComponent<AbstractAI>();
        // A non-hero without AI gets a SimpleMobAI that is left disabled, which lets Update move
        // the monster in its own direction.
        if (ai == null && !hero)
        {
            ai = gameObject.AddComponent<SimpleMobAI>();
            ai.enabled = false;
        }
        // Only the death spell container is made here; SpellContainer stays as it was, so set it
        // before calling AddAI.
        DeathSpellContainer = new SpellContainer(attackable, animator, player);
        direction = player.DefaultDirection;
        Node start = spawn ?? player.DefaultSpawn;
        // A spawn node with no edge only places the object there and leaves it off the graph, so
        // GraphTraveler.Move does nothing.
        if (start != null && start.GetAnyEdge() != null)
            graphTraveler.SetGraphPosition(new GraphPosition(start));
        else if (start != null)
            transform.position = start.transform.position;
        State = idle ? MonsterState.Idle : MonsterState.Walk;
        if (hero)
            player.Hero = this;
    }

    /// <summary>A unit another peer made, set up as its owner set it up (its spells, and a unit's AI), so that this peer simulates it too.</summary>
    [RPC]
    void ConfigureMonsterRPC(NetworkPlayer owner, int monsterKind, int level, string unitName, float offset, bool hero)
    {
        PlayerClass player = The.Players.GetPlayer(owner);
        var kind = (MonsterKind)monsterKind;
        // With no spawn node and idle false, the unit starts walking from the owner's default
        // spawn.
        ConfigureComponents(player, kind, MonstersSetup.GetMonsterLevelConfig(kind, level), unitName, level, hero, null, false);
        graphTraveler.offset = offset;
        player.AddToNewGroup(attackable);
        SpellContainer = new SpellContainer(attackable, animator, player);
        SpellContainer.AddSpells(MonstersSetup.GetMonsterConfig(kind).SpellConfig, kind, level, true, level);
        if (ai != null)
        {
            attackable.ai = ai;
            ai.monster = this;
            ai.attackable = attackable;
            ai.SpellContainer = SpellContainer;
            // Enabling the AI also makes Update skip this monster.
            ai.enabled = true;
            ai.ManualStart(false);
        }
    }

    public T AddAI<T>() where T : AbstractAI
    {
        // The new AI takes the current SpellContainer; any earlier AI is replaced in the field but
        // not removed here, which SetSimpleAi does.
        T newAi = gameObject.AddComponent<T>();
        newAi.monster = this;
        newAi.attackable = attackable;
        newAi.SpellContainer = SpellContainer;
        ai = newAi;
        if (attackable != null)
            attackable.ai = newAi;
        newAi.ManualStart(false);
        return newAi;
    }

    public void SetSimpleAi()
    {
        if (ai is SimpleMobAI)
            return;
        if (ai != null)
        {
            // The old AI is stopped first, because Unity's Destroy takes effect only at the end of
            // the frame.
            ai.StopAI();
            Destroy(ai);
        }
        AddAI<SimpleMobAI>();
    }

    public void SetPlayer(PlayerClass player)
    {
        attackable.SetPlayer(player);
        direction = player.DefaultDirection;
    }

    public void SetScale(float newScale)
    {
        transform.localScale = Vector3.one * newScale;
    }

    public void SetTargetNode(Node node)
    {
        targetNode = node;
        State = MonsterState.Walk;
    }

    public void ClearTargetNode()
    {
        targetNode = null;
    }

    public void Follow(GraphTraveler leader, float distance)
    {
        graphTraveler.Follow(leader, distance);
    }

    public void Unfollow()
    {
        graphTraveler.Unfollow();
    }

    public void StartMove(GraphDirection moveDirection)
    {
        direction = moveDirection;
        State = MonsterState.Walk;
        animator.Walking = true;
        animator.Idle = false;
    }

    public void StopMove()
    {
        State = MonsterState.Idle;
        animator.Walking = false;
        animator.Idle = true;
    }

    public void MoveStep(GraphDirection moveDirection)
    {
        StartMove(moveDirection);
        graphTraveler.Move(moveDirection, graphTraveler.speed * Time.deltaTime);
    }

    internal GraphDirection MoveDirection
    {
        get
        {
            // Without a target, the owner's default direction is used.
            if (targetNode == null)
                return attackable.player.DefaultDirection;
            // Within 0.5 units of the target's x the current direction is kept; otherwise the
            // monster heads toward the target: a target at x 3 and a monster at x 5 give Left.
            if (Mathf.Abs(targetNode.transform.position.x - transform.position.x) < 0.5f)
                return direction;
            return targetNode.transform.position.x < transform.position.x ? GraphDirection.Left : GraphDirection.Right;
        }
    }

    void Update()
    {
        // Only a walking, living monster whose AI exists but is disabled moves here; with an
        // enabled AI, Update does nothing.
        if (State != MonsterState.Walk || ai == null || ai.enabled || !IsAlive())
            return;
        if (targetNode != null && Mathf.Abs(targetNode.transform.position.x - transform.position.x) < 0.5f)
        {
            StopMove();
            return;
        }
        GraphDirection moveDirection = targetNode != null ? MoveDirection : direction;
        graphTraveler.Move(moveDirection, graphTraveler.speed * Time.deltaTime);
    }

    public void Turn(GraphDirection newDirection)
    {
        direction = newDirection;
    }

    public void StartLookAtTarget(Attackable target)
    {
    }

    public void AimAt(Vector3? point)
    {
    }

    /// <summary>
    /// The hero's skills (ExpSetup) scale its level's stats: each skill's value multiplies the stat it names.
    /// </summary>
    public void ApplyHeroSkills(SessionPlayer session)
    {
        UnitLevelConfig unit = config != null ? config.UnitLevelConfig : null;
        if (unit == null)
            return;
        // The HP fraction is kept across the MaxHP change: at 50% of 100, a new max of 150 gives
        // 75 HP.
        float hp = attackable.HpPercent;
        // A skill value of 1 leaves the configured stat unchanged, 1.2 raises it by a fifth.
        attackable.MaxHP = unit.MaxHP * session.GetSkillValue(SkillKind.MaxHp, 0);
        attackable.HP = attackable.MaxHP * hp;
        attackable.AutoHealSpeed = unit.HpRegenSpeed * session.GetSkillValue(SkillKind.AutoHealSpeed, 0);
        attackable.EnergyRegenSpeed = unit.EnergyRegenSpeed * session.GetSkillValue(SkillKind.EnergyRegenSpeed, 0);
        attackable.MaxEnergy = unit.MaxEnergy * session.GetSkillValue(SkillKind.MaxEnergy, 0);
        attackable.Armor = unit.Armor * session.GetSkillValue(SkillKind.Armor, 0);
        attackable.VisionRange = unit.VisionRange * session.GetSkillValue(SkillKind.Vision, 0);
        // Speed is overwritten only when the configured speed is positive.
        if (unit.Speed > 0)
            graphTraveler.speed = unit.Speed * session.GetSkillValue(SkillKind.Speed, 0);
    }

    public void Die(float delay = 2f)
    {
        // A second call is ignored, so counts and experience are given only once.
        if (State == MonsterState.Death)
            return;
        State = MonsterState.Death;
        attackable.HP = 0;
        animator.Death = true;
        if (ai != null)
            ai.StopAI();
        PlayerClass owner = attackable.player;
        PlayerClass killer = attackable.lastAttacker != null ? attackable.lastAttacker.player : null;
        if (owner != null)
        {
            // Heroes use their own counters; units are counted per kind.
            if (IsHero)
                owner.gameInfo.heroLost++;
            else
                Building.Count(owner.gameInfo.Lost, MonsterKind);
        }
        // A unit that dies to its own side or to no known attacker gives no credit or experience.
        if (killer != null && killer != owner)
        {
            if (IsHero)
                killer.gameInfo.heroKilled++;
            else
                Building.Count(killer.gameInfo.Killed, MonsterKind);
            killer.AddKillExp(IsHero ? ExpSetup.HeroKillExp : ExpSetup.UnitKillExp);
        }
        // The owner's hero reference is cleared only if it still points at this monster.
        if (owner != null && owner.Hero == this)
            owner.Hero = null;
        if (owner != null && owner.IsEnemyOf(The.Players.Local))
            Drop();
        The.Cells.Remove(attackable);
        // Destruction waits delay seconds, 2 by default, after the death flag is set.
        NetworkLogic.NetworkDestroy(gameObject, delay);
    }

    /// <summary>
    /// An enemy of the local player leaves what its level's drop data says for the hero to pick up: each resource by its
    /// chance, a share of what the unit cost plus a fixed amount; and, in a campaign, the artifacts its kind may drop.
    /// </summary>
    void Drop()
    {
        GraphPosition position = graphTraveler.graphPosition;
        UnitLevelConfig unit = config != null ? config.UnitLevelConfig : null;
        // Nothing drops when the monster is off the graph or has no level config.
        if (position == null || unit == null)
            return;
        int dropIndex = 0;
        foreach (var chance in unit.DropChance)
        {
            // Each resource is rolled once; Random.value lies in 0..1, so a chance of 0.3 drops
            // about three times in ten.
            if (UnityEngine.Random.value >= chance.Value)
                continue;
            float percent, absolute;
            int cost;
            unit.DropPercent.TryGetValue(chance.Key, out percent);
            unit.DropAbsolute.TryGetValue(chance.Key, out absolute);
            config.BuyCost.TryGetValue(chance.Key, out cost);
            // The amount is the fixed part plus a share of the buy cost, cut to an int: absolute
            // 5, percent 0.1 and cost 200 give 25. Missing entries read as 0, and dropIndex counts
            // only the drops that happen.
            The.gameLogic.DropResource(chance.Key, (int)(absolute + percent * cost), position, dropIndex++);
        }
        ArtifactsDropConfig artifacts;
        // Artifacts drop only with a session player and a current level, and only for kinds listed
        // in ArtifactsSetup.Drops.
        if (Session.sessionPlayer != null && Session.CurrentLevel != null && ArtifactsSetup.Drops.TryGetValue(MonsterKind, out artifacts))
            The.gameLogic.TryDropArtifacts(artifacts, position, 1);
    }

    public void Destroy()
    {
        // Unlike Die, this gives no counts, experience or drops and does not clear the owner's
        // hero reference.
        State = MonsterState.Death;
        if (attackable != null)
        {
            attackable.HP = 0;
            The.Cells.Remove(attackable);
        }
        NetworkLogic.NetworkDestroy(gameObject);
    }
}
