/*
 * Turns a placed object into a player's building: ConfigureBuilding, called directly or through
 * the RPC, sets kind, level, health and owner, and the building is then made ready at once or
 * built over a timed construction. Construction and upgrades share one Process timer watched by
 * the WaitProcess coroutine, which reports progress to listeners each frame. Buildings with spells
 * run Defend against the nearest visible enemy, GenerateResources pays the owner from the spawn
 * node, and Die records losses and kills, tells listeners and destroys the networked object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Building : Script
{
    public enum State
    {
        Construction,
        Upgrading,
        Working,
    }

    /// <summary>
    /// Timer that also keeps its full length: 10 s with 2.5 s left reports 0.75, and a zero length
    /// reports 1.
    /// </summary>
    public class Process : Timer
    {
        readonly float duration;

        public Process(float seconds) : base(seconds)
        {
            duration = seconds;
        }

        public float GetCompletePercent()
        {
            return duration > 0 ? 1 - Left() / duration : 1;
        }
    }

    internal const float ConstructionTime = 5f;
    internal const float UpgradeTime = 10f;

    internal Attackable attackable;
    internal HealthBar healthBar;
    internal Renderer childRenderer;
    internal BuildingSpawn Spawn;
    internal BuildingKind buildingKind;
    internal BuildingRole buildingRole;
    internal BuildingLevelConfig levelConfig;
    internal State state;
    internal int level;
    internal int maxLevel;
    internal Process upgradeProcess;
    internal bool dead;
    /// <summary>
    /// Every notification iterates a copy, so a listener may add or remove listeners in its
    /// callback.
    /// </summary>
    internal List<IBuildingStateListener> listeners = new List<IBuildingStateListener>();
    internal SpellContainer SpellContainer;

    public static bool IsAlive(Building building)
    {
        return building != null && building.attackable != null && building.attackable.HP > 0;
    }

    public void ConfigureBuilding(PlayerClass player, string id, BuildingPrefabConfig prefab, BuildingConfig config, BuildingLevelConfig levelConfig, Vector3 offset, Node node, bool immediate, int constructionLevel)
    {
        name = id;
        this.levelConfig = levelConfig;
        buildingKind = prefab.BuildingKind;
        buildingRole = levelConfig.BuildingRole;
        level = constructionLevel;
        Spawn = node.GetComponent<BuildingSpawn>();
        transform.position = node.transform.position + offset;
        // Existing Attackable and HealthBar components are reused, so configuring twice adds no
        // duplicates.
        attackable = GetComponent<Attackable>() ?? gameObject.AddComponent<Attackable>();
        attackable.building = this;
        attackable.SetPlayer(player);
        attackable.Configure(levelConfig.UnitLevelConfig);
        healthBar = GetComponent<HealthBar>() ?? gameObject.AddComponent<HealthBar>();
        healthBar.attackable = attackable;
        childRenderer = GetComponentInChildren<Renderer>();
        player.AddToNewGroup(attackable);
        // The container and the Defend loop are created only once, even when ConfigureBuilding
        // runs again.
        if (config.SpellConfig.Count > 0 && SpellContainer == null)
        {
            SpellContainer = new SpellContainer(attackable, null, player);
            SpellContainer.AddSpells(config.SpellConfig, MonsterKind.None, level, true);
            StartCoroutine(Defend());
        }
        if (buildingRole == BuildingRole.Main)
            player.Main = this;
        // BuildingsBuilt grows on every configure, including immediate builds.
        Count(player.gameInfo.BuildingsBuilt, buildingKind);
        RecalculateMaxLevel(player);
        // Only the local player's buildings get an upgrade button.
        if (player == The.Players.Local)
            The.gameLogic.gui.AddUpgradeButton(this);
    }

    [RPC]
    void ConfigureBuildingRPC(NetworkPlayer owner, string id, int kind, Vector3 offset, int nodeId, bool immediate, int constructionLevel)
    {
        // Kind and node travel as ints over the network and are mapped back here.
        var buildingKind = (BuildingKind)kind;
        PlayerClass player = The.Players.GetPlayer(owner);
        Node buildNode = Node.Find(nodeId);
        ConfigureBuilding(player, id, PrefabLibrary.GetBuildingPrefabConfig(buildingKind), BuildingsSetup.GetBuildingConfig(buildingKind),
            BuildingsSetup.GetBuildingLevelConfig(buildingKind, constructionLevel), offset, buildNode, immediate, constructionLevel);
        if (Spawn != null)
        {
            Spawn.player = player;
            Spawn.building = this;
        }
        // immediate skips the construction timer and marks the building ready at once.
        if (immediate)
            ImmediateBuild();
        else
            StartBuilding();
    }

    void SetState(State newState)
    {
        state = newState;
        foreach (var listener in listeners.ToArray())
            listener.OnBuildingStateChanged(newState);
    }

    /// <summary>
    /// Listeners see the same OnBuildingReady(false) as at the end of a timed construction.
    /// </summary>
    public void ImmediateBuild()
    {
        upgradeProcess = null;
        SetState(State.Working);
        foreach (var listener in listeners.ToArray())
            listener.OnBuildingReady(false);
    }

    public void StartBuilding()
    {
        upgradeProcess = new Process(ConstructionTime);
        SetState(State.Construction);
        StartCoroutine(WaitProcess(false));
    }

    public bool IsUpgrading()
    {
        return state == State.Upgrading;
    }

    public void RecalculateMaxLevel(PlayerClass player)
    {
        maxLevel = Spawn != null ? Spawn.GetMaxLevel(buildingKind, player) : BuildingsSetup.GetMaxLevel(buildingKind);
    }

    public bool IsMaxLevel()
    {
        return level >= maxLevel;
    }

    public bool StartUpgrade()
    {
        // Only a Working building below maxLevel may upgrade; the next level's cost is consumed
        // only after both checks, and a failed payment changes nothing.
        if (state != State.Working || IsMaxLevel())
            return false;
        var next = BuildingsSetup.GetBuildingLevelConfig(buildingKind, level + 1);
        if (!attackable.player.Consume(next.UpgradeIngameCost))
            return false;
        upgradeProcess = new Process(UpgradeTime);
        SetState(State.Upgrading);
        foreach (var listener in listeners.ToArray())
            listener.OnUpgradeStart();
        StartCoroutine(WaitProcess(true));
        return true;
    }

    /// <summary>
    /// Once built, the building casts its attack at the nearest visible enemy in its range.
    /// </summary>
    IEnumerator Defend()
    {
        while (!dead)
        {
            // Yielding first lets a frame pass before the first cast; the loop ends once dead is
            // set.
            yield return null;
            Spell spell = SpellContainer.DefaultSpell;
            // Construction stops shooting, but an upgrading building still defends.
            if (state == State.Construction || spell == null || !spell.CanCast())
                continue;
            Attackable target = AbstractAI.SearchTarget(attackable, spell, true);
            if (target != null)
                spell.Cast(target, true);
        }
    }

    IEnumerator WaitProcess(bool upgrade)
    {
        // Listeners get the progress once per frame until the timer ends.
        while (!upgradeProcess.IsEnded())
        {
            foreach (var listener in listeners.ToArray())
                listener.UpdateCooldownPercent(upgradeProcess.GetCompletePercent());
            yield return null;
        }
        upgradeProcess = null;
        // Only an upgrade raises the level, and OnUpgrade then loads that level's config.
        if (upgrade)
        {
            level++;
            OnUpgrade();
        }
        SetState(State.Working);
        foreach (var listener in listeners.ToArray())
        {
            if (upgrade)
                listener.OnUpgradeFinish();
            else
                listener.OnBuildingReady(false);
        }
    }

    public void OnUpgrade()
    {
        levelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, level);
        // Upgrading the local player's Main building refreshes what that player has unlocked.
        if (buildingRole == BuildingRole.Main && attackable.player == The.Players.Local)
            attackable.player.UpdateUnlocked();
    }

    public void GenerateResources(float deltaTime)
    {
        // Nothing is produced during construction or without a level config, rates or spawn node.
        if (state == State.Construction || levelConfig == null || levelConfig.ResourceGenerationSpeed == null || Spawn == null)
            return;
        foreach (var item in levelConfig.ResourceGenerationSpeed)
        {
            float speed = item.Value;
            if (speed <= 0)
                continue;
            bool limited = Spawn.resourceLimitMap.ContainsKey(item.Key);
            // A resource the spawn limits is clipped to what is left: rate 2, deltaTime 0.5 and
            // 0.4 left give 0.4, reported to the player as rate 0.8.
            float amount = limited ? Mathf.Min(speed * deltaTime, Spawn.ResourceLeft(item.Key)) : speed * deltaTime;
            attackable.player.AddResourceGenerationSpeed(item.Key, amount / deltaTime);
            if (!limited)
                continue;
            Spawn.AddResourceGenerated(item.Key, amount);
            if (Spawn.building != this)
                return;
        }
    }

    /// <summary>
    /// A missing key reads as 0, so the first count stores 1.
    /// </summary>
    internal static void Count<TKind>(Dictionary<TKind, int> table, TKind kind)
    {
        int count;
        table.TryGetValue(kind, out count);
        table[kind] = count + 1;
    }

    public void Die(bool sold)
    {
        // The dead flag makes Die run once; a sold building counts no loss and gives no kill.
        if (dead || attackable == null)
            return;
        dead = true;
        attackable.HP = 0;
        PlayerClass owner = attackable.player;
        // The killer is the owner of the last attacker; a kill by the building's own player gives
        // no experience.
        PlayerClass killer = attackable.lastAttacker != null ? attackable.lastAttacker.player : null;
        if (!sold && owner != null)
            Count(owner.gameInfo.BuildingsLost, buildingKind);
        if (!sold && killer != null && killer != owner)
        {
            Count(killer.gameInfo.BuildingsKilled, buildingKind);
            killer.AddKillExp(ExpSetup.BuildingKillExp);
        }
        foreach (var listener in listeners.ToArray())
            listener.OnDestroyBuilding(sold);
        // The owner's Main is cleared when it was this building.
        if (attackable != null && attackable.player != null && attackable.player.Main == this)
            attackable.player.Main = null;
        if (Spawn != null && Spawn.building == this)
            Spawn.OnBuildingDie();
        // The network object is destroyed last, after listeners and the spawn node have been told.
        NetworkLogic.NetworkDestroy(gameObject);
    }
}
