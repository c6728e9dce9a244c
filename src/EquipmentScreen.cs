/*
 * Fills the equipment screen from the session player. Each child equipment slot is shown only if
 * its artifact setup matches the hero's race, and it gets the equipped artifact of its slot kind.
 * Every backpack slot is then reset and refilled with the unequipped artifacts until no free slot
 * is left. Equip and UnequipArtifact move an artifact by first emptying the slot it currently sits
 * in.
 */
using System.Linq;
using UnityEngine;

public class EquipmentScreen : MonoBehaviour
{
    void Start()
    {
        ShowArtifacts();
    }

    public void ShowArtifacts()
    {
        SessionPlayer player = Session.sessionPlayer;
        foreach (EquipmentSlot equipmentSlot in GetComponentsInChildren<EquipmentSlot>(true))
        {
            // Only the slots of the hero's race are shown.
            bool own = ArtifactsSetup.Artifacts[equipmentSlot.slot].Race == player.Race;
            NGUITools.SetActive(equipmentSlot.gameObject, own);
            // Hidden slots get null, so no artifact stays shown in a slot of another race.
            equipmentSlot.SetArtifact(own ? player.GetEquippedArtifacts().FirstOrDefault(a => a.GetSlot() == equipmentSlot.slot) : null);
        }
        foreach (StorageSlot storageSlot in Backpack.storageSlots)
        {
            storageSlot.reset();
        }
        foreach (Artifact artifact in player.Artifacts.Where(a => !player.IsEquipped(a)))
        {
            StorageSlot free = Backpack.GetFreeSlot();
            if (free == null)
            {
                // Artifacts that don't fit into the backpack are not shown.
                break;
            }
            free.SetArtifact(artifact);
        }
    }

    public void Equip(Artifact item, EquipmentSlot equipmentSlot)
    {
        if (item.CurrentSlot != null)
        {
            item.CurrentSlot.SetArtifact(null);
        }
        equipmentSlot.SetArtifact(item);
    }

    public static EquipmentSlot GetFreeSlot(ArtifactKind slotKind)
    {
        // FindObjectsOfType skips inactive objects, so hidden slots are never returned; null when
        // no slot of that kind is empty.
        return FindObjectsOfType(typeof(EquipmentSlot)).Cast<EquipmentSlot>().FirstOrDefault(s => s.slot == slotKind && s.artifact == null);
    }

    public static void UnequipArtifact(Artifact item)
    {
        if (item.CurrentSlot is EquipmentSlot)
        {
            item.CurrentSlot.SetArtifact(null);
        }
        StorageSlot free = Backpack.GetFreeSlot();
        if (free != null)
        {
            free.SetArtifact(item);
        }
    }
}
