/*
 * Drives one in-game HUD button tied to a building: it shows the building's level, upgrade price,
 * health and cooldown fill, and starts or queues upgrades when pressed. Awake looks up child
 * widgets by name and, when game logic exists, registers the button with the GUI list and allows
 * queuing. SetBuildingSpawn then binds the building and calls UpdateButtonLevel, which picks the
 * max-level or idle state and, for idle, loads the next level's cost and runs UpdatePrice.
 * Building callbacks move buttonState among the five ButtonState values, and Activate acts
 * according to that state. UpdatePrice also runs on NotifyResourcesGathered; it switches between
 * Idle and NoMoney by affordability and starts a queued upgrade automatically once the button is
 * Idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;


public class SmallUpgradeButton : MonoBehaviour, IBuildingStateListener
{

    /// <summary>
    /// Cooldown fill, driven by UpdateCooldownPercent and zeroed by ResetCooldown; on non-main
    /// buttons it shrinks from 48 to 44 while the button is queued.
    /// </summary>
    internal UIFilledSprite UIprogress;
    /// <summary>
    /// Health fill, set by UpdateHealthPercent; it is drawn at 0.65 alpha while queued.
    /// </summary>
    internal UIFilledSprite Life;
    internal GameObject Enqued;
    /// <summary>
    /// Assigned in the Inspector rather than found in Awake; shown and hidden together with Enqued.
    /// </summary>
    public GameObject EnquedIndicator;
    internal UISprite Texture;
    internal UISprite border;
    internal UISprite borderBG;
    internal GameObject Price;
    internal GameObject Crystal;
    internal GameObject Wood;
    /// <summary>
    /// When assigned, this label replaces the Price group: every show or hide picks PriceLabel if
    /// it is non-null and Price otherwise, and UpdatePrice writes a combined coloured price string
    /// into it.
    /// </summary>
    public UILabel PriceLabel;
    internal UILabel PriceCrystal;
    internal UILabel PriceWood;
    /// <summary>
    /// Lists the resources left at the spawn, one line per resource, and is visible only in
    /// building mode.
    /// </summary>
    internal UILabel Resleft;
    internal GameObject Upgrade;
    internal UILabel UpgradeLabel;


    internal BuildingSpawn buildingSpawn;
    internal BuildingKind buildingKind;
    internal BuildingRole buildingRole;
    internal Building building;
    /// <summary>
    /// Config of the next level; its UpgradeIngameCost becomes upgradeCost. It is refreshed only
    /// while the building is below max level.
    /// </summary>
    internal BuildingLevelConfig buildingLevelConfig;
    /// <summary>
    /// Config of the current level, read by updateResleft for the resource list.
    /// </summary>
    internal BuildingLevelConfig buildingCurrentLevelConfig;
    internal GameResources upgradeCost;
    internal int buildingLevel;
    internal int maxLevel;
    /// <summary>
    /// Always buildingLevel + 1; compared with maxLevel to decide max state and whether queuing is
    /// allowed.
    /// </summary>
    internal int nextLevel;
    /// <summary>
    /// Column index used by getButtonPosition for non-main buttons.
    /// </summary>
    internal int buttonIndex;

    /// <summary>
    /// Gate for the enqued setter: until SetBuildingEnque runs, any assignment is forced back to
    /// false and returns before any visuals are touched.
    /// </summary>
    bool allowEnque = false;
    bool enqued_ = false;
    internal bool enqued
    {
        get
        {
            return enqued_;
        }
        set
        {
            enqued_ = value;
            // The value is stored first and then reverted here, so a blocked call leaves both the
            // flag and the indicators unchanged.
            if (!allowEnque)
            {
                enqued_ = false;
                return;
            }
            if (enqued_)
            {
                NGUITools.SetActive(Enqued, true);
                NGUITools.SetActive(EnquedIndicator, true);
                this.Life.color = new Color(1, 1, 1, 0.65f);
                // The main button keeps its progress scale in both branches.
                if (buildingRole != BuildingRole.Main)
                {
                    UIprogress.transform.localScale = new Vector2(44, 44);
                }
            }
            if (!enqued_)
            {
                NGUITools.SetActive(Enqued, false);
                NGUITools.SetActive(EnquedIndicator, false);
                this.Life.color = new Color(1, 1, 1, 1);
                if (buildingRole != BuildingRole.Main)
                {
                    UIprogress.transform.localScale = new Vector2(48, 48);
                }
            }
        }
    }

    internal ButtonState buttonState;

    public enum ButtonState
    {
        Building,
        Idle,
        NoMoney,
        Upgrading,
        MaxLevel,
    }

    private void Awake()
    {
        // Starts as Building, but SetBuildingSpawn calls UpdateButtonLevel, which replaces this
        // with Idle or MaxLevel.
        buttonState = ButtonState.Building;

        UIprogress = transform.FindChild("LoadingFill").GetComponent<UIFilledSprite>();
        Life = transform.FindChild("Life").GetComponent<UIFilledSprite>();

        Texture = transform.FindChild("Image").GetComponent<UISprite>();
        border = transform.FindChild("Border").GetComponent<UISprite>();
        // BorderBG is optional, so borderBG can stay null; OnDestroyBuilding checks it before
        // tweening.
        if (transform.FindChild("BorderBG") != null)
        {
            borderBG = transform.FindChild("BorderBG").GetComponent<UISprite>();
        }
        Enqued = transform.FindChild("Enqued").gameObject;
        NGUITools.SetActive(Enqued, false);
        NGUITools.SetActive(EnquedIndicator, false);

        Price = transform.FindChild("Price").gameObject;
        // The price starts hidden and is shown again by UnSetMaxStateLevel or UpdatePrice.
        if (PriceLabel != null)
        {
            NGUITools.SetActive(PriceLabel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(Price, false);
        }
        Crystal = Price.transform.FindChild("Crystal").gameObject;
        Wood = Price.transform.FindChild("Wood").gameObject;

        PriceCrystal = Crystal.transform.FindChild("CrystalPrice").GetComponent<UILabel>();
        PriceWood = Wood.transform.FindChild("WoodPrice").GetComponent<UILabel>();
        Upgrade = transform.FindChild("Upgrade").gameObject;
        UpgradeLabel = Upgrade.transform.FindChild("UpgradeLabel").GetComponent<UILabel>();

        Resleft = transform.FindChild("Resleft").GetComponent<UILabel>();
        NGUITools.SetActive(Resleft.gameObject, false);

        // Registration and queue permission both happen only here, so a button created without
        // game logic never joins smallUpgradeButtons and its enqued flag always stays false.
        if (The.gameLogic != null)
        {
            The.gameLogic.gui.smallUpgradeButtons.Add(this);
            SetBuildingEnque();
        }

    }

    private void Update()
    {
        //We only manage keyboard input from mainbuilding button.
        if (buildingRole == BuildingRole.Main)
        {
            if (cInput.GetKeyDown("ResearchTier"))
            {
                // A key press counts as a manual activation, so it can toggle the queue and resets
                // the UI status like a click.
                Activate(gameObject);
            }
        }
    }

    /// <summary>
    /// Binds the button to a building. The local player's main building button also becomes the
    /// GUI's tierButton. The call ends with UpdateButtonLevel so the state, label and price match
    /// the building at once.
    /// </summary>
    internal void SetBuildingSpawn(BuildingSpawn buildingSpawn, Building building)
    {
        this.buildingSpawn = buildingSpawn;
        buildingKind = building.buildingKind;
        buildingRole = building.buildingRole;
        this.building = building;

        if (buildingRole == BuildingRole.Main)
        {
        }
        if (this.building != null && this.building.attackable.player == The.Players.Local && buildingRole == BuildingRole.Main)
        {
            The.gameLogic.gui.tierButton = this;
        }
        UpdateButtonLevel();
    }

    /// <summary>
    /// RecalculateMaxLevel runs first so the scene max read below is current. maxLevel is never
    /// below the current level. For example, level 3 with scene max 5 shows "3/5" and nextLevel 4
    /// is allowed, but with scene max 2 the label shows "3/3" and the max state is used. Both
    /// branches overwrite buttonState, with Idle or MaxLevel.
    /// </summary>
    internal void UpdateButtonLevel()
    {
        building.RecalculateMaxLevel(The.Players.Local);
        buildingLevel = building.level;
        buildingCurrentLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, buildingLevel);
        this.nextLevel = buildingLevel + 1;

        maxLevel = Math.Max(buildingLevel, building.Spawn.GetBuildingMaxLevelForScene(buildingKind, The.Players.Local));
        UpgradeLabel.text = buildingLevel + "/" + maxLevel;

        if (nextLevel > maxLevel || building.IsMaxLevel())
        {
            SetMaxStateLevel();
        }
        else
        {
            UnSetMaxStateLevel();
            // The next level's cost is loaded before UpdatePrice, which reads upgradeCost.
            buildingLevelConfig = BuildingsSetup.GetBuildingLevelConfig(buildingKind, nextLevel);
            upgradeCost = buildingLevelConfig.UpgradeIngameCost;
            UpdatePrice();
        }
    }

    /// <summary>
    /// Clears the queue so nothing starts automatically, shows the Level child with the current
    /// level, and hides the upgrade badge and price.
    /// </summary>
    private void SetMaxStateLevel()
    {
        buttonState = ButtonState.MaxLevel;
        enqued = false;
        NGUITools.SetActive(transform.FindChild("Level").gameObject, true);
        transform.FindChild("Level").FindChild("InfoLabel").GetComponent<UILabel>().text = buildingLevel.ToString();
        if (buildingLevel != maxLevel)
        {
        }
        // This looks for a direct child named UpgradeLabel, not the UpgradeLabel field, which sits
        // under Upgrade.
        if (transform.FindChild("UpgradeLabel") != null)
        {
            transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().key = "UpgradeTierMax";
            transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().Localize();
        }
        VisuallyDisableButton();
        NGUITools.SetActive(Upgrade, false);
        if (PriceLabel != null)
        {
            NGUITools.SetActive(PriceLabel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(Price, false);
        }
    }

    /// <summary>
    /// Reverses SetMaxStateLevel and sets Idle, so UpdatePrice, called right after it by
    /// UpdateButtonLevel, re-evaluates affordability.
    /// </summary>
    private void UnSetMaxStateLevel()
    {
        buttonState = ButtonState.Idle;
        NGUITools.SetActive(transform.FindChild("Level").gameObject, false);
        if (transform.FindChild("UpgradeLabel") != null)
        {
            transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().key = "UpgradeTier";
            transform.FindChild("UpgradeLabel").GetComponent<UILocalize>().Localize();
        }
        VisuallyEnableButton();
        NGUITools.SetActive(Upgrade, true);
        if (PriceLabel != null)
        {
            NGUITools.SetActive(PriceLabel.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(Price, true);
        }
    }
    public void NotifyResearchTier()
    {

    }

    public void Activate(GameObject go)
    {
        Activate(go, false);
    }

    /// <summary>
    /// The action depends on buttonState. In Idle it tries to start the upgrade; if it starts, a
    /// manual press on a non-main button also queues the button, so the next level is started again
    /// from UpdatePrice once it is affordable. In Building, NoMoney and Upgrading a manual press
    /// toggles the queue, and automatic calls do nothing. In MaxLevel the camera moves to the
    /// building.
    /// </summary>
    public void Activate(GameObject go, bool automatic)
    {
        switch (buttonState)
        {
            case ButtonState.Idle:
                // The main button drops its queue before upgrading, so an automatic start chains
                // only one upgrade for it.
                if (buildingRole == BuildingRole.Main)
                {
                    enqued = false;
                }
                if (building.StartUpgrade())
                {
                    if (!automatic && buildingRole != BuildingRole.Main)
                    {
                        enqued = true;
                    }
                    The.gameLogic.gui.AnimatePrice(buildingLevelConfig.UpgradeIngameCost, -200, transform.position);
                    if (nextLevel == maxLevel)
                    {
                    }
                }
                else
                {
                    SmallPopup.CallSmallPopup(transform, "Building " + buildingKind + " upgrade failed", Utils.GetSpriteName(buildingKind, "icon90"), string.Empty, "Building " + buildingKind + " upgrade failed", null, null, false);
                    Debug.Log("Building " + buildingKind + " upgrade failed");
                }
                // Only manual presses reset the UI status; automatic starts from UpdatePrice leave
                // it as it is.
                if (!automatic)
                {
                    The.ui.uiStatus = UIStatus.Normal();
                }
                break;
            case ButtonState.Building:
            case ButtonState.NoMoney:
            case ButtonState.Upgrading:
                if (!automatic)
                {
                    enqued = !enqued;
                    // Queuing during an upgrade to the last level is undone. For example, at level
                    // 2 with maxLevel 3, nextLevel is 3, so the queue stays off.
                    if (buttonState == ButtonState.Upgrading)
                    {
                        if (maxLevel == nextLevel)
                        {
                            Debug.Log("Disable upgrade enque - next level is MAX!:" + nextLevel + "/" + maxLevel);
                            enqued = false;
                        }
                    }
                    else if (buttonState == ButtonState.Building)
                    {
                        // While under construction, queuing is undone when the current level
                        // already equals the max.
                        if (maxLevel == buildingLevel)
                        {
                            Debug.Log("Disable enque - current is MAX!:" + buildingLevel + "/" + maxLevel);
                            enqued = false;
                        }
                    }
                }
                break;
            case ButtonState.MaxLevel:
                The.ui.CameraFollow(building.transform, 1f, 2f);
                break;
        }
    }

    /// <summary>
    /// Hides the price and marks the button as Upgrading, so further presses only toggle the queue.
    /// </summary>
    public void OnUpgradeStart()
    {
        if (PriceLabel != null)
        {
            NGUITools.SetActive(PriceLabel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(Price, false);
        }
        buttonState = ButtonState.Upgrading;
        if (nextLevel == maxLevel)
        {
        }
    }

    public void UpdateHealthPercent(float fillPercent)
    {
        Life.fillAmount = fillPercent;
    }

    /// <summary>
    /// The state is set to Idle before UpdateButtonLevel so that UpdatePrice checks affordability.
    /// The completion sound plays only when manually is true.
    /// </summary>
    public void OnBuildingReady(bool manually)
    {
        buttonState = ButtonState.Idle;
        UpdateButtonLevel();
        if (manually)
        {
            The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].ConstructionComplete, null, 10);
        }
    }

    /// <summary>
    /// Refreshes the Resleft visibility from the current UI status and clears the cooldown. Only
    /// Construction changes buttonState here.
    /// </summary>
    public void OnBuildingStateChanged(Building.State state)
    {
        NotifyBuildingStatusChange(The.ui.uiStatus);
        ResetCooldown();
        if (state == Building.State.Construction)
        {
            buttonState = ButtonState.Building;

        }
    }

    public void OnDestroyBuilding(bool sold)
    {

        // Removed first so that ReorderUpgradebuttons at the end lays out the remaining buttons
        // without this one.
        The.gameLogic.gui.smallUpgradeButtons.Remove(this);

        if (buildingSpawn.listener != null && buildingSpawn.IsAllowedToBuidSometimes(buildingRole, The.Players.Local))
        {
            //grab this before tweener modifies it
            Vector3 curLocalPosition = transform.localPosition;

            //The current localposition is relative to the center of center of the screen the HUD is on, we need to find the same object on the NEXT HUD(s)
            curLocalPosition.x = GuiBase.ScreenWidthDiv2 + curLocalPosition.x;
            curLocalPosition.y = GuiBase.screenHeight + curLocalPosition.y;

            Vector3 destination = The.gameLogic.gui.ScreenToWorldPoint(curLocalPosition);
            // The listener gets the kind and this world position, then the button is destroyed
            // immediately.
            buildingSpawn.listener.OnDestroyBuilding(buildingKind, destination);

            //now destroy the newly created upgrade button (so it wont animate into nothingness)
            GameObject.Destroy(gameObject);           
        }
        else
        {
            //kickout animation
            float destroyTweenDuration = 0.5f;

            // The button drops 100 units, turns red, fades out and doubles in scale over 0.5 s.
            // The object is destroyed after the same duration, so the animation finishes first.
            TweenPosition.Begin(gameObject, destroyTweenDuration, transform.localPosition + new Vector3(0, -100f, 0));
            TweenColor.Begin(Texture.gameObject, destroyTweenDuration, new Color(1f,0f,0f));
            TweenColor.Begin(Life.gameObject, destroyTweenDuration, new Color(1f, 0f, 0f));
            if (borderBG)
            {
                TweenColor.Begin(borderBG.gameObject, destroyTweenDuration, new Color(1f, 0f, 0f));
            }
            TweenColor.Begin(gameObject, destroyTweenDuration, new Color(1f, 0f, 0f));
            TweenAlpha.Begin(gameObject, destroyTweenDuration, 0f);
            TweenScale.Begin(gameObject, destroyTweenDuration, new Vector3(2, 2, 2));
            NGUITools.SetActive(Upgrade, false);
            if (PriceLabel != null)
            {
                NGUITools.SetActive(PriceLabel.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(Price, false);
            }
            GameObject.Destroy(gameObject, destroyTweenDuration);
        }
        // A sold building plays no destruction sound.
        if (!sold)
        {
            The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].BuildingDestroyed, null, 20);
        }
        The.gameLogic.gui.ReorderUpgradebuttons(false);
    }

    /// <summary>
    /// Idle is set before UpdateButtonLevel, so UpdatePrice runs its Idle branch and a queued
    /// button can start the next level straight away.
    /// </summary>
    public void OnUpgradeFinish()
    {
        buttonState = ButtonState.Idle;

        ResetCooldown();
        UpdateButtonLevel();
        The.gameLogic.soundQueue.Add(The.gameLogic.raceSoundsMap[building.attackable.player.Race].UpgradeComplete, null, 10);       
    }

    public void UpdateCooldownPercent(float fillPercent)
    {
        UIprogress.fillAmount = fillPercent;
    }

    public void ResetCooldown()
    {
        UIprogress.fillAmount = 0;
    }

    private void VisuallyEnableButton()
    {
    }

    private void VisuallyDisableButton()
    {
    }

    /// <summary>
    /// Turns the border red when resources are lacking and white otherwise, reddens the price of
    /// each listed resource, and shows the price only while something is lacking. Resources not
    /// listed keep their current colour.
    /// </summary>
    private void SetLackOfResources(bool resourceLacking, HashSet<ResourceType> lackingRes = null)
    {
        if (resourceLacking)
        {
            border.color = new Color(1, 0, 0);
        }
        else
        {
            border.color = new Color(1, 1, 1);
        }

        if (lackingRes != null)
        {
            foreach (ResourceType resType in lackingRes)
            {
                switch (resType)
                {
                    case ResourceType.Crystal:
                        PriceCrystal.color = new Color(1, 0, 0);
                        break;
                    case ResourceType.Wood:
                        PriceWood.color = new Color(1, 0, 0);
                        break;
                }
            }
        }

        if (PriceLabel != null)
        {
            NGUITools.SetActive(PriceLabel.gameObject, resourceLacking);
        }
        else
        {
            NGUITools.SetActive(Price, resourceLacking);
        }
    }

    /// <summary>
    /// Non-main buttons sit in a row at y -85, 60 units apart, with index 1 at x 0: index 0 gives x
    /// -60 and index 3 gives x 120. The main button is fixed at (0, 180).
    /// </summary>
    Vector3 getButtonPosition()
    {
        if (buildingRole != BuildingRole.Main)
        {
            return new Vector3((buttonIndex - 1) * 60f, -85, 0);
        }
        else
        {
            return new Vector3(0, 180, 0);
        }
    }

    internal void SetPosition(bool immidiate = true)
    {
        // A button whose world position is still the origin is placed instantly instead of
        // tweened.
        if (transform.position == Vector3.zero)
            immidiate = true;
        if (immidiate)
        {
            transform.localPosition = getButtonPosition();
        }
        else
        {
            // A 0.5 s ease-in-out slide to the slot.
            var tween = TweenPosition.Begin(gameObject, 0.5f, getButtonPosition());
            tween.method = UITweener.Method.EaseInOut;
        }
    }

    internal void SetIcon(string iconName)
    {
        Texture.spriteName = iconName;
    }

    /// <summary>
    /// Refreshes Resleft, then works only in Idle or NoMoney. An unaffordable cost sets NoMoney,
    /// turns the label red and colours each resource red or white by its own fit. The green colours
    /// are applied only on the change from NoMoney back to Idle; a button that was already Idle
    /// keeps its colours.
    /// </summary>
    private void UpdatePrice()
    {
        updateResleft();
        if (buttonState == ButtonState.Idle || buttonState == ButtonState.NoMoney)
        {
            if (PriceLabel != null)
            {
                NGUITools.SetActive(PriceLabel.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(Price, true);
            }
            if (!The.Players.Local.Fits(upgradeCost))
            {
                buttonState = ButtonState.NoMoney;
                VisuallyDisableButton();
                UpgradeLabel.color = new Color(1, 0, 0);
                if (!The.Players.Local.Fits(upgradeCost, ResourceType.Wood))
                {
                    if (PriceLabel != null)
                    {
                    }
                    PriceWood.color = new Color(1, 0, 0);
                }
                else
                {
                    PriceWood.color = Color.white;
                }

                if (!The.Players.Local.Fits(upgradeCost, ResourceType.Crystal))
                {
                    if (PriceLabel != null)
                    {
                    }
                    PriceCrystal.color = new Color(1, 0, 0);
                }
                else
                {
                    PriceCrystal.color = Color.white;
                }
            }
            else
            {
                if (buttonState != ButtonState.Idle)
                {
                    buttonState = ButtonState.Idle;
                    VisuallyEnableButton();
                    UpgradeLabel.color = new Color(0, 1, 0);
                    PriceWood.color = new Color(0, 1, 0);
                    PriceCrystal.color = new Color(0, 1, 0);
                }
            }

            PriceWood.text = "" + upgradeCost[ResourceType.Wood];
            PriceCrystal.text = "" + upgradeCost[ResourceType.Crystal];

            
            // A zero crystal cost hides the crystal row and moves wood to the top slot; otherwise
            // wood sits 25 units below crystal.
            if (this.PriceCrystal.text == "0")
            {
                NGUITools.SetActive(Crystal, false);
                Wood.transform.localPosition = new Vector2(0, 0);
            }
            else
            { 
                NGUITools.SetActive(Crystal, true);
                Wood.transform.localPosition = new Vector2(0, -25);
            }
            if (this.PriceWood.text == "0")
            {
                NGUITools.SetActive(Wood, false);
            }
            else
            {
                NGUITools.SetActive(Wood, true);
            }

            // Builds coloured segments from the texts written just above. For example, wood 50 and
            // crystal 20 give the wood segment followed by a space and the crystal segment; with
            // wood 0, the string starts with that space.
            if (PriceLabel != null)
            {
                PriceLabel.text = string.Empty;
                if (int.Parse(this.PriceWood.text) > 0)
                {
                    PriceLabel.text = PriceLabel.text + "[" + NGUITools.EncodeColor(PriceWood.color) + "]" + PriceWood.text + "[wood][-]";
                }
                if (int.Parse(this.PriceCrystal.text) > 0)
                {
                    PriceLabel.text = PriceLabel.text + " [" + NGUITools.EncodeColor(PriceCrystal.color) + "]" + PriceCrystal.text + "[crystal][-]";
                }
            }
            // An automatic Activate keeps enqued set for non-main buttons, so the chain repeats
            // each time the button returns to Idle and can afford the next level, until the max
            // state clears it.
            if (enqued && buttonState == ButtonState.Idle)
            {
                Activate(gameObject, true);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Writes one line per resource generated at the current level, with the amount left at the
    /// spawn rounded to a whole number, for example "[wood]1234". Nothing happens when no current
    /// config is loaded.
    /// </summary>
    private void updateResleft()
    {
        if (buildingCurrentLevelConfig != null)
        {
            Resleft.text = string.Empty;
            foreach (KeyValuePair<ResourceType, int> reg in buildingCurrentLevelConfig.ResourceGenerationSpeed)
            {
                Resleft.text = Resleft.text + "[" + reg.Key.ToString().ToLower() + "]" + String.Format("{0:0}", building.Spawn.ResourceLeft(reg.Key)) + "\n";
            }
        }
    }

    /// <summary>
    /// Re-runs the price check after resources change, which can switch NoMoney to Idle and start a
    /// queued upgrade.
    /// </summary>
    internal void NotifyResourcesGathered()
    {
        UpdatePrice();
    }

    public void OnHit(BuildingKind kind, float damage)
    {
    }

    internal void SetBuildingEnque()
    {
        allowEnque = true;
    }

    /// <summary>
    /// Uses the position the listener stores for this kind when it is non-zero; the main button
    /// uses a fixed (0, 25) instead. Without a stored position the button goes to the local origin.
    /// </summary>
    public void SetInitialPosition()
    {
        if (buildingSpawn.listener != null && buildingSpawn.listener.GetBuildingKindPosition(buildingKind) != Vector3.zero)
        {
            if (buildingRole != BuildingRole.Main)
            {
                transform.localPosition = buildingSpawn.listener.GetBuildingKindPosition(buildingKind);
            }
            else
            {
                transform.localPosition = new Vector3(0, 25f, 0);
            }
        }
        else
        {
            transform.localPosition = Vector3.zero;
        }
    }

    public void NotifyBuildingStatusChange(UIStatus uiStatus)
    {
        if (uiStatus.state == UIState.BuildingMode)
        {
            NGUITools.SetActive(this.Resleft.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(this.Resleft.gameObject, false);
        }
    }

    /// <summary>
    /// A one-shot 1 s bounce: the scale goes from 1.2 to 1 while the border goes from light green
    /// to white.
    /// </summary>
    public void Bounce()
    {
        var scale = TweenScale.Begin(gameObject, 1f, Vector3.one);
        scale.from = new Vector3(1.2f, 1.2f, 1.2f);
        scale.method = UITweener.Method.BounceIn;
        scale.style = UITweener.Style.Once;

        var color = TweenColor.Begin(border.gameObject, 1f, Color.white);
        color.from = new Color(0.5f, 1f, 0.5f, 1f);
        color.method = UITweener.Method.BounceIn;
        color.style = UITweener.Style.Once;

    }
}
