/*
 * Shows modal popups that fade and slide into place, stack toward the camera and pause
 * single-player games while open. A static list holds the popups that have been shown, and a
 * static z value places each new one 70 units further along negative z than the one below.
 * StartAnimation registers the popup, blocks input with a full-screen collider, pauses and
 * animates it in. SlowHide and Close animate it out, deactivate it, run onClose, destroy it unless
 * persistent and undo the pause. Derived popups extend the behaviour through the Manual* methods
 * and the Before/After virtuals, because the Unity event methods here are not virtual.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IngamePopup : MonoBehaviour {
	public UIButton CloseCross;
	public UIButton CloseButton;
	
	private bool is3D = false;
	
	/// <summary>
	/// 0.2 seconds for every show and hide animation.
	/// </summary>
	private const Single ShowHideTime = 200 / 1000f;
	private const Single ShowHidePosition = 100; // position delta from where focused item appears
	private const UITweener.Method OpenMethod = UITweener.Method.EaseOut;
	private const UITweener.Method CloseMethod = UITweener.Method.EaseIn;
	private const int PopupZOffset = 70; // z-index offset between multiple popups
	
	/// <summary>
	/// Collected from the children each time the popup is shown; each gets its own alpha tween on
	/// show and hide.
	/// </summary>
	internal List<UIPanel> panels =  new List<UIPanel>();
	internal List<UITexture> textures = new List<UITexture>();
	
	internal Action onClose;
	internal Boolean persistent = false;
	
	public AudioClip openPopupSound;
	public AudioClip closePopupSound;
	
	private Boolean popupShown = false; // true for a fully shown popup, reset to false to start close animation
	private Boolean popupInHidingProcess;
	
	private GameObject disableCollider;

	/// <summary>
	/// Shared z of the most recently placed popup; zero means stacking starts over.
	/// </summary>
	private static Vector3 lastPosition = new Vector3(0f, 0f, -100f);
	internal static List<IngamePopup> popups = new List<IngamePopup>(); // popups currently visible
	
	static UIStatus prevStatus = UIStatus.Normal();
	
	/// <summary>
	/// True while this popup holds a pause pushed in Pause; other popups check it before saving or
	/// restoring the UI status.
	/// </summary>
	private bool alreadyPaused = false;
	
	
	protected void Update()
	{
		// The back input only ever closes the topmost popup, see CloseLast.
		if (Utils.Back())
		{
			CloseLast();
		}
		
		ManualUpdate();
	}
	
	protected void OnDestroy()
	{
		popups.Remove(this);
		
		// With one popup left, it is moved back to the base depth and stacking restarts from zero.
		if (popups.Count == 1)
		{
			popups[0].transform.localPosition = new Vector3(0f, 0f, -PopupZOffset);
			lastPosition = Vector3.zero;
		}
		
		// Removes the resource listener that Awake added for popups implementing
		// IResourcesListener.
		if (this is IResourcesListener)
		{
			RemoveResourceListener();
		}
		
		ManualOnDestroy();
	}
	
	protected void Awake()
	{
		if (this is IResourcesListener)
		{
			AddResourceListener();
		}
		
		if (CloseCross != null)
		{
			UIEventListener.Get(CloseCross.gameObject).onClick = delegate(GameObject button) {
				Close();
			};
		}
		
		if (CloseButton != null)
		{
			UIEventListener.Get(CloseButton.gameObject).onClick = delegate(GameObject button) {
				Close();
			};
		}
		
		ManualAwake();
	}
	
	protected void Start()
	{
		ManualStart();
	}

	protected virtual void ManualUpdate()
	{
		
	}
	protected virtual void ManualOnDestroy()
	{
		
	}
	
	protected virtual void ManualAwake()
	{
		
	}
	
	protected virtual void ManualStart()
	{
		
	}
	
	protected void SetCollider()
	{
		
		if (CloseCross != null)
		{
			UIEventListener.Get(CloseCross.gameObject).onClick = delegate(GameObject button) {
				Close();
			};
		}
		
		if (CloseButton != null)
		{
			UIEventListener.Get(CloseButton.gameObject).onClick = delegate(GameObject button) {
				Close();
			};
		}
		
		// Registration happens on show, not in Awake, so the list only holds popups that have been
		// shown and not yet destroyed.
		if (!popups.Contains(this))
		{
			popups.Add(this);
		}
		
		// Created once and kept inactive; DisableButtons turns it on to swallow clicks while
		// animations run.
		if (disableCollider == null)
		{
			disableCollider = new GameObject();
			disableCollider.transform.parent = transform;
			disableCollider.transform.localScale = new Vector3(GuiBase.screenWidth/GuiBase.resizeKoef, GuiBase.screenHeight/GuiBase.resizeKoef);
			disableCollider.transform.localPosition = new Vector3(0f, 0f, -30f);
			BoxCollider collider = disableCollider.AddComponent<BoxCollider>();
			collider.size = new Vector3(1f, 1f, 1f);
			
			disableCollider.SetActive(false);
		}
		
		UpdatePanelsAndTextures();
	}
	
	protected void Pause()
	{
		// Network games never pause; prevStatus is saved by the first pausing popup so the last
		// one's Unpause can restore the UI status.
		if (Session.GameType != GameType.Network && The.gameLogic != null && !The.gameLogic.GameEnded)
		{
			if (!popups.Exists(p => p.alreadyPaused)) prevStatus = The.ui.uiStatus;
			The.ui.uiStatus = UIStatus.Popup();
			The.gameLogic.PushPause(false);
			alreadyPaused = true;
		}
	}
	
	protected void Unpause()
	{
		if (Session.GameType != GameType.Network && The.gameLogic != null)
		{
			if (!The.gameLogic.GameEnded)
			{
				// PopPause is skipped once the game has ended, matching Pause, which never pushes
				// then.
				The.gameLogic.PopPause();
				alreadyPaused = false;
			}
			// Restores the saved status only when no other popup still holds a pause.
			if (!popups.Exists(p => p != this && p.alreadyPaused)) The.ui.uiStatus = prevStatus;
		}
	}
	
	public virtual void AnimateListener()
	{
		
	}
	
    public void RemoveResourceListener() 
	{
        IResourcesListener listener = this as IResourcesListener;
        if (listener != null) 
		{
            GuiBase.RemoveResourceListener(listener);
        }
    }

	public void AddResourceListener() 
	{
        IResourcesListener listener = this as IResourcesListener;
        if (listener != null) 
		{
            GuiBase.AddResourceListener(listener);
        }
    }
	
	public GameObject GetGameObject()
	{
		return gameObject;
	}

    void UpdatePanelsAndTextures()
	{
        foreach (UIPanel panel in transform.GetComponentsInChildren<UIPanel>()) 
		{
            if (!panels.Contains(panel)) 
			{
                panels.Add(panel);
            }
        }
        foreach (UITexture texture in transform.GetComponentsInChildren<UITexture>()) 
		{
            if (!textures.Contains(texture)) 
			{
                textures.Add(texture);
            }
        }
	}
	
	internal void StartAnimation()
	{
		StartAnimation(null);
		
	}
	
	internal void StartAnimation(Transform prevPopup)
	{
		// Popups parented under the 3D centre panel always use the base depth and get a tilt
		// animation.
		if (GuiBase.PanelCenter3D != null && transform.parent.name == GuiBase.PanelCenter3D.name)
		{
			is3D = true;	
		}
		
		
		if (prevPopup != null)
		{
			if (GetLastPosition(prevPopup) == Vector3.zero)
			{
				lastPosition = new Vector3(0f, 0f, -PopupZOffset);
			} else {
				// Example: above a popup at z -70 with lastPosition -70, the new z is min(-140,
				// -140) = -140, and a third popup gets -210; the minimum keeps the new popup in
				// front of both the given one and the last placed one.
				lastPosition = new Vector3(0f, 0f, Mathf.Min(GetLastPosition(prevPopup).z - PopupZOffset, lastPosition.z - PopupZOffset));
			}
		} else {
			if (GetLastPosition() == Vector3.zero)
			{
				lastPosition = new Vector3(0f, 0f, -PopupZOffset);
			} else {
				lastPosition = new Vector3(0f, 0f, Mathf.Min(GetLastPosition().z - PopupZOffset, lastPosition.z - PopupZOffset));
			}
		}
		
		if (is3D)
		{
			// 3D popups always sit at the base depth; BeforeStartAnimation closes the others.
			lastPosition = new Vector3(0f, 0f, -PopupZOffset);
		}
		
		StartAnimation(lastPosition);
	}
	
	
	internal void StartAnimation(Vector3 to) {
		// Skipping Pause for a popup that already holds one avoids pushing a second pause when it
		// is re-animated, for example by CheckInvisiblePopups.
		if (!alreadyPaused)
		{
			Pause();	
		}
		// Runs before SetCollider registers this popup, so in 3D mode CloseAll closes the other
		// popups and not a newly shown one.
		BeforeStartAnimation();
		SetCollider();
		popupShown = true;
	
		DisableButtons();
	
		TweenAlpha.Begin(gameObject, ShowHideTime, 1).from = 0.0f;
		foreach (UIPanel panel in panels) 
		{
			TweenAlpha.Begin(panel.gameObject, ShowHideTime, 1).from = 0.0f;
			// Alpha is zeroed at once so panels do not show at full opacity before the tween's
			// first update.
			panel.alpha = 0.0f;
		}
		foreach (UITexture texture in textures) 
		{
			TweenAlpha.Begin(texture.gameObject, ShowHideTime, 1).from = 0.0f;
			texture.alpha = 0.0f;
		}
		
		var tween = TweenPosition.Begin(gameObject, ShowHideTime, to);
		tween.method = OpenMethod;
		
		// The popup starts 100 units below its target and slides up while fading in.
		transform.localPosition = new Vector3(to.x, to.y - ShowHidePosition, to.z);
		tween.from = new Vector3(to.x, to.y - ShowHidePosition, to.z);
			
		// Input stays blocked by the collider until the slide finishes.
		tween.onFinished = delegate(UITweener a) {
			EnableButtons();
			AfterStartAnimationEnded();
			AfterStartAnimation();
		};
		
		NGUITools.PlaySound(openPopupSound);	
		NGUITools.SetActive(gameObject, true);
	
	}

	protected virtual void AfterStartAnimation()
	{
	}

	public static void CloseAll()
	{
		foreach (IngamePopup popup in popups)
		{
			popup.Close();
		}
	}

	// apply transformations before popup appears
	void BeforeStartAnimation() 
	{
		if (is3D)
		{
			CloseAll();
			transform.localRotation = Quaternion.Euler(1, 6, 0);
			var tween = TweenRotation.Begin(gameObject, ShowHideTime, Quaternion.Euler(1, 4, 0));
			tween.method = UITweener.Method.EaseInOut;
			tween.onFinished = delegate(UITweener a) {
			};
		}
	}
	
	void AfterStartAnimationEnded()
	{
		if (is3D)
		{
			PanWithMouse panWithMouse = GetComponent<PanWithMouse>();
			if (panWithMouse == null) panWithMouse = gameObject.AddComponent<PanWithMouse>();
			// The fully shown 3D popup follows the mouse by up to 3 degrees on each axis.
			panWithMouse.degrees = new Vector2(3, 3);
		}
	}
	
	void AddUIButtonKeys()
	{
		List<GameObject> buttons = new List<GameObject>();
		foreach (UIButton button in transform.GetComponentsInChildren<UIButton>())
		{
			if (CloseCross == null || button.gameObject != CloseCross.gameObject)
			{
				if (CloseButton == null || button.gameObject != CloseButton.gameObject)
				{
					if (!buttons.Contains(button.gameObject))
					{
						buttons.Add(button.gameObject);
					}
				}
			}
		}
		
		foreach (UIImageButton button in transform.GetComponentsInChildren<UIImageButton>())
		{
			if (CloseCross == null || button.gameObject != CloseCross.gameObject)
			{
				if (CloseButton == null || button.gameObject != CloseButton.gameObject)
				{
					if (!buttons.Contains(button.gameObject))
					{
						buttons.Add(button.gameObject);
					}
				}
			}
		}
		
		// Close controls are appended after all other buttons, so they come last in the key
		// navigation chain.
		if (CloseButton != null)
		{
			buttons.Add(CloseButton.gameObject);	
		}
		if (CloseCross != null)
		{
			buttons.Add(CloseCross.gameObject);	
		}
		
		GameObject previous = null;
		foreach (GameObject button in buttons)
		{
			Debug.Log(button.name);
			UIButtonKeys btnKey = button.GetComponent<UIButtonKeys>();
			if (btnKey == null)
			{
				btnKey = button.AddComponent<UIButtonKeys>();
			}
			
			if (previous != null)
			{
				UIButtonKeys previousButton = previous.GetComponent<UIButtonKeys>();
				
				// Each button's right and down lead to the previous button, and the previous one's
				// left and up lead back here, only where none were set, so links configured in the
				// scene are kept.
				if (btnKey.selectOnRight == null && btnKey.selectOnDown == null)
				{
					btnKey.selectOnRight = previousButton;
					btnKey.selectOnDown = previousButton;
				}
				if (previousButton.selectOnLeft == null && previousButton.selectOnUp == null)
				{
					previousButton.selectOnLeft = button.GetComponent<UIButtonKeys>();
					previousButton.selectOnUp = button.GetComponent<UIButtonKeys>();
				}
			}
			previous = button;
		}
		
		foreach (GameObject button in buttons)
		{
			// The first button in the list with an enabled collider becomes the starting
			// selection.
			if (button.collider.enabled)
			{
				Debug.Log("Activew: " + button.name);
				button.GetComponent<UIButtonKeys>().startsSelected = true;
				button.GetComponent<UIButtonKeys>().enabled = false;
				button.GetComponent<UIButtonKeys>().enabled = true;
				// If the current selection is inactive, selection moves here; otherwise the button
				// only gets a hover notification.
				if (!NGUITools.GetActive(UICamera.selectedObject))
				{
					UICamera.selectedObject = button;
				} else {
					UICamera.Notify(button, "OnHover", true);
				}
				break;
			}
		}
	}
	
	protected virtual void BeforeClose()
	{
	}
	
	public Boolean IsActive()
	{
		return gameObject.activeSelf && popupShown;
	}
	
	public void SlowHide(Boolean close = false)
	{
		// Before hiding, the first shown popup found behind the camera is re-animated to this
		// popup's position.
		CheckInvisiblePopups(transform.localPosition);
		
		GuiBase.RunPopupQueue();
		
		BeforeClose();

		if (popups.Count == 1)
		{
			// Hiding the last registered popup resets stacking so the next one opens at the base
			// depth.
			lastPosition = Vector3.zero;	
		}
	
		// popupInHidingProcess lets a second hide during the fade-out restart the animation
		// instead of deactivating at once.
		if (popupShown || popupInHidingProcess)
		{
			popupShown = false;
			popupInHidingProcess = true;
			
			
			DisableButtons();

			TweenAlpha.Begin(gameObject, ShowHideTime, 0).from = 1.0f;
			foreach (UIPanel panel in panels) 
			{
				TweenAlpha.Begin(panel.gameObject, ShowHideTime, 0).from = 1.0f;
			}
			foreach (UITexture texture in textures) 
			{
				TweenAlpha.Begin(texture.gameObject, ShowHideTime, 0).from = 1.0f;
			}
			
			
			var tween = TweenPosition.Begin(gameObject, ShowHideTime, 
				new Vector3(transform.localPosition.x, 
				            Mathf.Min(transform.localPosition.y + ShowHidePosition, GuiBase.screenHeight),
				            transform.localPosition.z));
			tween.method = CloseMethod;
			tween.onFinished = delegate(UITweener a) {
				NGUITools.SetActive(gameObject, false);
				popupInHidingProcess = false;
				
				if (close) { 
					if (onClose != null)
					{
						onClose();
					}
                	if (!persistent) 
					{
						NGUITools.Destroy(gameObject);
					}
				}
				// Unpause runs last, after onClose and the destroy call, once the popup has
				// finished hiding.
				Unpause();
			};
			NGUITools.PlaySound(closePopupSound);
			
		} else {
			// A popup that is neither shown nor hiding is deactivated and closed at once, without
			// animation and without Unpause.
			NGUITools.SetActive(gameObject, false);
			if (close) { 
				Debug.Log("Calling close111");
				if (onClose != null)
				{
					onClose();
				}
                if (!persistent) 
				{
					NGUITools.Destroy(gameObject);
				}
			}
		}

	}
	
	public void Close()
	{		
		SlowHide(true);
	}
	
	protected void DisableButtons()
	{
		if (disableCollider != null)
		{
			// Rescaled on each use so it covers the current screen size.
			disableCollider.transform.localScale = new Vector3(GuiBase.screenWidth/GuiBase.resizeKoef, GuiBase.screenHeight/GuiBase.resizeKoef);
			disableCollider.SetActive(true);
		} else {
			Debug.LogWarning("disable collider not found!");	
		}
	}
	
	protected void EnableButtons()
	{
		if (disableCollider != null)
		{
			disableCollider.SetActive(false);
		} else {
			Debug.LogWarning("disable collider not found!");	
		}
	}
	
	Vector3 GetLastPosition(Transform prevPopup = null)
	{
		if (prevPopup == null)
		{
			if (popups.Count > 0)
			{
				IngamePopup pp = popups[popups.Count - 1];
				// A lone popup that is not shown, or this popup itself on top, yields zero, which
				// makes StartAnimation use the base depth of -70.
				if (!pp.popupShown && popups.Count == 1)
				{
					return Vector3.zero;
				}
			
				if (pp == this)
				{
					return Vector3.zero;
				}
				
				return new Vector3(0f, 0f, pp.transform.localPosition.z);
			}
			return Vector3.zero;
		} else {
			return new Vector3(0f, 0f, prevPopup.localPosition.z);
		}
	}
	
    static void CloseLast() {
        if (popups.Count == 0) {
            return;
        }
        IngamePopup popup = popups[popups.Count - 1];
        if (popup.popupShown) {
            // The back input only closes the top popup if it offers a close cross, a close button
            // or an onClose action.
            if (popup.CloseCross != null ||
                popup.CloseButton != null ||
                popup.onClose != null) {
                popup.Close();
            } else {
                Debug.Log("Unable to close via-Esc");
            }
        }
    }
	
	public static int GetVisiblePopupCount()
	{
		if (popups.Count == 0)
		{
			return 0;	
		}
		int count = 0;
		foreach (IngamePopup ip in popups)
		{
			if (ip.popupShown)
			{
				count++;
			}
		}
		return count;	
	}
	
	public static Boolean PopupsShown()
	{
		return GetVisiblePopupCount() > 0;
	}
	
	static void CheckInvisiblePopups(Vector3 thisPos)
	{
		foreach (IngamePopup ip in popups)
		{
			if (ip.popupShown)
			{
				// A screen-space z of zero or less means the popup lies behind the camera.
				if (GuiBase.GuiCamera.WorldToScreenPoint(ip.transform.position).z <= 0)
				{
					ip.StartAnimation(thisPos);
					break;
				}
			}
		}
	}
}
