/*
 * Holds one side's state in a match: identity and control, hero and Main, resources, research and
 * unlock checks. Resources live in arrays indexed by the integer value of ResourceType. Generation
 * builds up fractions and pays out whole units. ResearchMonster adds a build spell to
 * UnitBuildContainer, so SetListeners must run first. ResearchSpell records the spell and passes
 * it to the hero through AddHeroSpell, and SpawnHero replays researchedSpells for each later hero.
 * Unlock checks consult campaign progress only for the local player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerClass : IGameResources
{
    public Player player;
    public PlayerControl Control;
    public Race Race;
    public string Name;
    public NetworkPlayer NetworkPlayer;
    internal bool Local;
    internal SessionPlayer session;
    internal SkirmishAI skirmishAI;
    internal bool Ready;
    internal float LoadingProgress;

    internal Monster Hero;
    internal Building Main;
    internal Vision Vision;
    internal PlayerGraph HeroGraph;
    internal GraphDirection DefaultDirection;
    internal Node DefaultSpawn;
    internal Node DefaultTarget;
    internal SpellContainer UnitBuildContainer;
    /// <summary>
    /// The highest tier key listed for the race, or 1 when the race has no entry or an empty one.
    /// </summary>
    internal int MaxTier
    {
        get
        {
            Dictionary<int, List<MonsterKind>> tiers;
            return TiersSetup.Monsters.TryGetValue(Race, out tiers) && tiers.Count > 0 ? tiers.Keys.Max() : 1;
        }
    }

    /// <summary>
    /// Sized by the count of ResourceType values; indexing by the cast value assumes they run from
    /// 0 without gaps.
    /// </summary>
    readonly int[] resources = new int[Enum.GetValues(typeof(ResourceType)).Length];
    /// <summary>
    /// Fractional remainder carried between GenerateResources calls.
    /// </summary>
    readonly float[] generated = new float[Enum.GetValues(typeof(ResourceType)).Length];
    readonly float[] generationSpeed = new float[Enum.GetValues(typeof(ResourceType)).Length];
    internal HashSet<SpellKind> researchedSpells = new HashSet<SpellKind>();
    internal HashSet<MonsterKind> researchedMonsters = new HashSet<MonsterKind>();
    /// <summary>
    /// Spell-to-level grants from the scene. They count as unlocked and supply the level in
    /// AddHeroSpell.
    /// </summary>
    internal Dictionary<SpellKind, int> sceneSpells = new Dictionary<SpellKind, int>();
    internal bool allUnlocked;
    internal InitialProgress progress;

    public PlayerClass(Player player, PlayerControl control, Race race, string name)
    {
        this.player = player;
        Control = control;
        Race = race;
        Name = name;
        Vision = new Vision(this);
        session = new SessionPlayer { Race = race };
    }

    internal GameInfo gameInfo
    {
        get { return session.gameInfo; }
        set { session.gameInfo = value; }
    }

    public bool IsOwner
    {
        // Offline every player owns its actions; in a network game only the local one does.
        get { return !NetworkLogic.IsNetworkGame() || Local; }
    }

    public PlayerClass Enemy
    {
        get
        {
            // HumanAlly faces Computer, and every slot not listed faces Human; for example,
            // Network2 maps to Network1.
            Player enemy;
            switch (player)
            {
                case Player.Human: enemy = Player.Computer; break;
                case Player.Computer: enemy = Player.Human; break;
                case Player.Network1: enemy = Player.Network2; break;
                case Player.Network2: enemy = Player.Network1; break;
                case Player.HumanAlly: enemy = Player.Computer; break;
                default: enemy = Player.Human; break;
            }
            return The.Players.GetPlayer(enemy);
        }
    }

    public bool IsEnemyOf(PlayerClass other)
    {
        // Null and self are never enemies. AgainstAll is checked before Neutral, so the two of
        // them count as enemies; otherwise the sides decide.
        if (other == null || other == this)
            return false;
        if (player == Player.AgainstAll || other.player == Player.AgainstAll)
            return true;
        if (player == Player.Neutral || other.player == Player.Neutral)
            return false;
        return IsLeftSide != other.IsLeftSide;
    }

    internal bool IsLeftSide
    {
        get { return player == Player.Human || player == Player.Network1 || player == Player.HumanAlly; }
    }

    public IGameResources Resources
    {
        get { return this; }
    }

    public int this[ResourceType key]
    {
        get { return resources[(int)key]; }
        set { resources[(int)key] = value; }
    }

    public int GetTotalResources()
    {
        return resources.Sum();
    }

    public void Increase(ResourceType type, int amount)
    {
        // No clamping, so Decrease can push a count below zero.
        this[type] += amount;
    }

    public void Decrease(ResourceType type, int amount)
    {
        this[type] -= amount;
    }

    public void Increase(Dictionary<ResourceType, int> gameResources)
    {
        foreach (var item in gameResources)
            Increase(item.Key, item.Value);
    }

    public void Decrease(Dictionary<ResourceType, int> gameResources)
    {
        foreach (var item in gameResources)
            Decrease(item.Key, item.Value);
    }

    int Available(ResourceType type, Attackable caster)
    {
        // With a caster, Energy is the caster's own energy, cut to an integer.
        if (type == ResourceType.Energy && caster != null)
            return (int)caster.Energy;
        return this[type];
    }

    public bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster = null)
    {
        return Fits(requirements, caster, null);
    }

    /// <summary>
    /// Checks every entry, so lacking collects all short resources, not only the first. Entries of
    /// zero or less are ignored, and null requirements always fit.
    /// </summary>
    public bool Fits(Dictionary<ResourceType, int> requirements, Attackable caster, HashSet<ResourceType> lacking)
    {
        bool fits = true;
        if (requirements == null)
            return true;
        foreach (var item in requirements)
        {
            if (item.Value > 0 && Available(item.Key, caster) < item.Value)
            {
                fits = false;
                if (lacking != null)
                    lacking.Add(item.Key);
            }
        }
        return fits;
    }

    public bool Fits(Dictionary<ResourceType, int> requirements, ResourceType checkResource)
    {
        int amount;
        // A resource absent from the requirements counts as fitting.
        return requirements == null || !requirements.TryGetValue(checkResource, out amount) || this[checkResource] >= amount;
    }

    public bool Consume(Dictionary<ResourceType, int> requirements)
    {
        return Consume(requirements, null);
    }

    public bool Consume(Dictionary<ResourceType, int> requirements, Attackable caster)
    {
        // Everything is checked before anything is taken, so a failed Consume changes nothing.
        if (!Fits(requirements, caster))
            return false;
        if (requirements == null)
            return true;
        foreach (var item in requirements)
        {
            if (item.Key == ResourceType.Energy && caster != null)
                caster.Energy -= item.Value;
            else
                Decrease(item.Key, item.Value);
        }
        return true;
    }

    public bool Consume(ResourceType type, int amount)
    {
        if (this[type] < amount)
            return false;
        Decrease(type, amount);
        return true;
    }

    public void ClearResourceGenerationSpeed()
    {
        Array.Clear(generationSpeed, 0, generationSpeed.Length);
    }

    public void AddResourceGenerationSpeed(ResourceType type, float perSecond)
    {
        generationSpeed[(int)type] += perSecond;
    }

    public float GetResourceGenerationSpeedPerSecond(ResourceType type)
    {
        return generationSpeed[(int)type];
    }

    /// <summary>
    /// Example: at 0.3 per second with deltaTime 1, the first three calls leave 0.3, 0.6 and 0.9
    /// and add nothing. The fourth reaches 1.2, adds 1 and keeps 0.2. Whole units also go to the
    /// game's totals when those exist.
    /// </summary>
    public void GenerateResources(float deltaTime)
    {
        for (int i = 0; i < generated.Length; i++)
        {
            generated[i] += generationSpeed[i] * deltaTime;
            int whole = (int)generated[i];
            if (whole == 0)
                continue;
            generated[i] -= whole;
            resources[i] += whole;
            if (gameInfo != null && gameInfo.TotalResourcesGenerated != null)
                gameInfo.TotalResourcesGenerated[(ResourceType)i] += whole;
        }
    }

    public bool DropGold(int amount)
    {
        // The result depends only on whether this is the local player.
        return this == The.Players.Local;
    }

    public BuildingKind GetBuildingKind(BuildingRole role)
    {
        return BuildingsSetup.GetBuildingKind(Race, role);
    }

    public void ApplyProgress(InitialProgress initialProgress)
    {
        progress = initialProgress;
        // A race of None in the preset keeps the player's race.
        if (initialProgress.Race != Race.None)
            Race = initialProgress.Race;
    }

    public int GetMonsterUpgradeLevel(MonsterKind monsterKind)
    {
        int progressLevel;
        // Priority is the preset progress table first. Next, in campaign mode, an opponent gets
        // the level detected for this campaign level, and the local player gets the session level
        // raised to at least 1. Otherwise the level is 1.
        if (progress != null && progress.MonsterLevels.TryGetValue(monsterKind, out progressLevel))
            return progressLevel;
        if (GameLogic.UseCampaignProgress && this != The.Players.Local && Session.CurrentCampaign != null && Session.CurrentLevel != null)
            return The.gameLogic.DetectMonsterLevel(Session.CurrentCampaign.Campaign, player, monsterKind, Session.CurrentLevel.Index);
        if (GameLogic.UseCampaignProgress && this == The.Players.Local)
            return Math.Max(1, session.GetMonsterUpgradeLevel(monsterKind));
        return 1;
    }

    public int GetCurrentUnlockedTierForScene(Dictionary<int, List<MonsterKind>> monsters, Dictionary<int, List<SpellKind>> spells)
    {
        // The highest tier key having any unlocked monster or spell, and never below 1.
        int tier = 1;
        foreach (var entry in monsters)
            if (entry.Key > tier && entry.Value.Any(IsUnlocked))
                tier = entry.Key;
        foreach (var entry in spells)
            if (entry.Key > tier && entry.Value.Any(IsUnlocked))
                tier = entry.Key;
        return tier;
    }

    public void SetListeners()
    {
        UnitBuildContainer = new SpellContainer(null, null, this);
    }

    public void OnGameStart()
    {
        // Only the Computer slot under computer control gets its default attack marked researched
        // at start.
        if (Control == PlayerControl.Computer && player == Player.Computer)
            ResearchDefaultAttack();
    }

    public void ManualUpdate()
    {
        // Drops a dead hero, so Hero stays null until the next spawn.
        if (Hero != null && !Hero.IsAlive())
            Hero = null;
    }

    public void AddToNewGroup(Attackable attackable)
    {
        The.Cells.Add(attackable);
    }

    public void UpdateGroups()
    {
    }

    public void MoveHero(GraphDirection direction)
    {
        if (Monster.IsAlive(Hero))
            Hero.MoveStep(direction);
    }

    public bool IsUnlocked(MonsterKind monsterKind)
    {
        // Only the local player under campaign progress is gated by session unlocks; everyone else
        // has everything unlocked.
        return allUnlocked || this != The.Players.Local || !GameLogic.UseCampaignProgress || session.IsUnlocked(monsterKind);
    }

    public bool IsUnlocked(SpellKind spellKind)
    {
        return allUnlocked || sceneSpells.ContainsKey(spellKind) || this != The.Players.Local || !GameLogic.UseCampaignProgress || session.IsUnlocked(spellKind);
    }

    public bool IsCanUnlock(MonsterKind monsterKind)
    {
        return !IsUnlocked(monsterKind) && GameLogic.UseCampaignProgress;
    }

    public bool IsCanUnlock(SpellKind spellKind)
    {
        return !IsUnlocked(spellKind) && GameLogic.UseCampaignProgress;
    }

    public bool IsInResearchedTier(MonsterKind monsterKind)
    {
        // Compares the unit's tier with the Main's level, and tier 1 applies while there is no
        // Main.
        return TiersSetup.GetMonsterTier(Race, monsterKind) <= CurrentTier;
    }

    internal int CurrentTier
    {
        get { return Main != null ? Main.level : 1; }
    }

    public bool IsSpellResearched(SpellKind spellKind)
    {
        return researchedSpells.Contains(spellKind);
    }

    public bool IsAvailableForResearch(SpellKind spellKind)
    {
        return IsUnlocked(spellKind) && !IsSpellResearched(spellKind);
    }

    public bool ResearchMonster(MonsterKind monsterKind, bool consumeResources = false)
    {
        // Researching the same monster again returns false and adds no second build spell.
        if (researchedMonsters.Contains(monsterKind))
            return false;
        // Cost is charged only when asked; a failed charge records nothing.
        if (consumeResources && !Consume(MonstersSetup.GetMonsterConfig(monsterKind).ResearchCost))
            return false;
        researchedMonsters.Add(monsterKind);
        UnitBuildContainer.AddSpell(UnitBuildSpell.Create(monsterKind, this, UnitBuildContainer));
        return true;
    }

    public bool ResearchSpell(SpellKind spellKind, bool consumeResources = false)
    {
        if (researchedSpells.Contains(spellKind))
            return false;
        if (consumeResources && !Consume(SpellsSetup.GetSpellConfig(spellKind).ResearchCost))
            return false;
        researchedSpells.Add(spellKind);
        AddHeroSpell(spellKind);
        return true;
    }

    /// <summary>
    /// A researched spell goes to the hero in play, and to each hero that comes later.
    /// </summary>
    internal void AddHeroSpell(SpellKind spellKind)
    {
        // A hero already holding the spell is left alone. The level comes from sceneSpells, then
        // from the preset progress, and is raised to 1 when neither has it.
        if (Hero != null && Hero.SpellContainer != null && Hero.SpellContainer.Get(spellKind) == null)
        {
            int level;
            if (!sceneSpells.TryGetValue(spellKind, out level) && progress != null)
                progress.SpellLevels.TryGetValue(spellKind, out level);
            Hero.SpellContainer.AddSpell(SpellsSetup.GetSpellLevelConfig(spellKind, Hero.MonsterKind, Math.Max(1, level)),
                PrefabLibrary.GetSpellPrefabConfig(spellKind, true));
        }
    }

    public void ResearchSpells(IEnumerable<SpellKind> spells)
    {
        foreach (var spell in spells)
            ResearchSpell(spell);
    }

    public void ResearchMonsters(IEnumerable<MonsterKind> monsters)
    {
        foreach (var monster in monsters)
            ResearchMonster(monster);
    }

    /// <summary>
    /// The default attack of the player's hero kind counts as researched, whether or not the hero is out yet.
    /// </summary>
    public void ResearchDefaultAttack()
    {
        // Takes the first spell flagged DefaultAttack; MonstersSetup.Add leaves that flag only on
        // a unit's first spell.
        SpellConfig attack = MonstersSetup.GetMonsterConfig(NativeScenario.HeroKind(this)).SpellConfig.FirstOrDefault(s => s.DefaultAttack);
        if (attack != null)
            researchedSpells.Add(attack.SpellKind);
    }

    public void UnlockSpellForScene(SpellKind spellKind, int level = 1)
    {
        // A later call for the same spell overwrites the level.
        sceneSpells[spellKind] = level;
    }

    public void UnlockAll()
    {
        allUnlocked = true;
        UpdateUnlocked();
    }

    public void UpdateUnlocked()
    {
        if (The.gameLogic != null && this == The.Players.Local)
            The.gameLogic.gui.UpdateSpellButtons();
    }

    /// <summary>
    /// A kill of the local player's gives its campaign hero experience.
    /// </summary>
    public void AddKillExp(int exp)
    {
        // Only the local player, and only while its session is the active Session.sessionPlayer,
        // gains the experience.
        if (this == The.Players.Local && session != null && session == Session.sessionPlayer)
            session.AddExp(exp);
    }

    public void ApplyHeroSkills()
    {
        if (Monster.IsAlive(Hero))
            Hero.ApplyHeroSkills(session);
    }

    /// <summary>
    /// A spell of the scene's own on a HUD button of its own: casting it runs cast, cancelling it runs cancel.
    /// </summary>
    public void AddCustomSpell(Action cast, Action cancel, Texture2D icon)
    {
        // A fresh GameObject carrying a level built from an empty SpellConfig; the actions supply
        // its behaviour.
        var spell = new GameObject("CustomSpell").AddComponent<Spell>();
        spell.player = this;
        spell.config = new SpellConfig().MakeLevel();
        spell.onCast = cast;
        spell.onCancel = cancel;
        The.gameLogic.gui.AddCustomSpellButton(spell, icon);
    }
}
