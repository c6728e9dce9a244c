using UnityEngine;

public class DestroyConfirmPopup : IngamePopup
{
    public UILabel descriptionLabel;

    internal Building building;

    public void SetBuilding(Building target)
    {
        building = target;
        descriptionLabel.text = string.Format(Localization.Localize("DestroyConfirmDescr"), Localization.Localize(target.buildingKind.ToString()));
    }
}
