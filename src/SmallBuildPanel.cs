/*
 * Shows a row of build buttons above one building slot, one per allowed building role except Main,
 * and manages their state as the slot fills or empties. SetBuildingSpawn binds the slot and must
 * come first, since drawing, sizing and the per-frame checks all read it. Each frame Update
 * enables or disables the buttons from the local player's vision of the slot. Once a building
 * stands there, it also refreshes the cheat info label and the construction progress bar. The
 * panel grows to 1.5 times its base scale in building mode, where it may also offer a destroy
 * button for the local player's building.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallBuildPanel : MonoBehaviour
{
    public SmallBuildButton smallBuildButtonPrefab;
    public UIButton destroyButton;
    public GameObject progressObject;
    public UISprite progressSprite;
    public UILabel infoLabel;
    /// <summary>
    /// Caches whether progressObject is active, so UpdateSpawnProgress calls NGUITools.SetActive
    /// only when the state actually flips.
    /// </summary>
    private bool progressShown;

    /// <summary>
    /// Buttons in creation order; ChangeButtonPositions derives each button's position index from
    /// this order.
    /// </summary>
    internal List<SmallBuildButton> smallBuildButtons =new List<SmallBuildButton>();
    /// <summary>
    /// Starts true so the first UpdatedVision pass can disable the panel when the slot is hidden or
    /// occupied.
    /// </summary>
    private bool enabledPanel=true;
    private BuildingSpawn buildingSpawn;
    /// <summary>
    /// Tracks whether the enlarged building-mode scale is applied, so the scale tween runs once per
    /// change instead of on every status notification.
    /// </summary>
    private bool biggerPanel;

    private void Start()
    {
      // The info label is revealed only under cheats; the destroy button starts hidden until
      // building mode shows it.
      if (GlobalSetup.Cheats)
      {
        NGUITools.SetActive(infoLabel.gameObject,true);
      }
      NGUITools.SetActive(destroyButton.gameObject,false);
    }

    /// <summary>
    /// Returns true at the first button with its enqued flag set; an empty list gives false.
    /// </summary>
    public bool IsAnythingInQueue()
    {
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        if (smallBuildButton.enqued)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns the first button with the given role, or null if none matches.
    /// </summary>
    public SmallBuildButton GetSmallBuildButton(BuildingRole role)
    {
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        if (smallBuildButton.buildingRole == role)
          return smallBuildButton;
      }
      return null;
    }

    public BuildingSpawn BuildingSpawn
    {
      get { return buildingSpawn; }
    }

    internal void SetProgress(float progress)
    {
      progressSprite.fillAmount = progress;
    }

    /// <summary>
    /// The spawn is stored before DrawButtons because every later step reads it; UpdatedVision then
    /// sets the initial enabled state instead of waiting for the next frame.
    /// </summary>
    public void SetBuildingSpawn(BuildingSpawn spawn)
    {
      gameObject.layer = 10;
      this.buildingSpawn = spawn;

      DrawButtons();
      SetPanelPositionAndSize();
      UpdatedVision();
    }

    void Update()
    {
      // Vision runs before the null check, so the enabled state is refreshed every frame; the
      // label and progress updates run only with a bound spawn.
      UpdatedVision();
      if(buildingSpawn==null)return;
      UpdateCheatInfoText();
      UpdateSpawnProgress();
    }

  private void UpdateCheatInfoText()
  {
    if (GlobalSetup.Cheats)
    {
      var building = buildingSpawn.building;
      if (building != null)
      {
        // While an NGUI screen or popup is up the text is not rebuilt, so the label keeps its last
        // content.
        if(The.ui.uiStatus.state==UIState.NGUI||The.ui.uiStatus.state==UIState.Popup)
          return;
        int level = building.level;
        // Takes the larger of the current level and the mission cap, so a building above the cap
        // shows 4/4 rather than 4/3.
        int maxLevel = System.Math.Max(level, GameLogic.GetBuildingMaxLevelForMission(building.buildingKind,building.attackable.player));
        var text = new System.Text.StringBuilder(128);
        text.AppendLine("Lvl: "+level+"/"+maxLevel+" [star]");
        text.AppendLine("HP: "+string.Format("{0:0}", building.healthBar.attackable.HP)+"/"
                             + string.Format("{0:0}", building.healthBar.attackable.MaxHP)+ "  [hp]");
        var levelConfig = BuildingsSetup.GetBuildingLevelConfig(building.buildingKind,level);
        if (levelConfig != null)
        {
            // One line per generated resource: the rate, the amount left at the spawn rounded to a
            // whole number, and a lowercase resource tag.
            foreach (var kind in levelConfig.ResourceGenerationSpeed)
            {
                text.AppendLine("+" + levelConfig.ResourceGenerationSpeed[kind.Key] + " (" + string.Format("{0:0}", building.Spawn.ResourceLeft(kind.Key)) + ") [" + kind.Key.ToString().ToLower() + "]");
            }
        }
        // Trim removes the newline that AppendLine leaves after the last row.
        infoLabel.text = text.ToString().Trim();
      }
      else
      {
        // No building in the slot: the label is cleared.
        infoLabel.text =string.Empty;
      }

    }
  }

    private void UpdateSpawnProgress()
    {
      // The bar shows only when every check passes: a building exists, its position is visible to
      // the local player, its child renderer is absent or on screen, it is under construction or
      // upgrading, no NGUI screen or popup is open, and it belongs to the local player.
      bool show = false;
      var building = buildingSpawn.building;
      if (building != null&&The.Players.Local.Vision.IsVisible(building.transform.position)) // check visibility
      {
        if (building.childRenderer == null|| building.childRenderer.isVisible)
        {
          if (building.state == Building.State.Construction || building.state == Building.State.Upgrading)
          {
            if (The.ui.uiStatus.state != UIState.Popup && The.ui.uiStatus.state != UIState.NGUI && building.attackable.player == The.Players.Local)
            {
              show = true;
              SetProgress(building.upgradeProcess.GetCompletePercent());
            }
          }
        }
      }
      // SetActive runs only when show differs from progressShown, the last applied state.
      if (show)
      {
        if (!progressShown)
        {
          NGUITools.SetActive(progressObject,true);
          progressShown= true;
        }
      }
      else
      {
        if (progressShown)
        {
          NGUITools.SetActive(progressObject,false);
          progressShown = false;
        }
      }
    }


    public void SetPanelPositionAndSize()
    {
      // Fixed local offset above the slot, then the base scale; this also undoes any enlarged
      // building-mode scale.
      transform.localPosition = new Vector3(0, 4.5f, -6.0f);
      var size = GetOriginalSize();
      transform.localScale = size;
    }

    private void UpdatedVision()
    {
      if (The.Players == null) return;
      bool visible = The.Players.Local.Vision.IsVisible(buildingSpawn.slot.transform.position);
      // A missing or running cinematic counts as not visible, so the buttons stay disabled during
      // cinematics.
      if (The.gameLogic.gui.cinematic==null || The.gameLogic.gui.cinematic.cinematicEnabled)
      {
        visible = false;
      }
      // Disable when enabled and either the slot is not visible or a building occupies it; enable
      // only when disabled, visible and empty. Both branches cannot fire in one pass, because
      // enabling needs the slot visible and empty, the opposite of what just disabled it.
      if (enabledPanel && !visible || (enabledPanel && buildingSpawn.building != null))
      {
        DisablePanel();
      }
      if(!enabledPanel &&visible&&buildingSpawn.building==null)
      {
           EnablePanel();
      }
    }

    void EnablePanel()
    {
      enabledPanel = true;
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        smallBuildButton.EnableButton();
      }
    }

    internal void DisablePanel()
    {
      // With a building in the slot, pending enqueues are cleared; passing null excludes no
      // button, so every flag is reset.
      if (buildingSpawn.building != null)
      {
        DisableEnques(null);
      }
      enabledPanel = false;
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        smallBuildButton.DisableButton();
      }
    }

    internal void DrawButtons()
    {
      int i = 0;
      // Main is skipped and i counts only added buttons, so indices stay contiguous from 0.
      IEnumerable<BuildingRole> allowedBuildings = buildingSpawn.GetAllowedBuildings();
      foreach (var buildingRole in allowedBuildings)
      {
        if (buildingRole == BuildingRole.Main)
          continue;
        AddSmallBuildButton(buildingRole, i);
        i++;
      }
      // An occupied slot gets its buttons disabled straight away.
      if (buildingSpawn.building != null)
      {
        DisablePanel();
      }
      // Lays out all buttons and bounces them as an entry effect.
      ChangeButtonPositions(true);
    }

    private void AddSmallBuildButton(BuildingRole buildingRole, int i)
    {
      // Each button is instantiated from the prefab as a child of the panel, then given its panel,
      // spawn and role before its index.
      var button = NGUITools.AddChild(gameObject, smallBuildButtonPrefab.gameObject).GetComponent<SmallBuildButton>();
      smallBuildButtons.Add(button);
      button.SetPanel(this);
      button.SetBuildingSpawn(buildingSpawn, buildingRole);
      button.SetPositionIndex(i);
    }

    public void ChangeButtonPositions(bool startBounce=false)
    {
      // Indices are reassigned from list order first, then each button is placed 55 units apart
      // and centred on 0. With three buttons the x values are -55, 0 and 55; with two, integer
      // division gives (1*55)/2 = 27, so -27 and 28.
      int count = smallBuildButtons.Count;

      int i = 0;
      foreach (SmallBuildButton button in smallBuildButtons)
      {
        button.SetPositionIndex(i);
        i++;
      }
      foreach (SmallBuildButton button in smallBuildButtons)
      {
        button.transform.localPosition = new Vector3((55 * button.buttonIndex - (count-1)*55/2), 0, 0);

        if (startBounce)
        {
          button.StartBounce();          
        }
      }

    }

    public void NotifyResourcesGathered()
    {
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        smallBuildButton.NotifyResourcesGathered();
      }
    }

    /// <summary>
    /// Clears enqued on every button except currentSmallBuildButton; with null all are cleared.
    /// </summary>
    public void DisableEnques(SmallBuildButton currentSmallBuildButton=null)
    {
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        if (currentSmallBuildButton != smallBuildButton)
        {
          smallBuildButton.enqued = false;
        }
      }
    }

    /// <summary>
    /// Destroys only the first button whose role matches; the list itself is left unchanged.
    /// </summary>
    public void DepletedResources(BuildingRole buildingRole)
    {
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        if (buildingRole == smallBuildButton.buildingRole)
        {
          smallBuildButton.DestroyButton();
          break;
        }
      }
    }

    /// <summary>
    /// Returns Vector3.zero when the panel is disabled or no button has the kind, so zero also
    /// stands for not found.
    /// </summary>
    public Vector3 GetBuildingKindPosition(BuildingKind buildingKind)
    {
      if(!enabledPanel)
        return Vector3.zero;
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        if (buildingKind == smallBuildButton.buildingKind)
        {
          var screenPoint = The.gameLogic.gui.WorldToScreenPoint(smallBuildButton.transform.position);
          screenPoint.x = screenPoint.x - GuiBase.ScreenWidthDiv2;
          screenPoint.y = screenPoint.y - GuiBase.screenHeight;
          return screenPoint;
        }
      }
      return Vector3.zero;
    }

    public void OnDestroyBuilding(BuildingKind buildingKind ,Vector3 fromPosition)
    {
      Debug.Log("Build Panel: OnDestroyBuilding="+buildingKind);
      // Restores base position and scale and re-lays out the buttons without bounce before
      // animating.
      SetPanelPositionAndSize();
      ChangeButtonPositions(false);
      foreach (SmallBuildButton smallBuildButton in smallBuildButtons)
      {
        if (buildingKind == smallBuildButton.buildingKind)
        {
          // biggerPanel is reset first, so NotifyBuildingStatusChange reapplies the enlarged scale
          // and destroy button if the UI is still in building mode; otherwise no tween runs.
          biggerPanel = false;
          NotifyBuildingStatusChange(The.ui.uiStatus);
          smallBuildButton.AnimateFrom(fromPosition);
        }
        else 
        {
          // Buttons for other kinds bounce instead of animating from fromPosition.
          smallBuildButton.StartBounce();
        }
      }
    }

    public void NotifyBuildingStatusChange(UIStatus uiStatus)
    {
      var originalSize = GetOriginalSize();
      // With resizeKoef 1 the base scale is 0.018 on each axis. Building mode tweens over 0.3 s to
      // 0.027, and leaving it tweens back to 0.018.
      if (uiStatus.state == UIState.BuildingMode)
      {
        if (!biggerPanel)
        {
          TweenScale.Begin(gameObject, 0.3f, originalSize * 1.5f).method = UITweener.Method.EaseIn;
          biggerPanel = true;
          ShowDestroyButton();
        }
      }
      else
      {
        if (biggerPanel)
        {
          TweenScale.Begin(gameObject, 0.3f, originalSize ).method = UITweener.Method.EaseIn;
          biggerPanel = false;
          HideDestroyButton();
        }
      }

      // Buttons are notified on every call, even when the panel scale does not change.
      foreach (var smallBuildButton in smallBuildButtons)
      {
        smallBuildButton.NotifyBuildingStatusChange(uiStatus);
      }

    }

    void HideDestroyButton()
    {
      NGUITools.SetActive(destroyButton.gameObject,false);
    }

    void ShowDestroyButton()
    {
      var building = buildingSpawn.building;
      if (building != null)
      {
        // No destroy button for the Main role or for states other than working, upgrading and
        // construction.
        if(building.buildingRole==BuildingRole.Main)return;
        if(building.state!=Building.State.Working&&building.state!=Building.State.Upgrading&&building.state!=Building.State.Construction)return;
        if (building.attackable.player == The.Players.Local)
        {
          // The handler replaces any earlier onPress rather than adding to it and acts on release;
          // it captures the building present at this call.
          UIEventListener.Get(this.destroyButton.gameObject).onPress = delegate(GameObject go, bool isPressed)
                                                                   {
                                                                     if (!isPressed)
                                                                       GuiBase.DestroyConfirmPopup(null, building);
                                                                   };
          NGUITools.SetActive(destroyButton.gameObject,true);
        }
      }
    }

    private  Vector3 GetOriginalSize() { return Vector3.one * 0.018f * GuiBase.resizeKoef; }

    internal void HidePanel()
    {
      // A disabled panel is left as it is; hiding an enabled one also clears every pending
      // enqueue.
      if (enabledPanel)
      {
        NGUITools.SetActive(gameObject,false);
        DisableEnques(null);
      }
    }

    internal void ShowPanel()
    {
      if (enabledPanel)
      {
        NGUITools.SetActive(gameObject,true);
      }
    }

    public void AddBuilding(BuildingKind buildingKind)
    {
      // The kind is not used; adding any building disables the panel.
      DisablePanel();
    }
}
