using System;
using UnityEngine;

public class ArtifactPopup : IngamePopup
{
    public enum PopupType
    {
        ArtifactEquipFailed,
        BuildingUnlock,
        BuildingUpgrade
    }

    public UILabel headerLabel;
    public UILabel descriptionLabel;
    public UISprite iconSprite;
    public GameObject repairButton;
    public GameObject shareButton;

    internal Action onRepairSuccess;

    /// <summary>
    /// The artifact the popup tells of: its repair button opens the repair popup, its share button shares the find.
    /// </summary>
    public void SetArtifact(Artifact item)
    {
        UIEventListener.Get(repairButton).onClick = delegate(GameObject go)
        {
            GuiBase.OpenRepairPopup(transform, item, null, onRepairSuccess);
        };
        UIEventListener.Get(shareButton).onClick = delegate(GameObject go)
        {
            Session.IntegrationService.ShareCollectArtifact(item);
        };
    }

    /// <summary>
    /// The building just unlocked (level 1) or upgraded: the share button shares it.
    /// </summary>
    public void SetBuilding(BuildingKind kind, int level)
    {
        UIEventListener.Get(shareButton).onClick = delegate(GameObject go)
        {
            if (level > 1)
            {
                Session.IntegrationService.ShareUpgrade(kind, level);
            }
            else
            {
                Session.IntegrationService.ShareUnlock(kind);
            }
        };
    }

    public void SetText(PopupType type, string header, string description, string iconName, bool showRepair, bool showShare)
    {
        headerLabel.text = header;
        descriptionLabel.text = description;
        iconSprite.spriteName = iconName;
        NGUITools.SetActive(repairButton, showRepair);
        NGUITools.SetActive(shareButton, showShare);
    }
}
