/*
 * Runs the game's front-end menu as a state machine. SetState removes the animated button column
 * and builds the new state's buttons, and OnGUI draws immediate-mode forms (skirmish, quality,
 * login, register, admin) for the states that take input. Start must run first: it registers
 * global config, sets default input bindings, builds the button panel, language popup and quick
 * toggles, and starts the integration service with this object as its callback. Those callbacks
 * move the menu from Initialization to Main after loading the difficulty and race preferences.
 * Login and registration run asynchronously: their callbacks only set flags, and Process polls
 * those flags on every GUI pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class MainMenu : GuiBase, IntegrationCallback
{
    /// <summary>
    /// Buttons currently on screen, in creation order. AddButton appends a button and re-lays out
    /// the whole list. DeleteButtons tweens them out and empties the list, so it only ever holds
    /// the current state's buttons.
    /// </summary>
    private List<Transform> buttons = new List<Transform>();
    public ProjectConfig ProjectConfig;
    public MainMenuButtonPanel ButtonPanelPrefab;
    internal MainMenuButtonPanel buttonPanel;
    public GUISkin DefaultSkin;
    public GameObject LanguageSelector;
    public GameObject StartLogo;
    public GameObject campaignSelectionScreenPrefab;
    public AdditiveLoader AdditiveLoader;
    public List<PrefabConfig> prefabConfig;
    /// <summary>
    /// Created lazily by ShowCampaignSelectionScreen and reused by the Singleplayer,
    /// CreateProfileAndSelectCampaign and ResetCampaign states.
    /// </summary>
    private CampaignSelectionScreen campaignSelectionScreen;

    public enum MainMenuState
    {
        Main,
        Tests,
        Initialization,
        Loading,
        Options,
        Admin,
        Quality,
        CreateProfileAndSelectCampaign,
        Profile,
        Skirmish,
        Multiplayer,
        Register,
        Login,
        RegisterProcess,
        LoginProcess,
        Singleplayer,
        KeyBindings,
        LeaveFeedback,
        SaveBackupList,
        ResetCampaign,
    }

    /// <summary>
    /// OnGuiMenu reads this on every GUI pass to pick a form. SetState(state) re-applies it to
    /// rebuild the buttons after logout or after enabling developer mode.
    /// </summary>
    MainMenuState state;

    /// <summary>
    /// Latched back press. Update ORs in Utils.Back(), and Escape() consumes it inside a form.
    /// Update also clears it in the same call after handling it.
    /// </summary>
    private bool escape;
    private bool autodetectQuality;
    private int selectedQualityLevel;
    internal Multiplayer multiplayer;

    // Login

    private Race computerRace;

    /// <summary>
    /// playerName and password are shared by the login and register forms, so text typed in one
    /// form is still there after switching to the other.
    /// </summary>
    string password = string.Empty;
    string repeatPassword = string.Empty;
    string playerName = string.Empty;
    /// <summary>
    /// Set by RegisterError or by the integration service's login/register callbacks. Process polls
    /// them to leave its waiting screen.
    /// </summary>
    bool registrationFailed;
    bool registrationSucceeded;
    string registrationError;

    // Settings
    string[] DifficultyStrings;
    /// <summary>
    /// Parallel to DifficultyStrings: grid index i selects difficultyLevels[i]. TranslateStrings
    /// rebuilds both, and neither contains DifficultyLevel.None.
    /// </summary>
    List<DifficultyLevel> difficultyLevels;
    /// <summary>
    /// Both stay null until LoadPrefs runs, which happens in Start when the service is ready or has
    /// a client id, or later in the connection and authorization callbacks. DifficultyMenu and
    /// ComputerMenu read them.
    /// </summary>
    PrefsInt selectedDifficulty;
    PrefsInt selectedComputerRace;

    /// <summary>
    /// Text shown above the login form. Entering Login from the profile buttons clears it, and
    /// OnLoginFailed sets it to the localized failure text.
    /// </summary>
    string loginMessage;

    /// <summary>
    /// Index 0 is always Race.None, shown as Random, followed by GlobalSetup.AllowedRaces.
    /// AllowedRacesString holds the localized labels at the same indices.
    /// </summary>
    public List<Race> AllowedRaces;
    public string[] AllowedRacesString;
    /// <summary>
    /// Localized scene names per multiplayer kind, in the same order as
    /// MultiplayerSetup.ScenesSets. Rebuilt on every language change.
    /// </summary>
    internal Dictionary<MultiplayerKind, string[]> LocalizedScenes;
    private string[] LocalizedQualityNames;

    /// <summary>
    /// Makes Start load the MainMenuAdditive scene at most once for this component.
    /// </summary>
    private bool AdditiveLoaded;
    /// <summary>
    /// Set the first time Main builds its buttons. After that, OnConnectionFailed and
    /// OnAuthorizationSuccessSaveReady no longer force the menu back to Main.
    /// </summary>
    private bool mainMenuShowed;

    /// <summary>
    /// Ensures the friends panel exists: it is maximized only in Multiplayer and minimized in every
    /// other state. Then logs a statistics event, removes the old buttons, adds the new state's
    /// buttons and animates them in. States with no case here, such as Skirmish's form, Login,
    /// Register, the Process states and Admin, are drawn each GUI pass by OnGuiMenu instead.
    /// </summary>
    public void SetState(MainMenuState newState)
    {
        ShowFriendsPanel();
        if (friendList != null)
        {
            if (newState != MainMenuState.Multiplayer)
            {
                friendList.Minimize(false);
            }
            else
            {
                friendList.Maximize();
            }
        }

        // The event name is the enum name, so entering Skirmish sends main_menu_Skirmish.
        StatisticCollector.GenericEvent("main_menu_" + newState, true);
        state = newState;
        // Old buttons are cleared from the list before new ones are added, so AddButton's layout
        // counts only the new state's buttons.
        DeleteButtons();
        switch (newState)
        {
            // Main always offers Singleplayer, Skirmish, Options and Quit. Profile and Multiplayer
            // depend on the partner config, and AdminPage appears only with cheats on.
            case MainMenuState.Main:
                mainMenuShowed = true;
                AddButton("Singleplayer", Singleplayer);
                AddButton("Skirmish", () => SetState(MainMenuState.Skirmish));
                if (PartnerSetup.CurrentPartnerConfig.ProfilesEnabled)
                {
                    AddButton("Profile", () => SetState(MainMenuState.Profile));
                }
                if (!PartnerSetup.CurrentPartnerConfig.MultiplayerDisabled)
                {
                    AddButton("Multiplayer", MultiplayerMenu);
                }
                AddButton("Options", () => SetState(MainMenuState.Options));
                if (GlobalSetup.Cheats)
                {
                    AddButton("AdminPage", () => SetState(MainMenuState.Admin));
                }
                AddButton("Quit", Application.Quit);
                break;
            case MainMenuState.Skirmish:
                // StartSkirmish later loads this LevelConfig's Scene. The Network bundle is
                // prioritized when the skirmish form opens.
                Session.CurrentLevel = new LevelConfig();
                AssetBundleLoader.SetHighPriority("Network");
                break;
            case MainMenuState.Tests:
                AssetBundleLoader.SetHighPriority("Network");
                AddButton("Benchmark", () => LoadScene("Benchmark"));
                AddButton("AllUnits", () => LoadScene("AllUnits"));
                AddButton("BotWars", () => LoadScene("BotWars2"));
                AddButton("Stability", () => LoadScene("StabilityTest"));
                AddButton("Back", () => SetState(MainMenuState.Main));
                break;
            case MainMenuState.Options:
                AddButton("Quality", () => SetState(MainMenuState.Quality));
                if (PartnerSetup.CurrentPartnerConfig.KeyOptionsEnabled)
                {
                    // Toggles the key-binding GUI and enters KeyBindings. OnGuiMenu returns to
                    // Main once cGUI.showingInputGUI goes false.
                    AddButton("Key bindings", () =>
                    {
                        cGUI.ToggleGUI();
                        SetState(MainMenuState.KeyBindings);
                    });
                }
                if (GlobalSetup.Developer)
                {
                    AddButton("Tests", () => SetState(MainMenuState.Tests));
                }
                AddButton("Reset profile", ResetProfile);
                AddButton("Intro", () => LoadScene("Loader"));
                AddButton("Back", () => SetState(MainMenuState.Main));
                break;
            case MainMenuState.Quality:
                LoadQuality();
                break;
            case MainMenuState.Singleplayer:
                // ShowCampaignSelectionScreen must run first so campaignSelectionScreen exists
                // before its method is called.
                ShowCampaignSelectionScreen();
                campaignSelectionScreen.StartSingleplayer();
                break;
            case MainMenuState.CreateProfileAndSelectCampaign:
                ShowCampaignSelectionScreen();
                campaignSelectionScreen.CreateProfileAndSelectCampaign();
                break;
            case MainMenuState.ResetCampaign:
                ShowCampaignSelectionScreen();
                campaignSelectionScreen.ResetCampaign();
                break;
            case MainMenuState.Profile:
                // Register and Login are offered only when the player is authorized but not logged
                // in. Otherwise a single SwitchAccount entry opens the same Login form with a
                // cleared message.
                if (Session.IntegrationService.IsLoggedIn() == false && Session.IntegrationService.IsAuthorized())
                {
                    AddButton("Register", () => SetState(MainMenuState.Register));
                    AddButton("Login", () => { loginMessage = string.Empty; SetState(MainMenuState.Login); });
                }
                else
                {
                    AddButton("SwitchAccount", () => { loginMessage = string.Empty; SetState(MainMenuState.Login); });
                }
                if (GlobalSetup.Developer)
                {
                    AddButton("Reset profile", ResetProfile);
                    AddButton("Reset campaign", () => SetState(MainMenuState.ResetCampaign));
                    AddButton("Restore old save", () => SetState(MainMenuState.SaveBackupList));
                }

                if (Session.IntegrationService.HasCredintials())
                {
                    AddButton("Logout", Logout);
                }
                AddButton("Back", () => SetState(MainMenuState.Main));

                break;
            case MainMenuState.KeyBindings:
                break;
            case MainMenuState.LeaveFeedback:
                break;
            case MainMenuState.SaveBackupList:
                // Adds one double-width button per backup, titled with the PlayerPrefs string
                // stored under that backup's read-mode save-file name. Clicking a button restores
                // that backup and returns to Main.
                foreach (string backup in SessionPlayer.GetSaveBackups())
                {
                    string key = SessionPlayer.SaveFileName(backup, SessionPlayer.RWMode.Read);
                    string title = PlayerPrefs.GetString(key);
                    // Copied into a local so each click lambda captures this iteration's backup
                    // value.
                    string suffix1 = backup;
                    AddButton(title, () =>
                        {
                            SessionPlayer.RestoreBackup(suffix1);
                            SetState(MainMenuState.Main);
                        }, 2);
                }
                AddButton("Back", () => SetState(MainMenuState.Main));
                break;
        }
        // Every state, even one with no buttons, ends here so the new column animates in.
        ShowButtons();
    }

    /// <summary>
    /// Immediate-mode button with a localized caption that plays the multiplayer click sound when
    /// pressed. It needs multiplayer, which is assigned in Start.
    /// </summary>
    private bool Button(string text)
    {
        if (GUILayout.Button(Localization.Localize(text)))
        {
            audio.PlayOneShot(multiplayer.clickSound);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Static, so the default bindings are applied only on the first Start in the process, even if
    /// the menu scene loads again.
    /// </summary>
    private static bool keysInitialized = false;

    void OnDisable()
    {
        // Also runs when MultiplayerMenu sets enabled to false, so statistics are flushed on that
        // hand-off too.
        StatisticCollector.Flush();
    }

    /// <summary>
    /// Assigned to ScreenManager.onScreenSizeChanged in Start. It ignores both arguments and only
    /// recomputes the resize factor.
    /// </summary>
    public void ResizeScreen(Vector2 newScreenSize, bool isFullscreen)
    {
        UpdateResizeKoef(false);
    }

    void Start()
    {
        QualityDetection.AutoChooseQualityLevel();

        // Registered before later steps read GlobalSetup.ProjectConfig, for example the version
        // labels in OnGuiMenu.
        GlobalSetup.SetProjectConfig(ProjectConfig);
        PrefabLibrary.Add(prefabConfig);

        Music.Play(MusicTrackKind.HumanSmallest, false);

        if (!keysInitialized)
        {
            InitKeys();
            keysInitialized = true;
        }

        StatisticCollector.Init();
        StatisticCollector.GenericEvent("main_menu_start", true);

        // Resets global state a previous game may have changed: normal time scale, no screen
        // sleep, no game type, level or session player.
        QualitySettings.antiAliasing = 4;
        Time.timeScale = 1;
        Screen.sleepTimeout = -1;
        Session.GameType = GameType.None;
        Session.CurrentLevel = null;
        Session.sessionPlayer = null;
        // Must be fetched before SetState runs below, because ShowFriendsPanel passes it to the
        // friend list and Button plays its click sound.
        multiplayer = GetComponent<Multiplayer>();

        var screenManager = GetComponent<ScreenManager>();
        screenManager.onScreenSizeChanged = ResizeScreen;
        ManualStart();
        screenManager.ResizeScreen();

        // Buttons
        buttonPanel = NGUITools.AddChild(PanelBottom, ButtonPanelPrefab.gameObject).GetComponent<MainMenuButtonPanel>();
        // If the service is not ready yet, the menu waits in Initialization with no buttons until
        // a callback switches it to Main.
        Session.IntegrationService.StartSystem(this);
        SetState(Session.IntegrationService.Ready ? MainMenuState.Main : MainMenuState.Initialization);
        // Preferences are loaded only once the service is ready or has a client id. Otherwise the
        // callbacks load them later.
        if (Session.IntegrationService.Ready || Session.IntegrationService.GetClientId() != null)
        {
            LoadPrefs();
        }

        // Language
        Transform quickButtonsPanel = NGUITools.AddChild(PanelTopRight, LanguageSelector).transform;
        // The quick-buttons prefab must contain children named LanguageSelector,
        // MaximizeMinimizeButton and SoundOnOffButton, each with a Background sprite where used.
        Transform languageSelector = quickButtonsPanel.FindChild("LanguageSelector");
        languageSelector.GetComponent<UIPopupList>().eventReceiver = gameObject;
        // The popup lists the shipped languages with the current one selected, and its selection is
        // applied once through OnOnLanguageChange, so the translated strings exist before any menu draws.
        languageSelector.GetComponent<UIPopupList>().items = Localization.instance.languages != null
            ? Localization.instance.languages.Select(language => language.name).ToList()
            : new List<string> { Localization.instance.currentLanguage };
        languageSelector.GetComponent<UIPopupList>().selection = Localization.instance.currentLanguage;
        this.OnOnLanguageChange(Localization.instance.currentLanguage);
        // Hidden when one or no language is configured. It stays visible when the language list is
        // null.
        if (Localization.instance.languages != null && Localization.instance.languages.Count() <= 1)
        {
            NGUITools.SetActive(languageSelector.gameObject, false);
        }

        // Fullscreen
        Transform fullscreenButton = quickButtonsPanel.FindChild("MaximizeMinimizeButton");
        Transform soundButton = quickButtonsPanel.FindChild("SoundOnOffButton");
        // The 0.5 default means a first run shows the sound-on icon.
        if (PlayerPrefs.GetFloat("MusicVolume", 0.5f) > 0)
        {
            soundButton.FindChild("Background").GetComponent<UISprite>().spriteName = "sound-on";
        }
        else
        {
            soundButton.FindChild("Background").GetComponent<UISprite>().spriteName = "sound-off";
        }
        if (Screen.fullScreen)
        {
            fullscreenButton.FindChild("Background").GetComponent<UISprite>().spriteName = "minimize";
        }
        else
        {
            fullscreenButton.FindChild("Background").GetComponent<UISprite>().spriteName = "maximize";
        }
        // Toggles the screen mode first, then picks the icon from the resulting Screen.fullScreen
        // value.
        UIEventListener.Get(fullscreenButton.gameObject).onClick = delegate
       {
           Utils.ToggleScreen();
           if (Screen.fullScreen)
           {
               fullscreenButton.FindChild("Background").GetComponent<UISprite>().spriteName = "minimize";
           }
           else
           {
               fullscreenButton.FindChild("Background").GetComponent<UISprite>().spriteName = "maximize";
           }
       };

        // Muting sets music and generic volume to 0. Unmuting always restores 0.5 music and 1
        // generic, not the values in use before muting.
        UIEventListener.Get(soundButton.gameObject).onClick = delegate
      {
          if (PlayerPrefs.GetFloat("MusicVolume", 0.5f) > 0)
          {
              Music.SetVolume(0f);
              PlayerPrefs.SetFloat("MusicVolume", 0f);
              PlayerPrefs.SetFloat("GenericVolume", 0f);
              soundButton.FindChild("Background").GetComponent<UISprite>().spriteName = "sound-off";
          }
          else
          {
              Music.SetVolume(0.5f);
              PlayerPrefs.SetFloat("MusicVolume", 0.5f);
              PlayerPrefs.SetFloat("GenericVolume", 1f);
              soundButton.FindChild("Background").GetComponent<UISprite>().spriteName = "sound-on";
          }
      };

        // Logo
        Transform logo = NGUITools.AddChild(PanelTop, StartLogo).transform;
        logo.localPosition = new Vector3(0, 0, 10);

        // Network additives

        if (!AdditiveLoaded)
        {
            // The flag is set before the load call, so a re-entrant Start cannot request the scene
            // twice.
            AdditiveLoaded = true;
            AdditiveLoader.LoadScene("MainMenuAdditive");
        }
    }

    /// <summary>
    /// Sets the GUI skin and default bindings. Each SetKey names an action, a primary key and a
    /// secondary input, and where given, a modifier for each. For example, Joystick1Button1 alone
    /// triggers Spell2. Held with Button6 it triggers Spell6, with Button7 Unit2, and with Button5
    /// Unit6. AddModifier registers those three buttons as modifiers.
    /// </summary>
    private void InitKeys()
    {
        cGUI.cSkin = DefaultSkin;

        // Set input keys -------------------------------------------------------------

        cInput.Init();

        cInput.SetKey("Spell1", "Alpha1", "Space");
        cInput.SetKey("Spell2", "Alpha2", "Joystick1Button1");
        cInput.SetKey("Spell3", "Alpha3", "Joystick1Button2");
        cInput.SetKey("Spell4", "Alpha4", "Joystick1Button3");
        cInput.SetKey("Spell5", "Alpha5", "Joystick1Button0", "None", "Joystick1Button6");
        cInput.SetKey("Spell6", "Alpha6", "Joystick1Button1", "None", "Joystick1Button6");
        cInput.SetKey("Spell7", "Alpha7", "Joystick1Button2", "None", "Joystick1Button6");
        cInput.SetKey("Spell8", "Alpha8", "Joystick1Button3", "None", "Joystick1Button6");
        cInput.SetKey("Unit1", "F1", "Joystick1Button0", "None", "Joystick1Button7");
        cInput.SetKey("Unit2", "F2", "Joystick1Button1", "None", "Joystick1Button7");
        cInput.SetKey("Unit3", "F3", "Joystick1Button2", "None", "Joystick1Button7");
        cInput.SetKey("Unit4", "F4", "Joystick1Button3", "None", "Joystick1Button7");
        cInput.SetKey("Unit5", "F5", "Joystick1Button0", "None", "Joystick1Button5");
        cInput.SetKey("Unit6", "F6", "Joystick1Button1", "None", "Joystick1Button5");
        cInput.SetKey("Unit7", "F7", "Joystick1Button2", "None", "Joystick1Button5");
        cInput.SetKey("Unit8", "F8", "Joystick1Button3", "None", "Joystick1Button5");

        cInput.AddModifier(KeyCode.Joystick1Button6);
        cInput.AddModifier(KeyCode.Joystick1Button7);
        cInput.AddModifier(KeyCode.Joystick1Button5);

        cInput.SetKey("ResearchTier", "PageUp");
    }

    /// <summary>
    /// Creates the screen once under the popup panel, links it back to this menu and starts its
    /// animation. Later calls reuse that instance.
    /// </summary>
    private void ShowCampaignSelectionScreen()
    {
        if (campaignSelectionScreen == null)
        {
            campaignSelectionScreen = NGUITools.AddChild(PopupPanel, campaignSelectionScreenPrefab).GetComponent<CampaignSelectionScreen>();
            campaignSelectionScreen.mainMenu = this;
            campaignSelectionScreen.StartAnimation();
        }
    }

    /// <summary>
    /// Runs on every GUI pass and does nothing for states without a form. The Process and
    /// KeyBindings branches can change state from inside drawing.
    /// </summary>
    void OnGuiMenu()
    {
        switch (state)
        {
            case MainMenuState.Quality:
                QualityMenu();
                break;
            case MainMenuState.Skirmish:
                SkirmishMenu();
                break;
            case MainMenuState.Register:
                RegisterMenu();
                break;
            case MainMenuState.Login:
                LoginMenu();
                break;
            case MainMenuState.Options:
                if (GlobalSetup.Developer)
                {
                    // The localized GameVersion format receives eight arguments in this order. The
                    // cheats slot is empty when cheats are off.
                    GUILayout.Label(string.Format(Localization.Localize("GameVersion"),
                        GlobalSetup.GameVersion,
                        GlobalSetup.CurrentSaveFormatVersion,
                        GlobalSetup.NetworkProtocolVersion,
                        PartnerSetup.Parther,
                        GlobalSetup.Cheats ? Localization.Localize("CheatsOn") : string.Empty,
                        GlobalSetup.ProjectConfig.BuildDate,
                        GlobalSetup.ProjectConfig.LastBuildMachine,
                        GlobalSetup.ProjectConfig.LastBuildUser)
                        );
                    GUILayout.Label(GlobalSetup.LobbyServerAddress);
                }
                else
                {
                    GUILayout.Label(string.Format(Localization.Localize("GameVersionShort"), GlobalSetup.GameVersion, GlobalSetup.ProjectConfig.BuildDate));
                }
                break;
            case MainMenuState.Profile:
                // Shown when the stored premium_account int is nonzero. A missing key reads as 0.
                if (PlayerPrefs.GetInt(ItemType.premium_account.ToString()) != 0)
                {
                    GUILayout.Label("Premium Account");
                }
                break;
            case MainMenuState.RegisterProcess:
                Process("registering", MainMenuState.Profile, MainMenuState.Register);
                break;
            case MainMenuState.LoginProcess:
                Process("LoggingIn", MainMenuState.Profile, MainMenuState.Main);
                break;
            case MainMenuState.KeyBindings:
                if (!cGUI.showingInputGUI)
                {
                    Debug.Log("Back from keys");
                    SetState(MainMenuState.Main);
                }
                break;
            case MainMenuState.Admin:
                AdminMenu();
                break;
        }
    }

    /// <summary>
    /// Developer form reachable only from the cheat-enabled AdminPage button. Each login button
    /// sets a different PartnerSetup.Parther, seeds that partner's static data and reinitializes
    /// payments with the typed name. Only the first login button also returns to Profile.
    /// </summary>
    private void AdminMenu()
    {
        Menu.Begin("AdminPage", 5, 300, 0, () => { SetState(MainMenuState.Profile); });
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("VKUser"));
        playerName = GUILayout.TextArea(playerName);
        if (Button("Login"))
        {
            PartnerSetup.Parther = PartnerKind.Vk;
            byte[] result = Encryption.Md5("VK_APP_ID_" + playerName + "_VK_APP_SECRET");
            VKPaymentService.staticData = WWWRequestEncoder.ByteArrayToHexString(result);
            Session.IntegrationService.ReInitPayments(playerName);
            SetState(MainMenuState.Profile);
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (Button("Login inbox"))
        {
            PartnerSetup.Parther = PartnerKind.Inbox;
            Session.IntegrationService.ReInitPayments(playerName);
        }
        if (Button("Login OK"))
        {
            PartnerSetup.Parther = PartnerKind.Ok;
            OdnoklassnikiRu.staticData = Convert.ToBase64String(Encoding.UTF8.GetBytes("{}"));
            Session.IntegrationService.ReInitPayments(playerName);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        if (Button("Cancel"))
        {
            SetState(MainMenuState.Profile);
        }
        GUILayout.EndHorizontal();
        Menu.End();
    }

    /// <summary>
    /// After logging out, SetState(state) rebuilds the current state's buttons so login-dependent
    /// entries such as Logout and Register update.
    /// </summary>
    internal void Logout()
    {
        JsonHelper.ClearHacking();
        Session.IntegrationService.Logout();
        SetState(state);
    }

    /// <summary>
    /// Writes a default save for the first campaign unlocked by default, drops the cached session
    /// player and save, then opens CreateProfileAndSelectCampaign. First() throws if no campaign is
    /// unlocked by default.
    /// </summary>
    private void ResetProfile()
    {
        JsonHelper.ClearHacking();
        SessionPlayer save = SessionPlayer.CreateDefaultSave(CampaignSetup.GetUnlockedBydefaultCampaigns().First().Campaign);
        save.SaveProgress(true, true, true, false, true);
        Session.sessionPlayer = null;
        Session.Save = null;
        CreateProfile();
    }

    /// <summary>
    /// Hands control to the Multiplayer component. The state change maximizes the friend list, then
    /// this component disables itself, which stops its Update and OnGUI. Multiplayer gets the
    /// friend list before it is enabled, and Enable() is the way back.
    /// </summary>
    private void MultiplayerMenu()
    {
        SetState(MainMenuState.Multiplayer);
        enabled = false;
        ShowFriendsPanel();
        multiplayer.friendList = friendList;
        multiplayer.Enable();
    }

    private void CreateProfile()
    {
        SetState(MainMenuState.CreateProfileAndSelectCampaign);
    }

    /// <summary>
    /// Slides each button up from y = 0 to its laid-out position while fading it in over 0.3 s,
    /// staggered by 0.1 s per index. With four buttons the animations start at 0, 0.1, 0.2 and 0.3
    /// s.
    /// </summary>
    private void ShowButtons()
    {
        int i = 0;
        float duration = 0.3f;
        float startDelay = 0.1f;

        foreach (Transform button in buttons)
        {
            var anim = TweenPosition.Begin(button.gameObject, duration, button.localPosition);
            anim.delay = startDelay * i;
            anim.method = UITweener.Method.EaseOut;

            anim.from = new Vector3(button.localPosition.x, 0, button.localPosition.z);

            // Alpha is zeroed first so delayed buttons stay invisible while they wait for their
            // tween.
            button.GetComponent<UIPanel>().alpha = 0;

            var a = TweenAlpha.Begin(button.gameObject, duration, 1);
            a.delay = startDelay * i;
            a.from = 0;

            ++i;
        }
    }

    /// <summary>
    /// Instantiates a button under the panel, stretches it on x by scale, wires the click,
    /// localizes the label, then re-lays out every button.
    /// </summary>
    private void AddButton(string name, System.Action callback, float scale = 1)
    {
        // The panel's loading indicator goes away as soon as any button is added.
        buttonPanel.HideLoading();

        Transform button = NGUITools.AddChild(buttonPanel.gameObject, buttonPanel.buttonPrefab.gameObject).transform;
        button.localScale = new Vector3(scale, 1, 1);
        this.buttons.Add(button);
        UIEventListener.Get(button.gameObject).onClick = delegate { callback(); };
        Utils.Localize(button.GetComponentInChildren<UILabel>(), name);

        // Stacks buttons upward with the first-added on top: y = height × (count − i − 0.4) + 40.
        // With a collider height of 50 and three buttons, i = 0, 1, 2 gives y = 170, 120 and 70.
        for (int i = 0; i < buttons.Count; i++)
        {
            buttons[i].localPosition = new Vector3(0, (button.GetComponent<BoxCollider>().size.y * (buttons.Count - i - 0.4f)) + 40, -2);
        }
    }

    /// <summary>
    /// Each old button moves back 100 on z, shrinks to half and fades out over 0.3 s, and is
    /// destroyed when the fade ends. The list is cleared immediately so new buttons can be added
    /// while the old ones animate.
    /// </summary>
    private void DeleteButtons()
    {
        float duration = 0.3f;

        foreach (Transform button in buttons)
        {
            TweenPosition.Begin(button.gameObject, duration, button.localPosition + new Vector3(0, 0, 100)).delay = 0;
            TweenScale.Begin(button.gameObject, duration, new Vector2(0.5f, 0.5f));
            var a = TweenAlpha.Begin(button.gameObject, duration, 0);
            a.delay = 0;
            a.onFinished = go =>
            {
                Destroy(go.gameObject);
            };
        }
        this.buttons.Clear();
    }

    /// <summary>
    /// Loading has no buttons or form, so the menu goes blank while Session loads the scene.
    /// </summary>
    private void LoadScene(string scene)
    {
        SetState(MainMenuState.Loading);
        Session.LoadScene(scene, false);
    }

    /// <summary>
    /// Without a save, the player first creates a profile and picks a campaign. Otherwise the
    /// campaign screen opens directly.
    /// </summary>
    public void Singleplayer()
    {
        SessionPlayer save = Session.LoadSave();

        if (save == null)
        {
            CreateProfile();
        }
        else
        {
            SetState(MainMenuState.Singleplayer);
        }
    }

    /// <summary>
    /// Draws nothing while an in-game popup is shown. Otherwise draws, in one vertical group, the
    /// pending auth request's email, session errors, then the current state's form.
    /// </summary>
    void OnGUI()
    {
        if (IngamePopup.PopupsShown())
        {
            return;
        }

        GUI.skin = DefaultSkin;
        GUILayout.BeginVertical();

        if (Session.IntegrationService != null && Session.IntegrationService.PaymentService != null)
        {
            AuthRequest request = Session.IntegrationService.PaymentService.GetAuthRequest();
            if (request != null)
            {
                GUILayout.Label(request.email);
            }
        }

        Session.PrintErrors();
        OnGuiMenu();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Checks locally first: the address needs at least 3 characters and an @, and the password
    /// must be non-empty. Failures go through RegisterError into LoginProcess, so Process shows the
    /// message with a Back button.
    /// </summary>
    private void LoginMenu()
    {
        Menu.Begin("LoginMenu", 5, 300, 0, CancelLoginMenu);
        GUILayout.BeginHorizontal();
        GUILayout.Label(loginMessage);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("EnterEmail"));
        playerName = GUILayout.TextField(playerName);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("Password"));
        password = GUILayout.PasswordField(password, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (Button("Login"))
        {
            if (!IsValidLogin(playerName))
            {
                RegisterError("Login is empty", MainMenuState.LoginProcess);
            }
            else if (password.Length < 1)
            {
                RegisterError("Password is empty", MainMenuState.LoginProcess);
            }
            else
            {
                // The flags are reset before Login is called, so a callback that fires during the
                // call is not overwritten.
                SetState(MainMenuState.LoginProcess);
                registrationFailed = false;
                registrationSucceeded = false;
                Session.IntegrationService.Login(playerName, password, () => registrationSucceeded = true, s =>
                {
                    registrationFailed = true;
                    registrationError = s;
                });
            }
        }
        if (Button("Cancel"))
        {
            CancelLoginMenu();
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("RegisterIfHasNoLogin"));
        if (GUILayout.Button(Localization.Localize("Register")))
        {
            SetState(MainMenuState.Register);
        }
        GUILayout.EndHorizontal();
        Menu.End();
    }

    /// <summary>
    /// Without a current auth, the service is logged out and the menu returns to Initialization to
    /// wait for service callbacks. Otherwise it returns to Profile.
    /// </summary>
    private void CancelLoginMenu()
    {
        if (Session.IntegrationService.CurrentAuth == null)
        {
            Session.IntegrationService.Logout();
            SetState(MainMenuState.Initialization);
        }
        else
        {
            SetState(MainMenuState.Profile);
        }
    }

    /// <summary>
    /// The success flag is checked first and switches to success. The failure flag shows
    /// registrationError with Back to fail. Otherwise a wait message with Cancel is shown. Cancel
    /// and closing only change the menu state, so the pending request can still set the flags
    /// later.
    /// </summary>
    private void Process(string caption, MainMenuState success, MainMenuState fail)
    {
        Menu.Begin(caption, 6, 300, 0, () => { SetState(fail); });
        if (registrationSucceeded)
        {
            SetState(success);
        }
        else if (registrationFailed)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(registrationError);
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (Button("Back"))
            {
                SetState(fail);
            }
            GUILayout.EndHorizontal();
        }
        else
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Please wait...");
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            if (Button("Cancel"))
            {
                SetState(fail);
            }
            GUILayout.EndHorizontal();
        }
        Menu.End();
    }

    /// <summary>
    /// Checks run in this order: matching passwords, non-empty password, then a valid address. The
    /// first failure goes to RegisterProcess with its message; valid input starts the async
    /// registration.
    /// </summary>
    private void RegisterMenu()
    {
        Menu.Begin("RegisterMenu", 5, 300, 0, () => { SetState(MainMenuState.Profile); });
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("EnterEmail"));
        playerName = GUILayout.TextArea(playerName);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("Password"));
        password = GUILayout.PasswordField(password, '*');
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("RetypePassword"));
        repeatPassword = GUILayout.PasswordField(repeatPassword, '*');
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (Button("Register"))
        {
            if (password != repeatPassword)
            {
                RegisterError("Password do not match", MainMenuState.RegisterProcess);
            }
            else if (password.Length < 1)
            {
                RegisterError("Password is too small (min 1)", MainMenuState.RegisterProcess);
            }
            else if (!IsValidLogin(playerName))
            {
                RegisterError("Illegal email", MainMenuState.RegisterProcess);
            }
            else
            {
                SetState(MainMenuState.RegisterProcess);
                registrationFailed = false;
                registrationSucceeded = false;
                Session.IntegrationService.Register(playerName, password, () => registrationSucceeded = true, s =>
                {
                    registrationFailed = true;
                    registrationError = s;
                });
            }
        }
        if (Button("Cancel"))
        {
            SetState(MainMenuState.Profile);
        }
        GUILayout.EndHorizontal();
        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("LoginIfHasLogin"));
        if (GUILayout.Button(Localization.Localize("Login")))
        {
            SetState(MainMenuState.Login);
        }
        GUILayout.EndHorizontal();
        Menu.End();
    }

    /// <summary>
    /// At least three characters and an @. For example, "a@b" passes, while "ab" and "abcd" fail.
    /// </summary>
    private bool IsValidLogin(string playerName)
    {
        return playerName.Length >= 3 && playerName.Contains("@");
    }

    /// <summary>
    /// Pre-sets the flags as if the server had failed, so the Process state shows this message
    /// immediately instead of the wait screen.
    /// </summary>
    private void RegisterError(string s, MainMenuState newState)
    {
        registrationFailed = true;
        registrationSucceeded = false;
        registrationError = s;
        Session.LogWarning(s);
        SetState(newState);
    }

    /// <summary>
    /// A two-column grid over AllowedRacesString, clamped to 0..Count−1 and persisted. computerRace
    /// is updated on every pass, and index 0 means Random. It needs LoadPrefs and TranslateStrings
    /// to have run.
    /// </summary>
    public void ComputerMenu()
    {
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(Localization.Localize("ComputerRace"));
        selectedComputerRace.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedComputerRace, AllowedRacesString, 2), 0, AllowedRaces.Count - 1));
        computerRace = AllowedRaces[selectedComputerRace];
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Multiplayer draws the player and server/scene settings, and this menu adds the computer race
    /// and difficulty. StartPlay pairs multiplayer.race with computerRace.
    /// </summary>
    private void SkirmishMenu()
    {
        Menu.Begin("Skirmish", 11, 480, 0, () => { SetState(MainMenuState.Main); });
        multiplayer.PlayerMenu();
        ComputerMenu();
        multiplayer.ServerMenu(false, MultiplayerKind.Skirmish);

        DifficultyMenu();
        if (GUILayout.Button(Localization.Localize("StartPlay")))
        {
            StartSkirmish(multiplayer.race, computerRace);
        }
        if (GUILayout.Button(Localization.Localize("Back")) || Escape())
        {
            SetState(MainMenuState.Main);
        }
        Menu.End();
    }

    private void DifficultyMenu()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(Localization.Localize("Difficulty"));
        // A four-column grid, clamped to the list, so the stored index always maps to a valid
        // difficultyLevels entry.
        selectedDifficulty.SetValue(Mathf.Clamp(GUILayout.SelectionGrid(selectedDifficulty, DifficultyStrings, 4), 0, difficultyLevels.Count - 1));
        Session.SelectedDifficultyLevel = difficultyLevels[selectedDifficulty];
        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// The player takes the server side and the computer the client side. Each Race.None (the
    /// Random entry) is replaced independently by a random race.
    /// </summary>
    private void StartSkirmish(Race playerRace, Race computerRace)
    {
        Session.serverRace = playerRace;
        Session.clientRace = computerRace;
        if (Session.serverRace == Race.None)
        {
            Session.serverRace = MultiplayerSetup.GetRandomRace();
        }
        if (Session.clientRace == Race.None)
        {
            Session.clientRace = MultiplayerSetup.GetRandomRace();
        }

        Session.GameType = GameType.Skirmish;
        Session.LoadScene(Session.CurrentLevel.Scene, false);
    }

    /// <summary>
    /// Edits the values LoadQuality read on entering the state. Only AcceptQuality persists them,
    /// while Cancel or escape discards them.
    /// </summary>
    private void QualityMenu()
    {
        Menu.Begin("Quality", 10, 250, 0, () => { SetState(MainMenuState.Options); });
        autodetectQuality = GUILayout.Toggle(autodetectQuality, Localization.Localize("AutodetectQuality"));

        selectedQualityLevel = GUILayout.SelectionGrid(selectedQualityLevel, LocalizedQualityNames, 1);
        GUILayout.Label(string.Empty);
        if (Button("AcceptQuality"))
        {
            SaveQuality();
            SetState(MainMenuState.Options);
        }
        if (Button("Cancel") || Escape())
        {
            SetState(MainMenuState.Options);
        }
        Menu.End();
    }

    /// <summary>
    /// Stores the choices, with autodetect as 1 or 0, and flushes PlayerPrefs. No quality level is
    /// applied here.
    /// </summary>
    private void SaveQuality()
    {
        PlayerPrefs.SetInt("AutodetectQuality", autodetectQuality ? 1 : 0);
        PlayerPrefs.SetInt("SelectedQualityLevel", selectedQualityLevel);
        PlayerPrefs.Save();
    }

    private void LoadQuality()
    {
        // With nothing saved, autodetect defaults to on and the level to
        // QualityDetection.DetectQuality().
        autodetectQuality = PlayerPrefs.GetInt("AutodetectQuality", 1) == 0 ? false : true;
        selectedQualityLevel = PlayerPrefs.GetInt("SelectedQualityLevel", (int)QualityDetection.DetectQuality());
    }

    /// <summary>
    /// Returns the latched flag and clears it, so one press is handled at most once.
    /// </summary>
    private bool Escape()
    {
        var result = escape;
        escape = false;
        return result;
    }

    private void Update()
    {
        escape = escape || Utils.Back();

        // Turns on developer mode and rebuilds the current buttons so developer-only entries
        // appear.
        if (Utils.GetKeyDown(KeyCode.F2, true, true, true))
        {
            GlobalSetup.EnableDeveloper();
            SetState(state);
        }

        if (escape)
        {
            escape = false;
            // Back returns any other state to Main. Initialization is left as is, so back cannot
            // skip waiting for the service.
            if (state != MainMenuState.Main && state != MainMenuState.Initialization)
            {
                SetState(MainMenuState.Main);
            }
        }

        // ManualUpdate runs every frame after the menu's own input handling.
        ManualUpdate();
    }

    /// <summary>
    /// Counterpart of MultiplayerMenu: re-enables this component, rebuilds Main and clears the
    /// current level.
    /// </summary>
    public void Enable()
    {
        Debug.Log("MainMenu.Enable " + this);
        enabled = true;
        SetState(MainMenuState.Main);
        Session.CurrentLevel = null;
    }

    /// <summary>
    /// Called directly from Start and through the popup's eventReceiver. An unknown name is logged
    /// and leaves Session.CurrentLanguage unchanged, but the string tables are still rebuilt for
    /// the language set on Localization.
    /// </summary>
    public void OnOnLanguageChange(string language)
    {
        if (Localization.instance != null)
        {
            Localization.instance.currentLanguage = language;
        }

        try
        {
            var languageEnum = (Language)Enum.Parse(typeof(Language), language);
            Session.CurrentLanguage = languageEnum;
        }
        catch (Exception e)
        {
            Session.LogError(e.ToString());
        }

        TranslateStrings();
    }

    private void TranslateStrings()
    {
        List<string> locatedDifficulties = new List<string>();
        difficultyLevels = new List<DifficultyLevel>();
        // Walks the enum in declaration order, skipping None, so grid indices line up with
        // difficultyLevels.
        foreach (DifficultyLevel difficulty in Enum.GetValues(typeof(DifficultyLevel)))
        {
            if (difficulty == DifficultyLevel.None)
            {
                continue;
            }

            locatedDifficulties.Add(Localization.Localize(difficulty.ToString()));
            difficultyLevels.Add(difficulty);
        }
        DifficultyStrings = locatedDifficulties.ToArray();

        // Race.None is inserted first so the race grid's index 0 is the Random entry.
        AllowedRaces = new List<Race> { Race.None };
        AllowedRaces.AddRange(GlobalSetup.AllowedRaces);
        AllowedRacesString = AllowedRaces.Select(x => RaceString(x)).ToArray();

        LocalizedScenes = new Dictionary<MultiplayerKind, string[]>();
        foreach (KeyValuePair<MultiplayerKind, string[]> pair in MultiplayerSetup.ScenesSets)
        {
            string[] localizedScenes = pair.Value.Select(x => Localization.Localize(x)).ToArray();
            LocalizedScenes.Add(pair.Key, localizedScenes);
        }

        LocalizedQualityNames = QualityDetection.GetAllowedQualityLevels().Select(x => Localization.Localize(x.ToString())).ToArray();

        // Also refreshes every TextureByLanguage in the scene so language-specific textures follow
        // the switch.
        foreach (TextureByLanguage textureByLanguage in FindObjectsOfType(typeof(TextureByLanguage)))
        {
            textureByLanguage.UpdateLanguage();
        }
    }

    /// <summary>
    /// Race.None is labelled with the Random key. Other races use their enum name as the
    /// localization key.
    /// </summary>
    internal static string RaceString(Race race)
    {
        if (race == Race.None)
        {
            return Localization.Localize("Random");
        }
        return Localization.Localize(race.ToString());
    }

    /// <summary>
    /// Shows the localized message in a box and above the login form, then reopens Login.
    /// </summary>
    public void OnLoginFailed(string message)
    {
        Session.ShowMessageBox(Localization.Localize(message));
        loginMessage = Localization.Localize(message);
        SetState(MainMenuState.Login);
    }

    /// <summary>
    /// Before Main has ever been shown, a connection failure still brings up Main with loaded
    /// preferences. Later failures are only logged.
    /// </summary>
    public void OnConnectionFailed(string errorMesssage)
    {
        Debug.LogWarning(errorMesssage);
        if (!mainMenuShowed)
        {
            LoadPrefs();
            SetState(MainMenuState.Main);
        }
    }

    /// <summary>
    /// Runs only if Main has never been shown: loads preferences, builds Main, ensures the friends
    /// panel and loads the save.
    /// </summary>
    public void OnAuthorizationSuccessSaveReady()
    {
        if (!mainMenuShowed)
        {
            LoadPrefs();
            SetState(MainMenuState.Main);
            ShowFriendsPanel();
            Session.LoadSave();
        }
    }

    /// <summary>
    /// Lazily creates the friend list under the bottom panel and links it to this menu and
    /// multiplayer. It runs at the start of every SetState, so it exists after the first one.
    /// </summary>
    private void ShowFriendsPanel()
    {
        if (friendList == null)
        {
            friendList = NGUITools.AddChild(PanelBottom, friendListPrefab.gameObject).GetComponent<FriendList>();
            friendList.SetMainMenu(this);
            friendList.SetMultiplayer(multiplayer);
            friendList.SetPreChat();
        }
    }

    public void OnRubiesChanged()
    {
        UpdateResourceListeners();
    }

    public void OnLoadFromBackup()
    {
        SetState(MainMenuState.SaveBackupList);
    }

    /// <summary>
    /// Maximizes the panel even outside Multiplayer. The next SetState minimizes it again unless
    /// the new state is Multiplayer.
    /// </summary>
    public void OnFriendsReceived()
    {
        ShowFriendsPanel();
        friendList.EnableFriends();
        friendList.Maximize();
    }

    public void OnPaymentSystemInit()
    {
        if (friendList != null)
        {
            friendList.UpdateFriendSupported();
        }
    }

    /// <summary>
    /// Defaults are difficulty index 1, which is the second non-None difficulty, and Race.None for
    /// the computer race.
    /// </summary>
    private void LoadPrefs()
    {
        selectedDifficulty = new PrefsInt("SelectedDifficulty", 1);
        selectedComputerRace = new PrefsInt("SelectedComputerRace", (int)Race.None);
    }
}
