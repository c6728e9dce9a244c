using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level's HUD: the local player's resource counters and hero HP, a button per unit (bottom left) and hero spell (bottom
/// right) of its race in tier order, an upgrade button per own building (bottom row) and a build panel over every slot. It
/// listens to the local player's spell containers (units it may spawn, its hero's spells), so each ability button gets its spell.
/// </summary>
public class GameGUI : GuiBase, ISpellContainerListener
{
    public Transform bottomButtonPanel;
    public Transform bottomButtonPanelLeft;
    public Transform bottomButtonPanelRight;
    public Cinematic cinematic;
    public GameObject buildModeButton;
    public SmallBuildPanel smallBuildPanelPrefab;
    public SmallUpgradeButton smallUpgradeButtonPrefab;
    public AbilityButton abilityButtonPrefab;
    public ResourcesListener resourcesListenerPrefab;
    public HPListener hpListenerPrefab;
    public UILabel priceLabelPrefab;
    public LoseScreen loseScreenPrefab;
    public SkillPickPanel skillPickPanelPrefab;

    internal SmallUpgradeButton tierButton;
    SkillPickPanel skillPick;
    internal HPListener hpListener;
    internal readonly List<AbilityButton> abilityButtons = new List<AbilityButton>();
    internal readonly List<SmallUpgradeButton> smallUpgradeButtons = new List<SmallUpgradeButton>();
    internal readonly Dictionary<ResourceType, List<IResourcesListener>> resourceListeners = new Dictionary<ResourceType, List<IResourcesListener>>();
    internal readonly Dictionary<ResourceType, Vector3> resourcePositions = new Dictionary<ResourceType, Vector3>();

    const float ButtonSpacing = 60f;

    public void OnGameStartGui()
    {
        PlayerClass local = The.Players.Local;
        int i = 0;
        foreach (ResourceType type in new[] { ResourceType.Wood, ResourceType.Crystal, ResourceType.Energy })
        {
            var counter = NGUITools.AddChild(PanelTopLeft, resourcesListenerPrefab.gameObject).GetComponent<ResourcesListener>();
            counter.ListenerResourceType = type;
            counter.transform.localPosition = new Vector3(60, -40 - 50 * i++, 0);
        }
        NGUITools.AddChild(PanelTopRight, hpListenerPrefab.gameObject);

        AddAbilityButtons(bottomButtonPanelLeft, TiersSetup.GetMonsters(local.Race, local.MaxTier), (button, kind) =>
        {
            button.monsterKind = kind;
            button.buttonType = AbilityButton.ButtonType.Monster;
        });
        AddAbilityButtons(bottomButtonPanelRight, TiersSetup.GetSpells(local.Race, local.MaxTier), (button, kind) =>
        {
            button.spellKind = kind;
            button.buttonType = AbilityButton.ButtonType.Spell;
        });
        local.UnitBuildContainer.listener = this;
        UIEventListener.Get(buildModeButton).onClick = go => SetBuildingMode(The.ui.uiStatus.state != UIState.BuildingMode);
        UpdateSpellButtons();
        ShowGameGUI();
    }

    /// <summary>
    /// Build mode (its HUD button toggles it): the build panels grow and offer demolishing, the buttons show what is left to
    /// gather at each slot.
    /// </summary>
    public void SetBuildingMode(bool on)
    {
        The.ui.uiStatus = on ? new UIStatus(UIState.BuildingMode) : UIStatus.Normal();
        foreach (BuildingSpawn spawn in The.gameLogic.buildingSpawns.Where(s => s.listener != null))
            spawn.listener.NotifyBuildingStatusChange(The.ui.uiStatus);
        foreach (SmallUpgradeButton button in smallUpgradeButtons.Where(b => b != null))
            button.NotifyBuildingStatusChange(The.ui.uiStatus);
    }

    /// <summary>
    /// Demolishes a building (no refund) once the confirming popup has given back build mode, in which the build panels expect
    /// it, and then leaves build mode.
    /// </summary>
    public void Demolish(Building building)
    {
        StartCoroutine(DemolishInBuildingMode(building));
    }

    IEnumerator DemolishInBuildingMode(Building building)
    {
        while (The.ui.uiStatus.state == UIState.Popup)
            yield return null;
        if (building != null)
            building.Die(true);
        SetBuildingMode(false);
    }

    /// <summary>
    /// A button for a spell of the scene's own, after the hero's spells.
    /// </summary>
    public void AddCustomSpellButton(Spell spell, Texture2D icon)
    {
        int index = bottomButtonPanelRight.childCount;
        var button = NGUITools.AddChild(bottomButtonPanelRight.gameObject, abilityButtonPrefab.gameObject).GetComponent<AbilityButton>();
        button.name = "CustomSpell" + index;
        button.SetAbilityIndex(index);
        button.transform.localPosition = new Vector3(ButtonSpacing * index, 0, 0);
        button.AssignSpell(spell);
        if (icon != null)
            button.Texture.spriteName = icon.name;
    }

    public void SpellAdded(Spell spell)
    {
        foreach (AbilityButton button in abilityButtons.Where(b => b != null && b.MatchSpell(spell)))
            button.AssignSpell(spell);
    }

    public void SpellRemoved(Spell spell)
    {
        foreach (AbilityButton button in abilityButtons.Where(b => b != null && b.MatchSpell(spell)))
            button.RemovedSpell(spell);
    }

    void AddAbilityButtons<TKind>(Transform panel, List<TKind> kinds, Action<AbilityButton, TKind> configure)
    {
        for (int i = 0; i < kinds.Count; i++)
        {
            var button = NGUITools.AddChild(panel.gameObject, abilityButtonPrefab.gameObject).GetComponent<AbilityButton>();
            button.name = kinds[i].ToString();
            configure(button, kinds[i]);
            button.SetAbilityIndex(i);
            button.transform.localPosition = new Vector3(ButtonSpacing * i, 0, 0);
        }
    }

    /// <summary>
    /// While the game is paused (a popup or panel is over it), its HUD is hidden.
    /// </summary>
    public void OnPause()
    {
        foreach (Transform panel in new[] { bottomButtonPanel, bottomButtonPanelLeft, bottomButtonPanelRight })
            NGUITools.SetActive(panel.gameObject, false);
    }

    public void OnUnpause()
    {
        ShowGameGUI();
    }

    /// <summary>
    /// When the game runs again, the in-game menu of this build, the skill pick, is closed if it is still open.
    /// </summary>
    public void CloseInGameMenu()
    {
        SkillPickPanel open = skillPick;
        skillPick = null;
        if (open != null)
            Destroy(open.gameObject);
    }

    /// <summary>
    /// The skill pick of a hero that reached a level: it pauses the game until it is closed.
    /// </summary>
    public void ShowSkillPick(SessionPlayer player)
    {
        if (skillPick != null)
            return;
        skillPick = NGUITools.AddChild(PanelCenter, skillPickPanelPrefab.gameObject).GetComponent<SkillPickPanel>();
        skillPick.SetSessionPlayer(player);
        skillPick.prevStatus = The.ui.uiStatus;
        The.ui.uiStatus = UIStatus.Popup();
        The.gameLogic.PushPause();
        skillPick.ManualStart(true);
    }

    /// <summary>
    /// The end screen of a level that was not a campaign win, with the actions its game allows.
    /// </summary>
    public void ShowLoseScreen(FinishState finishState, bool prepare, bool quit, bool restart)
    {
        var screen = NGUITools.AddChild(PanelCenter, loseScreenPrefab.gameObject).GetComponent<LoseScreen>();
        screen.SetAllowedActions(prepare, quit, restart);
        screen.SetFinishState(finishState);
    }

    /// <summary>
    /// Shows the HUD's panels again (after a panel that covered the game, such as the skill pick).
    /// </summary>
    public void ShowGameGUI()
    {
        foreach (Transform panel in new[] { bottomButtonPanel, bottomButtonPanelLeft, bottomButtonPanelRight })
            NGUITools.SetActive(panel.gameObject, true);
        UpdateResourceListeners();
    }

    /// <summary>
    /// Counters, and the affordability of every build, upgrade and ability button.
    /// </summary>
    public void NotifyResourcesGathered()
    {
        UpdateResourceListeners();
        foreach (BuildingSpawn spawn in The.gameLogic.buildingSpawns.Where(s => s.listener != null))
            spawn.listener.NotifyResourcesGathered();
        foreach (SmallUpgradeButton button in smallUpgradeButtons.ToArray())
            button.NotifyResourcesGathered();
        foreach (AbilityButton button in abilityButtons.ToArray())
            button.NotifyResourcesGathered();
    }

    public void SetGoalTemp(string text, bool temporary)
    {
        The.ui.SetGoalUntranslated(text, temporary);
    }

    /// <summary>
    /// Brings every ability button up to what the player has unlocked, researched and may cast.
    /// </summary>
    public void UpdateSpellButtons()
    {
        foreach (AbilityButton button in abilityButtons.ToArray())
            button.UpdateButton();
    }

    /// <summary>
    /// Numbers the upgrade buttons, the main building's first, and moves each to its place in the row.
    /// </summary>
    public void ReorderUpgradebuttons(bool animate)
    {
        var ordered = smallUpgradeButtons.Where(b => b != null).OrderBy(b => b.buildingRole == BuildingRole.Main ? 0 : 1).ToList();
        for (int i = 0; i < ordered.Count; i++)
        {
            ordered[i].buttonIndex = i;
            ordered[i].SetPosition(!animate);
        }
    }

    /// <summary>
    /// The build panel over a slot.
    /// </summary>
    public SmallBuildPanel CreateBuildingSpawnListener(BuildingSpawn buildingSpawn)
    {
        var panel = NGUITools.AddChild(buildingSpawn.gameObject, smallBuildPanelPrefab.gameObject).GetComponent<SmallBuildPanel>();
        panel.SetBuildingSpawn(buildingSpawn);
        return panel;
    }

    /// <summary>
    /// The upgrade button of a building of the local player, which follows the building's states.
    /// </summary>
    public void AddUpgradeButton(Building building)
    {
        var button = NGUITools.AddChild(bottomButtonPanel.gameObject, smallUpgradeButtonPrefab.gameObject).GetComponent<SmallUpgradeButton>();
        button.name = building.buildingKind.ToString();
        button.SetBuildingSpawn(building.Spawn, building);
        building.listeners.Add(button);
        button.SetInitialPosition();
        ReorderUpgradebuttons(true);
    }

    /// <summary>
    /// What was spent rises from where it was spent and fades: one line a resource, offset up (or down) from the position.
    /// </summary>
    public void AnimatePrice(GameResources cost, int offset, Vector3 position)
    {
        string text = string.Join("\n", cost.Where(c => c.Value != 0).Select(c => "-" + c.Value + " [" + c.Key.ToString().ToLower() + "]").ToArray());
        if (text.Length == 0)
            return;
        var label = NGUITools.AddChild(PanelCenter, priceLabelPrefab.gameObject).GetComponent<UILabel>();
        label.text = text;
        label.transform.position = position;
        TweenPosition.Begin(label.gameObject, 1f, label.transform.localPosition + new Vector3(0, offset / 2f, 0));
        TweenAlpha.Begin(label.gameObject, 1f, 0).from = 1;
        Destroy(label.gameObject, 1f);
    }

    /// <summary>
    /// Draws the eye to the build mode button (the tutorial's build step) or lets it rest.
    /// </summary>
    public void AnimateBuildIcon(bool animate)
    {
        Bounce(buildModeButton, animate);
    }

    /// <summary>
    /// Draws the eye to a slot's build button for that role.
    /// </summary>
    public void AnimateSpawnButton(BuildingSpawn buildingSpawn, BuildingRole buildingRole, bool animate)
    {
        SmallBuildButton button = buildingSpawn.listener != null ? buildingSpawn.listener.GetSmallBuildButton(buildingRole) : null;
        if (button != null)
            Bounce(button.gameObject, animate);
    }

    /// <summary>
    /// Draws the eye to a unit's ability button: to research it, or to spawn it.
    /// </summary>
    public void AnimateMonsterUI(MonsterKind monsterKind, bool animate, bool research = false)
    {
        foreach (AbilityButton button in abilityButtons.Where(b => b != null && b.MatchMonsterKind(monsterKind)))
            Bounce(button.gameObject, animate);
    }

    internal static void Bounce(GameObject target, bool animate)
    {
        TweenScale tween = TweenScale.Begin(target, 0.5f, animate ? Vector3.one * 1.2f : Vector3.one);
        tween.style = animate ? UITweener.Style.PingPong : UITweener.Style.Once;
    }

    public float GetCameraHeight()
    {
        return Camera.main.orthographicSize * 2f;
    }

    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        return Camera.main.WorldToScreenPoint(position);
    }

    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        return Camera.main.ScreenToWorldPoint(position);
    }
}
