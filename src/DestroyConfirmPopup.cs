public class DestroyConfirmPopup : IngamePopup
{
    public UILabel descriptionLabel;

    public void SetBuilding(Building target)
    {
        descriptionLabel.text = string.Format(Localization.Localize("DestroyConfirmDescr"), Localization.Localize(target.buildingKind.ToString()));
    }
}
