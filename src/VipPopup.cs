/// <summary>
/// Shows the active-VIP description while the premium account enchant is held, and the plain VIP
/// description otherwise.
/// </summary>
public class VipPopup : IngamePopup
{
    public UILabel descriptionLabel;

    public void SetText()
    {
        descriptionLabel.text = Localization.Localize(Session.IntegrationService.HasEnchant(WealthType.PREMIUM_ACCOUNT) ? "VipActiveDescr" : "VipDescr");
    }
}
