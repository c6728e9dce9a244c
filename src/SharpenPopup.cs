using System;
using UnityEngine;

public class SharpenPopup : IngamePopup
{
    public UILabel nameLabel;

    internal Artifact artifact;

    public void SetArtifact(Artifact item)
    {
        artifact = item;
        nameLabel.text = Localization.Localize(item.ArtifactKind.ToString());
    }

    public void ShowPopup(Transform parent)
    {
        StartAnimation(parent);
    }
}
