/*
 * A UI slot that shows one artifact. A click opens the artifact menu or, in the shared equip mode,
 * passes the artifact on through the mode action.
 */
using System;
using UnityEngine;

public class StandartItemSlot : MonoBehaviour
{
    public enum ItemSlotMode
    {
        Menu,
        Equip
    }

    /// <summary>
    /// These fields are static, so the mode and the action are shared by every slot.
    /// </summary>
    internal static ItemSlotMode SlotMode = ItemSlotMode.Menu;
    internal static Action modeAction;
    internal static Artifact draggedArtifact;

    public ArtifactKind slot = ArtifactKind.None;
    public UISprite icon;

    internal Artifact artifact;

    public static void SetDraggedArtifact(Artifact item)
    {
        draggedArtifact = item;
    }

    public static void UpdateCursor(bool hide)
    {
    }

    /// <summary>
    /// A click on an artifact opens its menu; in equip mode (EquipButton) it is equipped or unequipped at once.
    /// </summary>
    void OnClick()
    {
        if (artifact == null)
        {
            return;
        }
        if (SlotMode == ItemSlotMode.Equip && modeAction != null)
        {
            // The clicked artifact is stored in the shared draggedArtifact before modeAction runs,
            // since the action takes no argument.
            SetDraggedArtifact(artifact);
            modeAction();
        }
        else
        {
            GuiBase.ShowArtifactMenuPopup(transform, artifact);
        }
    }

    public void SetArtifact(Artifact item)
    {
        // The old artifact's back-reference is cleared only if it still points here, so an
        // artifact already moved to another slot keeps its link.
        if (artifact != null && artifact.CurrentSlot == this)
        {
            artifact.CurrentSlot = null;
        }
        artifact = item;
        if (item != null)
        {
            item.CurrentSlot = this;
        }
        UpdateArtifact();
    }

    public void UpdateArtifact()
    {
        if (icon == null)
        {
            return;
        }
        // An empty slot hides its icon.
        NGUITools.SetActive(icon.gameObject, artifact != null);
        if (artifact != null)
        {
            icon.spriteName = Utils.GetSpriteName(artifact.ArtifactKind, "icon90");
        }
    }
}
