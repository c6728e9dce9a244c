using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Popup of the gold packs sold for rubies (RubySetup.goldExchangeRates, smallest first), opened from the gold counter. A pack's
/// button converts its rubies into its gold; short of rubies, the payment window opens instead.
/// </summary>
public class BuyGoldBigScreenNew : IngamePopup
{
    public GameObject buyGold1 = null;
    public GameObject buyGold2 = null;
    public GameObject buyGold3 = null;
    public GameObject buyGold4 = null;

    protected override void ManualStart()
    {
        GameObject[] buttons = { buyGold1, buyGold2, buyGold3, buyGold4 };
        int i = 0;
        foreach (KeyValuePair<int, int> rate in RubySetup.goldExchangeRates.OrderBy(r => r.Key).Take(buttons.Length))
        {
            int gold = rate.Key;
            buttons[i].transform.Find("Money").GetComponent<UILabel>().text = gold + " [gold]";
            buttons[i].transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = rate.Value + " [ruby]";
            UIEventListener.Get(buttons[i]).onClick = delegate(GameObject go)
            {
                BuyGold(gold);
            };
            ++i;
        }
    }

    void BuyGold(int gold)
    {
        if (Session.IntegrationService.ConvertGoldToRubies(gold))
        {
            // The popup closes once the gold notice is dismissed.
            GuiBase.ShowSmallItemPopup(transform, "gold-icon", string.Format(Localization.Localize("GotGold"), gold), Close);
        }
        else
        {
            GuiBase.OpenPaymentWindow(transform);
        }
    }
}
