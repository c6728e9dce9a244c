/*
 * Closes itself once the player's ruby count rises above a baseline given by SetRubies, and
 * reports how many arrived; the back button closes it and opens the payment window instead.
 */
using UnityEngine;

public class WaitingRubyPopup : IngamePopup, IResourcesListener
{
    private int rubyCount;

    public UIButton BackToShop;

    protected override void ManualStart()
    {
        UIEventListener.Get(BackToShop.gameObject).onClick = (GameObject a) =>
        {
            Close();
            GuiBase.OpenPaymentWindow(transform);
        };
    }

    public void SetRubies(int rubies)
    {
        rubyCount = rubies;
    }

    public void UpdateResources()
    {
        int currentAmount = Session.IntegrationService.Get(WealthType.RUBIES);
        // With a baseline of 100 and 150 held, the message shows 50; no gain, or a loss, leaves
        // the popup open.
        int difference = currentAmount - rubyCount;
        if (difference > 0)
        {
            GuiBase.ShowSmallItemPopup(transform, "ruby-icon", string.Format(Localization.Localize("GotRubies"), difference));
            Close();
        }
    }
}
