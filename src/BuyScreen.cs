/*
 * A store popup that offers fixed ruby packs, gold packs and a slider for turning part of the ruby
 * balance into gold. ManualStart fills pack amounts and prices, wires every button, and resets the
 * converter through updateSlider. The slider and the two text inputs mirror one converter state.
 * ConvertChange turns the slider position into changeRubies and both input texts, and OnSubmitGold
 * and OnSubmitRuby turn typed values back into a slider position. The convert button passes
 * changeRubies to ConvertRubies, and every exchange attempt ends by resetting the converter
 * against the new balance.
 */
using UnityEngine;

public class BuyScreen : IngamePopup
{
    public GameObject convertButton = null;
    public UISlider convertSlider = null;
    public UILabel convertRuby = null;
    public UIInput convertRubyInput = null;
    public UILabel convertGold = null;
    public UIInput convertGoldInput = null;    
    public GameObject buyGold1 = null;
    public GameObject buyGold2 = null;
    public GameObject buyGold3 = null;
    public GameObject buyGold4 = null;
    public GameObject buyRuby1 = null;
    public GameObject buyRuby2 = null;
    public GameObject buyRuby3 = null;
    public GameObject buyRuby4 = null;
    public GameObject buyRuby5 = null;
    public GameObject buyRuby6 = null;

    /// <summary>
    /// Rubies the convert button will exchange. Only ConvertChange sets it from the slider, and
    /// updateSlider resets it to zero.
    /// </summary>
    private int changeRubies = 0;

    protected override void ManualStart()
    {
        transform.localPosition = new Vector3(0, 0, -70);

        buyRuby1.transform.Find("Money").GetComponent<UILabel>().text = "100";
        buyRuby2.transform.Find("Money").GetComponent<UILabel>().text = "250";
        buyRuby3.transform.Find("Money").GetComponent<UILabel>().text = "750";
        buyRuby4.transform.Find("Money").GetComponent<UILabel>().text = "2000";

        buyGold1.transform.Find("Money").GetComponent<UILabel>().text = "100000";
        buyGold2.transform.Find("Money").GetComponent<UILabel>().text = "250000";
        buyGold3.transform.Find("Money").GetComponent<UILabel>().text = "750000";
        buyGold4.transform.Find("Money").GetComponent<UILabel>().text = "2000000";

        // Prices come from the integration service as ready-made strings, one per purchase item.
        buyRuby1.transform.Find("Price").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_100_rubies);
        buyRuby2.transform.Find("Price").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_250_rubies);
        buyRuby3.transform.Find("Price").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_750_rubies);
        buyRuby4.transform.Find("Price").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_2000_rubies);

        UIEventListener.Get(convertButton).onClick = delegate(GameObject go)
        {
            convertToGold(changeRubies);
        };
        UIEventListener.Get(buyRuby1).onClick = delegate(GameObject go)
        {
            buyRuby(ItemType.purchase_100_rubies);
        };
        UIEventListener.Get(buyRuby2).onClick = delegate(GameObject go)
        {
            buyRuby(ItemType.purchase_250_rubies);
        };
        UIEventListener.Get(buyRuby3).onClick = delegate(GameObject go)
        {
            buyRuby(ItemType.purchase_750_rubies);
        };
        UIEventListener.Get(buyRuby4).onClick = delegate(GameObject go)
        {
            buyRuby(ItemType.purchase_2000_rubies);
        };
        // Each gold pack button starts the same purchase item as the ruby pack in the same
        // position.
        UIEventListener.Get(buyGold1).onClick = delegate(GameObject go)
        {
            buyGold(ItemType.purchase_100_rubies);
        };
        UIEventListener.Get(buyGold2).onClick = delegate(GameObject go)
        {
            buyGold(ItemType.purchase_250_rubies);
        };
        UIEventListener.Get(buyGold3).onClick = delegate(GameObject go)
        {
            buyGold(ItemType.purchase_750_rubies);
        };
        UIEventListener.Get(buyGold4).onClick = delegate(GameObject go)
        {
            buyGold(ItemType.purchase_2000_rubies);
        };

        updateSlider();
    }

    void OnSubmitGold()
    {
        Debug.Log("OnSubmitGold");
        int rubies = Session.IntegrationService.Get(WealthType.RUBIES);

        int convertGoldVal = 0;
        // An entry that cannot be parsed leaves the value at 0.
        int.TryParse(convertGoldInput.text, out convertGoldVal);

        // Gold is turned back into rubies by rounding up, so the rubies cover the gold typed: with
        // a ratio of 100, 250 gold gives Ceil(2.5) = 3 rubies. The slider then shows that count as
        // a share of the balance, so 3 of 12 rubies gives 0.25.
        int convertRubyVal = (int)Mathf.Ceil((float)convertGoldVal / RubySetup.RubiesToGoldRatio);
        // With no rubies there is nothing to divide by, so the converter is held at zero.
        if (rubies > 0)
        {
            convertRubyInput.text = convertRubyVal.ToString();
            convertSlider.sliderValue = (float)convertRubyVal / rubies;
        }
        else
        {
            convertRubyInput.text = "0";
            convertSlider.sliderValue = 0;
        }
    }
    void OnSubmitRuby()
    {
        Debug.Log("OnSubmitRuby");
        int rubies = Session.IntegrationService.Get(WealthType.RUBIES);

        int convertRubyVal = 0;
        int.TryParse(convertRubyInput.text, out convertRubyVal);

        if (rubies > 0)
        {
            // Writing the parsed number back tidies the field, so text that failed to parse
            // becomes 0.
            convertRubyInput.text = convertRubyVal.ToString();
            convertSlider.sliderValue = (float)convertRubyVal / rubies;
        }
        else
        {
            convertRubyInput.text = "0";
            convertSlider.sliderValue = 0;
        }
    }
    public void updateSlider()
    {
        changeRubies = 0;

        convertRubyInput.text = "0";
        convertGoldInput.text = "0";

        convertSlider.sliderValue = 0;

        int rubies = Session.IntegrationService.Get(WealthType.RUBIES);
        // The slider gets one step for each possible ruby count from 0 to the balance, and at
        // least two. So 5 rubies give 6 steps (0, 0.2 … 1) and 0 rubies give 2. From 11 rubies up
        // the count would pass 11, so numberOfSteps is set to 0 and the slider has no fixed steps.
        int steps = Mathf.Max(2, (rubies + 1));
        if (steps <= 11)
        {
            convertSlider.numberOfSteps = Mathf.Max(2, (rubies + 1));
        }
        else
        {
            convertSlider.numberOfSteps = 0;
        }
    }

    void ConvertChange()
    {
        int rubies = Session.IntegrationService.Get(WealthType.RUBIES);
        // The cast truncates: 7 rubies at slider 0.5 give 3, and the result never exceeds the
        // balance.
        changeRubies = (int)(rubies * convertSlider.sliderValue);
        int gold = changeRubies * RubySetup.RubiesToGoldRatio;

        convertRubyInput.text = changeRubies.ToString();
        convertGoldInput.text = gold.ToString();
    }

    void convertToGold(int rubyCount)
    {
        Debug.Log("Convert Ruby:" + rubyCount);
        // Gold is worked out before the exchange so the popup can report it after the balance has
        // changed.
        int gold = rubyCount * RubySetup.RubiesToGoldRatio;
        bool success = Session.IntegrationService.ConvertRubies(rubyCount);

        if (success)
        {
            // The reset reads the balance again, so the slider steps follow the reduced ruby
            // count.
            updateSlider();

            SmallPopup.CallSmallPopup(transform, string.Format(Localization.Localize("GoldAddedSuccessfullyName"), gold),
                "gold-icon", Localization.Localize("GoldAddedSuccessfullyHeader"), string.Empty,
                new string[] 
            { 
                string.Format(Localization.Localize("GoldAddedSuccessfullyDescr"), gold, rubyCount) 
            },
                new System.Collections.Generic.List<SmallPopupButton>() 
            { 
                new SmallPopupButton(Localization.Localize("Close"), SmallPopupButton.ButtonType.Green, null) 
            }, false);
        }
        else
        {
            // A failed exchange also resets the converter to zero.
            updateSlider();
        }
    }

    void buyRuby(ItemType type)
    {
        Debug.Log("Ruby:" + type);
        // The popup closes right after the purchase call returns, whatever that call did.
        Session.IntegrationService.PaymentService.Purchase(type);
        Close();
    }

    void buyGold(ItemType type)
    {
        Debug.Log("Gold converted from ruby:" + type);
        Session.IntegrationService.PaymentService.Purchase(type);
        Close();
    }
}
