using UnityEngine;

/// <summary>
/// Asks whether to demolish a building: its confirm button closes it and has the HUD demolish the building.
/// </summary>
public class DestroyConfirmPopup : IngamePopup
{
    public UILabel descriptionLabel;
    public GameObject confirmButton;

    public void SetBuilding(Building target)
    {
        descriptionLabel.text = string.Format(Localization.Localize("DestroyConfirmDescr"), Localization.Localize(target.buildingKind.ToString()));
        UIEventListener.Get(confirmButton).onClick = delegate(GameObject go)
        {
            Close();
            The.gameLogic.gui.Demolish(target);
        };
    }
}
