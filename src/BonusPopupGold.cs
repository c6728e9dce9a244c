using UnityEngine;

public class BonusPopupGold : IngamePopup
{
    public UILabel descriptionLabel;

    internal BonusResponse bonus;

    public void SetBonus(BonusResponse bonusResponse)
    {
        bonus = bonusResponse;
        descriptionLabel.text = string.Format(Localization.Localize("BonusPopupGoldDescr"), bonusResponse.amount, bonusResponse.name);
    }
}
