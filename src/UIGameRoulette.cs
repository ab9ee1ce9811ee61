/*
 * Drives the reward-roulette popup. It builds itself from a prefab, keeps the server response
 * stored by setRecv, and spins the inherited wheel to the row id that response selected. When the
 * wheel stops, it applies the currency result, shows a bomb or reward toast, records the next
 * ad-roulette date and reveals the close button. The retry path plays a rewarded ad and, once the
 * ad is watched, asks the server for a new spin. A successful reply resets the wheel, restarts the
 * wheel animation and stores the new response for the next run call. The lobby pause flag and the
 * close button are toggled around the ad flow.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;

public class UIGameRoulette : UIRoulette {

    [SerializeField] private GameObject m_close;
    [SerializeField] private GameObject m_arrow;
    [SerializeField] private UIButton m_retry;
    [SerializeField] private Animator m_wheelAnimator;
    [SerializeField] private ParticleSystem m_particle;

    /// <summary>
    /// Holds the server response for the current spin. run does nothing until setRecv has stored
    /// one.
    /// </summary>
    private IDictionary m_json = null;
    private Action m_callback;

    public static UIGameRoulette create(GameObject parent)
    {
        // The prefab must carry a UIGameRoulette component. It is parented under parent, and its
        // scale is reset to one.
        GameObject gameObject = GameObject.Instantiate(Resources.Load("Roulette/UIGameRoulette"), Vector3.zero, Quaternion.identity) as GameObject;
        gameObject.transform.parent = parent.transform;
        gameObject.transform.localScale = Vector3.one;
        gameObject.transform.name = "UIGameRoulette";
        UIGameRoulette ret = gameObject.GetComponent<UIGameRoulette>() as UIGameRoulette;
        // Slot ids come from the roulette table in table order. Their count must match the wheel's
        // slot count, or the wheel keeps its old ids.
        ret.initialize(TableManager.Instance.GetRouletteIds());
        return ret;
    }

    public override void initialize(List<int> itemIds)
    {
        base.initialize(itemIds);
        m_arrow.SetActive(false);
        this.setActiveClose(false);

        if (!m_particle.isPlaying)
        {
            m_particle.Play();
        }
        m_retry.gameObject.SetActive(false);
    }

    private void setActiveClose(bool active)
    {
        m_close.SetActive(active);
    }

    public void setRecv(IDictionary json, Action callback)
    {
        m_json = json;
        m_callback = callback;
    }

    public void run()
    {
        if (m_json == null)
        {
            return;
        }

        // Values are unboxed as long, so the response must hold boxed long numbers or the cast
        // throws. selectRowId is the item id the wheel stops on.
        long selectRowId = (long)m_json["selectRowId"];
        
        m_arrow.SetActive(true);

        base.run((int)selectRowId, () =>
        {
            // Runs after the wheel has stopped and its stop wait has ended. Currency is applied
            // from the same response before the cash display refreshes.
            SingletonMonoBehaviour<AppController>.Instance.RecvCommonCurrency(m_json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

            long rewardScount = (long)m_json["reward_count"];

            string showText = null;
            // A reward_count of zero is the bomb result, with its own text and sound.
            if (0 == rewardScount)
            {
                showText = SingletonMonoBehaviour<TableManager>.Instance.GetString("roulette_bomb");
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("RouletteBomb");
            }
            else
            {
                string bomulbox_ui_text = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");
                // The cash currency's display name and the formatted count are inserted into the
                // reward text.
                showText = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", bomulbox_ui_text, Util.GetComma(rewardScount));
            }

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(showText, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.5f, true, string.Empty);
            // adsNextRouletteDate must be a string in the response, or this cast throws.
            SingletonMonoBehaviour<AppController>.Instance.adsNextRouletteDate = (string)m_json["adsNextRouletteDate"];
            setActiveClose(true);
            // The callback runs before the analytics call, so an analytics exception cannot skip
            // it. That exception is caught and logged.
            if (m_callback != null)
            {
                m_callback();
            }

            try
            {
                SingletonMonoBehaviour<AdManager>.Instance.showRewardAnalystics("cash", rewardScount);
            } catch (Exception e) {
                CDebug.error(e.ToString());
            }
        });
    }

    public void onClose()
    {
        GameObject.DestroyObject(gameObject);
    }

    public void onRetry()
    {
        // The lobby pause flag is cleared and Close is hidden while the ad is shown. Both are
        // restored when the ad cannot be shown.
        this.setLobbyViewPause(false);
        this.setActiveClose(false);

        AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, this.adsRetryCallback);
        if (result == AdManager.eResult.Exhausted)
        {
            this.setLobbyViewPause(true);
            this.setActiveClose(true);
            MessageBoxHelper.ShowAdsExhaustedMessage(gameObject);
        } else if (result == AdManager.eResult.InternetNotRechable) {
            this.setLobbyViewPause(true);
            this.setActiveClose(true);
            string no_network = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(no_network,Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true, string.Empty);
        }
    }

    private void adsRetryCallback(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {
        // Only a watched ad (Done) requests a new spin; Stop restores Close and shows a toast.
        if (result == AdCom.eCallBackResult.Done)
        {
            //Network
            long UIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
            string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
            Zenderex.Network.Packet.AdsRoulette(UIdx, admitCode, true, this.gameObject, this.adsRetryRouletteCallback);
        }
        else if (result == AdCom.eCallBackResult.Stop)
        {
            this.setLobbyViewPause(true);
            this.setActiveClose(true);
            string stop = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_05");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(stop, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.5f, true, string.Empty);
        }
    }

    private void adsRetryRouletteCallback(IDictionary json)
    {
        // The lobby pause is restored whether or not the request succeeded.
        this.setLobbyViewPause(true);
        long resultCode = (long)json["code"];
        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            initialize(TableManager.Instance.GetRouletteIds());
            // Restarts the wheelani state from its beginning on layer 0.
            m_wheelAnimator.Play("wheelani", 0, 0.0f);
            // The new response replaces the old one. After its spin, the close button comes back
            // and the retry button is disabled.
            this.setRecv(json, () =>
            {
                this.setActiveClose(true);
                m_retry.isEnabled = false;
            });
        }
        else
        {
            this.setActiveClose(true);
            // Non-success codes go to the app's default error handler, and Close stays visible so
            // the popup can still be dismissed.
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    private void setLobbyViewPause(bool isViewPause)
    {
        LobbyRootViewController lobbyViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController();
        if (null != lobbyViewController)
        {
            lobbyViewController.isViewPause = isViewPause;
        }
    }


    void Update()
    {
        checkBackButton();
    }

    private void checkBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the popup only while the close button is shown, which is not the case
            // during a spin or an ad. Otherwise it shows a toast.
            if (m_close.activeSelf == true)
            {
                onClose();
            }
            else
            {
                string reward_05 = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_20");
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(reward_05, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true, string.Empty);
            }
        }
    }
}
