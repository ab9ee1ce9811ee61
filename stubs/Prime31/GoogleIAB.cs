// Stands in for Prime31's Google In-App Billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo): no product is ever bought; events arrive on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public static class GoogleIAB
    {
        public static void enableLogging(bool shouldEnable) { }
        public static void setAutoVerifySignatures(bool shouldVerify) { }
        public static void init(string publicKey) => GoogleIABManager.Init();
        public static void queryInventory(string[] skus) => GoogleIABManager.QueryInventory(skus);
        public static void purchaseProduct(string sku) => GoogleIABManager.Purchase(sku);
        public static void consumeProduct(string sku) => GoogleIABManager.Consume(sku);
    }

    public class GoogleIABManager : MonoBehaviour
    {
        public const int UnpaidResponse = 6;

        public static event Action billingSupportedEvent;
        public static event Action<string> billingNotSupportedEvent;
        public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static event Action<string> queryInventoryFailedEvent;
        public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
        public static event Action<GooglePurchase> purchaseSucceededEvent;
        public static event Action<string, int> purchaseFailedEvent;
        public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
        public static event Action<string> consumePurchaseFailedEvent;

        static GoogleIABManager s_instance;
        readonly Queue<Action> m_pending = new Queue<Action>();

        static GoogleIABManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    var go = new GameObject("GoogleIABManager");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<GoogleIABManager>();
                }
                return s_instance;
            }
        }

        static void Post(Action raise) => Instance.m_pending.Enqueue(raise);

        internal static void Init() => Post(() => billingSupportedEvent?.Invoke());

        internal static void QueryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>();
            var infos = new List<GoogleSkuInfo>();
            foreach (string sku in skus)
                infos.Add(new GoogleSkuInfo { productId = sku, title = sku, price = "", priceCurrencyCode = "" });
            Post(() => queryInventorySucceededEvent?.Invoke(purchases, infos));
        }

        internal static void Purchase(string sku) =>
            Post(() => purchaseFailedEvent?.Invoke("purchase of " + sku + " not completed: unpaid", UnpaidResponse));

        internal static void Consume(string sku) => Post(() => consumePurchaseFailedEvent?.Invoke(sku + " is not owned"));

        void Update()
        {
            for (int n = m_pending.Count; n > 0; n--) m_pending.Dequeue()();
        }
    }

    public class GooglePurchase
    {
        public enum GooglePurchaseState { Purchased }

        public string productId { get; set; }
        public string orderId { get; set; }
        public string originalJson { get; set; }
        public string signature { get; set; }
        public GooglePurchaseState purchaseState { get; set; }

        public override string ToString() => $"<GooglePurchase> productId: {productId}, orderId: {orderId}, purchaseState: {purchaseState}";
    }

    public class GoogleSkuInfo
    {
        public string productId { get; set; }
        public string title { get; set; }
        public string price { get; set; }
        public long priceAmountMicros { get; set; }
        public string priceCurrencyCode { get; set; }

        public override string ToString() => $"<GoogleSkuInfo> productId: {productId}, title: {title}, price: {price}";
    }
}
