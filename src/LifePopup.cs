public class LifePopup : IngamePopup
{
    public UILabel descriptionLabel;

    public void SetMissingLives()
    {
        int missing = RubySetup.MaxLives - Session.IntegrationService.Get(WealthType.LIVES);
        descriptionLabel.text = string.Format(Localization.Localize("MissingLivesDescr"), missing);
    }
}
