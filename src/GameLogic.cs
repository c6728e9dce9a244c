/*
 * Runs one game scene from setup to shutdown. Awake gets the sibling components, builds the
 * waypoint graph and registers the shared objects with The. It creates players outside network
 * games and gives each player a spawn node, a target and a direction. It also chooses music and
 * scenario and collects the slots. Start then either hands off to NetworkLogic or calls StartGame
 * directly. StartGame enables spawning and starts two repeating coroutines: resources every 0.5 s
 * and player groups every 0.1 s. Pausing is a counter mirrored to peers by RPC, and Time.timeScale
 * follows it; the class also spawns monsters, drops loot, picks building levels and handles night
 * lighting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

using Role = BuildingRole;
using Kind = MonsterKind;
using Random = UnityEngine.Random;

/// <summary>
/// The required components are looked up in Awake with GetComponentAssert. GameGUI, NetworkLogic,
/// Waves and UI are also looked up that way, although they are not listed as required.
/// </summary>
[RequireComponent(typeof(FPS))]
[RequireComponent(typeof(Dialogs))]
[RequireComponent(typeof(InputManager))]
[RequireComponent(typeof(CameraScroller))]
public class GameLogic : Script
{
    public List<PrefabConfig> prefabConfig;
    public Style style;
    public GameDimenstion Dimension;
    public SoundsSetup SoundsSetup;
    internal AudioListenerFollower audioFollower;

    /// <summary>
    /// Filled in Awake from SoundsSetup.Advisor, one entry per race; a later entry with the same
    /// race overwrites an earlier one.
    /// </summary>
    internal Map<Race, RacePrefabConfig> raceSoundsMap = new Map<Race, RacePrefabConfig>();
    public GUISkin DefaultSkin;
    public bool AllowAggro = true;
    /// <summary>
    /// Holds only the slots whose buildingSpawn was non-null in Awake. Resource generation,
    /// FindAnyBuilding and GetAllowedBuildingsFromSlots all iterate this list in the order the
    /// slots were found.
    /// </summary>
    internal List<BuildingSpawn> buildingSpawns = new List<BuildingSpawn>();
    internal List<Slot> Slots = new List<Slot>();
    /// <summary>
    /// In Awake, human-side players (Human, Network1, HumanAlly) use HumanStart and HumanDirection,
    /// and every other player uses the Computer pair. The same node pairs also set each side's
    /// GraphDirection.
    /// </summary>
    public Node HumanStart;
    public Node HumanDirection;
    public Node ComputerStart;
    public Node ComputerDirection;

    public static bool NeedConsole
    {
        get
        {
            // True when logging is switched on globally or the session is a dev game.
            return GlobalSetup.ShowLog ||
               Session.GameType == GameType.Dev;
        }
    }

    internal FPS fps;
    internal InputManager inputManager;
    internal CameraScroller cameraScroller;
    internal Dialogs dialog;
    internal GameGUI gui;
    internal NetworkLogic networkLogic;
    internal Waves waves;
    internal SoundQueue soundQueue;
    /// <summary>
    /// GameStarted becomes true in StartGame, and GameEnded in EndGame. GameStartedTime and
    /// GameEndedTime are read by GetGameDuration.
    /// </summary>
    internal bool GameStarted;
    internal bool GameEnded;
    /// <summary>
    /// Set only by the F11 cheat, and only while the game has not ended.
    /// </summary>
    internal bool GameEndedWithCheats;
    internal float GameStartedTime;
    internal float GameEndedTime;
    /// <summary>
    /// Tracks the cheat speed-up. The shift cheats change it even while paused, when Time.timeScale
    /// itself is left at 0.
    /// </summary>
    internal float GameTimeScale = 1;
    private Map<ResourceType, Transform> resourceDropPrefabs = new Map<ResourceType, Transform>();
    /// <summary>
    /// When false, the resource coroutine keeps running but skips its work for that tick.
    /// </summary>
    internal bool AllowResourceGeneration;
    /// <summary>
    /// A player with no entry is allowed to spawn; only an explicit false entry makes AddMonster
    /// return null.
    /// </summary>
    private Dictionary<Player, bool> allowSpawn = new Dictionary<Player, bool>();
    public bool AllowRessurect = true;
    internal BackgroundCamera BackgroundCamera;

    /// <summary>
    /// The local toggle state for TogglePause, kept apart from pauseNumber. pauseNumber counts
    /// every outstanding pause request, including ones received from peers.
    /// </summary>
    private bool paused = false;
    internal int pauseNumber = 0;
    /// <summary>
    /// Incremented on every AddUnit call and appended to the unit name, so names stay distinct
    /// within the scene.
    /// </summary>
    private int monsterNameGenerator = 0;
    internal bool AllowWaveSpells = false;
    internal InvisibilityRegions invisibilityRegions = new InvisibilityRegions();
    private Transform artifactDropPrefab;
    /// <summary>
    /// nightSet guards the one-time snapshot of ambient and light colors. Later SetNight calls
    /// blend from that snapshot, and RemoveNight restores it.
    /// </summary>
    private bool nightSet = false;
    private Color originalAmbientColor;
    private Dictionary<Light, Color> OriginalLightColors = new Dictionary<Light, Color>();
    private Dictionary<Light, Color> FadeLightColors = new Dictionary<Light, Color>();

    public const string TagLaunchPoint = "launchPoint";
    public const string TagWeaponSlot1 = "weaponSlot1";
    public const string TagShotEmitter = "shotEmitter";
    public const string TagSuperShot = "superShot";
    public const string TagHitTarget = "hitTarget";
    public const string TagGunBarrel = "gunBarrel";

    internal const float ManualSpellMaxDistance = 2f;

    void Awake()
    {
        GlobalSetup.CheckProjectSettings();

        // Loading progress is reported as 0.95 here and as 1.0 at the end of Start.
        Ping.SetLoadingProgress(0.95f);

        QualityDetection.AutoChooseQualityLevel();

        audioFollower = ((Transform)Instantiate(Resources.Load("AudioListenerPrefab", typeof(Transform)))).GetComponent<AudioListenerFollower>();
        audioFollower.transform.eulerAngles = Vector3.forward;


        // Time.timeScale is static and survives scene loads, so pause state is reset here to make
        // the scene start running.
        pauseNumber = 0;
        Time.timeScale = 1;
        Application.runInBackground = true;

        inputManager = this.GetComponentAssert<InputManager>();
        cameraScroller = this.GetComponentAssert<CameraScroller>();
        fps = this.GetComponentAssert<FPS>();
        dialog = this.GetComponentAssert<Dialogs>();
        gui = this.GetComponentAssert<GameGUI>();
        networkLogic = this.GetComponentAssert<NetworkLogic>();
        waves = this.GetComponentAssert<Waves>();
        // Gives NetworkLogic its back reference before The.Set publishes both objects.
        networkLogic.logic = this;
        BackgroundCamera = Camera.main.GetComponent<BackgroundCamera>();

        soundQueue = gameObject.AddComponent<SoundQueue>();
        var ui = this.GetComponentAssert<UI>();
        ui.ManualAwake();
        // The graph must be built, and the player graph derived from it, before The.Set registers
        // it. Players are added to the graph later in this method.
        var playerGraph = new PlayerGraph(NodeKind.Waypoint);
        var graph = new Graph();
        graph.BuildGraph();
        playerGraph.BuildAllGraph(graph);

        The.Set(this, networkLogic, prefabConfig, graph, playerGraph, ui);

        // Players are created here only outside network games. The loops below then iterate
        // whatever The.Players holds.
        if (!NetworkLogic.IsNetworkGame())
        {
            The.CreatePlayers();
        }

        foreach (KeyValuePair<Player, PlayerClass> entry in The.Players.players)
            entry.Value.SetListeners();

        // Music priority: a level track other than None wins over the campaign track, and Human is
        // the fallback. For example, campaign track X with level track None plays X, while no
        // campaign and no level plays Human.
        MusicTrackKind musicTrackKind = MusicTrackKind.None;
        if (Session.CurrentCampaign != null)
            musicTrackKind = Session.CurrentCampaign.MusicTrack;
        if (Session.CurrentLevel != null && Session.CurrentLevel.Music != MusicTrackKind.None)
            musicTrackKind = Session.CurrentLevel.Music;
        if (musicTrackKind == MusicTrackKind.None)
            musicTrackKind = MusicTrackKind.Human;
        Music.Play(musicTrackKind);

        // When the level names a scenario, every NativeScenario already in the scene is destroyed
        // first. The named one is then added by its type name, so only the level's scenario
        // remains.
        if (Session.CurrentLevel != null && !String.IsNullOrEmpty(Session.CurrentLevel.Scenario))
        {
            Debug.Log("Setting " + Session.CurrentLevel.Scenario);
            foreach (NativeScenario existedScenario in FindObjectsOfType(typeof(NativeScenario)))
                Destroy(existedScenario.gameObject);
            gameObject.AddComponent(Session.CurrentLevel.Scenario);

        }

        foreach (var playerClass in The.Players.players.Values)
        {
            // Human, Network1 and HumanAlly count as the human side; every other Player value uses
            // the computer-side nodes.
            bool isHuman = (playerClass.player == Player.Human || playerClass.player == Player.Network1 || playerClass.player == Player.HumanAlly);
            playerClass.DefaultSpawn = isHuman ? HumanStart : ComputerStart;
            playerClass.DefaultTarget = isHuman ? HumanDirection : ComputerDirection;
            The.Graph.AddPlayer(
                playerClass,
                isHuman,
                GetPrefab("Level/SignSwitch"));
        }

        // Both directions are computed once from the start and direction node pairs. A player
        // whose key matches no case below keeps its existing DefaultDirection, but still gets
        // Vision.ManualStart.
        GraphDirection humanDir = Graph.GetDirection(HumanStart, HumanDirection);
        GraphDirection computerDir = Graph.GetDirection(ComputerStart, ComputerDirection);
        foreach (KeyValuePair<Player, PlayerClass> entry in The.Players.players)
        {
            PlayerClass playerClass = entry.Value;
            switch (entry.Key)
            {
                case Player.Human:
                case Player.Network1:
                case Player.HumanAlly:
                    playerClass.DefaultDirection = humanDir;
                    break;
                case Player.Computer:
                case Player.Network2:
                case Player.ComputerAlly:
                case Player.Neutral:
                case Player.AgainstAll:
                    playerClass.DefaultDirection = computerDir;
                    break;
            }
            playerClass.Vision.ManualStart();
        }
        gui.ManualStart();


        ui.ManualStart();
        ui.SetCameraScale(1);

        // The scenario's GUI hook runs only after both gui and ui have had ManualStart.
        NativeScenario nativeScenario = (NativeScenario)FindObjectOfType(typeof(NativeScenario));
        if (nativeScenario != null)
            nativeScenario.OnGuiStart();


        // Loaded once per scene; DropResource looks up the prefab by resource type.
        resourceDropPrefabs[ResourceType.Crystal] = Resources.Load("CrystalPrefab", typeof(Transform)) as Transform;
        resourceDropPrefabs[ResourceType.Wood] = Resources.Load("WoodPrefab", typeof(Transform)) as Transform;
        resourceDropPrefabs[ResourceType.Gold] = Resources.Load("GoldPrefab", typeof(Transform)) as Transform;

        artifactDropPrefab = Resources.Load("ArtifactPrefab", typeof(Transform)) as Transform;

        foreach (var adv in SoundsSetup.Advisor)
            raceSoundsMap[adv.race] = adv;

        // First setup phase for every slot. StartGame runs ManualStart2 on the slots as a second
        // phase, so ManualStart always comes first.
        var slots = FindObjectsOfType(typeof(Slot));
        foreach (Slot slot in slots)
        {
            slot.ManualStart();
            Slots.Add(slot);
            if (slot.buildingSpawn != null)
                buildingSpawns.Add(slot.buildingSpawn);
        }

        // Network games start periodic ping requests and pass NetworkLogic.OnPlayerTimeout as the
        // callback.
        if (Session.GameType == GameType.Network)
        {
            Ping.PingSingleton.StartSendRequiests(The.networkLogic.OnPlayerTimeout);
        }
    }

    void Start()
    {
        // Takes the speed-check baseline before the game starts, so later comparisons measure from
        // this moment.
        StartAntiSpeedHack();

        if (NetworkLogic.IsNetworkGame())
            networkLogic.TryStartGame();
        else
            StartGame();

        Ping.SetLoadingProgress(1.0f);
    }

    /// <summary>
    /// Called from Start for local games. Network games go through networkLogic.TryStartGame
    /// instead.
    /// </summary>
    public void StartGame()
    {
        // consume live
        if (Session.GameType == GameType.Campaign || Session.GameType == GameType.Network)
        {
            // Campaign and network games cost one life unless the account has the premium enchant.
            // Without an integration service, only a warning is logged and the game still starts.
            if (Session.IntegrationService != null)
            {
                if (!Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT))
                    Session.IntegrationService.Consume(WealthType.LIVES, 1, TransactionType.SpendLife);
            }
            else
                Debug.LogWarning("Integration service is null");
        }

        QualityDetection.ManualStart();

        GameStarted = true;

        // Sets every player's spawn flag to true, clearing any earlier DisallowSpawn.
        foreach (var entry in The.Players.players)
            AllowSpawn(entry.Key);
        AllowWaveSpells = true;
        GameStartedTime = Time.time;
        AllowResourceGeneration = true;

        The.ui.CreateMininamp();

        gui.OnGameStartGui();
        foreach (Slot slot in FindObjectsOfType(typeof(Slot)))
            slot.ManualStart2();

        // Both loops run until the component is disabled or destroyed. Their WaitForSeconds uses
        // scaled time, so neither loop ticks while Time.timeScale is 0.
        StartCoroutine(GenerateResourcesCoroutine());
        StartCoroutine(RunLogicTick());

        foreach (PlayerClass player in The.Players.players.Values)
            player.OnGameStart();

        // Campaign hands control to the scenario. Skirmish gives the computer player a skirmish AI
        // starting at tier 1.5, with intervals read from SkirmishSetup at index 1. Other game
        // types add nothing here.
        switch (Session.GameType)
        {
            case GameType.Campaign:
                NativeScenario nativeScenario = (NativeScenario)FindObjectOfType(typeof(NativeScenario));
                if (nativeScenario != null)
                    nativeScenario.OnStartLevel();
                break;
            case GameType.Skirmish:
                AddSkirmishAI(The.Players.Computer, new SkirmishConfig { InitialTier = 1.5f,
                                                              UnitPriorityCheckInterval = SkirmishSetup.UnitPriorityCheckInterval.GetValue(1),
                                                              GoalImplementorInterval = SkirmishSetup.GoalImplementorInterval.GetValue(1),
                                                              StrategyCheckInterval = SkirmishSetup.StrategyCheckInterval.GetValue(1),
                                                              NextTierCheckInterval = SkirmishSetup.NextTierCheckInterval.GetValue(1) });

                break;
        }
    }

    /// <summary>
    /// Adds one SkirmishAI component per call and links it to the player. A hero with a different
    /// AI has it destroyed and replaced with SkirmishHeroAI.
    /// </summary>
    public void AddSkirmishAI(PlayerClass player, SkirmishConfig config)
    {
        SkirmishAI skirmishAI = gameObject.AddComponent<SkirmishAI>();
        skirmishAI.ManualStart(player, config);
        player.skirmishAI = skirmishAI;
        if (player.Hero != null && !(player.Hero.ai is SkirmishHeroAI))
        {
            Destroy(player.Hero.ai);
            player.Hero.AddAI<SkirmishHeroAI>();
        }
    }

    /// <summary>
    /// Removes the first SkirmishAI that belongs to the player, then gives a hero that was running
    /// SkirmishHeroAI the plain HeroAI back.
    /// </summary>
    public void RemoveSkimishAI(PlayerClass player)
    {
        var skirmishAI = GetComponents<SkirmishAI>().FirstOrDefault(skirmish => skirmish.player == player);
        Destroy(skirmishAI);
        if (player.Hero != null && player.Hero.ai is SkirmishHeroAI)
        {
            Destroy(player.Hero.ai);
            player.Hero.AddAI<HeroAI>();
        }
    }

    /// <summary>
    /// Looks up an override by campaign, then player, then monster kind, then scene index. It
    /// returns the override only if every step exists and the value for that scene is not null.
    /// Otherwise it falls back to the default table, indexed directly by campaign and player.
    /// </summary>
    public int DetectMonsterLevel(Campaign campaign, Player player, MonsterKind monsterKind, int sceneIndex)
    {
        Dictionary<Player, Dictionary<MonsterKind, nfloat>> levelByScene;
        if (DifficultyLevelsSetup.OvrrideMonsterLevelByScene.TryGetValue(campaign, out levelByScene))
        {
            Dictionary<MonsterKind, nfloat> monsterLevel;
            if (levelByScene.TryGetValue(player, out monsterLevel))
            {
                nfloat nlevel;
                if (monsterLevel.TryGetValue(monsterKind, out nlevel))
                {
                    int? level = nlevel.GetIntValue(sceneIndex);
                    if (level.HasValue)
                    {
                        return level.Value;
                    }
                }
            }
        }
        return DifficultyLevelsSetup.DefaultMonsterLevelByScene[campaign][player].GetIntValue(sceneIndex);
    }

    void Update()
    {
        // Quality checks run only after the game has started, but the UI and all players update
        // every frame from the first one.
        if (GameStarted)
            QualityDetection.ManualUpdate();

        The.ui.ManualUpdate();
        if (GlobalSetup.CheckSpeedHack)
            UpdateAntiSpeedHack();

        foreach (var entry in The.Players.players)
            entry.Value.ManualUpdate();
    }

    #region Anti speed hack

    private float InitialRealtimeSinceStartup;
    private DateTime InitialDateTime;

    private void StartAntiSpeedHack()
    {
        InitialRealtimeSinceStartup = Time.realtimeSinceStartup;
        InitialDateTime = DateTime.Now;
    }

    private bool speedHackDetected;

    /// <summary>
    /// Compares elapsed realtimeSinceStartup with elapsed wall-clock time since the baseline. For
    /// example, 130 s against 100 s gives a gap of 30, which is over 15 and gets reported. The
    /// speedHackDetected flag makes the report happen only once per scene.
    /// </summary>
    private void UpdateAntiSpeedHack()
    {
        double realtimeSinceStartup = Time.realtimeSinceStartup - InitialRealtimeSinceStartup;
        double datetime = DateTime.Now.Subtract(InitialDateTime).TotalSeconds;

        double deltaTime = Math.Abs(realtimeSinceStartup - datetime);

        if (!speedHackDetected && deltaTime > 15)
        {
            speedHackDetected = true;
            SetHacking(String.Format("Speed hacking ({0:0.0}x{1:0.0})", realtimeSinceStartup, datetime));
        }
    }

    #endregion

    #region Anti jsonswf hack

    /// <summary>
    /// Shows the message on screen, sends it to statistics and the error log, and sets the static
    /// flag. The flag stays set for the rest of the process.
    /// </summary>
    public static void SetHacking(string hackedElement)
    {
        The.ui.messages.Add(hackedElement, MessageKind.SubCentred, "hacking");
        StatisticCollector.HackingAttempt(hackedElement);
        Debug.LogError(hackedElement);
        hacked = true;
    }

    private static bool hacked = false;

    public static bool WasHacked
    {
        // Also true when JsonHelper has flagged tampering on its side.
        get { return JsonHelper.WasHacked || hacked; }
    }

    #endregion

    /// <summary>
    /// The paused flag makes each toggle add or remove at most one level of pauseNumber. Pauses
    /// pushed from elsewhere therefore stay in effect.
    /// </summary>
    public void TogglePause()
    {
        if (paused)
        {
            paused = false;
            PopPause();
        }
        else
        {
            paused = true;
            PushPause();
        }
    }

    public void PushPause(bool forced = false)
    {
        // Refuses to pause after the game has ended unless forced. The push is applied locally
        // first and then sent to every other peer.
        if (!forced && The.gameLogic.GameEnded)
        {
            Debug.LogError("Cannot pause game after game end");
            return;
        }
        PushPauseRaw();
        if (NetworkLogic.IsNetworkGame())
            networkView.RPC("PushPauseRPC", RPCMode.Others);
    }

    [RPC]
    private void PushPauseRPC()
    {
        PushPauseRaw();
    }

    /// <summary>
    /// Each push adds one level and freezes scaled time at once.
    /// </summary>
    private void PushPauseRaw()
    {
        pauseNumber++;
        gui.OnPause();
        Time.timeScale = 0;
    }

    public void PopPause()
    {
        PopPauseRaw();
        if (NetworkLogic.IsNetworkGame())
            networkView.RPC("PopPauseRPC", RPCMode.Others);
    }

    [RPC]
    private void PopPauseRPC()
    {
        PopPauseRaw();
        // The peer shows "Unpaused" even when other pause levels still hold the game frozen.
        The.ui.messages.Add(Localization.Localize("Unpaused"), MessageKind.Centred);
    }

    private void PopPauseRaw()
    {
        // Clamped so extra pops never drive the counter below 0. Two pushes followed by one pop
        // leave the game paused; only the second pop restores timeScale 1 and closes the in-game
        // menu.
        pauseNumber = Mathf.Max(0, pauseNumber - 1);

        if (!IsPausedManual())
        {
            gui.OnUnpause();
            gui.CloseInGameMenu();
            Time.timeScale = 1;
        }

    }

    public bool IsPausedManual()
    {
        return pauseNumber > 0;
    }

    /// <summary>
    /// Builds the union of roles, excluding None and without duplicates, that some slot the local
    /// player may build on can sometimes hold.
    /// </summary>
    internal List<BuildingRole> GetAllowedBuildingsFromSlots()
    {
        List<BuildingRole> result = new List<BuildingRole>();

        foreach (BuildingSpawn building in buildingSpawns)
        {
            if (building.IsAllowedToBuid(The.Players.Local))
            {
                foreach (BuildingRole role in Enum.GetValues(typeof(BuildingRole)))
                    if (!result.Contains(role) && role != BuildingRole.None && building.IsAllowedToBuidSometimes(role, The.Players.Local))
                        result.Add(role);
            }
        }
        return result;
    }

    internal void Cheats()
    {
        // Cheats need GlobalSetup.Cheats, and network games also need GlobalSetup.NetworkCheats.
        if (NetworkLogic.IsNetworkGame() && !GlobalSetup.NetworkCheats)
            return;

        if (!GlobalSetup.Cheats)
            return;

        if (Utils.GetKeyDown(KeyCode.KeypadPlus))
        {
            // Each keypad-plus press multiplies speed by 1.5, so 1 becomes 1.5 and then 2.25,
            // clamped to the range 0.011 to 99. Keypad-minus divides by 1.5 with its own clamp.
            float value = Mathf.Clamp(Time.timeScale * 1.5f, 0.011f, 99f);
            Time.timeScale = value;
            GameTimeScale = value;
        }
        else
            if (Utils.GetKeyDown(KeyCode.KeypadMinus))
            {
                float value = Mathf.Clamp(Time.timeScale / 1.5f, 0.010f, 100f);
                Time.timeScale = value;
                GameTimeScale = value;
            }

        // The shift cheats leave Time.timeScale at 0 while paused but still record GameTimeScale.
        // Releasing either shift key returns both to 1.
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            if (Time.timeScale != 0)
                Time.timeScale = 5;
            GameTimeScale = 5;
        }

        if (Input.GetKeyDown(KeyCode.RightShift))
        {
            if (Time.timeScale != 0)
                Time.timeScale = 20;
            GameTimeScale = 20;
        }

        if (Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift))
        {
            if (Time.timeScale != 0)
                Time.timeScale = 1;
            GameTimeScale = 1;
        }

        if (Utils.GetKeyDown(KeyCode.F8))
        {
            The.Players.Local.Increase(ResourceType.Crystal, 1000);
            The.Players.Local.Increase(ResourceType.Wood, 1000);
        }
        // F9 raises each of the local player's Main buildings to MaxTier and calls OnUpgrade on
        // it. It then unlocks everything and researches the tier-4 spells and monsters for the
        // local race.
        if (Utils.GetKeyDown(KeyCode.F9))
        {
            foreach (Slot slot in Slots)
            {
                if (
                    slot.buildingSpawn != null
                    && slot.buildingSpawn.building != null
                    && slot.buildingSpawn.building.buildingRole == Role.Main
                    && slot.buildingSpawn.building.attackable.player == The.Players.Local
                    )
                {
                    slot.buildingSpawn.building.level = The.Players.Local.MaxTier;
                    slot.buildingSpawn.building.OnUpgrade();
                }
            }

            The.Players.Local.UnlockAll();

            The.Players.Local.ResearchSpells(TiersSetup.GetSpells(The.Players.Local.Race, 4));
            The.Players.Local.ResearchMonsters(TiersSetup.GetMonsters(The.Players.Local.Race, 4));
        }
        // The three F10 checks differ only in the extra flags passed to Utils.GetKeyDown. They
        // give the hero energy and HP, remove the fog, and turn on auto med packs.
        if (Utils.GetKeyDown(KeyCode.F10, true))
        {
            if (Monster.IsAlive(The.Players.Local.Hero))
            {
                The.Players.Local.session.CurrentHeroSkillLevel[SkillKind.MaxEnergy] = 10;
                The.Players.Local.ApplyHeroSkills();
                The.Players.Local.Hero.attackable.SetMaxHpCinematic(1000000);
            }
        }
        if (Utils.GetKeyDown(KeyCode.F10, false, true))
        {
            The.Players.Local.Vision.DisableFog();
        }
        if (Utils.GetKeyDown(KeyCode.F10))
        {
            if (Monster.IsAlive(The.Players.Local.Hero))
                The.Players.Local.Hero.attackable.EnableAutoMedPack();
        }
        if (Utils.GetKeyDown(KeyCode.F11))
        {
            if (!GameEnded)
                GameEndedWithCheats = true;
        }
        // F11 with the extra flag first collects every dropped resource and then finishes the
        // level as a win.
        if (Utils.GetKeyDown(KeyCode.F11, true))
        {
            if (!GameEnded)
            {
                CollectAllResources();
                Session.FinishLevel(FinishState.Win);
            }
        }
        if (Utils.GetKeyDown(KeyCode.PageDown))
        {
            Session.sessionPlayer.AddExpRaw(Session.sessionPlayer.GetLeftExpTillLevelup());
        }
        if (Utils.GetKeyDown(KeyCode.Tab))
        {
            // Toggles camera scale between 1 and 2. The float is compared within a small tolerance
            // rather than with ==.
            if (Math.Abs(The.ui.CameraScale - 1.0f) < 0.0001)
                The.ui.SetCameraScale(2.0f);
            else
                The.ui.SetCameraScale(1.0f);
        }
    }

    /// <summary>
    /// F12 switches the local player between computer control, which adds a skirmish AI starting at
    /// tier 1.5, and human control, which removes it.
    /// </summary>
    internal void NetworkCheats()
    {
        if (!GlobalSetup.Cheats)
            return;
        if (Utils.GetKeyDown(KeyCode.F12))
        {
            var skirmishAI = GetComponents<SkirmishAI>().FirstOrDefault(skirmish => skirmish.player == The.Players.Local);
            if (skirmishAI == null)
            {
                The.Players.Local.Control = PlayerControl.Computer;
                AddSkirmishAI(The.Players.Local, new SkirmishConfig { InitialTier = 1.5f });
            }
            else
            {
                The.Players.Local.Control = PlayerControl.Human;
                RemoveSkimishAI(The.Players.Local);
            }
        }
    }

    /// <summary>
    /// Returns null when spawning is disabled for the player and checkAllowSpawn is true, so
    /// callers must handle null. The level is forceLevel if given, otherwise the player's upgrade
    /// level for that kind. The unit is created, its spells and death spell are filled, and its AI
    /// is wired. In network games peers are told to configure their copy, and the AI starts only
    /// after all of that.
    /// </summary>
    public Monster AddMonster(PlayerClass player, MonsterKind monsterKind, Node spawn = null, bool idle = false, int? forceLevel = null, bool checkAllowSpawn = true)
    {
        if (checkAllowSpawn && allowSpawn.ContainsKey(player.player) && !allowSpawn[player.player])
            return null;
        int level = forceLevel ?? player.GetMonsterUpgradeLevel(monsterKind);
        var config = MonstersSetup.GetMonsterConfig(monsterKind);
        var levelConfig = MonstersSetup.GetMonsterLevelConfig(monsterKind, level);
        var monsterPrefabConfig = PrefabLibrary.GetMonsterPrefabConfig(monsterKind, true);

        Monster monster = AddUnit(player, monsterKind, levelConfig, level, false, spawn, idle);
        // The same AbstractAI component is stored on both the monster and its attackable.
        monster.attackable.ai = monster.ai = monster.GetComponent<AbstractAI>();
        monster.SpellContainer = new SpellContainer(monster.attackable, monster.animator, player);
        monster.SpellContainer.AddSpells(config.SpellConfig, monsterKind, level, true, level);
        if (config.DeathSpell != null)
            monster.DeathSpellContainer.AddSpell(
                SpellsSetup.GetSpellLevelConfig(config.DeathSpell.SpellKind, monsterKind, config.DeathSpell, level),
                PrefabLibrary.GetSpellPrefabConfig(config.DeathSpell.SpellKind,true));

        if (monster.ai != null)
        {
            monster.ai.monster = monster;
            monster.ai.attackable = monster.attackable;
            monster.ai.SpellContainer = monster.SpellContainer;
        }
        // A missing default spell raises an exception only when the level was not forced.
        if (monster.SpellContainer.DefaultSpell == null && !forceLevel.HasValue)
            throw new Exception(String.Format("Monster {0} has no default spell", monster.MonsterKind));
        if (NetworkLogic.IsNetworkGame())
            monster.networkView.RPC("ConfigureMonsterRPC", RPCMode.Others, Network.player, (int)monsterKind, level, monster.name, monster.graphTraveler.offset, false);

        if (monster.ai != null)
        {
            monster.ai.enabled = true;
            monster.ai.ManualStart(idle);
        }
        // Only the local player's spawns queue a sound. Its priority is the monster's tier for the
        // local race.
        if (player == The.Players.Local)
            soundQueue.Add(monsterPrefabConfig.SpawnSounds.GetRandomSound(), monster.audio,
                           priority: TiersSetup.GetMonsterTier(The.Players.Local.Race, monsterKind));

        return monster;
    }

    /// <summary>
    /// Instantiates through NetworkLogic and builds the unit name. For example, prefab
    /// "Goblin(Clone)", player name "P1" and counter 7 give "GoblinP17". The new unit is then
    /// placed in a fresh group of its owner.
    /// </summary>
    public Monster AddUnit(PlayerClass player, MonsterKind monsterKind, MonsterLevelConfig monsterConfig, int level, bool hero, Node spawn = null, bool idle = false)
    {
        var monsterPrefabConfig = PrefabLibrary.GetMonsterPrefabConfig(monsterKind, true);
        Transform monsterPrefab = NetworkLogic.NetworkInstantiate(monsterPrefabConfig.transform);
        monsterNameGenerator++;
        Monster monster = monsterPrefab.GetComponent<Monster>();
        string unitName = monsterPrefab.name.Replace("(Clone)", String.Empty) + player.Name + monsterNameGenerator;

        monster.ConfigureComponents(player, monsterKind, monsterConfig, unitName, level, hero, spawn, idle);
        monster.attackable.player.AddToNewGroup(monster.attackable);

        return monster;
    }

    /// <summary>
    /// Returns the first match in buildingSpawns order, or null. Empty slots are skipped.
    /// </summary>
    public Building FindAnyBuilding(Player player, BuildingRole role)
    {
        foreach (BuildingSpawn building in buildingSpawns)
        {
            if (building.building != null && building.building.attackable.player.player == player && building.building.buildingRole == role)
                return building.building;
        }

        return null;
    }

    /// <summary>
    /// Evaluated lazily, so the cell query runs each time the result is enumerated. Units without a
    /// monster component are skipped.
    /// </summary>
    public IEnumerable<Attackable> FindAllMonsters(Player playerEnum, Kind kind)
    {
        PlayerClass player = The.Players.GetPlayer(playerEnum);
        foreach (Attackable monster in The.Cells.GetAllUnitsForPlayer(player))
            if (monster.monster != null && kind == monster.monster.MonsterKind)
                yield return monster;
    }

    public Monster FindAnyMonster(Player playerEnum, Kind kind)
    {
        PlayerClass player = The.Players.GetPlayer(playerEnum);

        foreach (Attackable unit in The.Cells.GetAllUnitsForPlayer(player))
            if (unit.monster != null && unit.monster.MonsterKind == kind)
                return unit.monster;

        return null;
    }

    /// <summary>
    /// Every 0.5 scaled seconds, speeds are cleared, then buildings and players generate for the
    /// elapsed time. lastTime is not advanced on skipped ticks, so the first tick after generation
    /// is allowed again passes the whole interval since the last run.
    /// </summary>
    private IEnumerator GenerateResourcesCoroutine()
    {
        float lastTime = Time.time;
        for (; ; )
        {
            yield return new WaitForSeconds(0.5f);
            if (!AllowResourceGeneration)
                continue;
            foreach (PlayerClass player in The.Players.players.Values)
                player.ClearResourceGenerationSpeed();
            float curTime = Time.time;
            float deltaTime = curTime - lastTime;
            lastTime = curTime;
            foreach (BuildingSpawn buildingSlot in buildingSpawns)
            {
                if (buildingSlot.building != null)
                {
                    buildingSlot.building.GenerateResources(deltaTime);
                }
            }
            foreach (PlayerClass player in The.Players.players.Values)
                player.GenerateResources(deltaTime);

            // An exception here is caught and logged, so the loop keeps running instead of
            // stopping the coroutine.
            try
            {
                gui.NotifyResourcesGathered();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// Adds the region locally, then in network games sends the same call to every other peer.
    /// </summary>
    internal void AddInvisibleRegion(Vector3 center, float radius, float duration, float delay)
    {
        RPCAddInvisibleRegion(center, radius, duration, delay);
        if (NetworkLogic.IsNetworkGame())
        {
            networkView.RPC("RPCAddInvisibleRegion", RPCMode.Others, center, radius, duration, delay);
        }
    }

    [RPC]
    internal void RPCAddInvisibleRegion(Vector3 center, float radius, float duration, float delay)
    {
        invisibilityRegions.AddInvisibleRegion(center, radius, duration, delay);
    }

    /// <summary>
    /// A target counts as visible only if it is outside the player's fog and the invisibility
    /// regions also allow it at that position.
    /// </summary>
    internal bool IsVisible(PlayerClass player, LivingCreature target, Attackable caster)
    {
        if (player.Vision.IsVisible(target.Position))
        {
            return invisibilityRegions.IsVisible(target.Position);
        }
        return false;
    }

    private IEnumerator RunLogicTick()
    {
        for (; ; )
        {
            yield return new WaitForSeconds(0.1f);
            foreach (PlayerClass player in The.Players.players.Values)
                player.UpdateGroups();
        }
    }

    /// <summary>
    /// Amounts below 1 are ignored. Gold drops only if DropGold accepts the amount. Scale grows
    /// with the logarithm of the amount: 65 wood gives 1.0 and 650 gives about 1.55. The item snaps
    /// to the nearest point on the local hero's graph and sits 4 units back on z.
    /// </summary>
    public void DropResource(ResourceType key, int amount, GraphPosition graphPosition, int dropIndex)
    {
        if (amount < 1)
            return;
        float scale = 1f;
        if (key == ResourceType.Gold)
        {
            if (!The.Players.Local.DropGold(amount))
                return;
            scale = NormResourceScale(amount, 65);
        }
        else if (key == ResourceType.Wood)
            scale = NormResourceScale(amount, 65);
        else if (key == ResourceType.Crystal)
            scale = NormResourceScale(amount, 50);

        Transform item = Instantiate(resourceDropPrefabs[key]) as Transform;
        item.localScale = new Vector3(scale, scale, scale);
        graphPosition = The.Players.Local.HeroGraph.GetNearestPosition(graphPosition.GetGraphPosition(), GraphDirection.Left);
        // Index 0 sits centred. Later indexes alternate sides, since odd gives (1-2)/4 = -0.25 and
        // even gives (1-0)/4 = +0.25 on x.
        if (dropIndex > 0)
            item.position = graphPosition.GetGraphPosition() + new Vector3(((1 - (dropIndex % 2) * 2) / 4f), 0, -4);
        else
            item.position = graphPosition.GetGraphPosition() + new Vector3(0, 0, -4);

        var returnResource = item.GetComponent<DroppedResource>();

        GameResources resources = new GameResources();
        resources[key] = amount;
        returnResource.ManualStart(resources, graphPosition, key);
    }

    /// <summary>
    /// Creates the artifact in the session player's data, spawns the pickup, and sets its icon
    /// sprite from the kind's name. Side offsets are ±0.5, twice those used for resources.
    /// </summary>
    private void DropArtifact(ArtifactKind artifactKind, int level, GraphPosition position, int dropIndex)
    {
        Debug.Log("Drop " + artifactKind);
        Artifact artifact = Session.sessionPlayer.CreateArtifact(artifactKind, level);
        Transform item = Instantiate(artifactDropPrefab) as Transform;
        GraphPosition nearestPosition = The.Players.Local.HeroGraph.GetNearestPosition(position.GetGraphPosition(), GraphDirection.Left);
        item.position = nearestPosition.GetGraphPosition() + new Vector3(
            dropIndex == 0 ? 0 : ((1 - (dropIndex % 2) * 2) / 2f), 0, -4);

        UISprite sprite = item.FindChild("Icon").GetComponent<UISprite>();
        sprite.spriteName = artifactKind.ToString();

        var returnResource = item.GetComponent<ArtifactObject>();

        returnResource.ManualStart(artifact, nearestPosition);
    }

    /// <summary>
    /// Returns log(amount)/log(defaultAmount). For example, 50 crystal gives 1.0 and 2500 crystal
    /// gives 2.0.
    /// </summary>
    private float NormResourceScale(int amount, int defaultAmount)
    {
        return (float)(Math.Log(amount) / Math.Log(defaultAmount));
    }

    public void CollectResource(PlayerClass player, DroppedResource droppedResource, GameResources resources)
    {
        droppedResource.CollectResource(player, resources);
    }

    /// <summary>
    /// No drops happen in cinematic mode. Each entry is rolled separately: chance is the player's
    /// drop multiplier times the level's value, floored at 0. A chance of 1 or more always drops.
    /// dropIndex rises only on success, so successful drops alternate sides.
    /// </summary>
    public void TryDropArtifacts(ArtifactsDropConfig dropConfig, GraphPosition position, int level)
    {
        if (The.ui.CinematicMode)
            return;

        int dropIndex = 0;
        foreach (var dropItem in dropConfig)
        {
            if (!CanDropArtifact(dropItem.Key))
                continue;
            float chance = Session.sessionPlayer.GetDropMultiplier() * Mathf.Max(0, dropItem.Value.GetValue(Session.CurrentLevel.Index));
            float rand = Random.value;
            if (rand < chance)
            {
                DropArtifact(dropItem.Key, level, position, dropIndex);
                dropIndex++;
            }
        }
    }

    /// <summary>
    /// Only artifacts of the session player's race can drop, and the session player must also allow
    /// it.
    /// </summary>
    bool CanDropArtifact(ArtifactKind artifact)
    {
        return Session.sessionPlayer.Race == ArtifactsSetup.Artifacts[artifact].Race && Session.sessionPlayer.CanDropArtifact(artifact);
    }

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    /// <summary>
    /// A campaign soft-saves before the log hook is removed, network quit runs, and the shared game
    /// state is ended.
    /// </summary>
    void OnDisable()
    {
        if (Session.GameType == GameType.Campaign)
        {
            Session.SoftSave();
        }
        Application.RegisterLogCallback(null);
        OnQuit();
        The.OnGameEnd();
    }

    /// <summary>
    /// Errors, exceptions and asserts are sent to statistics and the UI log, except for three
    /// network lookup and destroy messages, which are dropped. Every message is then echoed through
    /// Debug by type, and unknown types are logged as errors.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error || type == LogType.Assert)
        {
            if (logString.Contains("because the networkView 'AllocatedID:")
                || logString.Contains("not found during lookup")
                || logString.Contains("Couldn't perform remote Network.Destroy"))
            {
            }
            else
            {
                StatisticCollector.Error(type, logString, stackTrace);
                UI.Log(logString);
                UI.Log(stackTrace);
            }
        }
        switch (type)
        {
            case LogType.Assert:
            case LogType.Error:
            case LogType.Exception:
                Debug.LogError(logString);
                break;
            case LogType.Warning:
                Debug.LogWarning(logString);
                break;
            case LogType.Log:
                Debug.Log(logString);
                break;
            default:
                Debug.LogError(logString);
                break;
        }
    }

    /// <summary>
    /// Main buildings are capped by the tier unlocked in this scene. A null player logs an error
    /// and returns the setup maximum. Without campaign progress the setup maximum applies.
    /// Non-local players use the AI level, and the local player gets the lower of the maximum and
    /// its unlocked level.
    /// </summary>
    public static int GetBuildingMaxLevelForMission(BuildingKind buildingKind, PlayerClass player)
    {
        int buildingMaxLevel = BuildingsSetup.GetMaxLevel(buildingKind);
        if (BuildingsSetup.GetBuildingRole(buildingKind) == BuildingRole.Main)
        {
            if (player != null)
            {
                return CurrentUnlockedTierForScene(player);
            }
            else
            {
                Debug.LogError("player is null in GetBuildingMaxLevelForMission and buildingKind = " + buildingKind);
                return buildingMaxLevel;
            }
        }
        if (!UseCampaignProgress)
            return buildingMaxLevel;
        if (player != The.Players.Local)
            return GetBuildingConstructionLevelForAI(buildingKind);
        return Mathf.Min(buildingMaxLevel, player.session.GetBuildingUnlockedLevel(buildingKind));
    }

    private static int CurrentUnlockedTierForScene(PlayerClass player)
    {
        var spells = TiersSetup.Spells[player.Race];
        var monsters = TiersSetup.Monsters[player.Race];
        return player.GetCurrentUnlockedTierForScene(monsters, spells);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so network games count only when
    /// MultiplayerProgressFromCampaign is set.
    /// </summary>
    public static bool UseCampaignProgress
    {
        get
        {
            return Session.GameType == GameType.Campaign ||
                Session.GameType == GameType.Network && GlobalSetup.MultiplayerProgressFromCampaign;
        }
    }

    /// <summary>
    /// Main and None buildings, and every building without campaign progress, are built at level 1.
    /// Otherwise the AI table or the local player's unlocked level decides.
    /// </summary>
    public static int GetBuildingConstructionLevel(BuildingKind buildingKind, PlayerClass player)
    {
        BuildingRole role = BuildingsSetup.GetBuildingRole(buildingKind);
        if (role == BuildingRole.Main || role == BuildingRole.None)
            return 1;
        if (!UseCampaignProgress)
            return 1;
        if (player != The.Players.Local)
            return GetBuildingConstructionLevelForAI(buildingKind);

        return BuildingConstructionLevelForHumanInCampaign(buildingKind, player);
    }

    /// <summary>
    /// An unlocked level below 1 gives 1, and one above the setup maximum logs an error and is
    /// clamped. For example, unlocked 5 with maximum 3 returns 3.
    /// </summary>
    private static int BuildingConstructionLevelForHumanInCampaign(BuildingKind buildingKind, PlayerClass player)
    {
        int bulingLevel = player.session.GetBuildingUnlockedLevel(buildingKind);
        if (bulingLevel < 1)
        {
            return 1;
        }

        if (bulingLevel > BuildingsSetup.GetMaxLevel(buildingKind))
        {
            Debug.LogError("To high building level for human " + buildingKind +
                           " campaign " + Session.CurrentCampaign.Campaign + " level = " + bulingLevel);
            return BuildingsSetup.GetMaxLevel(buildingKind);
        }
        return bulingLevel;
    }

    /// <summary>
    /// Reads the per-scene value from the current campaign's AI table and clamps it to the building
    /// maximum. A kind missing from the table logs an error and gives 1.
    /// </summary>
    private static int GetBuildingConstructionLevelForAI(BuildingKind buildingKind)
    {
        lfloat value;
        if (Session.CurrentCampaign.AiBuildingsConstructionLevel.TryGetValue(buildingKind, out value))
        {
            var ivalue = value.GetIntValue(Session.CurrentLevel.Index);
            if (ivalue > BuildingsSetup.GetMaxLevel(buildingKind))
            {
                Debug.LogError("To high building level for ai " + buildingKind +
                               " campaign " + Session.CurrentCampaign.Campaign + " level = " + ivalue);
                return BuildingsSetup.GetMaxLevel(buildingKind);
            }
            return ivalue;
        }
        Debug.LogError("No AiBuildingsConstructionLevel for " + buildingKind + " campaign " + Session.CurrentCampaign.Campaign);
        return 1;
    }

    public void OnQuit()
    {
        if (Session.GameType == GameType.Network)
            networkLogic.OnQuit();
    }

    /// <summary>
    /// Does nothing without a local hero. Otherwise every dropped resource object in the scene goes
    /// to the local player.
    /// </summary>
    internal static void CollectAllResources()
    {
        if (The.Players.Local.Hero != null)
        {
            AbstractDroppedResource[] resources = (AbstractDroppedResource[])FindObjectsOfType(typeof(AbstractDroppedResource));
            foreach (var resource in resources)
                resource.Collect(The.Players.Local);
        }
    }

    /// <summary>
    /// Uses GameEndedTime, which is set only by EndGame or SetEndGameTime.
    /// </summary>
    public float GetGameDuration()
    {
        return GameEndedTime - The.gameLogic.GameStartedTime;
    }

    public void EndGame()
    {
        GameEnded = true;
        SetEndGameTime();
    }

    public void SetEndGameTime()
    {
        GameEndedTime = Time.time;
    }

    public bool WinLevelCalled;
    public bool PreWinCalled;

    /// <summary>
    /// Does nothing when no pixel lights are allowed. The first call snapshots the ambient color
    /// and the original and fade colors of each NightLight. Each call blends from that snapshot by
    /// intensivity: 0.5 puts a light halfway to its fade color. A light that ends up black is
    /// disabled. A camera spotlight is added or reused, with its warm color scaled by intensivity.
    /// </summary>
    public void SetNight(float intensivity, Color ambientColor)
    {
        if (QualitySettings.pixelLightCount == 0)
            return;
        if (!nightSet)
        {
            nightSet = true;

            originalAmbientColor = RenderSettings.ambientLight;
            foreach (Light light in FindObjectsOfType(typeof(Light)))
            {
                NightLight nightLight = light.GetComponent<NightLight>();
                if (nightLight != null)
                {
                    OriginalLightColors[light] = light.color;
                    FadeLightColors[light] = nightLight.FadeColor;
                }
            }
        }
        foreach (var light in OriginalLightColors)
        {
            light.Key.color = Color.Lerp(light.Value, FadeLightColors[light.Key], intensivity);
            light.Key.enabled = light.Key.color.r > 0.0001f || light.Key.color.g > 0.0001f || light.Key.color.b > 0.0001f;
        }
        RenderSettings.ambientLight = Color.Lerp(originalAmbientColor, ambientColor, intensivity);

        Light lightComponet = Camera.main.gameObject.GetComponent<Light>();
        if (lightComponet == null)
            lightComponet = Camera.main.gameObject.AddComponent<Light>();

        lightComponet.range = 116.0f;
        lightComponet.spotAngle = 16.4f;
        lightComponet.intensity = 2.07f;
        lightComponet.color = new Color(215 / 255f, 197 / 255f, 133 / 255f) * intensivity;
        lightComponet.type = LightType.Spot;
        lightComponet.enabled = true;
    }

    /// <summary>
    /// Restores the snapshot colors, enables every captured light and removes the camera light.
    /// Clearing nightSet makes the next SetNight take a fresh snapshot.
    /// </summary>
    public void RemoveNight()
    {
        if (!nightSet)
            return;
        nightSet = false;
        foreach (var light in OriginalLightColors)
        {
            light.Key.color = light.Value;
            light.Key.enabled = true;
        }
        RenderSettings.ambientLight = originalAmbientColor;

        Light lightComponet = Camera.main.gameObject.GetComponent<Light>();
        if (lightComponet != null)
            Destroy(lightComponet);
    }

    public void LoadSceneDelayed(string sceneName, float delay)
    {
        StartCoroutine(LoadSceneDelayedCoroutine(sceneName, delay));
    }

    /// <summary>
    /// Polls once per frame until the RealTimer ends, then loads the scene.
    /// </summary>
    private IEnumerator LoadSceneDelayedCoroutine(string sceneName, float delay)
    {
        RealTimer timer = new RealTimer(delay);
        while (!timer.IsEnded())
            yield return null;
        Session.LoadScene(sceneName);
    }


    /// <summary>
    /// Makes AddMonster refuse this player until AllowSpawn or StartGame sets the flag back to
    /// true.
    /// </summary>
    public void DisallowSpawn(Player player)
    {
        allowSpawn[player] = false;
    }

    public void AllowSpawn(Player player)
    {
        allowSpawn[player] = true;
    }
}
