/*
 * Routes in-app purchases through one IPurchaseClient, which Init creates once as the Google
 * client and then reuses. BuyProduct lets only one purchase run at a time: it sets a busy flag,
 * chains BuyProductEndCallback onto the caller's callback to clear the flag, and hands off to the
 * client. Price and title lookups return fixed strings when no client exists.
 */
using UnityEngine;
using System;
using VellaRel;

public class PurchaseManager : SingletonMonoBehaviour<PurchaseManager>
{
    IPurchaseClient m_activeClient = null;
    bool m_isBuying = false;
    float m_iosRequestProductsNextTime = 0f;


    //---------------------------
    public override void Init()
    {
        if (m_activeClient != null)
        {
            return;
        }
        
        m_activeClient = new VellaRel.PurchaseGoogleClient();        

        if (m_activeClient != null)
        {
            m_activeClient.Init();
            m_activeClient.IsDebug = IsDebug;
        }

        // delayed call for ios receipt
        m_iosRequestProductsNextTime = Time.time + 3f;
    }

    public Type GetActiveClientType()
    {
        return m_activeClient.GetType();
    }

    // ----------------------------------
    public void BuyProduct(long shopIdx, Action<bool, long> callback)
    {
        // A call made while a purchase is pending is dropped, and its callback is never invoked.
        if (m_activeClient != null && m_isBuying == false)
        {
            // Added after the caller's delegate, so the busy flag clears once the caller's handler
            // has run, on success or on failure.
            callback += BuyProductEndCallback;
            SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
            m_isBuying = true;
            m_activeClient.BuyProduct(shopIdx, callback);
        }
    }

    public void BuyProductEndCallback(bool success, long storeIdx)
    {
        m_isBuying = false;
    }

    public string GetPrice(long shopIdx)
    {
        if (m_activeClient != null)
        {
            return m_activeClient.GetPrice(shopIdx);
        }
        return "0";
    }

    public string GetTitle(long shopIdx)
    {
        if (m_activeClient != null)
        {
            string title = m_activeClient.GetTitle(shopIdx);
            if (title != string.Empty)
            {
                return title;
            }
        }
        return "not exist";
    }

    public void Update()
    {
    }
}
