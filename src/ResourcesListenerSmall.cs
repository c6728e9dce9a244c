/*
 * Shows one resource as a single compact label, optionally with a lives countdown and a click
 * action. Awake finds the label if none is assigned, registers with the game GUI and hooks the
 * button to an action chosen by the resource type. OnEnable then fills the text without animation.
 * UpdateResources reads the same sources as the larger counter but writes a single text, tweening
 * numeric changes through TweenLabelText unless asked to be instant. The interface's animation and
 * activation members do nothing here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesListenerSmall : MonoBehaviour, IResourcesListener {
    #region State

    /// <summary>
    /// Falls back to a UILabel on this object in Awake; both SetText overloads return early while
    /// it is null.
    /// </summary>
    public UILabel labelSmall;

	/// <summary>
	/// Shown only while lives are below the cap; holds the countdown.
	/// </summary>
	public Transform labelTimer;

	public CountDown labelCountdown;

    public ResourceType ListenerResourceType;

    /// <summary>
    /// Optional composite format with one placeholder, e.g. x{0} turns 5 into x5; null or empty
    /// writes the value as is.
    /// </summary>
    public string Format;

    /// <summary>
    /// Optional click target; without it no click action is wired.
    /// </summary>
    public Collider Button;

    private const float ResourceGenerationInfoPeriod = 60f;

    #endregion

    #region Unity

    private void OnDestroy() {
        RemoveResourceListener();
    }

    void Awake() {
	    if (labelSmall == null) {
	        labelSmall = GetComponent<UILabel>();
	    }
	    // Registration happens here and the first refresh in OnEnable, which Unity calls right
	    // after Awake for an active object, so the first text appears without a tween.
	    AddResourceListener();
		if (Button != null) {
			UIEventListener.Get(Button.gameObject).onClick = a => {
		    // Wood, Crystal and Energy clicks do nothing; the other types open their payment
		    // window, gift sender, next unlocked level or life popup.
		    switch (ListenerResourceType) {
		        case ResourceType.Ruby:
		            GuiBase.OpenPaymentWindow();
		            break;
				case ResourceType.Gift:
					GuiBase.SendMassGift();
		            break;
		        case ResourceType.Star:
		            Session.LoadNextUnlockedLevel();
		            break;
			    case ResourceType.Wood:
			        break;
			    case ResourceType.Crystal:
			        break;
		        case ResourceType.Gold:
		            GuiBase.OpenGoldBigPaymentWindow();
		            break;
		        case ResourceType.Life:
		            GuiBase.ShowLifeAndVipPopup();
		            break;
		        case ResourceType.Energy:
		            break;
		        default:
		            break;
		    }

		};
		}
	}


    void OnEnable() {
        UpdateResources(true);
    }

	/// <summary>
	/// Plain text path: any running count tween is destroyed first so it cannot overwrite this text
	/// on a later frame.
	/// </summary>
	private void SetText(string newText) {
		if (labelSmall == null) {
			return;
		}

		if (labelSmall.GetComponent<TweenLabelText>() != null) {
			Destroy(labelSmall.GetComponent<TweenLabelText>());
		}

		if (string.IsNullOrEmpty(Format)) {
			labelSmall.text = newText;
		} else {
			labelSmall.text = string.Format(Format, newText);
		}
	}

	/// <summary>
	/// Numeric path: non-instant values count to newValue over 0.5 seconds through TweenLabelText
	/// with the same Format; instant values cancel a running tween and are written at once.
	/// </summary>
	private void SetText(int newValue, bool instant) {
		if (labelSmall == null) {
			return;
		}
		if (instant && labelSmall.GetComponent<TweenLabelText>() != null) {
			Destroy(labelSmall.GetComponent<TweenLabelText>());
		}

		if (!instant) {
			if (string.IsNullOrEmpty(Format)) {
				TweenLabelText.Begin(labelSmall.gameObject, 0.5f, newValue);
			} else {
				TweenLabelText.Begin(labelSmall.gameObject, 0.5f, newValue).format = Format;
			}
		} else {
			if (string.IsNullOrEmpty(Format)) {
				labelSmall.text = newValue.ToString();
			} else {
				labelSmall.text = string.Format(Format, newValue);
			}
		}
	}

	/// <summary>
	/// When The.Players is null, Wood and Crystal keep their previous text instead of showing a
	/// placeholder.
	/// </summary>
	public void UpdateResources(bool instant) {
	    switch (ListenerResourceType) {
	        case ResourceType.Wood:
	        case ResourceType.Crystal:
	        case ResourceType.Energy:
	        case ResourceType.Gold:
	            if (The.Players != null) {
	                if (ListenerResourceType == ResourceType.Crystal || ListenerResourceType == ResourceType.Wood) {
	                    SetText(The.Players.Local[ListenerResourceType], instant);
	                }
	            }

	            if (ListenerResourceType == ResourceType.Gold) {
	                if (The.Players != null) {
	                    SetText(The.Players.Local[ListenerResourceType], instant);
	                }
	                else if (Session.sessionPlayer != null) {
	                    SetText(Session.sessionPlayer.CurrentGold, instant);
	                }
	                else {
	                    SetText("?");
	                }
	            }

	            if (ListenerResourceType == ResourceType.Energy) {
	                string energy = "0%";
	                // Energy comes from the human player's hero, rounded to a whole percent;
	                // without a hero it shows 0%.
	                if (The.Players != null && The.Players.Human.Hero != null) {
	                    energy = "" + string.Format("{0:0}%", The.Players.Human.Hero.attackable.Energy);
	                }
	                SetText(energy);
	            }

	            break;
	        case ResourceType.Ruby:
	        case ResourceType.Life:
	        case ResourceType.Star:
	        case ResourceType.PremiumAccount:
	        case ResourceType.Gift:
	            
	            // Without the integration service, or in the editor outside play mode, these types
	            // show ?; Star is evaluated afterwards and replaces that text.
	            if (Session.IntegrationService != null && (Application.isEditor == false || Application.isPlaying)) {
	                    if (ListenerResourceType == ResourceType.Life) {
	                        if (Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT)) {
	                            NGUITools.SetActive(gameObject, false);
	                        }
	                        else {
	                            NGUITools.SetActive(gameObject, true);
	                        }

	                        var count = Session.IntegrationService.Get(WealthType.LIVES);
	                        // Below the cap the count is shown and the countdown is re-armed on
	                        // every refresh; on expiry it refreshes, re-arms and calls onTimerEnd
	                        // if set. At or above the cap the timer object is hidden and the
	                        // localized max-lives text replaces the count.
	                        if (count < RubySetup.MaxLives) {
	                            SetText(count, instant);
	                            if(labelTimer != null && labelCountdown != null && Session.IntegrationService != null){
	                                NGUITools.SetActive(labelTimer.gameObject, true);
	                                labelCountdown.SetTimer(Session.IntegrationService.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.WealthUpdateTimeout);
									labelCountdown.action = () => {
										                            UpdateResources();
										                            labelCountdown.SetTimer(Session.IntegrationService.GetNextWealthUpdateDelay(WealthType.LIVES), RubySetup.WealthUpdateTimeout);
																	if(onTimerEnd != null){
																		onTimerEnd.Invoke();
																	}
	                            };
							}

	                        }
	                        else {
								if(labelTimer != null){
									NGUITools.SetActive(labelTimer.gameObject, false);
								}
	                            SetText(Localization.Localize("MaxLives"));
	                        }
	                    }
	                    if (ListenerResourceType == ResourceType.PremiumAccount) {
	                        if (Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT)) {
	                            NGUITools.SetActive(gameObject, true);
	                        }
	                        else {
	                            NGUITools.SetActive(gameObject, false);
	                        }
	                        SetText(Localization.Localize("HasVipSmall"));
	                    }

	                    // The gift widget only toggles visibility by friend support; its text is
	                    // not changed here.
	                    if (ListenerResourceType == ResourceType.Gift) {
							if(Session.IntegrationService.IsFriendsSupported()){
								NGUITools.SetActive(gameObject, true);
							}else{
								NGUITools.SetActive(gameObject, false);
							}
	                    }

	                    if (ListenerResourceType == ResourceType.Ruby) {
	                        SetText(Session.IntegrationService.Get(WealthType.RUBIES), instant);
	                    }
	            } else {
	                SetText("?");
	            }
	            if (ListenerResourceType == ResourceType.Star) {
	                if (Session.sessionPlayer != null) {
	                    int total = Session.sessionPlayer.GetTotalStars(Session.sessionPlayer.CurrentCampaign);
	                    int earned = Session.sessionPlayer.GetTotalStarsEarnedAndBought(Session.sessionPlayer.CurrentCampaign);
	                    SetText(earned + "/" + total);
	                }
	                else {
	                    SetText("?/??");
	                }
	            }

	            break;
	    }
	}

    public void RemoveResourceListener() {
        GuiBase.RemoveResourceListener(this);
    }

    /// <summary>
    /// Same registration as the larger counter but without the label refresh, which OnEnable
    /// performs.
    /// </summary>
    public void AddResourceListener() {
        if (The.gameLogic != null) {
            if (!The.gameLogic.gui.resourceListeners.ContainsKey(ListenerResourceType)) {
                The.gameLogic.gui.resourceListeners[ListenerResourceType] = new List<IResourcesListener>();
            }
            The.gameLogic.gui.resourceListeners[ListenerResourceType].Add(this);

            The.gameLogic.gui.resourcePositions[ListenerResourceType] = GuiBase.GuiCamera.WorldToScreenPoint(transform.position);
        }
        GuiBase.AddResourceListener(this);
    }

    /// <summary>
    /// Interface entry point: refreshes with tweened numbers.
    /// </summary>
    public void UpdateResources() {
        UpdateResources(false);
    }

    #endregion

    #region AnimatonChanging

	/// <summary>
	/// Optional callback run after each lives countdown expiry, once the counter has been refreshed
	/// and the timer re-armed.
	/// </summary>
	internal System.Action onTimerEnd;

    public GameObject GetGameObject() {
        return gameObject;
    }

    /// <summary>
    /// Does nothing for this compact widget; callers of the interface get no animation.
    /// </summary>
    void IResourcesListener.AnimateListener() {
    }
	
    internal void Activate(GameObject go) {
    }

    #endregion
}
