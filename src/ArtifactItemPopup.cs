/*
 * Base artifact popup: SetArtifact shows the localized kind name, ShowPopup animates it under a
 * parent.
 */
using UnityEngine;

public abstract class ArtifactItemPopup : IngamePopup
{
    public UILabel nameLabel;

    public virtual void SetArtifact(Artifact item)
    {
        nameLabel.text = Localization.Localize(item.ArtifactKind.ToString());
    }

    public void ShowPopup(Transform parent)
    {
        StartAnimation(parent);
    }
}
