/// <summary>
/// Shows a received gift by putting its amount into the localized ReceivedGiftDescr text.
/// </summary>
public class ReceivedGiftPopup : IngamePopup
{
    public UILabel descriptionLabel;

    public void SetGift(GiftResponse giftResponse)
    {
        descriptionLabel.text = string.Format(Localization.Localize("ReceivedGiftDescr"), giftResponse.amount);
    }
}
