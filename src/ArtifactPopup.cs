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

    internal Artifact artifact;
    internal BuildingKind buildingKind;
    internal int buildingLevel;
    internal PopupType popupType;
    internal Action onRepairSuccess;

    public void SetArtifact(Artifact item)
    {
        artifact = item;
    }

    public void SetBuilding(BuildingKind kind, int level)
    {
        buildingKind = kind;
        buildingLevel = level;
    }

    public void SetText(PopupType type, string header, string description, string iconName, bool showRepair, bool showShare)
    {
        popupType = type;
        headerLabel.text = header;
        descriptionLabel.text = description;
        iconSprite.spriteName = iconName;
        NGUITools.SetActive(repairButton, showRepair);
        NGUITools.SetActive(shareButton, showShare);
    }
}
