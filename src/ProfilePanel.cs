/*
 * Fills the profile popup with the stored login, or the localized Guest, and a description of the
 * current save's progress. The progress is left blank when there is no save.
 */
using UnityEngine;

public class ProfilePanel : IngamePopup
{
    public UILabel nameLabel;
    public UILabel progressLabel;

    public void UpdateData()
    {
        nameLabel.text = PlayerPrefs.GetString("login", Localization.Localize("Guest"));
        SessionPlayer save = Session.Save;
        // The packed description is parsed back into a description before being formatted for
        // display.
        progressLabel.text = save == null ? string.Empty : save.GetNiceDescription(SessionPlayer.GetDescriptionFromText(save.GetPackedNiceDescription()));
    }
}
