/*
 * A ruby shop popup with six offers that fly in one after another, take clicks once the last has
 * faded in, and then pulse their hover state in a repeating wave. ManualStart hides the offers and
 * fills amounts, bonus labels, prices and the partner currency icon. The entrance runs from
 * AfterStartAnimation, and again whenever animButton is clicked. InitButtons owns buttonList and
 * the hover coroutines and rebuilds both on each call. BeforeClose passes the offers' panels to
 * the inherited panels list, and a click on an offer goes through BuyRuby to the payment service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuyScreenNew : IngamePopup
{
    public GameObject buyRuby1 = null;
    public GameObject buyRuby2 = null;
    public GameObject buyRuby3 = null;
    public GameObject buyRuby4 = null;
    public GameObject buyRuby5 = null;
    public GameObject buyRuby6 = null;

    public GameObject animButton = null;

    private int changeRubies = 0;

    private List<GameObject> buttonList = new List<GameObject>();

    /// <summary>
    /// Gap between offers, and length of each offer's move and fade, in seconds.
    /// </summary>
    private float delay = 0.1f;
    private float animTime = 0.3f;
    private UITweener.Method moveMethod = UITweener.Method.EaseOut;

    protected override void ManualStart()
    {
        // The offers start hidden; InitButtons shows them and fades them in.
        NGUITools.SetActive(buyRuby1, false);
        NGUITools.SetActive(buyRuby2, false);
        NGUITools.SetActive(buyRuby3, false);
        NGUITools.SetActive(buyRuby4, false);
        NGUITools.SetActive(buyRuby5, false);
        NGUITools.SetActive(buyRuby6, false);

        buyRuby1.transform.Find("Money").GetComponent<UILabel>().text = "30 [ruby]";
        buyRuby2.transform.Find("Money").GetComponent<UILabel>().text = "50 [ruby]";
        buyRuby3.transform.Find("Money").GetComponent<UILabel>().text = "100 [ruby]";
        buyRuby4.transform.Find("Money").GetComponent<UILabel>().text = "200 [ruby]";
        buyRuby5.transform.Find("Money").GetComponent<UILabel>().text = "500 [ruby]";
        buyRuby6.transform.Find("Money").GetComponent<UILabel>().text = "1000 [ruby]";

        // Base amount plus bonus matches the purchase item wired to the offer, for example 50 + 5
        // for purchase_55_rubies and 1000 + 500 for purchase_1500_rubies. The first offer gets no
        // bonus text.
        buyRuby2.transform.Find("BonusButton").Find("BonusLabel").GetComponent<UILabel>().text = "+5 [ruby]";
        buyRuby3.transform.Find("BonusButton").Find("BonusLabel").GetComponent<UILabel>().text = "+20 [ruby]";
        buyRuby4.transform.Find("BonusButton").Find("BonusLabel").GetComponent<UILabel>().text = "+60 [ruby]";
        buyRuby5.transform.Find("BonusButton").Find("BonusLabel").GetComponent<UILabel>().text = "+200 [ruby]";
        buyRuby6.transform.Find("BonusButton").Find("BonusLabel").GetComponent<UILabel>().text = "+500 [ruby]";

        // Without an integration service the price buttons keep their designed icons and labels.
        if(Session.IntegrationService != null)
        {
            string currencySpriteName = Session.IntegrationService.GetPartnerCurrencyIcon();
            // A non-empty icon name replaces each price button's icon; otherwise the icons are
            // hidden and only the price text is left.
            if(currencySpriteName != string.Empty)
            {
                buyRuby1.transform.Find("PriceButton").Find("ButtonIcon").GetComponent<UISprite>().spriteName = currencySpriteName;
                buyRuby2.transform.Find("PriceButton").Find("ButtonIcon").GetComponent<UISprite>().spriteName = currencySpriteName;
                buyRuby3.transform.Find("PriceButton").Find("ButtonIcon").GetComponent<UISprite>().spriteName = currencySpriteName;
                buyRuby4.transform.Find("PriceButton").Find("ButtonIcon").GetComponent<UISprite>().spriteName = currencySpriteName;
                buyRuby5.transform.Find("PriceButton").Find("ButtonIcon").GetComponent<UISprite>().spriteName = currencySpriteName;
                buyRuby6.transform.Find("PriceButton").Find("ButtonIcon").GetComponent<UISprite>().spriteName = currencySpriteName;
            }
            else
            {
                NGUITools.SetActive(buyRuby1.transform.Find("PriceButton").Find("ButtonIcon").gameObject, false);
                NGUITools.SetActive(buyRuby2.transform.Find("PriceButton").Find("ButtonIcon").gameObject, false);
                NGUITools.SetActive(buyRuby3.transform.Find("PriceButton").Find("ButtonIcon").gameObject, false);
                NGUITools.SetActive(buyRuby4.transform.Find("PriceButton").Find("ButtonIcon").gameObject, false);
                NGUITools.SetActive(buyRuby5.transform.Find("PriceButton").Find("ButtonIcon").gameObject, false);
                NGUITools.SetActive(buyRuby6.transform.Find("PriceButton").Find("ButtonIcon").gameObject, false);
            }
            buyRuby1.transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_30_rubies);
            buyRuby2.transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_55_rubies);
            buyRuby3.transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_120_rubies);
            buyRuby4.transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_260_rubies);
            buyRuby5.transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_700_rubies);
            buyRuby6.transform.Find("PriceButton").Find("ButtonLabel").GetComponent<UILabel>().text = Session.IntegrationService.GetItemPrice(ItemType.purchase_1500_rubies);
        }

        // The replay handler is wired only in play mode or outside the editor, the same check
        // InitButtons uses.
        if (Application.isPlaying || !Application.isEditor)
        {
            UIEventListener.Get(animButton).onClick = delegate(GameObject go)
            {
                InitButtons();
            };
        }
    }

    protected override void AfterStartAnimation()
    {
        InitButtons();
    }

    protected override void BeforeClose()
    {
        foreach (GameObject g in buttonList)
        {
            // Adds the UIPanel of each offer in buttonList to the inherited panels list.
            // buttonList holds the offers only after InitButtons has run.
            panels.Add(g.GetComponent<UIPanel>());
        }
    }

    void AddActions()
    {        
        // Plain assignment replaces any earlier handler, so repeated InitButtons runs never stack
        // purchases on one click.
        UIEventListener.Get(buyRuby1).onClick = delegate(GameObject go)
        {
            BuyRuby(ItemType.purchase_30_rubies);
        };
        UIEventListener.Get(buyRuby2).onClick = delegate(GameObject go)
        {
            BuyRuby(ItemType.purchase_55_rubies);
        };
        UIEventListener.Get(buyRuby3).onClick = delegate(GameObject go)
        {
            BuyRuby(ItemType.purchase_120_rubies);
        };
        UIEventListener.Get(buyRuby4).onClick = delegate(GameObject go)
        {
            BuyRuby(ItemType.purchase_260_rubies);
        };
        UIEventListener.Get(buyRuby5).onClick = delegate(GameObject go)
        {
            BuyRuby(ItemType.purchase_700_rubies);
        };
        UIEventListener.Get(buyRuby6).onClick = delegate(GameObject go)
        {
            BuyRuby(ItemType.purchase_1500_rubies);
        };
    }

    void InitButtons()
    {
        // Each call lists the six offers afresh and restarts their hover loops.
        buttonList.Clear();
        StopAllCoroutines();
        buttonList.Add(buyRuby1);
        buttonList.Add(buyRuby2);
        buttonList.Add(buyRuby3);
        buttonList.Add(buyRuby4);
        buttonList.Add(buyRuby5);
        buttonList.Add(buyRuby6);

        if (Application.isPlaying || !Application.isEditor)
        {
            TweenAlpha lastAlpha = null;

            int i = 0;
            foreach (GameObject g in buttonList)
            {
                // Each offer starts fully transparent, so on a replay the fade also starts from
                // nothing.
                g.GetComponent<UIPanel>().alpha = 0;
                NGUITools.SetActive(g, true);

                // Begin aims at the offer's current layout position. Setting from afterwards makes
                // the offer slide in from (0, 0, -10).
                TweenPosition pt = TweenPosition.Begin(g, animTime, g.transform.localPosition);
                pt.from = new Vector3(0, 0, -10);
                pt.method = moveMethod;
                // Delays grow by 0.1 s per offer: the sixth starts at 0.5 s and, lasting 0.3 s,
                // ends at 0.8 s, after all the others.
                pt.delay = delay * i;

                TweenAlpha at = TweenAlpha.Begin(g, animTime, 1);
                at.from = 0;
                at.delay = delay * i;
                lastAlpha = at;

                ++i;
            }

            // Only the last fade's finish is hooked, because it ends after every other tween.
            // Click handlers are attached and hover loops started only at that point.
            if (lastAlpha != null)
            {
                lastAlpha.onFinished = delegate(UITweener go)
                {
                    int i2 = 0;

                    AddActions();

                    foreach (GameObject g in buttonList)
                    {
                        foreach (UIButton b in g.GetComponents<UIButton>())
                        {
                            // Every UIButton on an offer gets a hover loop unless its tween target
                            // is named ButtonLabel. i2 counts offers, not buttons, so all buttons
                            // of one offer share a start delay.
                            if (b.tweenTarget.name != "ButtonLabel")
                            {
                                StartCoroutine(HoverAnimation(b, i2));
                            }
                        }

                        ++i2;
                    }
                };
            }
        }
    }

    private IEnumerator HoverAnimation(UIButton button, int i)
    {
        // Offers start pulsing 0.07 s apart, so the sixth starts after 0.35 s. Each holds hover
        // for 0.3 s and rests 3 s, a 3.3 s cycle that runs until StopAllCoroutines.
        yield return new WaitForSeconds(i * 0.07f);

        while (true)
        {
            button.OnHover(true);

            yield return new WaitForSeconds(0.3f);

            button.OnHover(false);

            yield return new WaitForSeconds(3);
        }
    }

    private IEnumerator HoverAnimation(UIButtonScale button, int i)
    {
        // The same wave for UIButtonScale, with a 0.1 s gap and a 2 s rest, giving a 2.3 s cycle.
        yield return new WaitForSeconds(i * 0.1f);

        while (true)
        {
            button.OnHover(true);

            yield return new WaitForSeconds(0.3f);

            button.OnHover(false);

            yield return new WaitForSeconds(2);
        }
    }

    void BuyRuby(ItemType type)
    {
        // The purchase starts either way. The popup stays open only when the partner config
        // disables real-money purchases.
        if (PartnerSetup.CurrentPartnerConfig.RealMoneyPurchaseDisabled)
        {
            Session.IntegrationService.PaymentService.Purchase(type);
        }
        else
        {
            Session.IntegrationService.PaymentService.Purchase(type);
            Close();
        }
    }
}
