/*
 * Shows a free-gift box whose visibility follows an outside flag and whether a reward ad is
 * loaded, polling once per second until one is. Clicking the box opens a message box with the
 * reward counts, and confirming it shows the ad behind a full-screen blocker. When the ad closes
 * the box hides, and a completed view sends a server request whose reply grants currency, logs
 * analytics and shows a toast. setActive switches both objects together and also cancels any
 * running poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAdsFreeGift : MonoBehaviour
{
	public GameObject m_rightPos;
	public GameObject m_leftPos;
	public GameObject m_giftBox;

	// pc에서도 조작을 못하게 한다(테스트시 막을 필요가 있음)
	public UISprite m_allBlock;

	/// <summary>
	/// Handle of the running poll, null when none runs; checkActive uses it so a second poll is
	/// never started.
	/// </summary>
	Coroutine m_checkLoadAds;

	/// <summary>
	/// Ad network reported by the close callback, kept so the later server reply can log it.
	/// </summary>
	AdCom.eAdCom m_adCom;

	void Awake()
	{
		// Starts hidden, so nothing shows until checkActive is called with a nonzero flag.
		setActive(false);
	}

	void setActive(bool active)
	{
		m_giftBox.gameObject.SetActive(active);
		m_allBlock.gameObject.SetActive(active);

		// Cancelling here means a hide also stops a pending poll, so the poll cannot bring the box
		// back after it was turned off.
		if (m_checkLoadAds != null)
		{
			StopCoroutine(m_checkLoadAds);
			m_checkLoadAds = null;
		}
	}
	/// <summary>
	/// Any nonzero active shows the box and 0 hides it. Without force, a call while the box is
	/// visible returns at once, so checkActive(0) leaves a showing box alone while checkActive(0,
	/// true) hides it.
	/// </summary>
	public void checkActive(long active, bool force = false)
	{
		// active false인 경우만 강제로 off
		if (force == false && m_giftBox.activeSelf == true)
			return;

		if (active == 0)
		{
			setActive(false);
		}
		else
		{
			// 광고준비가 되어있으면 바로 보이게
			if (SingletonMonoBehaviour<AdManager>.Instance.isLoaded(AdCom.eAdType.Reward))
			{
				// The blocker stays off so the box can be clicked.
				m_giftBox.gameObject.SetActive(true);
				m_allBlock.gameObject.SetActive(false);
			}
			else
			{
				// 광고준비중이면 광고준비가 될때까지 체크후 보여준다.
				if (m_checkLoadAds == null)
					m_checkLoadAds = StartCoroutine(coCheckLoadAds());
			}
		}
	}
	/// <summary>
	/// Has no timeout; it ends only when a reward ad loads or setActive stops it.
	/// </summary>
	IEnumerator coCheckLoadAds()
	{
		while (true)
		{
			if (SingletonMonoBehaviour<AdManager>.Instance.isLoaded(AdCom.eAdType.Reward))
				break;

			yield return new WaitForSeconds(1.0f);
		}

		// Cleared before checkActive runs, so the handle never points at a finished coroutine;
		// checkActive then shows the box because the ad is loaded.
		m_checkLoadAds = null;

		checkActive(1, false);
	}

	/// <summary>
	/// The "free" reward counts come from the table and go to the message box; only the OK delegate
	/// acts, the cancel delegate is empty.
	/// </summary>
	public void onClick()
	{
		UIMessageBoxController.DelegateOk delegateOk = delegate() {

			showAds();
			
		};
		UIMessageBoxController.DelegateCancel delegateCancel = delegate() {
			
		};
		
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02");
		string content = SingletonMonoBehaviour<TableManager>.Instance.GetString("roulette_msg_text");
		int reward_count, max_count;
		SingletonMonoBehaviour<TableManager>.Instance.GetAdsRewardCount("free", out reward_count, out max_count);
		UIMessageBoxController uiMessageBox = SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, content, gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_reward_count, reward_count, max_count, "Panel(MessageBox)");
		uiMessageBox.setActiveAds(true);
	}

	void showAds()
	{
		// pc에서도 조작을 못하게 한다(테스트시 막을 필요가 있음)
		m_allBlock.gameObject.SetActive(true);

		// The blocker raised just above stays up until the close callback or a failure branch
		// calls setActive(false). Exhausted and no-network results toast and hide the box; any
		// other result leaves the cleanup to the callback.
		AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, closedRewardBasedVideoCallBack);
		if (result == AdManager.eResult.Exhausted)
		{
			string msg = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("ads_ready_freegift");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(msg, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true);
			setActive(false);
		}
		else if (result == AdManager.eResult.InternetNotRechable)
		{
			string msg = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(msg, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true);
			setActive(false);
		}
	}

	/// <summary>
	/// Hides the box whatever the result; only Done sends the request, so a skipped or failed ad
	/// grants nothing.
	/// </summary>
	void closedRewardBasedVideoCallBack(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
	{
		setActive(false);

		m_adCom = adCom;

		if (result == AdCom.eCallBackResult.Done)
		{
			Zenderex.Network.Packet.AdsFreeGift(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, gameObject, recvFreeGiftRewardCallBack);
		}
	}


	void recvFreeGiftRewardCallBack(IDictionary json)
	{
		// Only a success code applies currency; any other code goes to the shared error handler.
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			SingletonMonoBehaviour<AppController>.Instance.RecvCommonCurrency(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();


			long reward_count = (long)json["reward_count"];
			string reward_type = (string)json["reward_type"];

			// Reward types other than g, c and h leave both strings empty.
			string analyticsItemType = string.Empty;
			string itemKey = string.Empty;
			if (reward_type.Equals("g"))
			{
				itemKey = "name_item_currency_gold";
				analyticsItemType = "gold";
			}
			else if (reward_type.Equals("c"))
			{
				itemKey = "name_item_currency_cash";
				analyticsItemType = "cash";
			}
			else if (reward_type.Equals("h"))
			{
				itemKey = "name_item_currency_hook";
				analyticsItemType = "hook";
			}
			// The network name is the lowercased enum name kept from the close callback.
			SingletonMonoBehaviour<AnalyticsManager>.Instance.ShowRewardAds(m_adCom.ToString().ToLower(), analyticsItemType, reward_count);

			string itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(itemKey);

			// Filled with the item name and the comma-grouped reward count.
			string msg = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", itemName, Util.GetComma(reward_count));
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(msg, Global.ToastType.toast_default, 1.5f, 0.0f, null, true, 0.1f, true);
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Public hide entry point, called from UIAdsFreeGiftButton.
	/// </summary>
	public void onEnd()
	{
		setActive(false);
	}
}
