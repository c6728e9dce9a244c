/*
 * Drives one expandable HUD counter for a single ResourceType. Start looks up the child sprites
 * and labels, lays them out for the left or right screen side, applies the initial state instantly
 * and registers the component with the game GUI. UpdateResources reads the current amount from the
 * match players, the session player or the integration service. It writes a short text for the
 * closed view and a longer one for the opened view. SetState switches between a compact Closed
 * layout and a wide Opened layout by tweening sizes, alphas and colours, and AnimateListener plays
 * a pop-and-ghost effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ExecuteInEditMode makes Start and OnDestroy run in the editor too, which is why UpdateResources
/// and SetState check Application.isEditor and Application.isPlaying.
/// </summary>
[ExecuteInEditMode]
public class ResourcesListener : MonoBehaviour, IResourcesListener {
    #region State

    /// <summary>
    /// Seconds per displayed income period: a generation speed of 0.25 per second times 60 is shown
    /// as +15 per minute.
    /// </summary>
    private const float ResourceGenerationInfoPeriod = 60f;

    /// <summary>
    /// Set in the inspector; selects the icon sprite, the object name, the data source in
    /// UpdateResources and the key under which this component is registered.
    /// </summary>
    public ResourceType ListenerResourceType;

    /// <summary>
    /// Screen edge of the widget; Right mirrors pivots and offsets in Start so the opened panel
    /// extends leftwards, and moves the collider centre to -55 in SetState.
    /// </summary>
    public ResourceListenerSide ListenerSide;

    /// <summary>
    /// Current layout state; may be preset in the inspector, and Start resolves None to Closed.
    /// SetState compares against it and skips the tweens when nothing changes.
    /// </summary>
    public ResourceListenerState ListenerState;

    #endregion

    #region GameObjects

    private UISprite resOrb;

    private UISprite resBg;

    private UISprite resFrame;

    private UISprite icon;

    /// <summary>
    /// Clone of the icon created on the first AnimateListener call and reused for every later ghost
    /// effect.
    /// </summary>
    private UISprite iconGhost;

    private UILabel labelSmall;

    private UILabel labelDetails;

    /// <summary>
    /// Optional child holding extra info such as the lives countdown; stays null when no AddInfo
    /// child exists, and each use checks for that.
    /// </summary>
    private GameObject addInfo;

    /// <summary>
    /// Set once the first positive generation speed has opened the widget, so later income never
    /// reopens a panel the player closed.
    /// </summary>
    private bool wasFirstIncome;

    #endregion

    #region Unity

    /// <summary>
    /// Unregisters from GuiBase so a destroyed widget is no longer addressed through it.
    /// </summary>
    private void OnDestroy() {
        RemoveResourceListener();
    }

    /// <summary>
    /// The child lookups must succeed before anything else here, since SetState and UpdateResources
    /// use these fields without null checks.
    /// </summary>
    void Start() {
        resOrb = transform.FindChild("Resources-Orb").GetComponent<UISprite>();
        resBg = transform.FindChild("Resources-Bg").GetComponent<UISprite>();
        resFrame = transform.FindChild("Resources-Frame").GetComponent<UISprite>();
        icon = transform.FindChild("Icon").GetComponent<UISprite>();
        labelSmall = transform.FindChild("Label").GetComponent<UILabel>();
        labelDetails = transform.FindChild("LabelFull").GetComponent<UILabel>();
        if (transform.FindChild("AddInfo")) {
            addInfo = transform.FindChild("AddInfo").gameObject;
        }
        // Only the Life counter gets the countdown: it is armed with the delay until the next
        // lives update, and on expiry it refreshes the labels, plays the animation and re-arms
        // itself with the next delay.
        if (addInfo != null && ListenerResourceType == ResourceType.Life) {
            addInfo = transform.FindChild("AddInfo").gameObject;
            var timer = addInfo.GetComponentInChildren<CountDown>();
            if (Session.IntegrationService != null) {
                timer.SetTimer(Session.IntegrationService.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.WealthUpdateTimeout);
                Debug.Log("Setting lives timer to: " + timer.myTimer);
                timer.action = () => {
                                   UpdateResources();
                                   AnimateListener();
                                   timer.SetTimer(Session.IntegrationService.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.WealthUpdateTimeout);
                               };

            } else {
                Debug.Log("Integration service is null for timer");
            }
        }

        // For ResourceType.Gold this names the object ResourceListenerGold and selects the sprite
        // gold-icon.
        transform.name = "ResourceListener" + ListenerResourceType;
        icon.spriteName = ListenerResourceType.ToString().ToLower() + "-icon";

        // Right-side widgets pivot on their right edge and offset children to the left, so
        // widening the background in the opened state grows leftwards.
        if (ListenerSide == ResourceListenerSide.Right) {
            resFrame.pivot = UIWidget.Pivot.Right;
            resBg.pivot = UIWidget.Pivot.Right;
            labelDetails.pivot = UIWidget.Pivot.Right;
            resFrame.transform.localPosition = new Vector3(30, 0, 0);
            resBg.transform.localPosition = new Vector3(20, 0, 0);
            labelDetails.transform.localPosition = new Vector3(-30, 0, 0);
            if (addInfo != null) {
                addInfo.transform.localPosition = new Vector3(-119, -1, -10);
            }
        }
        else {
            resFrame.pivot = UIWidget.Pivot.Left;
            resBg.pivot = UIWidget.Pivot.Left;
            labelDetails.pivot = UIWidget.Pivot.Left;
            resFrame.transform.localPosition = new Vector3(-30, 0, 0);
            resBg.transform.localPosition = new Vector3(-20, 0, 0);
            labelDetails.transform.localPosition = new Vector3(30, 0, 0);
            if (addInfo != null) {
                addInfo.transform.localPosition = new Vector3(75, -1, -10);
            }
        }
        // A preset of Opened would already equal ListenerState and be skipped by SetState's change
        // check, so the preset is copied, the field reset to None and the state applied again;
        // both paths pass instant so the layout snaps in 0.001 seconds.
        if (ListenerState == ResourceListenerState.None) {
            SetState(ResourceListenerState.Closed, true);
        }
        else {
            var stateCopy = ListenerState;
            ListenerState = ResourceListenerState.None;
            SetState(stateCopy, true);
        }
        // Registering also fills the labels through UpdateResources, so the widget shows values
        // from its first frame.
        AddResourceListener();
    }

    /// <summary>
    /// Last generation speed per second seen by UpdateResources; used to detect a change and to
    /// animate only on a rise of more than 1 per second.
    /// </summary>
    private float oldIncome = 0.0f;

    #endregion

    #region Edit & Changing State

    /// <summary>
    /// Writes the short text to labelSmall and the long text to labelDetails; each case group
    /// starts from the ? and ??? placeholders, so a missing data source leaves placeholders
    /// visible. Types outside the two groups throw ArgumentOutOfRangeException.
    /// </summary>
    public void UpdateResources() {
        switch (ListenerResourceType) {
            case ResourceType.Wood:
            case ResourceType.Crystal:          
            case ResourceType.Energy:
            case ResourceType.Gold:
                labelSmall.text = "?";
                labelDetails.text = "???";

                if (The.Players != null) {
                    // Only Wood and Crystal have a generation speed; Energy and Gold keep the
                    // placeholders here and fill them in their own blocks below.
                    if (ListenerResourceType == ResourceType.Crystal || ListenerResourceType == ResourceType.Wood) {
                        float resourceGenerationSpeedPerSecond = The.Players.Local.GetResourceGenerationSpeedPerSecond(ListenerResourceType);

                        // Rounded to whole units per minute, e.g. 0.25 per second gives 15.
                        var income = string.Format("{0:0}", resourceGenerationSpeedPerSecond * ResourceGenerationInfoPeriod);

                        labelSmall.text = "" + The.Players.Local[ListenerResourceType];
                        labelDetails.text = "" + The.Players.Local[ListenerResourceType];
                        // The 0.0001 tolerance keeps float noise from counting as a change. Going
                        // from 2 to 3.5 per second is a rise of 1.5 and animates; going from 2 to
                        // 2.5 only updates oldIncome.
                        if (Math.Abs(oldIncome - resourceGenerationSpeedPerSecond) > 0.0001f) {
                            if (resourceGenerationSpeedPerSecond - oldIncome > 1f && resourceGenerationSpeedPerSecond > 0) {
                                AnimateListener();
                            }
                            oldIncome = resourceGenerationSpeedPerSecond;
                        }
                        // The first positive speed opens the details once; wasFirstIncome stops
                        // this from repeating.
                        if (resourceGenerationSpeedPerSecond > 0 && wasFirstIncome == false) {
                            SetState(ResourceListenerState.Opened);
                            wasFirstIncome = true;
                        }
                        if (Math.Abs(resourceGenerationSpeedPerSecond) > 0.0001f) {
                            // The bracketed hex and [-] are NGUI colour markup around the income,
                            // giving e.g. 120 (+15/min) with the suffix coloured and the minute
                            // word localized.
                            labelDetails.text += " [4CF8FF](+" + income + "/" + Localization.Localize("min") + ")[-]";
                        }
                    }
                }

                // Gold prefers the match player, then the session player's CurrentGold, and
                // otherwise restores the placeholders.
                if (ListenerResourceType == ResourceType.Gold) {
                    if (The.Players != null) {
                        labelSmall.text = "" + The.Players.Local[ListenerResourceType];
                        labelDetails.text = "" + The.Players.Local[ListenerResourceType];
                    }
                    else if (Session.sessionPlayer != null) {
                        labelSmall.text = "" + Session.sessionPlayer.CurrentGold;
                        labelDetails.text = "" + Session.sessionPlayer.CurrentGold;
                    } else {
                        labelSmall.text = "?";
                        labelDetails.text = "???";
                    }
                }

                if (ListenerResourceType == ResourceType.Energy) {
                    string energy = "0%";
                    if (The.Players != null && The.Players.Local.Hero != null) {
                        // Energy of the local hero with no decimals, e.g. 73.6 becomes 74%;
                        // without a hero it stays 0%.
                        energy = "" + string.Format("{0:0}%", The.Players.Local.Hero.attackable.Energy);
                    }
                    labelSmall.text = energy;
                    labelDetails.text = energy;
                }

                break;
            case ResourceType.Ruby:
            case ResourceType.Life:
            case ResourceType.Star:
            case ResourceType.PremiumAccount:
            case ResourceType.Gift:
                labelSmall.text = "?";
                labelDetails.text = "???";
                if (Session.IntegrationService != null) {
                    // Integration values are read only while playing or in a built player, so in
                    // edit mode these widgets keep the placeholders; Star is handled after this
                    // block and does not depend on it.
                    if (Application.isEditor == false || Application.isPlaying) {
                        if (ListenerResourceType == ResourceType.Life) {
                            // Lives are hidden entirely while the premium enchant is active and
                            // shown otherwise.
                            if (Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT)) {
                                NGUITools.SetActive(gameObject, false);

                            } else {
                                NGUITools.SetActive(gameObject, true);
                            }

                            var count = Session.IntegrationService.Get(WealthType.LIVES);
                            // Below the cap both labels show the count and the countdown panel is
                            // shown; at or above the cap the details label shows the localized
                            // max-lives text and the countdown is hidden.
                            if (count < RubySetup.MaxLives) {
                                labelSmall.text = "" + count;
                                labelDetails.text = "" + count;
                                if (addInfo != null) {
                                    NGUITools.SetActive(addInfo.gameObject, true);
                                }

                            } else {
                                labelSmall.text = "" + count;
                                labelDetails.text = "" + Localization.Localize("MaxLives");
                                if (addInfo != null) {
                                    NGUITools.SetActive(addInfo.gameObject, false);
                                }
                            }
                        }
                        // The premium counter is visible only while the premium enchant is active
                        // and shows fixed localized texts instead of a number.
                        if (ListenerResourceType == ResourceType.PremiumAccount) {
                            if (Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT)) {
                                NGUITools.SetActive(gameObject, true);
                            } else {
                                NGUITools.SetActive(gameObject, false);
                            }
                            labelSmall.text = "" + Localization.Localize("HasVipSmall");
                            labelDetails.text = "" + Localization.Localize("HasVipBig");
                        }

                        if (ListenerResourceType == ResourceType.Gift) {
                            labelSmall.text = "" + Session.IntegrationService.CurrentGifts.Count;
                            labelDetails.text = "" + Session.IntegrationService.CurrentGifts.Count;
                        }

                        if (ListenerResourceType == ResourceType.Ruby) {
                            labelSmall.text = "" + Session.IntegrationService.Get(WealthType.RUBIES);
                            labelDetails.text = "" + Session.IntegrationService.Get(WealthType.RUBIES);
                        }
                    }
                }
                // Stars show earned-and-bought over total for the current campaign, e.g. 12/45,
                // taken from the session player even when the integration service is missing.
                if (ListenerResourceType == ResourceType.Star) {
                    if (Session.sessionPlayer != null) {
                        int total = Session.sessionPlayer.GetTotalStars(Session.sessionPlayer.CurrentCampaign);
                        int earned = Session.sessionPlayer.GetTotalStarsEarnedAndBought(Session.sessionPlayer.CurrentCampaign);
                       
                        labelSmall.text = earned + "/" + total;
                        labelDetails.text = earned + "/" + total;
                    } else {
                        labelSmall.text = "?/??";
                        labelDetails.text = "?/??";
                    }
                    
                }

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Counterpart of AddResourceListener on the GuiBase side; called from OnDestroy.
    /// </summary>
    public void RemoveResourceListener() {
        GuiBase.RemoveResourceListener(this);
    }

    /// <summary>
    /// Adds this widget to the game logic's per-type list, creating the list for the first widget
    /// of a type, and stores its screen position under the same type, so the last widget registered
    /// for a type sets that position. Without game logic only the label refresh and the GuiBase
    /// registration happen.
    /// </summary>
    public void AddResourceListener() {
        if (The.gameLogic != null) {
            if (!The.gameLogic.gui.resourceListeners.ContainsKey(ListenerResourceType)) {
                The.gameLogic.gui.resourceListeners[ListenerResourceType] = new List<IResourcesListener>();
            }
            The.gameLogic.gui.resourceListeners[ListenerResourceType].Add(this);


            The.gameLogic.gui.resourcePositions[ListenerResourceType] = GuiBase.GuiCamera.WorldToScreenPoint(transform.position);
        }
        UpdateResources();
        GuiBase.AddResourceListener(this);
    }

    #endregion

    #region AnimatonChanging

    public GameObject GetGameObject() {
        return gameObject;
    }

    /// <summary>
    /// Explicit interface implementation forwarding to the private AnimateListener, so outside code
    /// reaches the effect only through IResourcesListener.
    /// </summary>
    void IResourcesListener.AnimateListener() {
        AnimateListener();
    }

    /// <summary>
    /// Pops the widget to 1.2 and bounces it back to 1 over one second; when closed the orb also
    /// flashes from white back to its current colour, and when opened the details text flashes from
    /// green to white over half a second.
    /// </summary>
    private void AnimateListener() {
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        TweenScale.Begin(gameObject, 1f, Vector3.one).method = UITweener.Method.BounceIn;
        if (ListenerState == ResourceListenerState.Closed) {
            TweenColor.Begin(resOrb.gameObject, 1f, resOrb.color).from = new Color(1f, 1f, 1f);
        }


        // The ghost is a copy of the icon under the same parent, made once and kept in iconGhost.
        if (iconGhost == null) {
            iconGhost = NGUITools.AddChild(icon.transform.parent.gameObject, icon.gameObject).GetComponent<UISprite>();
        }
        // Each run restarts the ghost on top of the icon and expands it to double the icon's scale
        // while fading alpha from 1 to 0 over one second.
        if (iconGhost != null) {
            iconGhost.transform.localPosition = icon.transform.localPosition;
            iconGhost.transform.localScale = icon.transform.localScale;
            TweenScale.Begin(iconGhost.gameObject, 1, iconGhost.transform.localScale*2);
            var ghostAlpha = TweenAlpha.Begin(iconGhost.gameObject, 1, 0);
            ghostAlpha.from = 1;
        }


        if (ListenerState == ResourceListenerState.Opened) {
            var colorTween = TweenColor.Begin(labelDetails.gameObject, 0.5f, Color.white);
            colorTween.from = new Color(0f, 1f, 0f);
        }
    }

    /// <summary>
    /// Toggles between Opened and Closed; any state other than Opened, including None, opens.
    /// </summary>
    internal void Activate(GameObject go) {
        if (ListenerState == ResourceListenerState.Opened) {
            SetState(ResourceListenerState.Closed);
        }
        else {
            SetState(ResourceListenerState.Opened);
        }
    }

    /// <summary>
    /// While the editor is not playing, the final values are set directly, and because
    /// ListenerState then already equals newState the tween block below is skipped. At runtime the
    /// tweens run only on an actual change, taking 0.1 seconds, or 0.001 when instant. Passing None
    /// throws whenever a layout is applied.
    /// </summary>
    private void SetState(ResourceListenerState newState, bool instant = false) {
        if (Application.isEditor && !Application.isPlaying) {
            ListenerState = newState;
            
            switch (newState) {
                case ResourceListenerState.Closed:
                    // Closed: a 60 by 46 collider centred on the widget, small label visible, icon
                    // raised and shrunk to 24, orb dimmed to 0.6 grey, details hidden, background
                    // and frame narrowed.
                    transform.GetComponent<BoxCollider>().center = new Vector2(0, 0);
                    transform.GetComponent<BoxCollider>().size = new Vector3(60, 46);
                    labelSmall.alpha = 1;
                    icon.transform.localPosition = new Vector2(0, 6);
                    icon.transform.localScale = new Vector2(24, 24);
                    resOrb.color = new Color(0.6f, 0.6f, 0.6f);
                    labelDetails.alpha = 0;
                    resBg.transform.localScale = new Vector2(40, 36);
                    resFrame.transform.localScale = new Vector2(60, 46);
                    if (addInfo != null) {
                        addInfo.GetComponent<UIPanel>().alpha = 0;
                    }

                    break;
                case ResourceListenerState.Opened:
                    // Opened: the collider widens to 170 and shifts 55 units toward the side the
                    // panel extends to, negative for right-side widgets.
                    transform.GetComponent<BoxCollider>().center = new Vector2(55f, 0f);
                    transform.GetComponent<BoxCollider>().size = new Vector2(170, 46);
                    if (ListenerSide == ResourceListenerSide.Right) {
                        transform.GetComponent<BoxCollider>().center = new Vector2(-55, 0f);

                    }
                    labelSmall.alpha = 0;
                    icon.transform.localPosition = new Vector2(0, 0);
                    icon.transform.localScale = new Vector2(32, 32);
                    resOrb.color = new Color(1, 1, 1);
                    labelDetails.alpha = 1;
                    resBg.transform.localScale = new Vector2(150, 36);
                    resFrame.transform.localScale = new Vector2(170, 46);
                    if (addInfo != null) {
                        addInfo.GetComponent<UIPanel>().alpha = 1;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException("newState");
            }
        }

        if (newState != ListenerState) {
            ListenerState = newState;

            float animTime = 0.1f;
            if (instant) {
                animTime = 0.001f;
            }
            switch (newState) {
                case ResourceListenerState.Closed:
                    transform.GetComponent<BoxCollider>().center = new Vector2(0, 0);
                    transform.GetComponent<BoxCollider>().size = new Vector3(60, 46);
                    TweenAlpha.Begin(labelSmall.gameObject, animTime, 1);
                    if (addInfo != null) {
                        TweenAlpha.Begin(addInfo.gameObject, animTime, 0);
                    }
                    TweenPosition.Begin(icon.gameObject, animTime, new Vector2(0, 6));
                    TweenScale.Begin(icon.gameObject, animTime, new Vector2(24, 24));
                    TweenColor.Begin(resOrb.gameObject, animTime, new Color(0.6f, 0.6f, 0.6f));

                    // Closing fades the details out first and shrinks the background and frame
                    // only when that fade finishes, so text is not left outside a narrowed
                    // background.
                    var tween = TweenAlpha.Begin(labelDetails.gameObject, animTime, 0);
                    tween.onFinished = a => {
                                           TweenScale.Begin(resBg.gameObject, animTime, new Vector2(40, 36));
                                           TweenScale.Begin(resFrame.gameObject, animTime, new Vector2(60, 46));
                                       };
                    break;
                case ResourceListenerState.Opened:
                    transform.GetComponent<BoxCollider>().center = new Vector2(55, 0);
                    transform.GetComponent<BoxCollider>().size = new Vector2(170, 46);
                    if (ListenerSide == ResourceListenerSide.Right) {
                        transform.GetComponent<BoxCollider>().center = new Vector2(-55, 0);

                    }
                    TweenAlpha.Begin(labelSmall.gameObject, animTime, 0);
                    // Opening grows the background first and fades in the details and extra info
                    // only when it finishes, mirroring the closing order.
                    var tween2 = TweenScale.Begin(resBg.gameObject, animTime, new Vector2(150, 36));
                    tween2.onFinished = a => {
                                            TweenAlpha.Begin(labelDetails.gameObject, animTime, 1);
                                            if (addInfo != null) {
                                                TweenAlpha.Begin(addInfo.gameObject, animTime, 1);
                                            }
                                        };
                    TweenScale.Begin(resFrame.gameObject, animTime, new Vector2(170, 46));
                    TweenPosition.Begin(icon.gameObject, animTime, new Vector2(0, 0));
                    TweenScale.Begin(icon.gameObject, animTime, new Vector2(32, 32));
                    TweenColor.Begin(resOrb.gameObject, animTime, new Color(1, 1, 1));
                    
                    break;
                default:
                    throw new ArgumentOutOfRangeException("newState");
            }
        }
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Only Right changes pivots, offsets and the collider centre; Left is the default layout.
    /// </summary>
    public enum ResourceListenerSide {
        Left,
        Right
    }

    /// <summary>
    /// None marks a layout not yet applied; only Closed and Opened are valid targets for SetState.
    /// </summary>
    public enum ResourceListenerState {
        None,
        Closed,
        Opened
    }
    #endregion
}
