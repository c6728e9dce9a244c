using UnityEngine;

public class BonusPopupArtifact : IngamePopup
{
    public UILabel descriptionLabel;

    internal BonusResponse bonus;

    public void SetBonus(BonusResponse bonusResponse)
    {
        bonus = bonusResponse;
        descriptionLabel.text = string.Format(Localization.Localize("BonusPopupArtifactDescr"), bonusResponse.amount, bonusResponse.name);
    }
}
