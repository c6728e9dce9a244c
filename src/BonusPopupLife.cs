using UnityEngine;

public class BonusPopupLife : IngamePopup
{
    public UILabel descriptionLabel;

    internal BonusResponse bonus;

    public void SetBonus(BonusResponse bonusResponse)
    {
        bonus = bonusResponse;
        descriptionLabel.text = string.Format(Localization.Localize("BonusPopupLifeDescr"), bonusResponse.amount, bonusResponse.name);
    }
}
