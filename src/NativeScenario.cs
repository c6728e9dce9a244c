/*
 * Base behaviour for level scripts. Awake applies preset progress to the human and computer sides.
 * Start then waits for the game to begin, runs the StartScenario hook and, in a campaign, starts
 * the local hero respawn loop. Subclasses script a level with the spawn helpers, Cast and the
 * coroutine waits, chained with yield return. Win and Lose end the match through The.gameLogic and
 * report to Session.FinishLevel, and WinLevelCalled stops a second win or a later local loss.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class NativeScenario : Script
{
    /// <summary>
    /// Set by SpawnHero only when the spawned hero belongs to the local player.
    /// </summary>
    internal Monster hero;

    /// <summary>
    /// Override point; the default null makes Awake skip that side.
    /// </summary>
    public virtual InitialProgress HumanPlayer
    {
        get { return null; }
    }

    public virtual InitialProgress ComputerPlayer
    {
        get { return null; }
    }

    void Awake()
    {
        if (The.Players == null)
            return;
        if (HumanPlayer != null && The.Players.Human != null)
            The.Players.Human.ApplyProgress(HumanPlayer);
        if (ComputerPlayer != null && The.Players.Computer != null)
            The.Players.Computer.ApplyProgress(ComputerPlayer);
    }

    void Start()
    {
        StartCoroutine(WaitGameStart());
    }

    /// <summary>
    /// The scenario starts with the game; in a campaign the local hero, the scenario's own or not, is respawned whenever it
    /// dies, and a level whose scenario spawns none gets it a second in.
    /// </summary>
    IEnumerator WaitGameStart()
    {
        // Polls once per frame until the game logic exists and reports that the game has started.
        while (The.gameLogic == null || !The.gameLogic.GameStarted)
            yield return null;
        StartScenario();
        if (Session.GameType == GameType.Campaign)
            StartCoroutine(RespawnHero(The.Players.Local, 1));
    }

    protected virtual void StartScenario()
    {
    }

    public virtual void OnGuiStart()
    {
    }

    /// <summary>
    /// A campaign level: the waves. A level that names no scenario of its own is won when the enemy Main falls and lost when
    /// the player's does.
    /// </summary>
    public virtual void OnStartLevel()
    {
        StartWaves();
        // With no current level, only the waves run.
        if (Session.CurrentLevel != null && string.IsNullOrEmpty(Session.CurrentLevel.Scenario))
        {
            StartCoroutine(WinWhenEnemyMainFalls());
            StartCoroutine(LoseWhenMainFalls());
        }
    }

    IEnumerator WinWhenEnemyMainFalls()
    {
        // DefaultWinCondition returns a Coroutine, so Win runs only after the enemy Main has
        // appeared and then fallen.
        yield return DefaultWinCondition();
        Win();
    }

    IEnumerator LoseWhenMainFalls()
    {
        yield return StartCoroutine(DefaultLoseCondition());
        Lose();
    }

    protected void StartWaves()
    {
        // A level without waves makes this do nothing.
        if (The.gameLogic.waves != null)
            The.gameLogic.waves.StartWaves();
    }

    public Monster Spawn(MonsterKind monsterKind, Player player, Node spawn = null, bool idle = false, int? level = null, bool checkAllowSpawn = true)
    {
        return The.gameLogic.AddMonster(The.Players.GetPlayer(player), monsterKind, spawn, idle, level, checkAllowSpawn);
    }

    public Monster SpawnHero(Player player, Node spawn)
    {
        return SpawnHero(The.Players.GetPlayer(player), spawn);
    }

    /// <summary>
    /// A hero kind stored in the player's session wins. Otherwise the race picks it, and Human or
    /// any other race gets SteamHero.
    /// </summary>
    internal static MonsterKind HeroKind(PlayerClass player)
    {
        if (player.session != null && player.session.HeroMonster != MonsterKind.None)
            return player.session.HeroMonster;
        switch (player.Race)
        {
            case Race.Nature: return MonsterKind.Elf;
            case Race.Aliens: return MonsterKind.AlienHero;
            default: return MonsterKind.SteamHero;
        }
    }

    public Monster SpawnHero(PlayerClass player, Node spawn)
    {
        MonsterKind kind = HeroKind(player);
        // Level priority is preset progress first. Next, for the local player under campaign
        // progress, comes the session hero level raised to at least 1, so CurrentHeroLevel 0 gives
        // 1. Otherwise the level is 1.
        int level = player.progress != null ? player.progress.HeroLevel
            : GameLogic.UseCampaignProgress && player == The.Players.Local ? Mathf.Max(1, player.session.CurrentHeroLevel) : 1;
        var levelConfig = MonstersSetup.GetMonsterLevelConfig(kind, level);
        // A null spawn falls back to the player's DefaultSpawn.
        Monster monster = The.gameLogic.AddUnit(player, kind, levelConfig, level, true, spawn ?? player.DefaultSpawn);
        monster.SpellContainer = new SpellContainer(monster.attackable, monster.animator, player);
        monster.SpellContainer.AddSpells(MonstersSetup.GetMonsterConfig(kind).SpellConfig, kind, level, true, level);
        // Hero must be set before the loop below, because AddHeroSpell only adds spells to
        // player.Hero.
        player.Hero = monster;
        foreach (SpellKind researched in player.researchedSpells)
            player.AddHeroSpell(researched);
        // Other peers get the kind, level, name and graph offset so they can configure their copy.
        if (NetworkLogic.IsNetworkGame())
            monster.networkView.RPC("ConfigureMonsterRPC", RPCMode.Others, Network.player, (int)kind, level, monster.name, monster.graphTraveler.offset, true);
        if (player.skirmishAI != null)
            monster.AddAI<SkirmishHeroAI>();
        else
            monster.AddAI<HeroAI>();
        // Runs after Hero is assigned, because ApplyHeroSkills works on player.Hero.
        player.ApplyHeroSkills();
        // Only the local hero drives the spell buttons and the HP display.
        if (player == The.Players.Local)
        {
            hero = monster;
            monster.SpellContainer.listener = The.gameLogic.gui;
            The.gameLogic.gui.UpdateSpellButtons();
            if (The.gameLogic.gui.hpListener != null)
                The.gameLogic.gui.hpListener.setHero();
        }
        return monster;
    }

    /// <summary>
    /// Checks once a second until the game ends. The first check spawns at once if there is no live
    /// hero. From then on wasOut is true, so a later death waits respawnDelay first; with the
    /// defaults a dead hero returns within about 11 seconds.
    /// </summary>
    public IEnumerator RespawnHero(PlayerClass player, float initialDelay = 0, float respawnDelay = 10, bool announce = true)
    {
        if (initialDelay > 0)
            yield return new WaitForSeconds(initialDelay);
        bool wasOut = false;
        while (!The.gameLogic.GameEnded)
        {
            if (!Monster.IsAlive(player.Hero))
            {
                if (wasOut)
                    yield return new WaitForSeconds(respawnDelay);
                SpawnHero(player, player.DefaultSpawn);
                if (announce && player == The.Players.Local)
                    The.ui.messages.Add(Localization.Localize("HeroRespawned"), MessageKind.Centred);
            }
            wasOut = true;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Spawns count units with interval seconds after each one, the last included; a count of 0
    /// spawns none.
    /// </summary>
    public IEnumerator SpawnWave(MonsterKind monsterKind, Player player, float interval, int count, Node spawn = null)
    {
        for (int i = 0; i < count; i++)
        {
            Spawn(monsterKind, player, spawn);
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// A side casts through its hero; a side with none in play calls it in first.
    /// </summary>
    public void Cast(SpellKind spellKind, Player player)
    {
        PlayerClass playerClass = The.Players.GetPlayer(player);
        // A dead or missing hero is spawned first, so the spell lookup below always has a hero.
        if (!Monster.IsAlive(playerClass.Hero))
            SpawnHero(playerClass, playerClass.DefaultSpawn);
        Spell spell = playerClass.Hero.SpellContainer.Get(spellKind);
        // Only a spell the hero has and can cast now is used. Its target comes from the hero AI's
        // search, or is null when there is no AI.
        if (spell != null && spell.CanCast())
            spell.Cast(playerClass.Hero.ai != null ? playerClass.Hero.ai.SearchTarget(spell, false) : null, true);
    }

    public int GetUnitCount(Player player)
    {
        // Counts only non-hero monsters; units with no monster are not counted.
        return The.Cells.GetAllUnitsForPlayer(The.Players.GetPlayer(player)).Count(u => u.monster != null && !u.monster.IsHero);
    }

    public void MoveAllMonstersToLeft()
    {
        MoveAllMonsters(GraphDirection.Left);
    }

    public void MoveAllMonstersToRight()
    {
        MoveAllMonsters(GraphDirection.Right);
    }

    void MoveAllMonsters(GraphDirection direction)
    {
        foreach (var unit in The.Cells.GetAllUnits())
        {
            // Skips units without a monster, dead ones, heroes and those whose AI is already
            // disabled. The rest have their AI disabled so it cannot take over the forced move.
            if (unit.monster == null || !unit.monster.IsAlive() || unit.monster.IsHero || (unit.monster.ai != null && !unit.monster.ai.enabled))
                continue;
            if (unit.monster.ai != null)
                unit.monster.ai.Disable();
            unit.monster.StartMove(direction);
        }
    }

    /// <summary>
    /// First waits for the local Main to exist, then checks every half second while it stands. The
    /// coroutine never ends if Main is never set.
    /// </summary>
    public IEnumerator DefaultLoseCondition()
    {
        PlayerClass local = The.Players.Local;
        while (local.Main == null)
            yield return null;
        while (Building.IsAlive(local.Main))
            yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Returns the Coroutine so scenario code can yield on it directly.
    /// </summary>
    public Coroutine DefaultWinCondition()
    {
        return StartCoroutine(WinConditionRoutine());
    }

    IEnumerator WinConditionRoutine()
    {
        PlayerClass enemy = The.Players.Local.Enemy;
        while (enemy.Main == null)
            yield return null;
        while (Building.IsAlive(enemy.Main))
            yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Sets PreWinCalled and ends the game without reporting any result to Session.
    /// </summary>
    public void PreWin()
    {
        The.gameLogic.PreWinCalled = true;
        The.gameLogic.EndGame();
    }

    public void Win()
    {
        // A second Win is ignored.
        if (The.gameLogic.WinLevelCalled)
            return;
        The.gameLogic.WinLevelCalled = true;
        The.gameLogic.EndGame();
        // The game ends first, then resources are collected, then the level is reported as won.
        GameLogic.CollectAllResources();
        Session.FinishLevel(FinishState.Win);
    }

    public void Lose()
    {
        Lose(The.Players.Local);
    }

    public void Lose(PlayerClass loser)
    {
        // A loss for the local player after a reported win is ignored.
        if (The.gameLogic.GameEnded && loser == The.Players.Local && The.gameLogic.WinLevelCalled)
            return;
        // In a network game the loser is handed to network logic and nothing ends here.
        if (NetworkLogic.IsNetworkGame())
        {
            The.networkLogic.SetLoser(loser);
            return;
        }
        The.gameLogic.EndGame();
        // A loser other than the local player gives the local player the win.
        Session.FinishLevel(loser == The.Players.Local ? FinishState.Lose : FinishState.Win);
    }

    public Coroutine ShowDialog(DialogConfig config, bool cinematic = true)
    {
        return StartCoroutine(ShowDialogRoutine(config, cinematic));
    }

    IEnumerator ShowDialogRoutine(DialogConfig config, bool cinematic)
    {
        // Waits for the dialog to close; a null dialog ends the wait at once.
        SimpleDialog dialog = Dialogs.MakeSimple(config, cinematic);
        while (dialog != null && !dialog.Closed)
            yield return null;
    }

    public IEnumerator ShowDialogsList(float pause, params DialogConfig[] configs)
    {
        foreach (var config in configs)
        {
            yield return ShowDialog(config);
            // A skipped dialog ends the whole list, including the pause.
            if (Dialogs.IsSkipped(config.session))
                yield break;
            yield return new WaitForSeconds(pause);
        }
    }

    public IEnumerator WaitForDeath(Monster monster)
    {
        while (Monster.IsAlive(monster))
            yield return null;
    }

    public IEnumerator WaitForBuildingDestructedAtSlot(BuildingSpawn spawn)
    {
        while (spawn.building != null && Building.IsAlive(spawn.building))
            yield return null;
    }

    public IEnumerator WaitForHeroAppearsAt(Node node, float distance = 2)
    {
        return WaitForHeroNear(node.transform, distance);
    }

    public IEnumerator WaitForHeroAppearsAt(Monster monster, float distance = 2)
    {
        return WaitForHeroNear(monster.transform, distance);
    }

    /// <summary>
    /// Checks every frame and ends when the target is destroyed or the live local hero is within
    /// distance.
    /// </summary>
    IEnumerator WaitForHeroNear(Transform target, float distance)
    {
        while (true)
        {
            Monster localHero = The.Players.Local.Hero;
            if (target == null)
                yield break;
            if (Monster.IsAlive(localHero) && Vector3.Distance(localHero.transform.position, target.position) <= distance)
                yield break;
            yield return null;
        }
    }

    public IEnumerator WaitForHeroAppearsWith(MonsterKind monsterKind, float distance = 5)
    {
        while (true)
        {
            Monster localHero = The.Players.Local.Hero;
            // Ends once any live monster of the kind is within distance of the live local hero.
            if (Monster.IsAlive(localHero) && The.Cells.GetAllUnits().Any(u => u.monster != null && u.monster.MonsterKind == monsterKind
                && u.monster.IsAlive() && Vector3.Distance(u.Position, localHero.transform.position) <= distance))
                yield break;
            yield return null;
        }
    }

    public IEnumerator WaitForUnitAppearsAt(Monster monster, Node node, float distance = 1)
    {
        // Ends when the monster arrives within distance or dies.
        while (Monster.IsAlive(monster) && Vector3.Distance(monster.transform.position, node.transform.position) > distance)
            yield return null;
    }

    public IEnumerator WaitForUnitHpLessPercent(Attackable attackable, float percent)
    {
        // Ends when HpPercent drops below percent or the attackable is gone; being equal counts as
        // not yet.
        while (attackable != null && attackable.HpPercent >= percent)
            yield return null;
    }

    public IEnumerator WaitForUnitHpMorePercent(Attackable attackable, float percent)
    {
        // The mirror case: ends once HpPercent rises above percent.
        while (attackable != null && attackable.HpPercent <= percent)
            yield return null;
    }
}
