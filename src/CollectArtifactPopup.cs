/*
 * Popup announcing a picked-up artifact. SetArtifact fills the icon, level and header; SetText
 * then shows a share button in place of the close button when sharing is possible, and otherwise
 * centers the close button. On closing during a game outside level01, the artifact menu popup
 * opens.
 */
using System;
using UnityEngine;

public class CollectArtifactPopup : IngamePopup
{
    public UILabel lvlLabel;
    public UILabel Header;
    public UISprite ArtifactIcon;
    public UIImageButton ShareButton;
    Artifact artifact;

    internal void SetText(string header)
    {
        Header.text = header;
        // The handler reads the artifact field when clicked, so the value set by SetArtifact is
        // what gets shared.
        UIEventListener.Get(ShareButton.gameObject).onClick = a =>
        {
            Close();
            Session.IntegrationService.ShareCollectArtifact(artifact);
        };
        if (Session.IntegrationService.CanShare())
        {
            NGUITools.SetActive(ShareButton.gameObject, true);
            NGUITools.SetActive(CloseButton.gameObject, false);
        }
        else
        {
            CloseButton.transform.localPosition = new Vector3(0, CloseButton.transform.localPosition.y, CloseButton.transform.localPosition.z);
            NGUITools.SetActive(ShareButton.gameObject, false);
            NGUITools.SetActive(CloseButton.gameObject, true);
                
        }
    }

    protected override void BeforeClose()
    {
        if (Session.CurrentLevel != null && Session.CurrentLevel.Name != "level01" && The.gameLogic!=null)
        {
            GuiBase.ShowArtifactMenuPopup(transform, artifact);
        }
    }

    internal void SetArtifact(Artifact item)
    {
        // A null item leaves the popup unchanged.
        if (item != null)
        {
            artifact = item;
            ArtifactIcon.spriteName = item.ArtifactKind.ToString();
            lvlLabel.text = item.Level.ToString();
            // The header fills the localized PickedUpNewArtifact pattern with the localized
            // artifact kind name.
            SetText(String.Format(Localization.Localize("PickedUpNewArtifact"), Localization.Localize(artifact.ArtifactKind.ToString())));
        }
    }
}
