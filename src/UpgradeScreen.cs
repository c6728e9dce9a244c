/*
 * Runs the world-map screen. Start registers prefabs, starts the music, unpauses time and hooks
 * screen resizing. It then checks that a session player and an integration service exist, falling
 * back to MainMenu if either is missing, and builds the world map and unlock panel once. As the
 * integration callback, the screen refreshes the resource displays when rubies change and the
 * friend list when payments initialise. Update only feeds the cheat keys.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeScreen : GuiBase, IntegrationCallback
{
    public List<PrefabConfig> prefabConfig;
    public Transform WorldMapPrefab;

    internal WorldMap worldMap;

    public WindowPanelUnlock WindowPanelUnlockPrefab;
    internal WindowPanelUnlock windowPanelUnlock;

    void Start()
    {
        PrefabLibrary.Add(prefabConfig);

        Music.Play(MusicTrackKind.UpgradeScreen, false);

        if (The.gameLogic != null)
        {
            // Clears any pause count and restores normal time flow before the map is shown.
            The.gameLogic.pauseNumber = 0;
        }
        Time.timeScale = 1;

        var screenManager = GetComponent<ScreenManager>();
        screenManager.onScreenSizeChanged = ResizeScreen;
        ManualStart();
        // ResizeScreen can run here before worldMap exists, which is why it checks worldMap for
        // null.
        screenManager.ResizeScreen();
        if (Session.sessionPlayer == null)
        {
            Debug.LogError("Unlock screen sessionplayer = null");
            Application.LoadLevel("MainMenu");
            return;
        }

        if (Session.IntegrationService != null)
        {
            // Registers this screen as the receiver of the IntegrationCallback methods below.
            Session.IntegrationService.Init(this);
        }
        else
        {
            Debug.LogError("Unlock screen IntegrationService = null");
            Application.LoadLevel("MainMenu");
            return;
        } 

        // The map and unlock panel are created only when absent. The friend list is wired to this
        // screen, the map and the Multiplayer component before the map's ManualStart runs.
        if (worldMap == null)
        {
            worldMap = NGUITools.AddChild(PanelCenterNoResize, WorldMapPrefab.gameObject).GetComponent<WorldMap>();
            worldMap.upgradeScreen = this;
			worldMap.friendList.SetMultiplayer(this.GetComponent<Multiplayer>());
			worldMap.friendList.SetPreChat();
			worldMap.friendList.worldMap = this.worldMap;
            worldMap.friendList.upgradeScreen = this;
            worldMap.ManualStart();
            worldMap.FadeOut();
        }
        if (windowPanelUnlock == null)
        {
            windowPanelUnlock = NGUITools.AddChild(PanelTop, WindowPanelUnlockPrefab.gameObject).GetComponent<WindowPanelUnlock>();
        }
        windowPanelUnlock.upgradeScreen = this;
        windowPanelUnlock.UpdateUnlockUnitsScreenButtons();
        UpdateResourceListeners();

        // Pushes current resources to the panel and the map. windowPanelUnlock must exist first,
        // because UnlockScreenNotifyGoldChange reads it without a check.
        UnlockScreenNotifyGoldChange();
    }

    void Update()
    {
        Cheats();
    }

    private void Cheats()
    {
        // Debug keys work only when GlobalSetup.Cheats is on. F8 adds 10000 gold and F9 adds 10
        // rubies. F11 completes every level in the campaign, saves and shows the final screen. F12
        // starts an endless level.
        if (!GlobalSetup.Cheats)
            return;

        if (Utils.GetKeyDown(KeyCode.F8, false, false, false))
        {
            Session.sessionPlayer.AddGold(10000);
            Session.sessionPlayer.NotifyGoldAndRubies();
        }

        if (Utils.GetKeyDown(KeyCode.F9, false, false, false))
        {
            int rubies = Session.IntegrationService.Get(WealthType.RUBIES);
            Session.IntegrationService.Set(WealthType.RUBIES, rubies + 10);
        }

        if (Utils.GetKeyDown(KeyCode.F11, false, false, false))
        {
            foreach (var levelConfig in Session.CurrentCampaign.Levels)
                Session.sessionPlayer.CompleteLevel(levelConfig);
            Session.SaveToServer(false, true, true);
            Session.ShowFinalScreen();
        }

        if (Utils.GetKeyDown(KeyCode.F12, false, false, false))
        {
            Session.ChooseEndlessLevel();
            Session.LoadGameLevel();
        }
    }

    public void ResizeScreen(Vector2 newScreenSize, bool isFullscreen)
    {
        GuiBase.UpdateResizeKoef(false);
        if (worldMap != null)
        {
            worldMap.ResizeWorldMap();
        }
    }

    public void UnlockScreenNotifyGoldChange()
    {
        windowPanelUnlock.NotifyResources();

        if (worldMap != null)
        {
            worldMap.updateStarsCount();
        }
    }

    public void OnLoginFailed(string message)
    {
    }

    public void OnConnectionFailed(string errorMessage)
    {
        Debug.LogWarning(errorMessage);
    }

    public void OnAuthorizationSuccessSaveReady() { }

    /// <summary>
    /// Refreshes the resource listeners, then the resource and star displays.
    /// </summary>
    public void OnRubiesChanged()
    {
        UpdateResourceListeners();
        UnlockScreenNotifyGoldChange();
    }

    public void OnLoadFromBackup() { }

    public void OnFriendsReceived() { }

    public void OnPaymentSystemInit()
    {
        if (worldMap.friendList != null)
            worldMap.friendList.UpdateFriendSupported();
    }
}
