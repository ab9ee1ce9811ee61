/*
 * Wraps Google Play billing through Prime31 events and carries one purchase at a time from the
 * store to the game server. Init subscribes the handlers and starts billing. Billing support
 * triggers RequestProducts, and the inventory result fills the SKU list and consumes any owned
 * purchases. BuyProduct stores the shop index and callback; a purchase success leads to
 * consumption, and a consumption success posts the receipt to the server, whose reply completes
 * the callback and logs revenue. Every handler that invokes the stored callback clears it straight
 * after, so each stored callback fires at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace VellaRel
{
    /// <summary>
    /// Purchase google client.
    /// </summary>
    public class PurchaseGoogleClient : IPurchaseClient
    {
        bool m_isInit = false;
        /// <summary>
        /// Shop index of the latest BuyProduct, read later by the consume and server-reply
        /// handlers.
        /// </summary>
        long m_tempShopIdx = 0;
        Action<bool, long> m_purchaseCallBack = null;
        /// <summary>
        /// Order id kept from the consumed purchase so the revenue hit can use it after the server
        /// replies.
        /// </summary>
        string m_tempOrderId = string.Empty;

        /// <summary>
        /// Empty until an inventory query succeeds. Until then GetSkuInfo finds nothing and
        /// BuyProduct fails at once.
        /// </summary>
        List<Prime31.GoogleSkuInfo> m_skuInfos = new List<Prime31.GoogleSkuInfo>();

        public Boolean IsDebug { set; get; }
        public Boolean IsRecvProducts { set; get; }
        //-------------------------------------------------
        public void Init()
        {
            // Prevents subscribing the handlers twice, which would run each event handler twice
            // per event.
            if (m_isInit == false)
            {
                // listen for events
                Prime31.GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
                Prime31.GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
                Prime31.GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
                Prime31.GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
                Prime31.GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
                Prime31.GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
                Prime31.GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
                Prime31.GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
                Prime31.GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

                // test on device with a real key!
                try
                {
                    if (IsDebug == true)
                    {
                        Prime31.GoogleIAB.enableLogging(true);
                    }
                    // Signature checking is switched on before init, which uses the Android public
                    // key from the current build settings.
                    Prime31.GoogleIAB.setAutoVerifySignatures(true);
                    string key = AppSettings.Instance.CurrentBuild.GetPublicKeyAndroid();
                    Prime31.GoogleIAB.init(key);
                }
                catch (AndroidJavaException e)
                {
                    Debug.Log(e.ToString());
                }

                // Set even when init threw, so a later Init call does not try again.
                m_isInit = true;
            }
        }

        /// <summary>
        /// The callback is stored before the SKU lookup so that both the failure branch below and
        /// the later events can reach it. With no SKU for this shop index, the callback gets false
        /// with the shop index right away; otherwise the result arrives through the purchase
        /// events.
        /// </summary>
        public void BuyProduct(long shopIdx, Action<bool, long> callback)
        {
            m_purchaseCallBack = callback;
            m_tempShopIdx = shopIdx;

            Prime31.GoogleSkuInfo skuInfo = GetSkuInfo(shopIdx);

            if (skuInfo != null)
            {
                try
                {
                    if (IsDebug == true)
                    {
                        CDebug.log("buyproduct:" + skuInfo.productId);
                    }

                    Prime31.GoogleIAB.purchaseProduct(skuInfo.productId);
                }
                catch (AndroidJavaException e)
                {
                    // A Java exception here is only logged, and the stored callback stays pending.
                    CDebug.log(e.ToString());
                }
            }
            else
            {
                if (m_purchaseCallBack != null)
                {
                    m_purchaseCallBack(false, shopIdx);
                    m_purchaseCallBack = null;
                }
            }

        }

        public string GetTitle(long shopIdx)
        {
            Prime31.GoogleSkuInfo skuInfo = GetSkuInfo(shopIdx);
            if (skuInfo == null)
            {
                return string.Empty;
            }

            // Keeps the text before the first '(' and trims it, so "Gold Pack (Game)" becomes
            // "Gold Pack". A title that starts with '(' leaves the first piece empty, so the whole
            // title is trimmed and used instead.
            string[] splited = skuInfo.title.Split(new char[] { '(' });
            string title = skuInfo.title;
            if (splited[0] != null && splited[0] != string.Empty)
            {
                title = splited[0];
            }
            title = title.Trim();
            return title;
        }

        public string GetPrice(long shopIdx)
        {
            Prime31.GoogleSkuInfo skuInfo = GetSkuInfo(shopIdx);
            if (skuInfo == null)
            {
                // Formats to "0", the same string PurchaseManager returns when no client exists.
                return string.Format("{0}", 0);
            }
            return skuInfo.price;
        }

        /// <summary>
        /// Maps a shop index to the store table's Google product id, then searches the loaded SKUs
        /// in order. Returns null if the row, its id or a matching SKU is missing.
        /// </summary>
        Prime31.GoogleSkuInfo GetSkuInfo(long shopIdx)
        {
            if (m_skuInfos == null)
            {
                return null;
            }

            TBStore tb = SingletonMonoBehaviour<TableManager>.Instance.GetStore(shopIdx);
            if (tb == null || String.IsNullOrEmpty(tb.GoogleProductId) == true)
            {
                return null;
            }

            for (int i = 0; i < m_skuInfos.Count; ++i)
            {
                if (m_skuInfos[i].productId.Equals(tb.GoogleProductId) == true)
                {
                    return m_skuInfos[i];
                }
            }

            return null;
        }

        // --------------------------

        void billingSupportedEvent()
        {
            if (IsDebug == true)
            {
                Debug.Log("billingSupportedEvent");
            }

            // Products are requested only after billing is confirmed as supported.
            RequestProducts();
        }

        void billingNotSupportedEvent(string error)
        {
            if (IsDebug == true)
            {
                Debug.Log("billingNotSupportedEvent: " + error);
            }

        }

        void queryInventorySucceededEvent(List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus)
        {
            if (IsDebug == true)
            {
                Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
            }

            // Owned purchases are consumed right away, so each one also passes through
            // consumePurchaseSucceededEvent and is posted to the server.
            for (int i = 0; i < purchases.Count; ++i)
            {
                if (IsDebug == true)
                {
                    Debug.Log(purchases[i].ToString());
                }

                if (purchases[i].purchaseState == Prime31.GooglePurchase.GooglePurchaseState.Purchased)
                {
                    Prime31.GoogleIAB.consumeProduct(purchases[i].productId);
                }
            }

            for (int i = 0; i < skus.Count; ++i)
            {
                if (IsDebug == true)
                {
                    Debug.Log(skus[i].ToString() + "price_amount_micros:" + skus[i].priceAmountMicros);
                }
            }

            // Replaces the list with the new result rather than merging it.
            m_skuInfos = skus;
            IsRecvProducts = true;

        }

        void queryInventoryFailedEvent(string error)
        {
            if (IsDebug == true)
            {
                Debug.Log("queryInventoryFailedEvent: " + error);
            }

        }

        void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
        {
            if (IsDebug == true)
            {
                Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
            }

        }

        void purchaseSucceededEvent(Prime31.GooglePurchase purchase)
        {
            if (IsDebug == true)
            {
                Debug.Log("purchaseSucceededEvent: " + purchase);
            }

            // The purchase is consumed before anything reaches the server; the server post starts
            // only from the consume-success event.
            Prime31.GoogleIAB.consumeProduct(purchase.productId);

        }

        void purchaseFailedEvent(string error, int response)
        {
            if (IsDebug == true)
            {
                Debug.Log("purchaseFailedEvent: " + error);
            }

            if (m_purchaseCallBack != null)
            {
                // Failures report shop index 0, not the index being bought.
                m_purchaseCallBack(false, 0);
                m_purchaseCallBack = null;
            }
        }

        void consumePurchaseSucceededEvent(Prime31.GooglePurchase purchase)
        {
            if (IsDebug == true)
            {
                Debug.Log("consumePurchaseSucceededEvent: " + purchase);
            }

            long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
            string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
            string storeName = "g";
            long storeIdx = m_tempShopIdx;
            // The product id is passed in the order id argument; the store's order id is kept in
            // m_tempOrderId for the revenue log.
            string orderId = purchase.productId;
            string receiptId = purchase.originalJson; 
            string signature = purchase.signature; 
            m_tempOrderId = purchase.orderId;

            // 상점 구매 요청
            Zenderex.Network.Packet.InappPayment(uIdx, admitCode, string.Empty, storeName, storeIdx, orderId, receiptId, signature, null, InappPaymentCallBack);
        }

        void InappPaymentCallBack(IDictionary json)
        {
            // MiniJSON returns integers as long, so the code is unboxed to long before it is
            // compared with the success result.
            long resCode = (long)json["code"];

            if (resCode == (long)NetTable.ResultInfo.success)
            {
                // Game state is updated before the caller's callback runs, so the callback already
                // sees the update.
                SingletonMonoBehaviour<AppController>.Instance.RecvInappPayment(json);

                if (m_purchaseCallBack != null)
                {
                    m_purchaseCallBack(true, m_tempShopIdx);
                    m_purchaseCallBack = null;
                }

                Prime31.GoogleSkuInfo skuInfo = GetSkuInfo(m_tempShopIdx);
                if (skuInfo != null)
                {
                    try
                    {
                        // 매출 log
                        float price = skuInfo.priceAmountMicros / 1000000f;
                        if (skuInfo.priceCurrencyCode.ToLower() == "krw")
                        {
                            price *= 1000;  // 단위를 krw * 1000
                        }


                        SingletonMonoBehaviour<AnalyticsManager>.Instance.BuyOfficial(m_tempOrderId, skuInfo.title, skuInfo.productId, price, skuInfo.priceCurrencyCode);
                    }
                    catch (System.Exception e)
                    {
                        // A revenue-logging error is only logged, because the purchase has already
                        // been reported to the caller as a success.
                        CDebug.error(e.ToString());
                        return;
                    }
                }                            }
            else
            {
                // A server rejection goes to the app's default error handler before the callback
                // gets false with shop index 0.
                SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);

                if (m_purchaseCallBack != null)
                {
                    m_purchaseCallBack(false, 0);
                    m_purchaseCallBack = null;
                }
            }
        }

        void consumePurchaseFailedEvent(string error)
        {
            if (IsDebug == true)
            {
                Debug.Log("consumePurchaseFailedEvent: " + error);
            }

            // A consume failure ends the pending purchase with false and shop index 0.
            if (m_purchaseCallBack != null)
            {
                m_purchaseCallBack(false, 0);
                m_purchaseCallBack = null;
            }
        }

        void OnShopBuyCashItemHandler(string jsonData)
        {
            IDictionary res = Json.Deserialize(jsonData) as IDictionary;

            if (res.Contains("err") == false)
            {
                if (m_purchaseCallBack != null)
                {
                    m_purchaseCallBack(true, m_tempShopIdx);
                    m_purchaseCallBack = null;
                }
            }
            else
            {
                if (m_purchaseCallBack != null)
                {
                    m_purchaseCallBack(false, 0);
                    m_purchaseCallBack = null;
                }
            }
        }

        /// <summary>
        /// Requests the products.
        /// 상품 가격 요청 및 구매안된 상품 미리 소비 처리        
        /// </summary>
        public void RequestProducts()
        {
            try
            {
                // Product ids come from the store table's google entries; the query result arrives
                // in queryInventorySucceededEvent or queryInventoryFailedEvent.
                List<string> productNames = SingletonMonoBehaviour<TableManager>.Instance.GetStoreProducts("google");

                if (IsDebug == true)
                {
                    for (int i = 0; i < productNames.Count; ++i)
                    {
                        Debug.Log("purchase: query inventory list " + productNames[i]);
                    }
                }

                Prime31.GoogleIAB.queryInventory(productNames.ToArray());
            }
            catch (AndroidJavaException e)
            {
                Debug.Log(e.ToString());
            }
        }
    }
}
