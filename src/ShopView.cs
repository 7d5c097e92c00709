/*
 * Shop page that runs in-app purchases through UnityIAPController and reports purchase, failure
 * and restore as OnResult logic events. Most purchase entry points set coinsPurchase before
 * InitiatePurchase, and the purchase callback adds that amount to the payload when it is above
 * zero. While the page is shown, a coroutine replays the no-ads and watch-ads animations until
 * Hide stops it. Localization updates the page's texts and every item view.
 */
using UnityEngine;
using UnityEngine.UI;
using ru.evrevex.spades;
using System.Collections.Generic;
using System.Collections;
using ru.evrevex.logic;

///<summary>
///Shop
///</summary>
public class ShopView : GameComponentBase, IGameComponent
{
    public ShopItemView[] views;

    /// <summary>
    /// Coin amounts by product index 0 to 4; product index 5, used for daily bonus spins, has no
    /// entry here.
    /// </summary>
    int[] coins = new[]        {
             50000,
            150000,
            350000,
            800000,
            2200000
        };

    public Animation noAdsAnimation;
    public Animation blickAnimation;
    public Animation watchAdsAnimation;
    public RectTransform noAdsTransform;

    public Text[] textObjects;

    UnityIAPController unityIAPController;

    bool pageIsActive;

    int coinsPurchase = 0;
    bool noAdsActive = true;

    public override event DLogicEvent OnResult;
    #region EVENTS FROM UNITY IAP CONTROLLER 
    void Start()
    {
        // The controller exists only after Start, so the purchase methods depend on Start having
        // run.
        unityIAPController = new UnityIAPController();  

        unityIAPController.OnPurchased += UnityIAPController_OnPurchased;
        unityIAPController.OnFailed += UnityIAPController_OnFailed;
        unityIAPController.OnRestored += UnityIAPController_OnRestored;
        Localization();
    }

    void UnityIAPController_OnPurchased(object[] args)
    {
        MainSettings.GA.LogEvent(new EventHitBuilder().SetEventCategory("Purchases").SetEventAction("OnPurchased " + coinsPurchase));
        // For coin purchases the payload is the first two callback values, cast to string, plus
        // the coin count; otherwise the callback arguments are forwarded unchanged.
        if (coinsPurchase > 0)
        {
            OnResult(this, new LogicEventArgs("end_shop_purchased", new object[] { (string)args[0], (string)args[1], coinsPurchase }));
        }
        else
        {
            OnResult(this, new LogicEventArgs("end_shop_purchased", args));
        }
    }

    void UnityIAPController_OnFailed(object[] args)
    {
        OnResult(this, new LogicEventArgs("end_shop_failed", args));
    }

    void UnityIAPController_OnRestored(object[] args)
    {
        OnResult(this, new LogicEventArgs("end_shop_restored", args));
    }
    #endregion

    #region VISUAL
    public void Show(params object[] args)
    {
        Debug.Log("Shop show");
        pageIsActive = true;
        // Reset so opening the page starts with no coin amount from an earlier purchase.
        coinsPurchase = 0;
        // Started by name so Hide can stop it with the same string.
        StartCoroutine("NoAdsAnim");
    }

    public void Hide(params object[] args)
    {
        Debug.Log("Shop hide");
        pageIsActive = false;
        StopCoroutine("NoAdsAnim");
    }

    public void SetNoAds(params object[] args)
    {
        // The real arguments arrive wrapped: args[0] is an object[] whose first item is the bool.
        args = args[0] as object[];
        if ((bool)args[0])
        {
            noAdsTransform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            noAdsTransform.localScale = new Vector3(0, 0, 0);
        }
        noAdsActive = (bool)args[0];
    }

    IEnumerator NoAdsAnim()
    {
        while (pageIsActive)
        {
            // One cycle waits 5 s; if still active and no-ads is on, it plays no-ads and blick,
            // waits 3 s more, then plays watch-ads, so a cycle lasts 8 s with no-ads and 5 s
            // without.
            yield return new WaitForSeconds(5);
            if (pageIsActive)
            {
                if (noAdsActive)
                {
                    noAdsAnimation.Play("ScaleAnimation");
                    blickAnimation.Play("BlickAnim");
                    yield return new WaitForSeconds(3);
                }
                watchAdsAnimation.Play("WatchAdsAnimation");
            }
            Debug.Log("NO ADS ANIM");
        }
    }
    #endregion

    #region USER INPUT
    public void OnItemClick(int itemIndex)
    {
        Debug.Log(" on click btn");
        // itemIndex must be 0 to 4; a larger index throws before any purchase starts.
        coinsPurchase = coins[itemIndex];
        unityIAPController.InitiatePurchase(itemIndex);
    }
    public void BuyDailyBonusSpins(params object[] args)
    {
        coinsPurchase = 0;
        // Product 5 with coinsPurchase 0, so the purchase result forwards the raw callback
        // arguments.
        unityIAPController.InitiatePurchase(5);
    }

    public void InstantBuy(params object[] args)
    {
        // Same product and coin amount as item 0.
        coinsPurchase = coins[0];
        unityIAPController.InitiatePurchase(0);
    }

    public void OfferBuy(params object[] args)
    {
        args = args[0] as object[];
        // args[0] is an object[] of product id string and coin count int.
        coinsPurchase = (int)args[1];
        unityIAPController.InitiatePurchase((string)args[0]);
    }
    #endregion
    #region
    public void Localization(params object[] args)
    {
        foreach (var item in textObjects)
        {
            if (item != null)
            {
                string key = item.name;
                item.text = TextManager.GetString(key);
            }

        }

        foreach (var item in views)
        {
            item.Refresh();
        }
    }
    #endregion
}
