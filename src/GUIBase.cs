/*
 * Sets up and sizes the NGUI interface and opens its popups through static methods. ManualStart
 * locates the UI roots, the GUI camera and the anchor panels and stores them in static fields.
 * UpdateResizeKoef then derives a shared scale factor from the clamped screen size and applies it
 * to those panels. Most popup methods instantiate a prefab from PrefabLibrary under PopupPanel or
 * PopupPanelNoResize, configure it, attach a close callback and start its animation, so
 * ManualStart must have run before any of them. ManualUpdate turns queued session messages into
 * message boxes, a static listener list fans out resource updates, and a small queue shows popups
 * one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The UI state lives in static fields, so every instance and every static caller sees the same
/// panels, camera and scale.
/// </summary>
public class GuiBase : Script {

	/// <summary>
	/// Camera found as NGUICamera under the 2D root in ManualStart; all anchor panels are looked up
	/// beneath it.
	/// </summary>
	public static Camera GuiCamera;

	/// <summary>
	/// Prefab cloned once per queued message in ManualUpdate; it needs a child named Text carrying
	/// a UILabel.
	/// </summary>
	public Transform MessageBox;

    /// <summary>
    /// Anchor panels resolved by name in ManualStart. UpdateResizeKoef scales the resizing ones and
    /// leaves the NoResize ones at their own scale.
    /// </summary>
    protected internal static GameObject PanelCenter;
    protected internal static GameObject PanelCenterNoResize;
    protected internal static GameObject PanelCenter3D;
    /// <summary>
    /// Parent for most popups. It is the 3D root's PanelCenter3D when a 3D root exists, otherwise
    /// PanelCenter. PopupPanelNoResize falls back to PanelCenterNoResize in the same way.
    /// </summary>
    protected internal static GameObject PopupPanel;
    protected internal static GameObject PopupPanelNoResize;


	protected internal static GameObject PanelBottomLeft;
	protected internal static GameObject PanelBottomRight;
    protected internal static GameObject PanelBottom;
    protected internal static GameObject AnchorBottom;
    protected internal static GameObject AnchorBottomLeftNoResize;

	protected internal static GameObject PanelTopLeft;
	protected internal static GameObject PanelTopRight;
    protected internal static GameObject PanelTop;	
   

	/// <summary>
	/// List.Add keeps duplicates, so a listener added twice is notified twice and needs two
	/// removals.
	/// </summary>
	public static List<IResourcesListener> ResourceListeners = new List<IResourcesListener>();

	internal bool ShowBuildingsUpgradesButtons;


	/// <summary>
	/// The 2D root is the one using PixelPerfect scaling; any other scaling style is treated as the
	/// 3D root.
	/// </summary>
	protected internal static UIRoot uiRoot2D;
	protected internal static UIRoot uiRoot3D;

	public FriendList friendListPrefab;
	internal FriendList friendList;

	internal bool ShowShortcuts
	{
		// Any stored nonzero value reads as true, and the default of 1 keeps shortcuts shown until
		// the player turns them off.
		get { return PlayerPrefs.GetInt("ShowShortcuts",1) == 0 ? false : true; }
		set
		{
			// Saved at once so the choice is written out immediately rather than only when the
			// application quits.
			PlayerPrefs.SetInt("ShowShortcuts", value?1:0);
			PlayerPrefs.Save();
		}
	}

    internal bool pauseOnNGui = true;

	/// <summary>
	/// Cached single instances: ShowArtifactMenuPopup and ShowDifficultySelector reuse them rather
	/// than add a new child on each call.
	/// </summary>
	private static ArtifactMenuPopup artifactMenuPopup;
	/// <summary>
	/// Holds the window most recently opened by OpenPaymentWindow; each call replaces it with a new
	/// instance.
	/// </summary>
	internal static BuyScreenNew paymentWindow;
	private static DifficultySelector difficultySelector;

	/// <summary>
	/// Scale applied by UpdateResizeKoef to the resizing panels; it stays 1 until that method runs.
	/// </summary>
	public static float resizeKoef = 1f;
    internal static float mainCameraHeight = 1;

	/// <summary>
	/// Virtual screen size in UI units. It starts as the raw pixel size, then UpdateResizeKoef
	/// replaces it with the height clamped to the 2D root's limits and a width scaled to keep the
	/// aspect ratio.
	/// </summary>
	internal static int screenWidth = Screen.width;
	internal static int screenHeight = Screen.height;

	/// <summary>
	/// Centre of the virtual screen, set only by UpdateResizeKoef.
	/// </summary>
	internal static float screenCenterX;
	internal static float screenCenterY;

	internal static int ScreenWidthDiv2
	{
		// Half the raw pixel width rounded up, not half the clamped screenWidth; for example 1367
		// gives 684 and 1366 gives 683.
		get { return (int)Mathf.Ceil(Screen.width*1f/2f); }
	}

	internal static int ScreenHeightDiv2
	{
		// Same rounding on the raw pixel height, so 769 gives 385.
		get { return (int)Mathf.Ceil(Screen.height*1f/2f); }
	}

	/// <summary>
	/// Requires ManualStart to have resolved uiRoot2D and the panels, or the first access throws.
	/// Without a bottom panel the factor fits a 1024x768 reference layout. With one, it follows
	/// width only: it stays 1 between 1024 and 1500 and scales linearly outside that band. It is
	/// then multiplied by 1.5 on high-definition UI and capped by the height check.
	/// </summary>
	internal static void UpdateResizeKoef(bool hasBottomPanel = false) {
		// Example: with a maximumHeight of 768 on a 1920x1080 screen, screenHeight becomes 768 and
		// screenWidth is (int)(1920 * 0.7111) = 1365.
		screenHeight = Math.Min(Math.Max(Screen.height, uiRoot2D.minimumHeight), uiRoot2D.maximumHeight);
		screenWidth = (int)(Screen.width * (screenHeight * 1f / (Screen.height * 1f)));

		screenCenterX = screenWidth/2f;
		screenCenterY = screenHeight/2f;

		resizeKoef = 1;
		// Continuing the example: min(1365/1024, 768/768) = min(1.33, 1) = 1.
		resizeKoef = Math.Min((float)screenWidth / 1024, (float)screenHeight / 768);

		if (hasBottomPanel) {
			resizeKoef = 1;

			if (screenWidth < 1024) {
				resizeKoef = (screenWidth*1f)/1024;
			} else if (screenWidth > 1500) {
				resizeKoef = (screenWidth * 1f) / 1500;
			}

		    if (UI.IsHiDef) {
		        resizeKoef *= 1.5f;
		    }

            //Hotfix for low resolutions low height
		    if (screenHeight / (207f*resizeKoef) < 3f) {
		        // screenHeight / 3 is integer division. Example: height 500, width 1600,
		        // high-definition UI gives 1600/1500 * 1.5 = 1.6. Then 500 / (207 * 1.6) = 1.51 is
		        // below 3, so the factor becomes 166 / 207 = 0.80.
		        resizeKoef = screenHeight / 3 / 207f;
		    }
        }

        // Only x and y are scaled. PanelBottom sits under AnchorBottom and takes its scale from
        // it; AnchorBottomLeftNoResize is not touched.
        PanelTopLeft.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);
        PanelTopRight.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);
        PanelTop.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);

        PanelBottomLeft.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);
        PanelBottomRight.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);
        AnchorBottom.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);


        PanelCenter.transform.localScale = new Vector3(resizeKoef, resizeKoef, 1);
		// The unscaled centre panel instead clips to the whole virtual screen, centred on its
		// origin.
		PanelCenterNoResize.GetComponent<UIPanel>().clipRange = new Vector4(0f, 0f, screenWidth, screenHeight);

        // resize friendslist to be sure it fits screen height
	    var friendListGm = FindObjectOfType(typeof (FriendList)) as FriendList;
		// FindObjectOfType yields null when no FriendList is in the scene, and the resize is then
		// skipped.
		if(friendListGm != null)
            friendListGm.Resize();
	}

    // Use this for initialization
	public void ManualStart() {
		// If no UIRoot exists yet, the UIRoot prefab is instantiated and the search repeated. If
		// none of the roots found uses PixelPerfect scaling, uiRoot2D is not assigned here and the
		// lines below depend on an earlier value.
		var roots = FindObjectsOfType(typeof(UIRoot)).Cast<UIRoot>().ToList();
		if (roots.Count == 0) {
			InstantiatePrefab("ui/UIRoot");
			roots = FindObjectsOfType(typeof(UIRoot)).Cast<UIRoot>().ToList();
		}

		// When several roots share a kind, the last one found wins.
		foreach (var uiRootTemp in roots) {
			if (uiRootTemp.scalingStyle == UIRoot.Scaling.PixelPerfect) {
				uiRoot2D = uiRootTemp;
			} else {
				Debug.LogWarning("Found 3D Camera!");
				uiRoot3D = uiRootTemp;
			}
		}

		// Resets the scale of the 2D root's parent. It then moves the 2D and 3D roots to opposite
		// far offsets so they sit well apart in world space.
		uiRoot2D.transform.parent.localScale = Vector3.one;

		uiRoot2D.transform.localPosition = new Vector3(10000, 10000, 10000);
		if (uiRoot3D != null) {
            uiRoot3D.transform.localPosition = new Vector3(-10000, -10000, -10000);

			PanelCenter3D = uiRoot3D.transform.Find("PanelCenter3D").gameObject;

			// Whenever a 3D root exists, both popup fields point at its panel, so the NoResize
			// popups also open there.
			PopupPanel = PanelCenter3D;
			PopupPanelNoResize = PanelCenter3D;
		}

	    GuiCamera = uiRoot2D.transform.FindChild("NGUICamera").camera;

        var Anchors = GuiCamera.transform.Find("Anchors");
        PanelBottomLeft = Anchors.Find("AnchorBottomLeft").Find("PanelBottomLeft").gameObject;
	    PanelBottomRight = Anchors.Find("AnchorBottomRight").Find("PanelBottomRight").gameObject;
        AnchorBottom = Anchors.Find("AnchorBottom").gameObject;
	    AnchorBottomLeftNoResize = Anchors.Find("AnchorBottomLeft").gameObject;
        PanelBottom = AnchorBottom.transform.Find("PanelBottom").gameObject;


        PanelTopLeft = Anchors.Find("AnchorTopLeft").Find("PanelTopLeft").gameObject;
        PanelTopRight = Anchors.Find("AnchorTopRight").Find("PanelTopRight").gameObject;
        PanelTop = Anchors.Find("AnchorTop").Find("PanelTop").gameObject;

        PanelCenter = Anchors.Find("AnchorCenter").Find("PanelCenter").gameObject;
        PanelCenterNoResize = Anchors.Find("AnchorCenter").Find("PanelCenterNoResize").gameObject;       

		// Selecting popup anchors
		if (PopupPanel == null)PopupPanel = PanelCenter;
		// These fallbacks run last, so they only fill fields the 3D branch left null. Being
		// static, the fields keep values from any earlier call.
		if (PopupPanelNoResize == null)PopupPanelNoResize = PanelCenterNoResize;
    }

	/// <summary>
	/// Each call turns every message queued in Session.MessageBoxes into a message box under
	/// PopupPanel and then empties the list.
	/// </summary>
	public void ManualUpdate () {
		// Rendering message boxes
		foreach (var message in Session.MessageBoxes) {
			var child = NGUITools.AddChild(PopupPanel, MessageBox.gameObject).transform;
			child.localPosition = new Vector3(0, 0, -100);
			child.FindChild("Text").GetComponent<UILabel>().text = message;
		}
		// Cleared only after the loop, since removing items from a List while enumerating it with
		// foreach throws InvalidOperationException.
		Session.MessageBoxes.Clear();
	}

	public static void AddResourceListener(IResourcesListener resourcesListener) {
		ResourceListeners.Add(resourcesListener);
	}

	public static void RemoveResourceListener(IResourcesListener resourcesListener) {
		// Removes only the first matching entry; removing an unknown listener does nothing.
		ResourceListeners.Remove(resourcesListener);
	}

	public static void UpdateResourceListeners() {
		// Listeners must not add or remove listeners from inside UpdateResources, because the list
		// is being enumerated and would throw InvalidOperationException.
		foreach (var l in ResourceListeners) {
			l.UpdateResources();
		}
	}

	#region Popups

	/// <summary>
	/// When gifts cannot be sent now, this shows GiftNotSentTimerPopup if sending is allowed in
	/// general and GiftNotSentInvitePopup otherwise. In both branches action becomes the close
	/// callback of the popup that opens.
	/// </summary>
	public static void SendMassGift(Transform prevPopup = null, System.Action action = null) {
	    if (Session.IntegrationService.LoginData.CanGiftsBeSentNow) {
	        var massGiftPrefab = PrefabLibrary.GetPopup(typeof(SendMassGiftPopup));
	        var selectSocialPopup = NGUITools.AddChild(PopupPanel, massGiftPrefab.gameObject).GetComponent<SendMassGiftPopup>();
	        selectSocialPopup.ReloadFriends();
	        selectSocialPopup.onClose = action;
	        selectSocialPopup.StartAnimation(prevPopup);
	    }else {
	        ShowDefaultIngamePopup(prevPopup, action, Session.IntegrationService.LoginData.CanGiftsBeSentInGeneral ? typeof(GiftNotSentTimerPopup) : typeof(GiftNotSentInvitePopup));
            
        } 
	}

	/// <summary>
	/// Pattern used by most methods below: fetch the prefab registered for the popup type and
	/// instantiate it as a child of PopupPanel. Then fill in its data, set onClose and start the
	/// show animation from prevPopup.
	/// </summary>
	public static void ShowDailyPopup(Transform prevPopup, BonusResponse bonusResponse, System.Action updateDailyBonus) {
		var prefab = PrefabLibrary.GetPopup(typeof(DailyBonusPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<DailyBonusPopup>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation(prevPopup);
	}

	public static void ShowBonusRubyPopup(Transform prevPopup, BonusResponse bonusResponse, System.Action updateDailyBonus) {
		var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupRuby));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BonusPopupRuby>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation(prevPopup);
	}

	public static void ShowBonusGoldPopup(Transform prevPopup, BonusResponse bonusResponse, System.Action updateDailyBonus) {
		var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupGold));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BonusPopupGold>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation(prevPopup);
	}

	public static void ShowBonusArtifactPopup(Transform prevPopup, BonusResponse bonusResponse, System.Action updateDailyBonus) {
		var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupArtifact));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BonusPopupArtifact>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation(prevPopup);
	}

	public static void ShowBonusLifePopup(Transform prevPopup, BonusResponse bonusResponse, System.Action updateDailyBonus) {
		var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupLife));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BonusPopupLife>();
		popup.SetBonus(bonusResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation(prevPopup);
	}

	public static void ShowReceivedGiftPopup(Transform prevPopup, GiftResponse giftResponse, System.Action updateDailyBonus) {
		var prefab = PrefabLibrary.GetPopup(typeof(ReceivedGiftPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<ReceivedGiftPopup>();
		popup.SetGift(giftResponse);
		popup.onClose = updateDailyBonus;
		popup.StartAnimation(prevPopup);
	}

    /// <summary>
    /// Works for any popup type whose prefab carries an IngamePopup component; for other types
    /// GetComponent returns null and the next line throws.
    /// </summary>
    public static void ShowDefaultIngamePopup(Transform prevPopup, System.Action close, Type type) {
		var prefab = PrefabLibrary.GetPopup(type);
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<IngamePopup>();
		popup.onClose = close;
		popup.StartAnimation(prevPopup);
	}

	/// <summary>
	/// Same gift gate as SendMassGift, for a single friend.
	/// </summary>
	public static void SendGiftPopup(Transform prevPopup, System.Action action, FriendInfo friendInfo) {
	    if (Session.IntegrationService.LoginData.CanGiftsBeSentNow) {
	        var prefab = PrefabLibrary.GetPopup(typeof(SendGiftPopup));
	        var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<SendGiftPopup>();
	        popup.SetFriendInfo(friendInfo);
	        popup.onClose = action;
	        popup.StartAnimation(prevPopup);
	    }else {
	        ShowDefaultIngamePopup(prevPopup, action, Session.IntegrationService.LoginData.CanGiftsBeSentInGeneral ? typeof(GiftNotSentTimerPopup) : typeof(GiftNotSentInvitePopup));
	    }
        
	}

	public static void ShowProfilePanelPopup(Transform prevPopup, System.Action close = null) {
		var prefab = PrefabLibrary.GetPopup(typeof(ProfilePanel));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<ProfilePanel>();
		popup.UpdateData();
		popup.onClose = close;
		popup.StartAnimation(prevPopup);
	}

	/// <summary>
	/// gold defaults to 1; descrKey and the callbacks are handed straight to the window.
	/// </summary>
	public static void OpenGoldPaymentWindow(Transform prevPopup = null, int gold = 1, string descrKey = null, System.Action onClose = null, System.Action onConvert = null) {
		var prefab = PrefabLibrary.GetPopup(typeof(BuyGoldScreenNew));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BuyGoldScreenNew>();
		popup.onConvert = onConvert;
		popup.SetGold(gold);
		popup.SetDescrKey(@descrKey);
		popup.StartAnimation(prevPopup);
		popup.onClose = onClose;
	}

	public static void OpenGoldBigPaymentWindow(Transform prevPopup = null, int gold = 1, string descrKey = null, System.Action onClose = null, System.Action onConvert = null) {
		var prefab = PrefabLibrary.GetPopup(typeof(BuyGoldBigScreenNew));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BuyGoldBigScreenNew>();
		popup.StartAnimation(prevPopup);
		popup.onClose = onClose;
	}

	public static void OpenPaymentWindow(Transform prevPopup = null, System.Action onClose = null) {
		var prefab = PrefabLibrary.GetPopup(typeof (BuyScreenNew));
		paymentWindow = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<BuyScreenNew>();

		paymentWindow.StartAnimation(prevPopup);
		paymentWindow.onClose = onClose;
	}

	public static void ShowLifeAndVipPopup(Transform prevPopup = null, System.Action onClose = null) {
	    // The number of missing lives picks the popup. Example: with a maximum of 5 and 3 lives
	    // the difference is 2, so LifePopup opens; at 5 lives it is 0 and VipPopup opens instead.
	    if (RubySetup.MaxLives - Session.IntegrationService.Get(WealthType.LIVES) > 0) {
	        var prefab = PrefabLibrary.GetPopup(typeof (LifePopup));
	        var lifePopup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<LifePopup>();
	        lifePopup.SetMissingLives();
	        lifePopup.onClose = onClose;
	        lifePopup.StartAnimation(prevPopup);
	    } else {
	        var vipPrefab = PrefabLibrary.GetPopup(typeof (VipPopup));
	        var vipPopup = NGUITools.AddChild(PopupPanel, vipPrefab.gameObject).GetComponent<VipPopup>();
	        vipPopup.onClose = onClose;
	        vipPopup.SetText();
	        vipPopup.StartAnimation(prevPopup);
	    }

	}

	public static void ShowDifficultySelector(LevelConfig currentLevel, System.Action action = null) {
		var prefab = PrefabLibrary.GetPopup(typeof (DifficultySelector));
        // Play needs at least one life or an active premium account enchant. Otherwise the
        // life/VIP popup opens, and when it closes the selector is retried only if lives are now
        // above zero.
        if (Session.IntegrationService.Get(WealthType.LIVES) > 0 || Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT)) {
			// Unity's == null is also true for a destroyed object, so a selector destroyed since
			// the last call is recreated; otherwise the cached one is reused and reconfigured.
			if (difficultySelector == null) {
				difficultySelector = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<DifficultySelector>();
			}
			difficultySelector.localPlayer = Session.sessionPlayer;
			difficultySelector.SetLevel(currentLevel, action);
			difficultySelector.StartAnimation();
		} else {
			ShowLifeAndVipPopup(null, () => {
                if (Session.IntegrationService.Get(WealthType.LIVES) > 0) {
					ShowDifficultySelector(currentLevel, action);
				}
			});
		}
	}

	public static void ShowArtifactPopup(Transform parentTransform, Artifact artifact, System.Action close, ArtifactPopup.PopupType popupType, string header, string descr, string iconName, bool showRepair = false, bool showShare = false, System.Action onRepairSuccess = null) {
		var prefab = PrefabLibrary.GetPopup(typeof(ArtifactPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<ArtifactPopup>();
		popup.StartAnimation(parentTransform);
		popup.SetArtifact(artifact);
		popup.onClose = close;
		popup.onRepairSuccess = onRepairSuccess;
		popup.SetText(popupType, header, descr, iconName, showRepair, showShare);
	}

	public static void ShowWinScreenNewItemsAvailable(Transform parentTransform, WinScreenNewItemsAvailable.EventType eventType, List<BuildingKind> buildingList = null, List<SpellKind> spellList = null, List<MonsterKind> unitList = null, System.Action close = null) {
		// Shows nothing when all three lists are null or empty. In that case close is never
		// invoked, so callers cannot use it to continue.
		if ((buildingList != null && buildingList.Count > 0) || (spellList != null && spellList.Count > 0) || (unitList != null && unitList.Count > 0)) {
			var prefab = PrefabLibrary.GetPopup(typeof (WinScreenNewItemsAvailable));
			var winScreenNewItemsAvailable = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<WinScreenNewItemsAvailable>();
			winScreenNewItemsAvailable.SetType(eventType);
			winScreenNewItemsAvailable.buildingList = buildingList;
			winScreenNewItemsAvailable.spellList = spellList;
			winScreenNewItemsAvailable.unitList = unitList;
			winScreenNewItemsAvailable.StartAnimation(parentTransform);
			winScreenNewItemsAvailable.onClose = close;
		}
	}

	#region Ingame Popups

	/// <summary>
	/// A single cached popup is created on first use and then reused, receiving the new artifact
	/// and anchor transform on each call.
	/// </summary>
	public static void ShowArtifactMenuPopup(Transform trans, Artifact art) {
		var prefab = PrefabLibrary.GetPopup(typeof(ArtifactMenuPopup));

		if (artifactMenuPopup == null) {
            artifactMenuPopup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<ArtifactMenuPopup>();
        }

		artifactMenuPopup.SetArtifact(art);
		artifactMenuPopup.StartAnimation(trans);
	}

    /// <summary>
    /// Small unit, building and spell popups go under PopupPanelNoResize, which UpdateResizeKoef
    /// does not scale when it is PanelCenterNoResize. The small item popup below uses the scaled
    /// PopupPanel.
    /// </summary>
    public static void ShowSmallUnitPopup(Transform prevPopup, MonsterKind monsterKind, System.Action action = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(SmallUnitPopup));
        var smallUnitPopup = NGUITools.AddChild(PopupPanelNoResize, prefab.gameObject).GetComponent<SmallUnitPopup>();

        smallUnitPopup.SetMonsterKind(monsterKind);
        smallUnitPopup.onClose = action;
        smallUnitPopup.StartAnimation(prevPopup);
    }

    public static void ShowSmallBuildingPopup(Transform prevPopup, BuildingKind buildingKind, System.Action action = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(SmallBuildingPopup));
        var smallBuildingPopup = NGUITools.AddChild(PopupPanelNoResize, prefab.gameObject).GetComponent<SmallBuildingPopup>();
        smallBuildingPopup.SetBuildingKind(buildingKind);
        smallBuildingPopup.onClose = action;
        smallBuildingPopup.StartAnimation(prevPopup);
    }


    public static void ShowSmallSpellPopup(Transform prevPopup, SpellKind spellKind, System.Action action = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(SmallSpellPopup));
        var smallSpellPopup = NGUITools.AddChild(PopupPanelNoResize, prefab.gameObject).GetComponent<SmallSpellPopup>();

        smallSpellPopup.SetSpellKind(spellKind);
        smallSpellPopup.onClose = action;
        smallSpellPopup.StartAnimation(prevPopup);
    }


    public static void ShowSmallItemPopup(Transform prevPopup, string spriteName, string text, System.Action action = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(SmallItemPopup));
        var smallItemPopup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<SmallItemPopup>();

        smallItemPopup.SetItem(spriteName, text);
        smallItemPopup.onClose = action;
        smallItemPopup.StartAnimation(prevPopup);
    }

    public static void ShowStatisticsPopup(Transform prevPopup, GameInfo gameInfo, string stats, System.Action action = null) {
		var prefab = PrefabLibrary.GetPopup(typeof(StatisticsPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<StatisticsPopup>();
		popup.onClose = action;
		popup.gameInfo = gameInfo;
		popup.stats = stats;
		popup.StartAnimation(prevPopup);
	}

	public static void ShowWaitingRubyPopup(Transform prevPopup) {
		var prefab = PrefabLibrary.GetPopup(typeof(WaitingRubyPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<WaitingRubyPopup>();

	    // Shows the ruby balance read from the integration service at the moment the popup opens.
	    popup.SetRubies(Session.IntegrationService.Get(WealthType.RUBIES));
		popup.StartAnimation(prevPopup);
	}

	public static void ShowCollectArtifactPopup(Transform prevPopup, Artifact artifact) {
		var prefab = PrefabLibrary.GetPopup(typeof(CollectArtifactPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<CollectArtifactPopup>();

		popup.SetArtifact(artifact);
		popup.StartAnimation(prevPopup);
	}

	public static void ShowEquipmentScreenPopup(Transform prevPopup) {
		var prefab = PrefabLibrary.GetPopup(typeof(EquipmentScreenPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<EquipmentScreenPopup>();

		popup.StartAnimation(prevPopup);
	}

	/// <summary>
	/// Sharpen, repair and sell popups call StandartItemSlot.UpdateCursor(true) before opening and
	/// use ShowPopup rather than StartAnimation.
	/// </summary>
	public static void ShowSharpenPopup(Transform prevPopup, Artifact item, System.Action onClose) {
		var prefab = PrefabLibrary.GetPopup(typeof(SharpenPopup));

		StandartItemSlot.UpdateCursor(true);
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<SharpenPopup>();
		popup.SetArtifact(item);
		popup.onClose = onClose;
		popup.ShowPopup(prevPopup);
	}

	public static void OpenRepairPopup(Transform prevPopup, Artifact item, System.Action onCloseAction = null, System.Action onRepairSuccess = null) {
		// A null item returns before the cursor is touched, and no popup opens.
		if (item == null) {
			return;
		}
		
		var prefab = PrefabLibrary.GetPopup(typeof(RepairPopup));
		Debug.Log("Removing cursor");
		StandartItemSlot.UpdateCursor(true);
		
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<RepairPopup>();
		popup.setArtifact(item);
		popup.onRepairSuccess = onRepairSuccess;
		// The wrapper runs the caller's action first and then UpdateCursor(false), which runs even
		// when onCloseAction is null.
		popup.onClose = () => {
			if (onCloseAction != null) onCloseAction();
			StandartItemSlot.UpdateCursor(false);
		};
		popup.ShowPopup(prevPopup);
	}
	
	public static void OpenSellPopup(Transform prevPopup, Artifact item, System.Action action) {
		// A null item returns early as in OpenRepairPopup; here the caller's action is passed to
		// onClose unchanged.
		if (item == null) {
			return;
		}

		StandartItemSlot.UpdateCursor(true);

		var prefab = PrefabLibrary.GetPopup(typeof(SellPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<SellPopup>();

		popup.SetArtifact(item);
		popup.onClose = action;
		popup.ShowPopup(prevPopup);
	}

	public static void OpenSkillInfoPopup(Transform prevPopup, SessionPlayer sessionPlayer, System.Action action = null) {
		var prefab = PrefabLibrary.GetPopup(typeof(SkillInfoPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<SkillInfoPopup>();
		popup.onClose = action;
		popup.SetSessionPlayer(sessionPlayer);
		popup.StartAnimation(prevPopup);
	}

	public static void DestroyConfirmPopup(Transform prevPopup, Building building) {
		var prefab = PrefabLibrary.GetPopup(typeof(DestroyConfirmPopup));
		var popup = NGUITools.AddChild(PopupPanel, prefab.gameObject).GetComponent<DestroyConfirmPopup>();
		popup.SetBuilding(building);
		popup.StartAnimation(prevPopup);
	}
    
	#endregion

	#region Popups queue

	/// <summary>
	/// Show actions in arrival order; the entry at index 0 is the popup currently on screen.
	/// </summary>
	static List<System.Action> PopupQueue = new List<System.Action>();
	/// <summary>
	/// Runs the action at once only when it is the sole entry; otherwise it waits for
	/// RunPopupQueue. Null actions are never queued.
	/// </summary>
	public static void AddPopupQueue(System.Action showPopupAction) {
		if (showPopupAction != null) {
			PopupQueue.Add(showPopupAction);
		}
		if(PopupQueue != null && PopupQueue.Count == 1) {
			PopupQueue[0]();	
		}		
	}
	
	/// <summary>
	/// Needs calling from the shown popup's close. Example: add A (shown at once), then add B
	/// (queued). Closing A calls this, so A is removed and B runs. Closing B removes it and leaves
	/// the queue empty.
	/// </summary>
	public static void RunPopupQueue() {
		if (PopupQueue != null && PopupQueue.Count > 0) {
			// The shown entry stays at the front until its popup closes, so while it is shown it
			// still counts and blocks AddPopupQueue from starting another; the close removes it and
			// shows the next.
			PopupQueue.RemoveAt(0);
			if (PopupQueue.Count > 0) PopupQueue[0]();
		}
	}

	#endregion

	#endregion
}
