// Stands in for the Prime31 Google in-app billing plugin (GoogleIAB, GoogleIABManager).
// Nothing is ever paid here: a purchase fails. Only a test may make one succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public class GoogleSkuInfo
    {
        public string productId;
    }

    public static class GoogleIAB
    {
        public static void init(string publicKey)
        {
            Debug.Log("Billing: init");
            GoogleIABManager.BillingSupported();
        }

        public static void queryInventory(string[] skus)
        {
            // Each sku comes back with only its id, and no purchase is ever reported as owned.
            List<GoogleSkuInfo> skuInfos = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
                skuInfos.Add(new GoogleSkuInfo { productId = sku });

            GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(), skuInfos);
        }

        public static void purchaseProduct(string sku)
        {
            Debug.Log("Billing: purchase of " + sku + " not paid");
            // Response 1: the user cancelled.
            GoogleIABManager.PurchaseFailed("Purchase of " + sku + " not paid", 1);
        }

        public static void consumeProduct(string sku)
        {
            Debug.Log("Billing: " + sku + " consumed");
            // Consuming always succeeds, even for a sku that was never bought, whereas Google Play
            // billing reports an error when the item is not owned.
            GoogleIABManager.ConsumePurchaseSucceeded(new GooglePurchase { productId = sku });
        }
    }

    public static class GoogleIABManager
    {
        static bool billingSupported;
        static Action billingSupportedHandlers;

        // init answers after it has returned, so a listener added after init still hears it.
        public static event Action billingSupportedEvent
        {
            add
            {
                billingSupportedHandlers += value;
                if (billingSupported)
                    value();
            }
            remove { billingSupportedHandlers -= value; }
        }

        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;

        /// <summary>
        /// Test-only: a paid purchase of productId. Nothing in the game or the example calls it.
        /// </summary>
        public static void RaisePurchaseSucceeded(string productId)
        {
            Debug.Log("Billing: purchase of " + productId + " paid");
            if (purchaseSucceededEvent != null)
                purchaseSucceededEvent(new GooglePurchase { productId = productId });
        }

        internal static void BillingSupported()
        {
            billingSupported = true;
            if (billingSupportedHandlers != null)
                billingSupportedHandlers();
        }

        internal static void QueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
        {
            if (queryInventorySucceededEvent != null)
                queryInventorySucceededEvent(purchases, skus);
        }

        internal static void PurchaseFailed(string error, int response)
        {
            if (purchaseFailedEvent != null)
                purchaseFailedEvent(error, response);
        }

        internal static void ConsumePurchaseSucceeded(GooglePurchase purchase)
        {
            if (consumePurchaseSucceededEvent != null)
                consumePurchaseSucceededEvent(purchase);
        }
    }
}
