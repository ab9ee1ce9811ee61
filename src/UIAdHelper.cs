/*
 * Runs rewarded ads for three currencies (hook, gold and cash) and claims each reward from the
 * server once an ad finishes. Each show method raises the m_allBlock sprite, stores the caller's
 * callback in the one shared m_controllerCallBack field, and asks AdManager for a Reward ad,
 * passing the matching Ads*Reward handler. On Done, that handler sends the claim packet. The
 * packet's callback then applies the reply, shows a toast, stores the next allowed ad time and,
 * after a 1.5 s coroutine, calls the stored callback. The block is lowered on each failure branch
 * and at the end of every claim callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAdHelper : MonoBehaviour
{
    /// <summary>
    /// Sprite raised while an ad or a reward claim is in progress; its GameObject is switched on at
    /// the start of each show method and off again when the flow ends or fails.
    /// </summary>
    public UISprite m_allBlock;

    /// <summary>
    /// Caller's callback, shared by all three reward kinds; a later show call overwrites it, and
    /// only coWaitResetAds invokes it, after a claim reply has arrived.
    /// </summary>
    private Action m_controllerCallBack;

    /// <summary>
    /// The block goes up first; for ad results other than Exhausted and InternetNotRechable it
    /// stays up until AdsHookReward or AdsHookRewardCallBack lowers it.
    /// </summary>
    public void showHookReward(Action controllerCallBack)
    {
        m_allBlock.gameObject.SetActive(true);
        m_controllerCallBack = controllerCallBack;

		bool isYn = CheckAdsHookCount();
		if (true == isYn)
        {
            // AdsHookReward is the handler given to AdManager for this ad's outcome.
            AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, AdsHookReward);
            if (AdManager.eResult.Exhausted == result)
            {
                MessageBoxHelper.ShowAdsExhaustedMessage(this.gameObject);
                m_allBlock.gameObject.SetActive(false);
            }
            else if (AdManager.eResult.InternetNotRechable == result)
            {
                // No network: a toast with the Ads_nonetwork string is shown instead of a message
                // box, and the controller callback is not called on this path.
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"), Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
                m_allBlock.gameObject.SetActive(false);
            }
        }
        else
        {
            // Reached only when CheckAdsHookCount returns false; the block is lowered right away
            // and no ad is requested.
            MessageBoxHelper.ShowAdsLimitMessage(this.gameObject);
            m_allBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as showHookReward, gated by CheckAdsGoldCount and completed through AdsGoldReward.
    /// </summary>
    public void showGoldReward(Action controllerCallBack)
    {
        m_allBlock.gameObject.SetActive(true);
        m_controllerCallBack = controllerCallBack;

        bool isYn = CheckAdsGoldCount();
        if (true == isYn)
        {
            AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, AdsGoldReward);
            if (AdManager.eResult.Exhausted == result)
            {
                MessageBoxHelper.ShowAdsExhaustedMessage(this.gameObject);
                m_allBlock.gameObject.SetActive(false);
            }
            else if (AdManager.eResult.InternetNotRechable == result)
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"), Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
                m_allBlock.gameObject.SetActive(false);
            }
        }
        else
        {
            MessageBoxHelper.ShowAdsLimitMessage(this.gameObject);
            m_allBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as showHookReward, gated by CheckAdsCashCount and completed through AdsCashReward.
    /// </summary>
    public void showCashReward(Action controllerCallBack)
    {
        m_allBlock.gameObject.SetActive(true);
        m_controllerCallBack = controllerCallBack;

        bool isYn = CheckAdsCashCount();
        if (true == isYn)
        {
            AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, AdsCashReward);
            if(AdManager.eResult.Exhausted == result)
            {
                MessageBoxHelper.ShowAdsExhaustedMessage(this.gameObject);
                m_allBlock.gameObject.SetActive(false);
            }
            else if(AdManager.eResult.InternetNotRechable == result)
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"), Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
                m_allBlock.gameObject.SetActive(false);
            }
        }
        else
        {
            MessageBoxHelper.ShowAdsLimitMessage(this.gameObject);
            m_allBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Done claims the reward from the server. Stop means the ad was closed early: a toast is
    /// shown and there is no reward.
    /// </summary>
    private void AdsGoldReward(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {
        // The claim is sent with the session's UIdx and AdmitCode; m_allBlock stays on until
        // AdsGoldRewardCallBack runs.
        if (AdCom.eCallBackResult.Done == result)
        {
            long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
            string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
            Zenderex.Network.Packet.AdsGoldReward(uIdx, admitCode, this.gameObject, AdsGoldRewardCallBack);
        }
        else if (AdCom.eCallBackResult.Stop == result)
        {
            m_allBlock.gameObject.SetActive(false);
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_05");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
        }
        else
        {
            // Any other result just lowers the block, with no toast and no controller callback.
            m_allBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles the server's claim reply. json["code"], and on success "reward_count" and
    /// "adsNextGoldDate", are unboxed with direct casts, so they must be present as long and
    /// string. On success or failure alike, the controller callback is scheduled and the block
    /// lowered.
    /// </summary>
    private void AdsGoldRewardCallBack(IDictionary json)
    {
        long code = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == code)
        {
            // RecvCommonCurrency receives the reply before UpdateCash runs; keep this order so the
            // refresh follows the received data.
            SingletonMonoBehaviour<AppController>.Instance.RecvCommonCurrency(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
            long reward_count = (long)json["reward_count"];

            string name_item_currency_gold = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");
            // The toast fills bomulbox_ui_text_05 with the localized currency name and
            // Util.GetComma of the reward count.
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", name_item_currency_gold, Util.GetComma(reward_count));
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);

            // Kept on AppController exactly as the server sent it, as a string.
            SingletonMonoBehaviour<AppController>.Instance.adsNextGoldDate = (string)json["adsNextGoldDate"];

            // Analytics sits in try/catch so an exception there is logged and does not skip the
            // callback scheduling and block release below.
            try
            {
                SingletonMonoBehaviour<AdManager>.Instance.showRewardAnalystics("gold", reward_count);
            }
            catch (System.Exception e)
            {
                CDebug.error(e.ToString());
            }
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }

        // Starts the 1.5 s delay before m_controllerCallBack is called; this runs even when the
        // server returned an error code.
        StartCoroutine(coWaitResetAds());
        m_allBlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same outcome handling as AdsGoldReward, claiming through the AdsCashReward packet.
    /// </summary>
    private void AdsCashReward(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {
        if (AdCom.eCallBackResult.Done == result)
        {
            long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
            string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
            Zenderex.Network.Packet.AdsCashReward(uIdx, admitCode, this.gameObject, AdsCashRewardCallBack);
        }
        else if(AdCom.eCallBackResult.Stop == result)
        {
            m_allBlock.gameObject.SetActive(false);
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_05");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
        }
        else
        {
            m_allBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as AdsGoldRewardCallBack for cash; on success "adsNextCashDate" must be present as a
    /// string.
    /// </summary>
    private void AdsCashRewardCallBack(IDictionary json)
    {
        long code = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == code)
        {
            SingletonMonoBehaviour<AppController>.Instance.RecvCommonCurrency(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
            long reward_count = (long)json["reward_count"];

            string name_item_currency_cash = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", name_item_currency_cash, Util.GetComma(reward_count));
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
            SingletonMonoBehaviour<AppController>.Instance.adsNextCashDate = (string)json["adsNextCashDate"];

            try
            {
                SingletonMonoBehaviour<AdManager>.Instance.showRewardAnalystics("cash", reward_count);
            }
            catch (System.Exception e)
            {
                CDebug.error(e.ToString());
            }
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }

        StartCoroutine(coWaitResetAds());
        m_allBlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Waits waitTime seconds (1.5 by default), then calls the stored callback if one is set. The
    /// field is read only after the wait, so if a newer show call stored a different callback
    /// during the wait, that newer one is invoked.
    /// </summary>
    private IEnumerator coWaitResetAds(float waitTime = 1.5f)
    {
        yield return new WaitForSeconds(waitTime);

        if (null != m_controllerCallBack)
        {
            m_controllerCallBack();
        }
    }

    /// <summary>
    /// Same outcome handling as AdsGoldReward, claiming through the AdsHookReward packet.
    /// </summary>
    private void AdsHookReward(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {
        if (AdCom.eCallBackResult.Done == result)
        {
            long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
            string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;

            Zenderex.Network.Packet.AdsHookReward(uIdx, admitCode, this.gameObject, AdsHookRewardCallBack);
        }
        else if (AdCom.eCallBackResult.Stop == result)
        {
            m_allBlock.gameObject.SetActive(false);
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_05");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
        }
        else
        {
            m_allBlock.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same as AdsGoldRewardCallBack for hooks; on success "adsNextHookDate" must be present as a
    /// string.
    /// </summary>
    private void AdsHookRewardCallBack(IDictionary json)
    {
        long code = (long)json["code"];

        if ((long)NetTable.ResultInfo.success == code)
        {
            SingletonMonoBehaviour<AppController>.Instance.RecvCommonCurrency(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
            long reward_count = (long)json["reward_count"];

            string name_item_currency_hook = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_hook");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", name_item_currency_hook, Util.GetComma(reward_count));
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
            SingletonMonoBehaviour<AppController>.Instance.adsNextHookDate = (string)json["adsNextHookDate"];

            try
            {
                SingletonMonoBehaviour<AdManager>.Instance.showRewardAnalystics("hook", reward_count);
            }
            catch (System.Exception e)
            {
                CDebug.error(e.ToString());
            }
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }

        StartCoroutine(coWaitResetAds());
        m_allBlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns true in every case, so showGoldReward always asks AdManager for an ad; its
    /// ShowAdsLimitMessage branch runs only if this returns false.
    /// </summary>
    private bool CheckAdsGoldCount()
    {
        return true;
    }

    /// <summary>
    /// Returns true in every case, as the gate for showHookReward.
    /// </summary>
    private bool CheckAdsHookCount()
    {
        return true;
    }

    /// <summary>
    /// Returns true in every case, as the gate for showCashReward.
    /// </summary>
    private bool CheckAdsCashCount()
    {
        return true;
    }
}
