/// <summary>
/// The menu of an artifact clicked in the backpack or in an equipment slot: its name, and its EquipButton, which equips or
/// unequips it and closes the menu.
/// </summary>
public class ArtifactMenuPopup : ArtifactItemPopup
{
    public EquipButton equipButton;

    public override void SetArtifact(Artifact item)
    {
        base.SetArtifact(item);
        equipButton.parentPopup = this;
        equipButton.SetArtifact(item);
    }
}
