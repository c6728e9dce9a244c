/*
 * Holds the game-wide state shared across scenes, all static: the game type, the active save, the
 * current level, the network setup and display options. Every scene change goes through the
 * Loading scene, and the last few errors are kept for display. It also runs the campaign flow:
 * starting from a save, loading and choosing levels, finishing a level once, paying for a win, and
 * saving locally or to the server. sessionPlayer is the save being played and Save is the loaded
 * one; StartSingleplayerWithCampaign sets both to the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Session
{
    public static GameType GameType = GameType.None;
    public static SessionPlayer sessionPlayer;
    public static SessionPlayer Save;
    public static IntegrationService IntegrationService;
    public static LevelConfig CurrentLevel;
    public static Language CurrentLanguage = Language.English;
    public static DifficultyLevel SelectedDifficultyLevel = DifficultyLevel.Normal;
    public static MultiplayerKind MultiplayerKind = MultiplayerKind.Deathmatch;
    public static bool LuckyRandom;
    public static bool ShowHints = true;
    public static bool UseLobby;
    public static string SceneToLoad;
    /// <summary>
    /// Messages waiting to be shown; ShowMessageBox only queues them here.
    /// </summary>
    public static readonly List<string> MessageBoxes = new List<string>();

    public static NetworkPlayer serverNetworkPlayer;
    public static NetworkPlayer clientNetworkPlayer;
    public static string serverPlayerName;
    public static string clientPlayerName;
    public static Race serverRace = Race.None;
    public static Race clientRace = Race.None;

    private const int MaxErrors = 10;
    private static readonly List<string> errors = new List<string>();

    public static CampaignSetup CurrentCampaign
    {
        // Null without a save. Otherwise it indexes the campaign table by the save's campaign.
        get { return sessionPlayer == null ? null : CampaignSetup.Campaigns[sessionPlayer.CurrentCampaign]; }
    }

    public static DifficultyLevel DifficultyLevel
    {
        get
        {
            // Skirmish and network games use the difficulty picked in the menu, while a campaign
            // uses the save's.
            if (sessionPlayer == null || GameType == GameType.Skirmish || GameType == GameType.Network || GameType == GameType.AfterNetwork)
            {
                return SelectedDifficultyLevel;
            }
            return sessionPlayer.DifficultyLevel;
        }
    }

    public static int ToStars(DifficultyLevel difficultyLevel)
    {
        // The enum's number is the star count, which is used for win experience.
        return (int)difficultyLevel;
    }

    public static void Log(string text)
    {
        Debug.Log(text);
    }

    public static void LogWarning(string text)
    {
        Debug.LogWarning(text);
    }

    public static void LogError(string text)
    {
        Debug.LogError(text);
        AddError(text);
    }

    public static void LogFatal(string text)
    {
        Debug.LogError("FATAL: " + text);
        AddError(text);
        ShowMessageBox(text);
    }

    private static void AddError(string text)
    {
        errors.Add(text);
        // Keeps the last ten errors, so an eleventh drops the oldest.
        if (errors.Count > MaxErrors)
        {
            errors.RemoveAt(0);
        }
    }

    /// <summary>
    /// Uses GUILayout, so it only works while the GUI is being drawn.
    /// </summary>
    public static void PrintErrors()
    {
        foreach (string error in errors)
        {
            GUILayout.Label(error);
        }
    }

    public static void ShowMessageBox(string text)
    {
        MessageBoxes.Add(text);
    }

    public static void LoadScene(string scene, bool showHints = true)
    {
        // The target stays in SceneToLoad while the Loading scene opens.
        SceneToLoad = scene;
        ShowHints = showHints;
        Application.LoadLevel("Loading");
    }

    public static void LoadGameLevel()
    {
        string comix = CurrentLevel.Scene + "comix";
        // A scene "Level3" is replaced by "Level3comix" when any other pack contains that key.
        LoadScene(BuildSetup.OtherPacks.Any(pack => pack.ContainsKey(comix)) ? comix : CurrentLevel.Scene);
    }

    public static void LoadLevel(LevelConfig level)
    {
        CurrentLevel = level;
        // Unsaved progress is sent before the level loads.
        SaveProgressToServerIfNeeded();
        LoadGameLevel();
    }

    /// <summary>
    /// Once every level is won, the next level is endless mode's, as on the map.
    /// </summary>
    public static void LoadNextUnlockedLevel()
    {
        LevelConfig level = sessionPlayer.DetectNextUnlockedLevel();
        if (sessionPlayer.AllLevelsCompleted() && CurrentCampaign.IsEndlessEnabled())
        {
            ChooseEndlessLevel();
            level = CurrentLevel;
        }
        // Levels without a default difficulty ask the player to choose before anything is loaded.
        if (level.DefaultDifficulty == DifficultyLevel.None)
        {
            GuiBase.ShowDifficultySelector(level);
        }
        else
        {
            // The level's fixed difficulty is stored on the save before loading.
            sessionPlayer.DifficultyLevel = level.DefaultDifficulty;
            LoadLevel(level);
        }
    }

    public static void ChooseEndlessLevel()
    {
        CampaignSetup campaign = CurrentCampaign;
        int endlessIndex = sessionPlayer.GetNextEndlessLevel();
        int count = campaign.Levels.Count;
        // Integer Random.Range excludes its maximum, so this picks one of the last six levels.
        // With 10 levels the index is 4 to 9; with 3 levels it is 0 to 2.
        LevelConfig source = campaign.Levels[UnityEngine.Random.Range(Math.Max(0, count - 6), count)];
        // The copy's index follows the campaign's levels: with 10 levels, endless level 2 gets
        // index 12.
        CurrentLevel = new LevelConfig
        {
            Name = source.Name,
            Scene = source.Scene,
            Index = count + endlessIndex,
            EndlessIndex = endlessIndex,
            Music = source.Music,
        };
    }

    public static void StartSingleplayerWithCampaign(Campaign campaign)
    {
        // Reads the local save once, and makes a new default save only when none exists.
        SessionPlayer player = LoadSave() ?? SessionPlayer.CreateDefaultSave(campaign);
        GameType = GameType.Campaign;
        if (player.CurrentCampaign != campaign)
        {
            player.ChangeCampaign(campaign);
        }
        // The loaded save becomes the one being played.
        Save = sessionPlayer = player;
        // Stores the save locally before moving on, so a changed campaign is kept.
        SoftSave();
        player.LoadUpgradeScreenOrLevel();
    }

    /// <summary>
    /// The level that FinishLevel ended last: each level ends once, however often it is told to.
    /// </summary>
    static GameLogic finishedLevel;

    /// <summary>
    /// The end of a level, once only. A campaign win pays and saves the level's results and goes back to the upgrade screen (after
    /// the last level, to the final screen), first showing what the gold won now buys; any other end shows the lose screen with
    /// what its game allows: a campaign's Restart and Prepare, a skirmish's Restart, and Quit.
    /// </summary>
    public static void FinishLevel(FinishState finishState)
    {
        // Later calls for the same game do nothing; a new game is a different object and ends
        // normally.
        if (The.gameLogic == null || finishedLevel == The.gameLogic)
            return;
        finishedLevel = The.gameLogic;
        // Stops play if it has not stopped yet.
        if (!The.gameLogic.GameEnded)
            The.gameLogic.EndGame();
        // Play time is recorded for every end, win or loss, when a save exists.
        if (sessionPlayer != null)
            sessionPlayer.gameInfo.LevelTime = The.gameLogic.GetGameDuration();
        if (finishState == FinishState.Win && GameType == GameType.Campaign && sessionPlayer != null)
        {
            WinCampaignLevel(sessionPlayer, CurrentLevel);
            return;
        }
        // A disconnection shows no campaign buttons, even in a campaign.
        bool campaign = GameType == GameType.Campaign && finishState != FinishState.Disconnected;
        The.gameLogic.gui.ShowLoseScreen(finishState, campaign, true, campaign || GameType == GameType.Skirmish);
    }

    static void WinCampaignLevel(SessionPlayer player, LevelConfig level)
    {
        GameInfo info = player.gameInfo;
        // Gold before payment, so the new-items check can tell what the win made affordable.
        int goldBefore = player.CurrentGold;
        // GetLeftWinGoldOnce gives what is still unpaid of the one-time reward. Adding it to
        // LevelGoldOnce records it as paid, so 30 paid before plus 20 now stores 50.
        info.lastWinGoldOnce = player.GetLeftWinGoldOnce(player.DifficultyLevel, level);
        info.lastWinGoldEveryWin = player.GetWinGoldEveryWin(player.DifficultyLevel, level);
        int paid;
        player.LevelGoldOnce.TryGetValue(level.Name, out paid);
        player.LevelGoldOnce[level.Name] = paid + info.lastWinGoldOnce;
        // The win pays the one-time part, the every-win part and the gold collected in the level.
        player.AddGold(info.lastWinGoldOnce + info.lastWinGoldEveryWin + info.CollectedGold);
        player.CompleteLevel(level);
        // Experience grows with stars: WinExpPerStar times the difficulty's number.
        player.AddExp(ExpSetup.WinExpPerStar * ToStars(player.DifficultyLevel));
        // Finishing the Human campaign unlocks the Nature campaign, once.
        if (player.IsCampaignCompleted(Campaign.HumanCampaign) && !player.UnlockedCampaigns.Contains(Campaign.NatureCampaign))
        {
            player.UnlockedCampaigns.Add(Campaign.NatureCampaign);
        }
        // Saved to the server before any screen is shown.
        SaveToServer();

        // Runs after the new-items screen, or at once when that screen is skipped. The last level
        // leads to the final screen and any other level to the upgrade screen.
        Action next = () =>
        {
            if (player.AllLevelsCompleted())
                ShowFinalScreen();
            else
                LoadScene("UpgradeScreen");
        };
        // What the gold won buys now and did not before: units, hero spells and buildings of the race, still locked.
        Func<int, bool> newlyAffordable = cost => cost > goldBefore && cost <= player.CurrentGold;
        // Only costs that were out of reach before and are affordable now count. With 100 gold
        // before and 250 after, a cost of 200 counts, but 80 and 300 do not. Units count only
        // while they have no upgrade at all.
        var units = TiersSetup.GetMonsters(player.Race, 4).Where(k => player.GetMonsterUpgradeLevel(k) == 0
            && MonstersSetup.GetMonsterConfig(k).Reqs.Fits(player) && newlyAffordable(player.GetNextMonsterUpgradeCost(k))).ToList();
        var spells = TiersSetup.GetSpells(player.Race, 4).Where(k => !player.IsUnlocked(k)
            && SpellsSetup.GetSpellConfig(k).Reqs.Fits(player) && newlyAffordable(player.GetNextSpellUpgradeCost(k))).ToList();
        // Buildings are judged by their level 1 research cost.
        var buildings = BuildingsSetup.Buildings.Values.Where(b => b.UnitConfig.Race == player.Race && !player.IsUnlocked(b.BuildingKind)
            && b.Reqs.Fits(player) && newlyAffordable((int)BuildingsSetup.GetBuildingLevelConfig(b.BuildingKind, 1).ResearchUnlockCost))
            .Select(b => b.BuildingKind).ToList();
        // With nothing new to show, the flow goes straight on.
        if (units.Count + spells.Count + buildings.Count == 0)
            next();
        else
            GuiBase.ShowWinScreenNewItemsAvailable(null, WinScreenNewItemsAvailable.EventType.LevelCompleted, buildings, spells, units, next);
    }

    public static void ShowFinalScreen()
    {
        LoadScene("FinalScreen", false);
    }

    public static SessionPlayer LoadSave()
    {
        // Loads local progress only while no save is held; later calls return the same object.
        if (Save == null)
        {
            Save = SessionPlayer.LoadLocalProgress();
        }
        return Save;
    }

    public static void SoftSave()
    {
        // Both save methods do nothing without a loaded save. SoftSave passes false as the first
        // argument, where SaveToServer passes true.
        if (Save != null)
        {
            Save.SaveProgress(false, false, true, false, true);
        }
    }

    public static void SaveToServer(bool overwrite = false, bool backup = false, bool force = false)
    {
        if (Save != null)
        {
            Save.SaveProgress(true, overwrite, true, backup, true, force);
        }
    }

    public static void SaveProgressToServerIfNeeded()
    {
        // Skips the server call when nothing has changed since the last server save.
        if (Save != null && Save.ChangedSinceServerSave)
        {
            SaveToServer();
        }
    }
}
