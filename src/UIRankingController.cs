/*
 * Runs the ranking screen: world tabs, a scrolling list sorted by fish size, a reward button and a
 * blocking overlay. Start sets tab titles, grays all tabs, hides the reset date, disables the
 * reward button and raises the block. Then either the ad-free path or a video ad's Done callback
 * starts coInitialize. Selecting a tab highlights it, raises the block and clears the list.
 * CreateContents and DestroyContents exchange a "check_return" flag with other views through
 * Intent and IntentReturn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MiniJSON;

using UnityEngine;

public class UIRankingController : ViewController
{
	[System.Serializable]
	public class Tab
	{
		public UIButton button;
		public UISprite sprite;
		public UILabel label;
		public int rankingWorldId;

		public void select()
		{
			sprite.color = new Color(0.17f, 0.49f, 1.0f, 1.0f);
			label.color = new Color(0.5f, 1.0f, 0.81f, 1.0f);
		}

		public void unselect()
		{
			sprite.color = Color.gray;
			label.color = Color.gray;
		}
	}

	[System.Serializable]
	public class ReceiveReward
	{
		public UIButton button;
		public UILabel label;
		public Animator animator;

		/// <summary>
		/// With true, the button is enabled, the label is white and shows "ranking_receive_reward"
		/// formatted with the ranking, and the Exist animation plays. With false, the button is
		/// disabled, the label is gray and shows the "ranking_not_reward" text, and the NotExist
		/// animation plays.
		/// </summary>
		public void setExist(bool existReward, int ranking)
		{
			button.isEnabled = existReward;
			label.color = existReward ? UnityEngine.Color.white : UnityEngine.Color.gray;
			animator.Play(existReward ? "RankingRewardButtonExist" : "RankingRewardButtonNotExist");
			if (existReward)
			{
				label.color = UnityEngine.Color.white;
				label.text = TableManager.Instance.GetString("ranking_receive_reward", ranking);
				animator.Play("RankingRewardButtonExist");
			}
			else
			{
				label.color = UnityEngine.Color.gray;
				label.text = TableManager.Instance.GetString("ranking_not_reward");
				animator.Play("RankingRewardButtonNotExist");
			}
		}
	}

	[SerializeField]
	private List<Tab> m_tabs = new List<Tab>();
	[SerializeField]
	private UIPanel m_scrollViewPanel;
	[SerializeField]
	private UIGrid m_scrollViewGrid;
	[SerializeField]
	private UIRankingScrollViewItem m_myRanking;
	[SerializeField]
	private GameObject m_scrollItemPrefab;
	[SerializeField]
	private ReceiveReward m_receiveReward = new ReceiveReward();
	[SerializeField]
	private UILabel m_thisTimeResetDate;
	[SerializeField]
	private GameObject m_block;
	/// <summary>
	/// Starts false, so the first CreateContents only flips it to true and returns.
	/// </summary>
	private bool m_isCheckCreateContents = false;
	/// <summary>
	/// Not assigned in this class, so DestroyContents reports false for "check_return".
	/// </summary>
	private bool m_isCheckIntentReturn;
	/// <summary>
	/// -1 means no tab is selected yet. reqReward returns early while it is negative.
	/// </summary>
	private int m_curTabIndex = -1;


	void Start()
	{
		setTabTitles();
		unselectTabs();
		m_thisTimeResetDate.gameObject.SetActive(false);
		m_receiveReward.setExist(false, 0);
		setActiveBlock(true);
		showAds();
	}

	/// <summary>
	/// With ads removed, loading needs an internet connection. Otherwise a video ad is shown, and
	/// its result decides the message below.
	/// </summary>
	public void showAds()
	{
		if (SingletonMonoBehaviour<AdManager>.Instance.removeAds == true)
		{
			if (SingletonMonoBehaviour<AppController>.Instance.isInternetReachable())
			{
				StartCoroutine(coInitialize());
			}
			else
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("need_connect_internet"));
			}
		}
		else
		{
			// The callback starts loading only on Done. Any other result leaves the screen
			// blocked.
			AdManager.eResult errorResult = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Video, (AdCom.eCallBackResult callbackResult, AdCom.eAdCom adCom) =>
			{
				if (callbackResult == AdCom.eCallBackResult.Done)
				{
					StartCoroutine(coInitialize());
				}

				return;
			});
			// Only Exhausted and InternetNotRechable get a message. Other results show nothing
			// here.
			if (errorResult == AdManager.eResult.Exhausted)
			{
				MessageBoxHelper.ShowAdsExhaustedMessage(gameObject);
			}
			else if (errorResult == AdManager.eResult.InternetNotRechable)
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("need_connect_internet"));
			}
		}
	}

	private IEnumerator coInitialize()
	{
		yield return new WaitForSeconds(0.5f);
	}

	private void setTabTitles()
	{
		foreach (Tab tab in m_tabs)
		{
			tab.label.text = SingletonMonoBehaviour<TableManager>.Instance.getRankingWorldNames(tab.rankingWorldId);
		}
	}

	private void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		if (dic != null && dic.ContainsKey("check_return") == true)
		{
			m_isCheckCreateContents = (bool)dic["check_return"];
		}
	}

	/// <summary>
	/// An Intent carrying "detail_data" is cleared. The check_return flag then skips one call, the
	/// same way as in the PvP view.
	/// </summary>
	public override void CreateContents()
	{
		if (Intent != null && Intent.ContainsKey("detail_data") == true)
		{
			Intent = null;
		}

		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			return;
		}
	}

	/// <summary>
	/// DateTime.Parse uses the current culture and throws on text it cannot parse. Only the month,
	/// day and hour are passed to the "ranking_reset_time" string.
	/// </summary>
	private void setThistimeResetDate(string resetDate)
	{
		DateTime d = DateTime.Parse(resetDate);
		int month = d.Month;
		int day = d.Day;
		int hour = d.Hour;
		m_thisTimeResetDate.gameObject.SetActive(true);

		m_thisTimeResetDate.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ranking_reset_time", new object[] { month, day, hour });
	}

	public override void DestroyContents()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("check_return", m_isCheckIntentReturn);

		IntentReturn = data;
	}

	public void onClose()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	/// <summary>
	/// Returns the first tab with a matching id, or null if there is none.
	/// </summary>
	private Tab findTab(int rankingWorldId)
	{
		return (from t in m_tabs
				where t.rankingWorldId == rankingWorldId
				select t).FirstOrDefault();
	}

	private void unselectTabs()
	{
		foreach (Tab tab in m_tabs)
		{
			tab.unselect();
		}
	}

	/// <summary>
	/// Re-selecting the current tab does nothing. Any other tab grays all tabs, highlights the
	/// chosen one, raises the block and empties the list.
	/// </summary>
	private void setTab(Ranking.eType rankingType, int tabIndex)
	{
		if (m_curTabIndex == tabIndex)
		{
			return;
		}

		unselectTabs();

		m_curTabIndex = tabIndex;
		// tabIndex must be below m_tabs.Count. The daily handler passes 0 and the weekly handlers 1
		// to 3, so four tabs are needed.
		Tab tab = m_tabs[tabIndex];
		tab.select();

		setActiveBlock(true);
		Util.DestroyChildAll(m_scrollViewGrid.gameObject.transform);
	}

	public void onClickDaily()
	{
		setTab(Ranking.eType.Daily, 0);
	}

	public void onClickWeekly1()
	{
		setTab(Ranking.eType.Weekly, 1);
	}

	public void onClickWeekly2()
	{
		setTab(Ranking.eType.Weekly, 2);
	}

	public void onClickWeekly3()
	{
		setTab(Ranking.eType.Weekly, 3);
	}

	public void onClickDailyReward()
	{
		reqReward(Ranking.eType.Daily);
	}

	public void onClickWeeklyReward()
	{
		reqReward(Ranking.eType.Weekly);
	}

	/// <summary>
	/// The reward button is disabled before the tab check, so it ends up disabled even when no tab
	/// is selected.
	/// </summary>
	private void reqReward(Ranking.eType rankingType)
	{
		m_receiveReward.setExist(false, 0);

		if (0 > m_curTabIndex)
		{
			return;
		}
	}

	/// <summary>
	/// Tab 0 is the daily tab, the one that onClickDaily selects.
	/// </summary>
	private void setDailyTabActive(bool value)
	{
		m_tabs[0].button.isEnabled = value;
	}

	/// <summary>
	/// On success, currencies are applied and the cash display is updated, then one toast is shown
	/// per item parsed from the "items" JSON string. The type codes "g", "c" and "h" map to gold,
	/// cash and hook name keys. Any other type looks up an empty key.
	/// </summary>
	private void rankignRewardPacketCallback(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			SingletonMonoBehaviour<AppController>.Instance.RecvCommonCurrency(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

			string rewardStr = (string)json["items"];
			CS_RankingRewardItems rewardJson = UnityEngine.JsonUtility.FromJson<CS_RankingRewardItems>(rewardStr);

			for (int i = 0; i < rewardJson.items.Count; i++)
			{
				long itemCount = rewardJson.items[i].itemCount;
				string itemType = rewardJson.items[i].itemType;
				string itemTypeName = string.Empty;
				if (itemType.Equals("g"))
				{
					itemTypeName = "name_item_currency_gold";
				}
				else if (itemType.Equals("c"))
				{
					itemTypeName = "name_item_currency_cash";
				}
				else if (itemType.Equals("h"))
				{
					itemTypeName = "name_item_currency_hook";
				}

				string itemTypeNameCode = SingletonMonoBehaviour<TableManager>.Instance.GetString(itemTypeName);
				string makeText = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", itemTypeNameCode, Util.GetComma(itemCount));
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(makeText, Global.ToastType.toast_default, 1f, 0f, null, true, 0.5f);
			}
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
			return;
		}
	}

	/// <summary>
	/// Entries are sorted by fishSize, largest first, and given 1-based ranks. For example, sizes
	/// [30, 52, 41] give ranks 3, 1 and 2. Because the ranking field is assigned through the List
	/// indexer, S2CRankingData must be a class, so the objects in rankingData.datas get the ranks
	/// too.
	/// </summary>
	private void setScrollItems(Ranking.eType rankingType, Ranking.RankingData rankingData)
	{
		Util.DestroyChildAll(m_scrollViewGrid.gameObject.transform);
		bool isDaily = Ranking.checkDaily(rankingType);

		List<RankingServer.S2CRankingData> rankingList = rankingData.datas.OrderByDescending((RankingServer.S2CRankingData d) => d.fishSize).ToList();
		int maximumRanking = 0;
		for (int i = 0; i < rankingList.Count; ++i)
		{
			rankingList[i].ranking = i + 1;

			GameObject upDownRankItem = NGUITools.AddChild(m_scrollViewGrid.gameObject, m_scrollItemPrefab);
			UIRankingScrollViewItem upDownRankScrollItem = upDownRankItem.GetComponent<UIRankingScrollViewItem>();
			upDownRankScrollItem.setData(isDaily, maximumRanking, rankingList[i]);
		}
		m_scrollViewGrid.Reposition();
		m_scrollViewPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	public void onRewardInfo()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIRankingReward)", null, null);
	}

	private void setActiveBlock(bool active)
	{
		m_block.SetActive(active);
	}

}
