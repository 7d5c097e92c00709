/*
 * Wraps Unity IAP for eleven consumable products. The constructor registers them and starts
 * initialization. The store later calls OnInitialized, and IsInitialized stays false until then.
 * Purchase, failure and restore results go out through three events, each given an empty handler
 * so raising them does not hit a null delegate.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using ru.evrevex.spades;

public class UnityIAPController : IStoreListener
{
    private IStoreController controller;
    private IExtensionProvider extensions;

    /// <summary>
    /// OnPurchased gets the product id then the receipt, OnFailed gets the id then the failure
    /// reason, and OnRestored gets one bool.
    /// </summary>
    public event MainGameController.DChanged OnPurchased;
    public event MainGameController.DChanged OnFailed;
    public event MainGameController.DChanged OnRestored;

    public UnityIAPController()
    {
        // Products are added before Initialize, which receives this object as the listener for all
        // store callbacks.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct("com.renverex.ginrummy.50000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.150000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.350000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.800000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.2200000coins", ProductType.Consumable);

        builder.AddProduct("com.renverex.ginrummy.5spins", ProductType.Consumable);

        builder.AddProduct("com.renverex.ginrummy.200000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.300000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.700000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.1600000coins", ProductType.Consumable);
        builder.AddProduct("com.renverex.ginrummy.4400000coins", ProductType.Consumable);

        UnityPurchasing.Initialize(this, builder);

        // The empty handlers keep the unguarded event calls below from throwing when nobody has
        // subscribed.
        OnPurchased += delegate(object[] a) { return; };
        OnFailed += delegate(object[] a) { return; };
        OnRestored += delegate(object[] a) { return; };
    }

    public void InitiatePurchase(int itemIndex)
    {
        Debug.Log(controller.products.all.Length);

        // itemIndex is a position in the store's product list, not an id.
        Product product = controller.products.all[itemIndex];

        try
        {
            if (IsInitialized())
            {
                // A missing or unavailable product is only logged; no event is raised.
                if (product != null && product.availableToPurchase)
                {
                    controller.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.LogError("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase.");
            Debug.LogException(e);
        }

    }

    /// <summary>
    /// Same flow keyed by product id. An unknown id leaves product null and takes the
    /// logged-failure branch.
    /// </summary>
    public void InitiatePurchase(string productId)
    {
        Debug.Log(controller.products.all.Length);

        Product product = controller.products.WithID(productId);

        // Logs the resolved id, or the requested id when the lookup found nothing.
        Debug.Log(product != null ? product.definition.id : productId);

        try
        {
            if (IsInitialized())
            {
                if (product != null && product.availableToPurchase)
                {
                    controller.InitiatePurchase(product);
                }
                else
                {
                    Debug.LogError("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.LogError("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("BuyProductID: FAIL. Exception during purchase.");
            Debug.LogException(e);
        }

    }


    private bool IsInitialized()
    {
        // Both references come from OnInitialized, so this is true only after the store has
        // initialized.
        return controller != null && extensions != null;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        this.controller = controller;
        this.extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // Initialization failure only logs; the references stay null and IsInitialized stays
        // false.
        Debug.LogError("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("Purchase OK: " + args.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + args.purchasedProduct.receipt);
        Debug.Log("Type: " + args.purchasedProduct.definition.type);

        // Raised before returning Complete, which tells the store the purchase is finished.
        // Subscribers therefore handle the credit within this call, and nothing is kept pending.
        OnPurchased(args.purchasedProduct.definition.id, args.purchasedProduct.receipt);

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        Debug.LogError(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", i.definition.id, p));

        OnFailed(i.definition.id, p);
    }

    public void RestoreTransactions(params object[] args)
    {
        Debug.Log(" RESTORE TRANSACTIONS");

        if (!IsInitialized())
        {
            Debug.LogError("RestorePurchases FAIL. Not initialized.");
            // Before initialization, the restore reports false at once.
            OnRestored(false);
            return;
        }

        // Only iPhone and macOS players use the Apple restore, whose callback result is passed on
        // unchanged.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = extensions.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                ". If no further messages, no purchases available to restore.");
                OnRestored(result);
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);

            // Other platforms report true at once, even though nothing was restored.
            OnRestored(true);
        }
    }
}
