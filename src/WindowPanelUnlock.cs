/*
 * Runs a five-tab upgrade window. Tab buttons, next and prev buttons, arrow keys and the back key
 * all lead into the Update...ScreenButtons methods. Each of these first calls CreatePanelHeader,
 * which restyles every tab, shows or hides the levels layout, swaps the close and to-map buttons
 * and rebinds next and prev. The method then builds its tab's contents, only the first time. Next
 * runs from units to spells, build, hero and levels, and next on levels loads the next unlocked
 * level.
 */
using UnityEngine;

public class WindowPanelUnlock : MonoBehaviour
{
    /// <summary>
    /// Every tab switch reads its world map, so it has to be assigned before the first one.
    /// </summary>
    internal UpgradeScreen upgradeScreen;

    public BuildingUnlockButton BuildingUnlockButtonPrefab;
    public SpellUnlockButton SpellUnlockButtonPrefab;
    public UnitUnlockButton UnitUnlockButtonPrefab;

    public Transform HeaderPanel;
    public Transform FooterPanel;
    public Transform MoneyPanel;

    public UIButton heroButton;
    public UIButton buildButton;
    public UIButton levelsButton;
    public UIButton unlocksButton;
    public UIButton equipmentButton;
    public UIButton closeButton;
    public UIButton toMapButton;

    public UILabel heroButtonLabel;
    public UILabel buildButtonLabel;
    public UILabel levelsButtonLabel;
    public UILabel unlocksButtonLabel;
    public UILabel equipmentButtonLabel;

    public GameObject PanelContentsHeroScreen;
    public GameObject PanelContentsBuildScreen;
    public GameObject PanelContentsUnlocksScreen;
    public GameObject PanelContentsEquipmentScreen;

    /// <summary>
    /// Each flag marks a tab whose buttons are already built. Contents are made once and kept when
    /// the tab is left.
    /// </summary>
    private bool panelContentsHeroScreenShown = false;
    private bool panelContentsBuildScreenShown = false;
    private bool panelContentsUnlocksScreenShown = false;
    private bool panelContentsEquipmentScreenShown = false;

    public UIButton nextButton;
    public UIButton prevButton;

    public Transform EquipScreenPrefab;
    private EquipmentScreen EquipScreen;

    /// <summary>
    /// The tab shown last, and None until the first tab opens; CreatePanelHeader compares against
    /// it to decide whether the close and to-map buttons swap.
    /// </summary>
    private PanelType currentPanelType = PanelType.None;

    /// <summary>
    /// Labels of tabs not shown use this white; only the shown tab's label gets enabledColor.
    /// </summary>
    private Color disabledColor = new Color(1, 1, 1, 1);
    private Color enabledColor = new Color(0, 0.2509804f, 0.4235294f, 1);

    public enum PanelType
    {
        None,
        Units,
        Spells,
        Build,
        Hero,
        Levels
    }

    /// <summary>
    /// Start binds the handlers but opens no tab itself; a tab shows only once one of the
    /// Update...ScreenButtons methods is called.
    /// </summary>
    void Start()
    {
        transform.localPosition = new Vector2(0, -384);

        // The Bank child of the money panel opens the payment window.
        UIEventListener.Get(MoneyPanel.FindChild("Bank").gameObject).onClick = (GameObject a) =>
        {
            GuiBase.OpenPaymentWindow();
        };

        // The unlocks tab opens the units screen and the equipment tab opens the spells screen;
        // the to-map button opens levels just as the levels tab does.
        UIEventListener.Get(unlocksButton.gameObject).onClick = (GameObject a) =>
        {
            UpdateUnlockUnitsScreenButtons();
        };
        UIEventListener.Get(equipmentButton.gameObject).onClick = (GameObject a) =>
        {
            UpdateUnlockSpellsScreenButtons();
        };
        UIEventListener.Get(heroButton.gameObject).onClick = (GameObject a) =>
        {
            UpdateHeroScreenButtons();
        };
        UIEventListener.Get(buildButton.gameObject).onClick = (GameObject a) =>
        {
            UpdateBuildScreenButtons();
        };
        UIEventListener.Get(levelsButton.gameObject).onClick = (GameObject a) =>
        {
            UpdateLevelsScreenButtons();
        };
        UIEventListener.Get(toMapButton.gameObject).onClick = (GameObject a) =>
        {
            UpdateLevelsScreenButtons();
        };

        // Refreshes the unlock buttons once, when the window starts.
        NotifyResources();

        UIEventListener.Get(closeButton.gameObject).onClick = (GameObject a) =>
        {
            // Asks before leaving: Cancel has no action, while the exit button saves progress to
            // the server when needed and then loads the MainMenu scene.
            SmallPopup.CallSmallPopup(transform, Localization.Localize("AreYouSureExitMainMenuDescr"), "locked-unit", Localization.Localize("AreYouSureExitMainMenu"), Localization.Localize("AreYouSureExitMainMenuDescr2"), null, new System.Collections.Generic.List<SmallPopupButton>
            {
                new SmallPopupButton(Localization.Localize("Cancel"), SmallPopupButton.ButtonType.Blue, null),
                new SmallPopupButton(Localization.Localize("AreYouSureExitButton"), SmallPopupButton.ButtonType.Blue, () =>
                {
                    Session.SaveProgressToServerIfNeeded();
                    Session.LoadScene("MainMenu");
                })
            });
        };
        // With artifacts off the hero tab button is hidden (every tab still sets its header), yet
        // other tabs' next and prev handlers still lead to the hero screen.
        if (!GlobalSetup.ArtifactsEnabled)
        {
            NGUITools.SetActive(heroButton.gameObject, false);
        }
    }

    public void CreatePanelHeader(PanelType panelType, System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<SpellKind>> spells = null,
                                                        System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MonsterKind>> monsters = null)
    {
        // Logged on every call, even when the same tab opens again.
        StatisticCollector.PanelOpened(panelType);

        // All five tabs are reset to the plain label color and sprite first, so only the tab
        // chosen below ends up highlighted.
        heroButtonLabel.color = disabledColor;
        buildButtonLabel.color = disabledColor;
        levelsButtonLabel.color = disabledColor;
        unlocksButtonLabel.color = disabledColor;
        equipmentButtonLabel.color = disabledColor;

        heroButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header";
        buildButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header";
        levelsButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header";
        unlocksButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header";
        equipmentButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header";

        // The levels tab hides the money, footer and window backgrounds and fades in the world
        // map; other tabs bring those back and fade the map out.
        if (panelType == PanelType.Levels)
        {
            NGUITools.SetActive(MoneyPanel.gameObject, false);
            NGUITools.SetActive(FooterPanel.gameObject, false);
            NGUITools.SetActive(transform.FindChild("WindowBg").gameObject, false);
            NGUITools.SetActive(transform.FindChild("WindowPanelBackgroundAnchors").gameObject, false);
            if (upgradeScreen.worldMap != null)
            {
                upgradeScreen.worldMap.FadeIn();
            }

            NGUITools.SetActive(closeButton.gameObject, true);
            NGUITools.SetActive(toMapButton.gameObject, false);
            // The header slides to y = 472 - 488 = -16 here, against -39 on the other tabs.
            TweenPosition.Begin(HeaderPanel.gameObject, 0.3f, new Vector2(0, 472 - 488));
            // Only when arriving from another tab, the close button slides from (475, 281) to
            // (475, 381) and fades in, while the to-map button slides to (475, 500) and fades out.
            if (currentPanelType != PanelType.Levels)
            {
                TweenPosition.Begin(toMapButton.gameObject, 0.3f, new Vector2(475, 500));
                TweenAlpha.Begin(toMapButton.gameObject, 0.3f, 0);

                Vector2 _from = new Vector2(475, 281);
                TweenPosition.Begin(closeButton.gameObject, 0.3f, new Vector2(475, 381)).from = _from;
                TweenAlpha.Begin(closeButton.gameObject, 0.3f, 1).from = 0;
            }
            // Both buttons end active, so which one is seen is left to the alpha tweens.
            NGUITools.SetActive(closeButton.gameObject, true);
            NGUITools.SetActive(toMapButton.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(closeButton.gameObject, true);
            NGUITools.SetActive(toMapButton.gameObject, true);
            // On the first tab opened (None) or when leaving levels, the buttons swap the other
            // way; between two non-level tabs they stay as they are.
            if (currentPanelType == PanelType.Levels || currentPanelType == PanelType.None)
            {
                TweenPosition.Begin(closeButton.gameObject, 0.3f, new Vector2(475, 500));
                TweenAlpha.Begin(closeButton.gameObject, 0.3f, 0);

                Vector2 _from = new Vector2(475, 281);
                TweenPosition.Begin(toMapButton.gameObject, 0.3f, new Vector2(475, 381)).from = _from;
                TweenAlpha.Begin(toMapButton.gameObject, 0.3f, 1).from = 0;
            }
           
            NGUITools.SetActive(MoneyPanel.gameObject, true);
            NGUITools.SetActive(FooterPanel.gameObject, true);
            NGUITools.SetActive(transform.FindChild("WindowBg").gameObject, true);
            NGUITools.SetActive(transform.FindChild("WindowPanelBackgroundAnchors").gameObject, true);
            if (upgradeScreen.worldMap != null)
            {
                upgradeScreen.worldMap.FadeOut();
            }

            TweenPosition.Begin(HeaderPanel.gameObject, 0.3f, new Vector2(0, -39));
        }

        // Prev stays on for every tab except units, which starts the chain and hides it below.
        NGUITools.SetActive(prevButton.gameObject, true);
        // Each case shows one contents panel, or none for levels, and reassigns next and prev.
        // onClick is replaced, not added to, so the handlers from the last tab are dropped.
        switch (panelType)
        {
            case PanelType.Levels:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsHeroScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsUnlocksScreen.gameObject, false);

                // From levels, next loads the next unlocked level and prev goes back to hero.
                UIEventListener.Get(nextButton.gameObject).onClick = (x) =>
                {
                    Debug.Log("Dolzhna bitj zagruzka novogo urovnja!");
                    Session.LoadNextUnlockedLevel();
                };
                UIEventListener.Get(prevButton.gameObject).onClick = (x) =>
                {
                    UpdateHeroScreenButtons();
                };
                levelsButtonLabel.color = enabledColor;
                levelsButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header-active";
                break;
            case PanelType.Hero:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsHeroScreen.gameObject, true);
                NGUITools.SetActive(PanelContentsUnlocksScreen.gameObject, false);

                // Hero sits between build and levels in the chain.
                UIEventListener.Get(nextButton.gameObject).onClick = (x) =>
                {
                    UpdateLevelsScreenButtons();
                };
                UIEventListener.Get(prevButton.gameObject).onClick = (x) =>
                {
                    UpdateBuildScreenButtons();
                };
                heroButtonLabel.color = enabledColor;
                heroButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header-active";
                break;
            case PanelType.Build:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, true);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsHeroScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsUnlocksScreen.gameObject, false);

                UIEventListener.Get(nextButton.gameObject).onClick = (x) =>
                {
                    UpdateHeroScreenButtons();
                };
                UIEventListener.Get(prevButton.gameObject).onClick = (x) =>
                {
                    UpdateUnlockSpellsScreenButtons();
                };
                buildButtonLabel.color = enabledColor;
                buildButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header-active";
                break;
            case PanelType.Spells:
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, true);
                NGUITools.SetActive(PanelContentsHeroScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsUnlocksScreen.gameObject, false);

                UIEventListener.Get(nextButton.gameObject).onClick = (x) =>
                {
                    UpdateBuildScreenButtons();
                };
                UIEventListener.Get(prevButton.gameObject).onClick = (x) =>
                {
                    UpdateUnlockUnitsScreenButtons();
                };
                equipmentButtonLabel.color = enabledColor;
                equipmentButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header-active";
                break;
            case PanelType.Units:
                // Units has nothing before it, so prev is hidden and only next is bound.
                NGUITools.SetActive(prevButton.gameObject, false);
                NGUITools.SetActive(PanelContentsBuildScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsEquipmentScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsHeroScreen.gameObject, false);
                NGUITools.SetActive(PanelContentsUnlocksScreen.gameObject, true);

                UIEventListener.Get(nextButton.gameObject).onClick = (x) =>
                {
                    UpdateUnlockSpellsScreenButtons();
                };
                unlocksButtonLabel.color = enabledColor;
                unlocksButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "panel-header-active";
                break;
        }
        // Stored last, so the checks above compare against the tab being left.
        currentPanelType = panelType;
    }

    public void UpdateHeroScreenButtons()
    {
        CreatePanelHeader(PanelType.Hero);

        // A destroyed screen also counts as null under Unity's equality, so it gets rebuilt.
        // ShowArtifacts runs only when an existing screen is reused, not right after one is made.
        if (EquipScreen == null)
        {
            panelContentsHeroScreenShown = false;
        }
        else
        {
            EquipScreen.ShowArtifacts();
        }

        if (!panelContentsHeroScreenShown)
        {
            panelContentsHeroScreenShown = true;
            // Whether a screen is made depends on EquipScreen being null, since the flag is
            // cleared whenever it is.
            if (EquipScreen == null)
            {
                EquipScreen = NGUITools.AddChild(PanelContentsHeroScreen.gameObject, EquipScreenPrefab.gameObject).GetComponent<EquipmentScreen>();
            }
        }
        // Set on every open, so the screen sits at (0, -30, -10) in the hero panel whether it is
        // new or reused.
        EquipScreen.transform.localPosition = new Vector3(0, -30, -10);
    }

    public void UpdateBuildScreenButtons()
    {
        CreatePanelHeader(PanelType.Build);

        if (!panelContentsBuildScreenShown)
        {
            panelContentsBuildScreenShown = true;

            int i = 0;
            // Enum.GetValues lists roles in order of their values. None, Main and roles whose
            // building's unit belongs to another race get no button.
            foreach (BuildingRole buildingRole in System.Enum.GetValues(typeof(BuildingRole)))
            {
                if (buildingRole != BuildingRole.None && buildingRole != BuildingRole.Main) //Display all buildings except Main
                {
                    BuildingKind buildingKind = BuildingsSetup.GetBuildingKind(Session.sessionPlayer.Race, buildingRole);
                    BuildingConfig cfg = BuildingsSetup.GetBuildingConfig(buildingKind);
                    if (cfg.UnitConfig.Race == Session.sessionPlayer.Race)
                    {
                        BuildingUnlockButton buildingUnlockButton = NGUITools.AddChild(PanelContentsBuildScreen.gameObject, BuildingUnlockButtonPrefab.gameObject).GetComponent<BuildingUnlockButton>();
                        buildingUnlockButton.SetPositionIndex(i);
                        buildingUnlockButton.SetBuildingRole(buildingRole);
                        // i counts only added buttons, so positions stay contiguous: if three
                        // roles pass the checks but the second is skipped, the third gets index 1.
                        i++;
                    }
                }
            }
        }
    }

    internal void ProcessInput()
    {
        // Keys do nothing while a popup is open; otherwise they call the buttons' current click
        // handlers directly, so they follow whatever the last tab bound.
        if (IngamePopup.PopupsShown() == false)
        {
            if (Utils.GetKeyDown(KeyCode.RightArrow) && nextButton.isEnabled)
            {
                nextButton.GetComponent<UIEventListener>().onClick(nextButton.gameObject);
            }
            // Prev must also be active, because the units tab hides it.
            if (Utils.GetKeyDown(KeyCode.LeftArrow) && prevButton.isEnabled && prevButton.gameObject.activeSelf)
            {
                prevButton.GetComponent<UIEventListener>().onClick(prevButton.gameObject);
            }

            // Back goes to the map from any other tab; on the map it runs the close handler, which
            // asks before exiting.
            if (Utils.Back())
            {
                if (currentPanelType != PanelType.Levels)
                {
                    toMapButton.GetComponent<UIEventListener>().onClick(toMapButton.gameObject);
                }
                else
                {
                    closeButton.GetComponent<UIEventListener>().onClick(closeButton.gameObject);
                }
            }
        }
    }

    public void UpdateLevelsScreenButtons()
    {
        CreatePanelHeader(PanelType.Levels);
        // The world map's ManualStart runs every time the levels tab opens, not only the first
        // time.
        upgradeScreen.worldMap.ManualStart();
    }

    public void UpdateUnlockSpellsScreenButtons()
    {
        // Both tier tables are looked up by the player's race and passed on to the header.
        var spells = TiersSetup.Spells[Session.sessionPlayer.Race];
        var monsters = TiersSetup.Monsters[Session.sessionPlayer.Race];
        CreatePanelHeader(PanelType.Spells, spells, monsters);

        if (!panelContentsEquipmentScreenShown)
        {
            panelContentsEquipmentScreenShown = true;

            // i runs across tiers: a first tier with three spells takes indices 0 to 2, and a next
            // tier with two takes 3 and 4. Tiers come in the dictionary's enumeration order.
            int i = 0;
            foreach (var tier in spells)
            {
                foreach (SpellKind spellKind in tier.Value)
                {
                    SpellUnlockButton equipmentUnlockButton = NGUITools.AddChild(PanelContentsEquipmentScreen.gameObject, SpellUnlockButtonPrefab.gameObject).GetComponent<SpellUnlockButton>();
                    // tierNr is the dictionary key of the tier the spell came from.
                    equipmentUnlockButton.tierNr = tier.Key;
                    equipmentUnlockButton.SetPositionIndex(i);
                    equipmentUnlockButton.SetSpellKind(spellKind);
                    i++;
                }
            }
        }
    }

    public void UpdateUnlockUnitsScreenButtons()
    {
        var spells = TiersSetup.Spells[Session.sessionPlayer.Race];
        var monsters = TiersSetup.Monsters[Session.sessionPlayer.Race];
        CreatePanelHeader(PanelType.Units, spells, monsters);

        if (!panelContentsUnlocksScreenShown)
        {
            panelContentsUnlocksScreenShown = true;

            int i = 0;

            // Laid out like the spells tab, with one button per monster kind and tierNr taken from
            // the key.
            foreach (var tier in monsters)
            {
                foreach (MonsterKind monsterKind in tier.Value)
                {
                    UnitUnlockButton unlockButton = NGUITools.AddChild(PanelContentsUnlocksScreen.gameObject, UnitUnlockButtonPrefab.gameObject).GetComponent<UnitUnlockButton>();
                    unlockButton.tierNr = tier.Key;
                    unlockButton.SetPositionIndex(i);
                    unlockButton.SetMonsterKind(monsterKind);
                    i++;
                }
            }
        }
    }

    void Update()
    {
        // Key input is polled every frame.
        ProcessInput();
    }

    public void NotifyResources()
    {
        // Unity's overloaded == reports a destroyed component as null, so a call after destruction
        // returns here.
        if (this == null)
        {
            return;
        }
        // FindObjectsOfType finds only active objects, so buttons on tabs that are currently
        // hidden are not refreshed.
        var unlockButtons = FindObjectsOfType(typeof(DefaultUnlockButton)) as DefaultUnlockButton[];
        foreach (var button in unlockButtons)
        {
            button.GetNewState();
        }
    }
}
