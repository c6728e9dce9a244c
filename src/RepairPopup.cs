using System;
using UnityEngine;

public class RepairPopup : IngamePopup
{
    public UILabel nameLabel;

    internal Artifact artifact;
    internal Action onRepairSuccess;

    public void setArtifact(Artifact item)
    {
        artifact = item;
        nameLabel.text = Localization.Localize(item.ArtifactKind.ToString());
    }

    public void ShowPopup(Transform parent)
    {
        StartAnimation(parent);
    }
}
