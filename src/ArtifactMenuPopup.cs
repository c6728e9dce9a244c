using UnityEngine;

public class ArtifactMenuPopup : IngamePopup
{
    public UILabel nameLabel;

    internal Artifact artifact;

    public void SetArtifact(Artifact item)
    {
        artifact = item;
        nameLabel.text = Localization.Localize(item.ArtifactKind.ToString());
    }
}
