/*
 * Drives one build option in a small build panel. SetPanel and then SetBuildingSpawn bind it to a
 * spawn point and building role. After that, UpdateButton recomputes the icon, price text,
 * affordability and a shortfall bar. A click builds on the spawn when it is affordable and free;
 * otherwise it toggles a queued state. A queued button builds by itself the next time
 * NotifyResourcesGathered finds it affordable. The parent panel owns the button list and layout,
 * and a button removes itself from that list when its role can never be built on the spawn.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;



public class SmallBuildButton : MonoBehaviour
{
    /// <summary>
    /// Filled sprite that shows how far the player is from affording the cost. It is dimmed while
    /// queued.
    /// </summary>
    internal UIFilledSprite Life;
    internal UISprite Texture;
    internal GameObject Enqued;
    public GameObject EnquedIndicator;

    internal UISlicedSprite border;
    internal UISlicedSprite borderBG;
    internal UILabel Price;
    internal UILabel Resleft;
    internal BuildingSpawn buildingSpawn;
    internal BuildingKind buildingKind;
    internal BuildingRole buildingRole;
    /// <summary>
    /// Staggers StartBounce: a higher index bounces longer.
    /// </summary>
    internal int buttonIndex;
    private SmallBuildPanel parentPanel;

    /// <summary>
    /// Set by UpdateButton: true only when the cost fits and the spawn is empty. It decides between
    /// building and queueing on click.
    /// </summary>
    private bool enabledButton = true;
    private bool enqued_;

    internal bool enqued
    {
        get
        {
            return enqued_;
        }
        // The value is stored first, but when allowEnque is false it is forced back to false and
        // the markers are left as they are.
        set
        {
            enqued_ = value;
            if (!allowEnque)
            {
                enqued_ = false;
                return;
            }

            if (enqued_)
            {
                NGUITools.SetActive(Enqued, true);
                if (EnquedIndicator != null)
                {
                    NGUITools.SetActive(EnquedIndicator, true);
                }
                // Queued state dims the life bar to 65% alpha. Unqueuing restores full opacity.
                Life.color = new Color(1, 1, 1, 0.65f);
            }

            if (!enqued_)
            {
                NGUITools.SetActive(Enqued, false);
                if (EnquedIndicator != null)
                {
                    NGUITools.SetActive(EnquedIndicator, false);
                }
                Life.color = new Color(1, 1, 1, 1f);
            }
        }

    }

    /// <summary>
    /// Children are found by name, so the prefab needs Image, Border, BorderBG, Life, Enqued,
    /// Resleft and Price. Queue markers start hidden so a new button is unqueued.
    /// </summary>
    private void Awake()
    {
        Texture = transform.FindChild("Image").GetComponent<UISprite>();
        border = transform.FindChild("Border").GetComponent<UISlicedSprite>();
        borderBG = transform.FindChild("BorderBG").GetComponent<UISlicedSprite>();
        Life = transform.FindChild("Life").GetComponent<UIFilledSprite>();
        Enqued = transform.FindChild("Enqued").gameObject;
        NGUITools.SetActive(Enqued, false);
        if (EnquedIndicator != null)
        {
            NGUITools.SetActive(EnquedIndicator, false);
        }
        Resleft = transform.FindChild("Resleft").GetComponent<UILabel>();
        Price = transform.FindChild("Price").GetComponent<UILabel>();
    }

    public void Activate(GameObject go)
    {
        Activate(go, false);
    }

    public void Activate(GameObject go, bool automatic)
    {
        if (enabledButton)
        {
            The.ui.uiStatus = UIStatus.Normal();

            // An occupied spawn should already have cleared enabledButton. If it is reached
            // anyway, details are logged and nothing is built.
            if (buildingSpawn.building != null)
            {
                Debug.LogError("Problem on :" + buildingSpawn.name);
                Debug.LogError("Enque error! Trying to build:" + buildingKind);
                Debug.LogError("Building found!" + buildingSpawn.building.buildingKind);
                Debug.LogError("Button enque state" + enqued);

            }
            else
            {
				The.ui.uiStatus = UIStatus.Normal();
                buildingSpawn.Build(buildingRole, The.Players.Local);
            }
        }
        else
        {
            // An unaffordable click toggles the queue, and the parent panel is told which button
            // changed.
            enqued = !enqued;
            parentPanel.DisableEnques(this);
        }
    }

    // For buttons visual upadte
    private void UpgradeResleft()
    {
        // Only the resource matching a generator role is listed. For example, a WoodGenerator
        // spawn with 152.6 wood left shows "[wood]153", because {0:0} rounds to a whole number.
        // Other roles get empty text.
        Resleft.text = string.Empty;
        foreach (var pair in buildingSpawn.resourceLimit.Resources)
        {
            if ((pair.Key == ResourceType.Wood && buildingRole == BuildingRole.WoodGenerator) || (pair.Key == ResourceType.Crystal && buildingRole == BuildingRole.CrystalGenerator))
            {
                Resleft.text += "[" + pair.Key.ToString().ToLower() + "]" + string.Format("{0:0}", buildingSpawn.ResourceLeft(pair.Key)) + "\n";
            }
        }
    }

    private int maxLevel;
    private BuildingConfig buildingConfig;

    private bool allowEnque = true;

    public void SetBuildingSpawn(BuildingSpawn buildingSpawn, BuildingRole buildingRole)
    {
        this.buildingSpawn = buildingSpawn;
        this.buildingRole = buildingRole;

        // The concrete kind comes from the local player's mapping for this role.
        buildingKind = The.Players.Local.GetBuildingKind(buildingRole);

        maxLevel = GameLogic.GetBuildingMaxLevelForMission(buildingKind, The.Players.Local);
        // A max level of zero for the mission, or a spawn that never allows this role, removes the
        // button. That path uses parentPanel, so SetPanel must come first.
        if (maxLevel == 0 || !buildingSpawn.IsAllowedToBuidSometimes(buildingRole, The.Players.Local))
        {
            DestroyButton();
            return;
        }

        buildingConfig = BuildingsSetup.GetBuildingConfig(buildingKind);
        UpdateButton();
    }

    private void UpdateButton()
    {
        // For a kind named Tower this gives "tower-building-icon16".
        Texture.spriteName = buildingKind.ToString().ToLower() + "-building-icon16";

        var str = string.Empty;

        UpgradeResleft();
        enabledButton = The.Players.Local.Fits(buildingConfig.ConstructionCost);

        if (buildingSpawn.building != null)
        {
            enabledButton = false;
        }

        var penaltyBarCount = 0;
        var penaltyBarFill = 0f;

        // Each positive cost that the player can't meet adds have/cost to the fill. The bar shows
        // 1 minus the average. Example: wood 40 of 100 (0.4) and crystal 10 of 50 (0.2) average
        // 0.3, giving 0.7. With only wood short, it is 0.6. When everything fits, it is 0.
        if (buildingConfig.ConstructionCost != null)
        {
            if (buildingConfig.ConstructionCost[ResourceType.Wood] > 0)
            {
                if (!The.Players.Local.Fits(buildingConfig.ConstructionCost, ResourceType.Wood))
                {
                    penaltyBarCount++;
                    penaltyBarFill += (float)The.Players.Local.Resources[ResourceType.Wood] / (float)buildingConfig.ConstructionCost[ResourceType.Wood];
                    str += "[ff0000][wood] " + buildingConfig.ConstructionCost[ResourceType.Wood] + "[-]\n";
                }
                else
                {
                    str += "[wood] " + buildingConfig.ConstructionCost[ResourceType.Wood] + "\n";
                }
            }

            if (buildingConfig.ConstructionCost[ResourceType.Crystal] > 0)
            {
                if (!The.Players.Local.Fits(buildingConfig.ConstructionCost, ResourceType.Crystal))
                {
                    penaltyBarCount++;
                    penaltyBarFill += (float)The.Players.Local.Resources[ResourceType.Crystal] / (float)buildingConfig.ConstructionCost[ResourceType.Crystal];
                    str += "[ff0000][crystal] " + buildingConfig.ConstructionCost[ResourceType.Crystal] + "[-]";
                }
                else
                {
                    str += "[crystal] " + buildingConfig.ConstructionCost[ResourceType.Crystal];
                }
            }

            if (penaltyBarCount > 0)
            {
                Life.fillAmount = 1f - penaltyBarFill / penaltyBarCount;
            }
            else
            {
                Life.fillAmount = 0;
            }
        }

        // This is where a queued build fires once resources suffice. Activate builds while
        // enabledButton is still true, and the queue flag is then cleared.
        if (enabledButton && enqued)
        {
            Activate(this.gameObject, true);
            enqued = false;
        }

        // Green price text when buildable, grey otherwise. The red parts mark each missing
        // resource.
        if (enabledButton)
        {
            Price.text = "[00ff00]" + str + "[-]";
        }
        else
        {
            Price.text = "[888888]" + str + "[-]";
        }
    }

    public void SetBuildingEnque(bool allowBuildingEnque)
    {
    }

    internal void SetPanel(SmallBuildPanel panel)
    {
        parentPanel = panel;
    }

    public void SetPositionIndex(int i)
    {
        buttonIndex = i;
    }

    public void EnableButton()
    {
        NGUITools.SetActive(gameObject, true);
    }

    /// <summary>
    /// The button leaves the list before repositioning because Destroy is deferred to the end of
    /// the frame, and the layout would otherwise still count it.
    /// </summary>
    public void DestroyButton()
    {
        parentPanel.smallBuildButtons.Remove(this);
        Destroy(gameObject);
        parentPanel.ChangeButtonPositions(false);
    }

    public void DisableButton()
    {
        NGUITools.SetActive(gameObject, false);
    }

    /// <summary>
    /// Recomputes everything, which may also trigger a queued build.
    /// </summary>
    public void NotifyResourcesGathered()
    {
        UpdateButton();
    }

    /// <summary>
    /// Starts at a world position and tweens back to the original local position over 0.5 s with
    /// ease-out.
    /// </summary>
    public void AnimateFrom(Vector3 fromposition)
    {
        Vector3 currentposition = transform.localPosition;
        transform.position = fromposition;
        var time = 1.0f;
        time = time * 0.5f;
        TweenPosition tween = TweenPosition.Begin(this.gameObject, time, currentposition);
        tween.method = UITweener.Method.EaseOut;
    }

    public void StartBounce()
    {
        Vector3 currentposition = transform.localPosition;
        transform.localPosition = currentposition + new Vector3(0, -100, 0);
        // The button drops 100 units and bounces back. Duration grows with index, for example
        // index 3 gives 0.5 + 0.6 = 1.1 s, while the fade-in always takes 0.5 s.
        var time = 0.5f + 0.2f * buttonIndex;
        TweenPosition tween = TweenPosition.Begin(this.gameObject, time, currentposition);
        tween.method = UITweener.Method.BounceIn;
        TweenAlpha fadeIn = TweenAlpha.Begin(gameObject, 0.5f, 1);
        fadeIn.from = 0;
    }

    internal void NotifyBuildingStatusChange(UIStatus uiStatus)
    {
        // Remaining resources are shown only while the UI is in building mode.
        if (uiStatus.state == UIState.BuildingMode)
        {
            NGUITools.SetActive(Resleft.gameObject, true);
            Resleft.enabled = true;
        }
        else
        {
            NGUITools.SetActive(Resleft.gameObject, false);
            Resleft.enabled = false;
        }
    }
}
