using UnityEngine;

public class BonusPopupRuby : IngamePopup
{
    public UILabel descriptionLabel;

    internal BonusResponse bonus;

    public void SetBonus(BonusResponse bonusResponse)
    {
        bonus = bonusResponse;
        descriptionLabel.text = string.Format(Localization.Localize("BonusPopupRubyDescr"), bonusResponse.amount, bonusResponse.name);
    }
}
