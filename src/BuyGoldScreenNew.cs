/*
 * Shows how many rubies will be exchanged for how much gold, and performs that exchange when the
 * button is clicked. A caller sizes the offer with SetGold, from a gold price still to be covered,
 * or with SetRubies, from a ruby count. Both fill rubiesExchange and goldExchange, which the click
 * handler reads later. If onConvert is set before the labels are filled, the button asks to
 * exchange and buy, and a successful exchange calls onConvert instead of showing the gold popup.
 */
using UnityEngine;
using System;

public class BuyGoldScreenNew : IngamePopup
{
    public GameObject exchangeButton;

    public UILabel rubyCount;
    public UILabel goldCount;
    public UILabel descr;

    public UILabel ButtonLabel;
    public UISprite ButtonBack;

    public Transform window;

    /// <summary>
    /// When set, a successful exchange calls this and closes the popup at once. It also picks the
    /// button caption, so set it before SetRubies or SetGold.
    /// </summary>
    public Action onConvert = null;

    private int rubiesExchange = 0;
    private int goldExchange = 0;

    protected override void ManualStart()
    {
        InitButtons();
    }

    private void SetLabels()
    {
        rubyCount.text = rubiesExchange + " [ruby]";
        goldCount.text = goldExchange + " [gold]";

        if (onConvert == null)
        {
            Utils.Localize(ButtonLabel, "ExchangeRubies");
            Utils.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
        }
        else
        {
            Utils.Localize(ButtonLabel, "ExchangeRubiesAndBuy");
            Utils.SetButtonSize(ButtonBack, ButtonLabel, 40, 16);
        }
    }

    public void SetRubies(int rubies)
    {
        rubiesExchange = rubies;
        goldExchange = rubiesExchange * RubySetup.RubiesToGoldRatio;

        SetLabels();
    }

    internal void SetDescrKey(string descrKey)
    {
        if (string.IsNullOrEmpty(descrKey))
        {
            NGUITools.SetActive(descr.gameObject, false);
            // Without a description the window is 280 units tall; with one it grows to 352.
            window.localScale = new Vector3(628, 280, 1);
        }
        else
        {
            NGUITools.SetActive(descr.gameObject, true);
            Utils.Localize(descr, "YouNeedMoreGoldDescr2");
            window.localScale = new Vector3(628, 352, 1);
        }
    }

    public void SetGold(int goldPrice)
    {
        // Only the shortfall is covered, and it is at least 1 gold. With a ratio of 100, a price
        // of 250 against 100 held needs 150 gold, and Ceil(1.5) gives 2 rubies, so the exchange
        // always covers the gap.
        var goldRequired = Math.Max(1, goldPrice - Session.Save.CurrentGold);
        var rubiesRequired = (int)Mathf.Ceil(goldRequired*1.0f/RubySetup.RubiesToGoldRatio);

        SetRubies(rubiesRequired);
    }

    public BuyGoldScreenNew()
        : base()
    {
    }

    void InitButtons(Action action=null)
    {
        UIEventListener.Get(exchangeButton).onClick = delegate(GameObject go)
        {
            // On failure the player is sent to the payment window and this popup stays open.
            var success = Session.IntegrationService.ConvertRubies(rubiesExchange);
            if (success)
            {
                if (onConvert == null)
                {
                    // The gold shown is recomputed from rubiesExchange. The popup closes only in
                    // this small popup's callback.
                    GuiBase.ShowSmallItemPopup(transform, "gold-icon",
                                               string.Format(Localization.Localize("GotGold"),
                                                             rubiesExchange*RubySetup.RubiesToGoldRatio), delegate
                                                                                                          {
                                                                                                              Close();

                                                                                                              if (action != null)
                                                                                                                  action();
                                                                                                          });
                }
                else
                {
                    onConvert();
                    Close();

                    if(action != null)
                        action();
                }                
            }
            else
            {
                GuiBase.OpenPaymentWindow();
            }
        };
    }
}
