/*
 * Drives an equip/unequip button for an artifact, either one passed through SetArtifact or the one
 * being dragged via StandartItemSlot. Its look depends on the shared StandartItemSlot.SlotMode and
 * on whether the artifact counts as equipped: the player reports it as equipped, or its current
 * slot has a kind other than None. A click, a drop or the stored Equip-mode action all end in
 * Equip. Equip either unequips the artifact, or equips it through the session player and places it
 * in a free EquipmentScreen slot, soft-saving the session after each change.
 */
using UnityEngine;

public class EquipButton : MonoBehaviour {
	
	public UISprite backgroundSprite;
	public UISprite iconSprite;
	public UILabel equipLabel;
	
	private StandartItemSlot CurrentSlot;
	private Artifact currentArtifact;
	
	internal ArtifactMenuPopup parentPopup;
	
	public UILabel buttonName;
	public UILabel buttonPrice;

	// Use this for initialization
	void Start () {
		updateSlotMode();
	}
	
	internal void updateSlotMode()
	{
		// With no artifact the look follows the global slot mode; with one the passive look is
		// used so the label can read equip or unequip.
		if (currentArtifact == null)
		{
			if (StandartItemSlot.SlotMode == StandartItemSlot.ItemSlotMode.Equip)
			{
				EquipModeOn();
			} else {
				EquipModeOff();
			}
		} else {
			EquipModeOff();
		}
		
		if (buttonName != null)
		{
			Artifact draggedArtifact = currentArtifact;
			if (draggedArtifact == null)
			{
				draggedArtifact = StandartItemSlot.draggedArtifact;
			}
				
			// At 0.01 seconds the tweens below finish almost at once, snapping the name up and the
			// price down by 27 and fading the price in.
			float showTime = 0.01f;
			
			var tween = TweenPosition.Begin(buttonName.gameObject, showTime, new Vector2(0f, 27f));
			tween.from = new Vector2(0f, -27f);
			tween = TweenPosition.Begin(buttonPrice.gameObject, showTime, new Vector2(0f, -27f));
			tween.from = new Vector2(0f, 27);
			
			var aTween = TweenAlpha.Begin(buttonPrice.gameObject, showTime, 1f);
			aTween.from = 0f;
			
			// The button is only enabled for an artifact that can be equipped; the price text is
			// cleared in every branch.
			if (draggedArtifact != null)
			{
				if (draggedArtifact.CanBeEquipped())
				{
					Utils.SetEnabled(transform, true);
					buttonPrice.text = string.Empty;
				} else {
					Utils.SetEnabled(transform, false);
					buttonPrice.text = string.Empty;
				}
			} else {
				buttonPrice.text = string.Empty;
			}
		}
	}

	private void OnClick()
	{
        // With an artifact at hand the click equips or unequips it; with none it toggles between
        // Equip and Menu slot modes.
        if (currentArtifact != null || StandartItemSlot.draggedArtifact != null)
        {
            if (currentArtifact == null)
            {
                Equip(null);
            } else {
                Equip(currentArtifact);
                if (parentPopup != null)
                {
		            parentPopup.Close();
                }
            }
			
			if (StandartItemSlot.SlotMode == StandartItemSlot.ItemSlotMode.Equip)
			{
				Debug.Log("Setting artifact to nullll!");
				// SetArtifact(null) falls back to the dragged artifact, so the button keeps
				// tracking whatever is still being dragged.
				SetArtifact(null);
				
			}
        } else if (StandartItemSlot.SlotMode == StandartItemSlot.ItemSlotMode.Equip) {
            StandartItemSlot.SlotMode = StandartItemSlot.ItemSlotMode.Menu;
            EquipModeOff();
        } else {
            StandartItemSlot.SlotMode = StandartItemSlot.ItemSlotMode.Equip;
            // In Equip mode the stored action equips whatever is being dragged at the time it is
            // invoked.
            StandartItemSlot.modeAction = delegate()
            {
                Equip(null);
            };
            EquipModeOn();
        }
	}

	void EquipModeOff()
	{
		Artifact draggedArtifact = currentArtifact;
		if (draggedArtifact == null)
		{
			draggedArtifact = StandartItemSlot.draggedArtifact;
		}
		
		backgroundSprite.spriteName = "flat-button-passive";
		if (draggedArtifact != null)
		{
			// Equip uses the same test to decide to unequip, so label and action agree.
			if (Session.sessionPlayer.IsEquipped(draggedArtifact) || 
		        (draggedArtifact.CurrentSlot != null && draggedArtifact.CurrentSlot.slot != ArtifactKind.None)) {
				equipLabel.text = Localization.Localize("UnequipArtifact");
				iconSprite.spriteName = "unequip-blue";
			} else {
				equipLabel.text = Localization.Localize("EquipArtifact");
				iconSprite.spriteName = "equip-blue";
			}
		} else {
			equipLabel.text = Localization.Localize("EquipArtifact");
			iconSprite.spriteName = "equip-blue";
		}
		
		// Resizes the icon to the native size of the sprite just chosen.
		iconSprite.MakePixelPerfect();	
	}
	
	void EquipModeOn()
	{
		equipLabel.text = Localization.Localize("EquipArtifact");
        backgroundSprite.spriteName = "flat-button-hover";
		iconSprite.spriteName = "equip-blue";
		iconSprite.MakePixelPerfect();
	}
	
    internal void SetArtifact(Artifact item = null)
    {
        currentArtifact = item;
		
		if (item == null)
		{
			// A null argument means the dragged artifact, which may itself be null.
			currentArtifact = StandartItemSlot.draggedArtifact;
		}
		
        updateSlotMode();
    }
	
	private void Equip(Artifact item = null)
	{
		if (item == null)
		{
			item = StandartItemSlot.draggedArtifact;
			
			if (item != null)
			{
                // Remembers the drag source so its display is refreshed after equipping; the field
                // only changes when the dragged artifact is used.
                CurrentSlot = item.CurrentSlot;
			}
        }
		
		Artifact art = item;

        Debug.Log("Equip/unequip art");
		Debug.Log(art);
		if (art != null && 
		    (Session.sessionPlayer.IsEquipped(art) || 
		     (art.CurrentSlot != null && art.CurrentSlot.slot != ArtifactKind.None))) {
			Debug.Log("!!!unequip art");
			Debug.Log(Session.sessionPlayer.IsEquipped(art));
			Session.sessionPlayer.UnequipArtifact(art);
			Session.SoftSave();
			EquipmentScreen.UnequipArtifact(art);
			// Unequipping ends here; the equip path below is only reached for an artifact that
			// does not count as equipped.
			return;
		} else if (art != null) {
			Debug.Log("!!!equip art");
		}
		
		if (art != null)
		{
            if (Session.sessionPlayer.EquipArtifact(art))
            {
                Session.SoftSave();
                // The screen slot is only filled when IsEquipped confirms the result; otherwise
                // the success just logs.
                if (Session.sessionPlayer.IsEquipped(art))
                {
                    EquipmentScreen screen = FindObjectOfType(typeof(EquipmentScreen)) as EquipmentScreen;

					EquipmentSlot eqSlot = EquipmentScreen.GetFreeSlot(item.GetSlot());
					if (eqSlot != null)
					{
						screen.Equip(item, eqSlot);
                    	// The drag is cleared only when the artifact actually landed in a screen
                    	// slot.
                    	StandartItemSlot.SetDraggedArtifact(null);
					} else {
						Debug.Log("No place for enquip!!!");	
					}

                }
                else
                {
                    Debug.Log("Item not equipped!" + item.ArtifactKind);
                }

                if (CurrentSlot != null)
                {
                    CurrentSlot.UpdateArtifact();
                }
            } else {
                Debug.Log("Problem with enquip!!!");
				
				// The failure popup is anchored to the parent popup when there is one, and that
				// popup is closed afterwards.
				GuiBase.ShowArtifactPopup(parentPopup != null?parentPopup.transform:transform, art, null, ArtifactPopup.PopupType.ArtifactEquipFailed,
					Localization.Localize("EquipFailed"),
					Localization.Localize("EquipFailedDescr"),
					"equip-blue");
				if (parentPopup != null)
				{
		            parentPopup.Close();
				}
            }
        }
	}

	void OnDrop(GameObject go)
	{
		// Dropping a dragged artifact on the button equips or unequips it the same way a click
		// does.
		if (StandartItemSlot.draggedArtifact != null)
		{
			Debug.Log("ondrop" + StandartItemSlot.draggedArtifact.ArtifactKind);
			Equip();
		}
	}
}
