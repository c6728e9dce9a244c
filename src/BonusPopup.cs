public abstract class BonusPopup : IngamePopup
{
    public UILabel descriptionLabel;

    public void SetBonus(BonusResponse bonusResponse)
    {
        // The text's key is the popup's class name followed by "Descr".
        descriptionLabel.text = string.Format(Localization.Localize(GetType().Name + "Descr"), bonusResponse.amount, bonusResponse.name);
    }
}
