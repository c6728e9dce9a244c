using UnityEngine;

public class DailyBonusPopup : IngamePopup
{
    public UILabel descriptionLabel;

    internal BonusResponse bonus;

    public void SetBonus(BonusResponse bonusResponse)
    {
        bonus = bonusResponse;
        descriptionLabel.text = string.Format(Localization.Localize("DailyBonusPopupDescr"), bonusResponse.amount, bonusResponse.name);
    }
}
