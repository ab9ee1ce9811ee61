/*
 * Enables the lobby roulette button when the countdown to the next allowed spin runs out, and runs
 * the reward-ad flow when the button is pressed. OnEnable starts a countdown for the date string
 * held by AppController. It also starts a once-per-second poll that restarts the countdown
 * whenever that string changes. The countdown callback turns the button on only once a reward ad
 * is loaded. Clicking opens a confirmation box; confirming shows the ad, a completed view sends
 * the spin request, and a success reply opens the game roulette, whose callback restarts the
 * countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//=======================================================
/// <summary>
/// 基地局画面でのルーレットボタンのロジック
/// </summary>
public class UIRouletteButton : MonoBehaviour
{
    #region public プロパティ
    /// <summary>
    /// ボタン
    /// </summary>
    public UIButton m_button;
    /// <summary>
    /// 残り
    /// </summary>
    public UILabel m_remainTime;
    #endregion // public プロパティ

    #region private メンバ
	/// <summary>
	/// Handle of the running countdown, kept so remainTimeCheck can stop it before starting
	/// another; without this, two countdowns would write the same label and toggle the same button.
	/// </summary>
	private Coroutine			m_remainTimeCheck;
    /// <summary>
    /// Handle of the ad-load poll, stopped on every restart so an old poll cannot turn the button
    /// on after the countdown has been reset.
    /// </summary>
    private Coroutine			m_checkLoadAds;
    private static UIMessageBoxController.DelegateCancel     s_cancelDelegate;
    /// <summary>
    /// Date string the current countdown was started with; the interval poll compares it with
    /// AppController's value to detect a new date.
    /// </summary>
    private string			m_nextDateTime = string.Empty;
	#endregion // private メンバ

	#region private メソッド
	/// <summary>
	/// 開始
	/// </summary>
	private void Awake ()
	{
		// The button starts off, so it cannot be pressed before the countdown callback has
		// reported the wait as over and an ad has been found loaded.
		m_button.isEnabled    = false;
	}

	/// <summary>
	/// 有効時に行う処理
	/// </summary>
	private void OnEnable ()
	{
		//-------------------------------------------------------
		// ルーレットの更新確認
		//-------------------------------------------------------
		remainTimeCheck(SingletonMonoBehaviour<AppController>.Instance.adsNextRouletteDate);
		//-------------------------------------------------------
		// ルーレットの定期確認開始
		//-------------------------------------------------------
		StartCoroutine(coIntervalCheckRemainTime());
	}

	/// <summary>
	/// 残り時間の確認
	/// </summary>
	/// <param name="nextDateTime">次回日時</param>
	protected void remainTimeCheck(string nextDateTime)
	{
		// Without a button nothing is stopped or started, so any coroutines already running keep
		// going.
		if (null == m_button){
			return;
		}
		//-------------------------------------------------------
		// 変数の初期化
		//-------------------------------------------------------
		if (null != m_remainTimeCheck)
        {
			// Old coroutines are stopped first so that only the countdown for the newest date
			// drives the button.
			StopCoroutine(m_remainTimeCheck);
			m_remainTimeCheck = null;
		}
        if (null != m_checkLoadAds)
        {
            StopCoroutine(m_checkLoadAds);
            m_checkLoadAds = null;
        }
		//-------------------------------------------------------
		// データの確認
		//-------------------------------------------------------
		m_nextDateTime = nextDateTime;
		//-------------------------------------------------------
		// 残りの時間確認
		//-------------------------------------------------------
		m_remainTimeCheck =  StartCoroutine(Util.coRemainTimeCheck(nextDateTime, m_remainTime, -1,
			(enable) => 
			{
				//-----------------------------------------
				// 変更ので設定
				//-----------------------------------------
				if (m_button.isEnabled != enable){

                    // Only a change of state is handled: a report of true while the button is
                    // already on does nothing.
                    if (enable)
                    {
                        // Enabling waits for a loaded reward ad because showAds assumes the video
                        // is ready; disabling below takes effect at once.
                        if (SingletonMonoBehaviour<AdManager>.Instance.isLoaded(AdCom.eAdType.Reward))
                        {
                            m_button.isEnabled = enable;
                        }
                        else
                        {
                            // If no ad is ready yet, the button stays off and the poll below turns
                            // it on later.
                            m_checkLoadAds = StartCoroutine(coCheckLoadAds());
                        }
                    }
                    else
                    {
                        m_button.isEnabled = enable;
                    }
				
				}
			}
		));
	}

    /// <summary>
    /// 広告のロード確認
    /// </summary>
    /// <returns></returns>
    private IEnumerator coCheckLoadAds()
    {
        // Checks once a second with no limit; it ends only when an ad loads or when the coroutine
        // is stopped.
        while (true)
        {
            if (SingletonMonoBehaviour<AdManager>.Instance.isLoaded(AdCom.eAdType.Reward))
            {
                break;
            }
            yield return new WaitForSeconds(1.0f);
        }

        // The handle is cleared before enabling, so a later remainTimeCheck does not try to stop a
        // coroutine that has already finished.
        m_checkLoadAds = null;
        m_button.isEnabled = true;
    }

	/// <summary>
	/// 1秒間隔でルーレットの残り時間確認
	/// </summary>
	/// <returns></returns>
	private IEnumerator coIntervalCheckRemainTime()
	{
		// Any text difference in adsNextRouletteDate, however it is changed, restarts the
		// countdown within about a second.
		while(true) {

            //-------------------------------------------------------
            // 変更があったら残り時間の更新確認
            //-------------------------------------------------------
            if (false == string.Equals(m_nextDateTime, SingletonMonoBehaviour<AppController>.Instance.adsNextRouletteDate)) {
				remainTimeCheck(SingletonMonoBehaviour<AppController>.Instance.adsNextRouletteDate);
			}	
			yield return new WaitForSeconds(1.0f);
		}
	}
	#endregion // private メソッド

	#region public メソッド
	/// <summary>
	/// クリック
	/// </summary>
	public void onClick() 
	{
		// Confirming runs showAds; the cancel delegate is empty, so cancelling only closes the
		// box.
		UIMessageBoxController.DelegateOk    cb = () => {
			showAds();
		};
		UIMessageBoxController.DelegateCancel cancel = () => {
		};
		string title 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02");
		string text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("roulette_msg_text");
		int min,max;
		// The table's minimum and maximum item counts are passed to the reward-count message box.
		SingletonMonoBehaviour<TableManager>.Instance.getRouletteItemCountMinMax(out min,out max);
		UIMessageBoxController messageBoxController = SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, text , gameObject, cb, cancel, Global.MessageBoxType.message_reward_count, min, max, "Panel(MessageBox)");
		messageBoxController.setActiveAds(true);
	}
	#endregion // public メソッド

	#region private メソッド
	/// <summary>
	/// 広告
	/// </summary>
	private void showAds()
	{
		//-------------------------------------------------------
		// ここで動画のロードが終わっている前提
		//-------------------------------------------------------
		setLobbyViewPause(false);
		// adsCallback receives the playback result. For any return other than the two handled
		// below, isViewPause stays false until that callback runs.
		AdManager.eResult rt = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, adsCallback);
		if (AdManager.eResult.Exhausted == rt) {
			//-------------------------------------------------------
			// 一日に見る回数を越えてる
			//-------------------------------------------------------
			setLobbyViewPause(true);
            // The daily view limit has been reached, so no ad plays and isViewPause is set back to
            // true.
            MessageBoxHelper.ShowAdsExhaustedMessage(gameObject);
		} else if (AdManager.eResult.InternetNotRechable == rt) {
			//-------------------------------------------------------
			// ネットワークに接続してないので広告のロード失敗
			//-------------------------------------------------------
			setLobbyViewPause(true);
			// No connection, so the ad cannot load; a short toast reports it after isViewPause has
			// been restored.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"), Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);		
		}
	}

	/// <summary>
	/// 広告のコールバック
	/// </summary>
	/// <param name="result">コールバックの結果</param>
	private void adsCallback(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
	{
		// Only a completed view reports the spin to the server; any result other than Done or
		// Stop leaves the pause state as is.
		if (AdCom.eCallBackResult.Done == result)
        {
			// The user index and admit code identify the player in the spin request sent to the
			// server.
			long uIdx 	= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode 	= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			//-------------------------------------------------------
			// ルーレットの回転を通知
			//-------------------------------------------------------
			Zenderex.Network.Packet.AdsRoulette(uIdx, admitCode, false, gameObject, adsRouletteCallback);
		} else if (result == AdCom.eCallBackResult.Stop)
        {
			// The ad was stopped before completion, so no spin is sent; the view is restored and a
			// toast is shown instead.
			setLobbyViewPause(true);
            string text = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_05");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(text, Global.ToastType.toast_default, 1f, 0f, null, true, 0.5f, true, string.Empty);
		}

	}

	/// <summary>
	/// 処理後のルーレット受け取り
	/// </summary>
	/// <param name="json">ZENDEREX通信結果受け取りjson</param>
	private void adsRouletteCallback(IDictionary json)
    {
		//-------------------------------------------------------
		// ルーレットを復帰えす
		//-------------------------------------------------------
		setLobbyViewPause(true);
		//-------------------------------------------------------
		// データの設定
		//-------------------------------------------------------
		long code 		= (long)json["code"];
		// The cast unboxes json["code"] as long and throws InvalidCastException if the reply holds
		// any other numeric type.
		if ((long)NetTable.ResultInfo.success == code)
        { 
            //-------------------------------------------------------
            // ゲームルーレットが始まるためベースのビューを消す
            //-------------------------------------------------------
            GameObject  root = GameObject.FindGameObjectWithTag("Uiroot").GetComponentInChildren<UICamera>().gameObject;
			//-------------------------------------------------------
			// ルーレット
			//-------------------------------------------------------
			UIGameRoulette gameRoulette = UIGameRoulette.create(root);
			// The callback given to the roulette re-reads the date from AppController and restarts
			// the countdown at once, without waiting for the interval poll.
			gameRoulette.setRecv(json, ()=> {
				remainTimeCheck(SingletonMonoBehaviour<AppController>.Instance.adsNextRouletteDate);
			});	
		} else 
		{
            // On failure the app's default error handler takes over, and the button state is left
            // as it was.
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);

        }
	}

	/// <summary>
	/// Does nothing when no lobby view controller exists, so the ad flow also works outside the
	/// lobby.
	/// </summary>
	private void setLobbyViewPause(bool isViewPause) {
		LobbyRootViewController lobbyViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController();
		if (null != lobbyViewController) {
			lobbyViewController.isViewPause = isViewPause;
		}
	}
	#endregion // private メソッド
}
