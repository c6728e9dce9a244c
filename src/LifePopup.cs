using UnityEngine;

/// <summary>
/// Shown when lives are missing: says how many, and its refill button buys them for rubies (IntegrationService.ConvertRubiesToLives)
/// and closes; short of rubies, the payment window opens.
/// </summary>
public class LifePopup : IngamePopup
{
    public UILabel descriptionLabel;
    public GameObject refillButton;

    public void SetMissingLives()
    {
        int missing = RubySetup.MaxLives - Session.IntegrationService.Get(WealthType.LIVES);
        descriptionLabel.text = string.Format(Localization.Localize("MissingLivesDescr"), missing);
        int rubies = missing * RubySetup.RubiesToLifeRatio;
        refillButton.transform.FindChild("Label").GetComponent<UILabel>().text = rubies + " [ruby]";
        UIEventListener.Get(refillButton).onClick = delegate(GameObject go)
        {
            if (Session.IntegrationService.ConvertRubiesToLives(rubies))
            {
                Close();
            }
            else
            {
                GuiBase.OpenPaymentWindow(transform);
            }
        };
    }
}
