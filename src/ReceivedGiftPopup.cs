using UnityEngine;

public class ReceivedGiftPopup : IngamePopup
{
    public UILabel descriptionLabel;

    internal GiftResponse gift;

    public void SetGift(GiftResponse giftResponse)
    {
        gift = giftResponse;
        descriptionLabel.text = string.Format(Localization.Localize("ReceivedGiftDescr"), giftResponse.amount);
    }
}
