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

    public void SetArtifact(Artifact item)
    {
    }

    public void SetBuilding(BuildingKind kind, int level)
    {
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
