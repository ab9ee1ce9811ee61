/*
 * Shows one fish in the weekly-fishes list and lets the player claim its reward by watching a
 * rewarded ad. setData fills the row from the fish table and calls setStatus to set the claim
 * button. onRecvReward opens a cash message box whose OK runs showAds, and AdsCallback sends the
 * reward packet only once the ad finishes. PacketCallback then refreshes the button from the
 * status the server returns, applies the currency change and shows a toast. m_fishIdx carries the
 * fish from setData through to that packet.
 */
using UnityEngine;
using System;
using System.Collections;
using Zenderex.Network;

public class UIWeeklyFishesScrollViewItem : MonoBehaviour {

		[SerializeField] private UITexture	m_fishIcon;
		[SerializeField] private UILabel	m_fishName;
		[SerializeField] private UILabel	m_appearanceArea;
		[SerializeField] private UISprite	m_grade;
		[SerializeField] private UILabel	m_rewardCount;
		[SerializeField] private UILabel	m_recvRewardLabel;
		[SerializeField] private UIButton	m_recvRewardButton;

		/// <summary>
		/// Set by setData and read only when the reward packet is built in AdsCallback, so the row
		/// must be filled before a claim can name the right fish.
		/// </summary>
		private long m_fishIdx;

		private static UIMessageBoxController.DelegateCancel cel;

		/// <summary>
		/// 데이터 설정
		/// </summary>
		/// <param name="fishIdx"></param>
		/// <param name="status"></param>
		public void setData(long fishIdx, Global.eWeeklyFishesStatus status) {
			// An index missing from the fish table leaves the row and m_fishIdx exactly as they
			// were.
			TBFish table = TableManager.Instance.GetFish(fishIdx);
			if (table == null) {
				return;
			}

			m_fishIdx = fishIdx;
			m_fishIcon.mainTexture = ResourceManager.Instance.LoadFishUIIcon(table.Idx);
			m_fishName.text = TableManager.Instance.GetString(table.NameCode);
			m_grade.spriteName = "icon_grade_0" + 7.ToString();
			// The reward amount is one global table value shared by every row, so it does not
			// depend on the fish.
			m_rewardCount.text = string.Format("X {0}", TableManager.Instance.GetGlobalInt("weekly_fishes_reward_count"));

			setAppearanceArea(fishIdx);

			setStatus(status);
		}

		/// <summary>
		/// 출현지역 정보 설정
		/// </summary>
		/// <param name="fishIdx"></param>
		private void setAppearanceArea(long fishIdx) {
			TBMap worldMapTable = TableManager.Instance.findMapFromFish(fishIdx);
			if (worldMapTable == null) {
				// A fish with no map found for it gets an empty label instead of a half-built
				// "area : world" text.
				m_appearanceArea.text = string.Empty;
				return;
			}

			string appearanceArea = TableManager.Instance.GetString("my_weekly_fishes_appearance");
			string worldName = TableManager.Instance.GetString(worldMapTable.NameCode);
			m_appearanceArea.text = string.Format("{0} : {1}", appearanceArea, worldName);
		}

		/// <summary>
		/// 보상 받기
		/// </summary>
		public void onRecvReward() {
			UIMessageBoxController.DelegateOk ok = () => {
				this.showAds();
			};

			UIMessageBoxController.DelegateCancel cancel = () => {
			};

			string title = TableManager.Instance.GetString("advertising_bonus_02");
			string content = TableManager.Instance.GetString("roulette_msg_text");
			int count = TableManager.Instance.GetGlobalInt("weekly_fishes_reward_count");
			// The same global reward count is passed to the cash-type box, and setActiveAds(true)
			// is called on the returned controller right after it is shown.
			UIMessageBoxController mc = ViewControllerManager.Instance.ShowMessageBox(title, content, this.gameObject, ok, cancel, Global.MessageBoxType.message_cash, count);
			
			mc.setActiveAds(true);
		}

		/// <summary>
		/// 광고를 보여준다
		/// </summary>
		private void showAds() {
			// AdsCallback is handed over here; only an Exhausted or InternetNotRechable result
			// gets a message of its own.
			AdManager.eResult result = AdManager.Instance.showPackage(AdCom.eAdType.Reward, this.AdsCallback);
			if (result == AdManager.eResult.Exhausted) {// 소진되었다.
				MessageBoxHelper.ShowAdsExhaustedMessage(this.gameObject);
			}
			else if (result == AdManager.eResult.InternetNotRechable) {// 인터넷 연결 요망
				string message = TableManager.Instance.GetDefaultOrString("need_connect_internet");
				ViewControllerManager.Instance.ShowToast(message, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
			}

			// Any result other than Show clears the flag that suppresses the pause message box,
			// because no ad will take focus away from the app.
			if (result != AdManager.eResult.Show) {
				ViewControllerManager.Instance.isDontShowApplicationPauseMessageBox = false;
			}
		}

		private void AdsCallback(AdCom.eCallBackResult result, AdCom.eAdCom adCom) {
			// The reward is requested only after the ad reports Done; a skipped or failed ad sends
			// no request.
			if (result == AdCom.eCallBackResult.Done) {// 성공하면 보상을 요청한다.
				AppController ac = AppController.Instance;
				// m_fishIdx tells the server which row's reward is being claimed.
				Packet.WeeklyFishesReward(ac.UIdx, ac.AdmitCode, this.gameObject, m_fishIdx, this.PacketCallback);
			}
		}

		private void PacketCallback(IDictionary json) {
			long code = (long)json["code"];
			if (code == (long)NetTable.ResultInfo.success) {
				long fishIdx = (long)json["fish_idx"];
				long rewardCount = (long)json["reward_count"];
				// The status arrives as a number and is cast to the enum, so the button shows the
				// server's state and not a locally assumed one.
				Global.eWeeklyFishesStatus status = (Global.eWeeklyFishesStatus)Convert.ToInt32(json["status"]);

				// 업데이트
				this.setStatus(status);
				// Currency from the response is applied before UpdateCash so that the displayed
				// cash includes the reward.
				AppController.Instance.RecvCommonCurrency(json);
				ViewControllerManager.Instance.UpdateCash();

				#region 토스트 메시지
				string itemName = TableManager.Instance.GetString("name_item_currency_cash");
				string message = TableManager.Instance.GetString("bomulbox_ui_text_05", itemName, Util.GetComma(rewardCount));
				ViewControllerManager.Instance.ShowToast(message, Global.ToastType.toast_default, 1f, 0f, null, true, 0.5f, true, string.Empty);
				#endregion
			}
			else {
				AppController.Instance.DefaultErrorHandler(json);
			}
		}

		/// <summary>
		/// 상태에 따른 보상버튼 세팅
		/// </summary>
		/// <param name="status"></param>
		private void setStatus(Global.eWeeklyFishesStatus status) {
			// Defaults used for any status the switch does not list: a disabled button, white text
			// and an empty string key.
			bool isEnable = false;
			string text = string.Empty;
			Color textColor = Color.white;
			// Only accomplished enables the button, while rewardCompleted keeps it disabled and
			// turns the text yellow; text holds a string-table key that is resolved below.
			switch(status) {
			case Global.eWeeklyFishesStatus.unaccomplished:
				text = "my_weekly_fishes_unaccomplished";
				break;

			case Global.eWeeklyFishesStatus.accomplished:
				text = "my_weekly_fishes_recv_reward";
				isEnable = true;
				break;

			case Global.eWeeklyFishesStatus.rewardCompleted:
				text = "my_weekly_fishes_recv_reward_complete";
				textColor = Color.yellow;
				break;
			}

			m_recvRewardButton.isEnabled = isEnable;
			m_recvRewardLabel.text = TableManager.Instance.GetString(text);
			m_recvRewardLabel.color = textColor;
		}
}
