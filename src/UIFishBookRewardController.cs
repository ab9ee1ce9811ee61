using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using UnityEngine;

/// <summary>
/// Screen listing one map's fish collections; each row shows the collection's fish, the player's
/// best catch grade and the next grade reward that can be claimed.
/// </summary>
public class UIFishBookRewardController : ViewController
{
	[SerializeField]
	private UIFishBookMapData m_fishBookMapData;

	private UIFishBookRewardData m_uiFishBookRewardData;

	public UILabel m_uiFishBookRewardTitle;

	public GameObject m_fishBookRewardPrefab;

	public UIPanel m_uiFishBookRewardPanel;

	public UIGrid m_uiFishBookRewardGrid;

	private List<IDictionary> m_rewardListDic = new List<IDictionary>();

	private List<IDictionary> m_fishListDic = new List<IDictionary>();

	private long m_mapIdx;

	private bool m_isCheckResetPosition = true;

	private bool m_isCheckIntentReturn;

	public bool m_isCheckCreateContents = true;

	/// <summary>
	/// Sets the title only if a map index is already known; until CreateContents reads the intent,
	/// m_mapIdx is 0 and GetMap is asked for map 0.
	/// </summary>
	private void Start()
	{
		SetFishBookMap();
		if (SingletonMonoBehaviour<AdManager>.Instance.removeAds)
		{
			setNoAds();
		}
	}

	/// <summary>
	/// Re-entered after every successful claim; the intent is cleared the first time, so later
	/// calls reuse the stored m_mapIdx and just refetch the map.
	/// </summary>
	public override void CreateContents()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
		if (base.Intent != null && base.Intent.ContainsKey("fishbookmap_data"))
		{
			m_fishBookMapData = (UIFishBookMapData)base.Intent["fishbookmap_data"];
			m_mapIdx = m_fishBookMapData.m_mapIdx;
			base.Intent = null;
		}
		// A non-positive index means no map was handed in, so no request is sent and the list
		// stays as it was.
		if (m_mapIdx > 0)
		{
			Packet.FishBookMap(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, m_mapIdx, base.gameObject, FishBookMapCallBack);
		}
	}

	public override void DestroyContents()
	{
		Dictionary<string, object> intentReturn = new Dictionary<string, object>
		{
			{
				"check_return",
				m_isCheckIntentReturn
			}
		};
		base.IntentReturn = intentReturn;
	}

	private void FishBookMapCallBack(IDictionary json)
	{
		long num = (long)json["code"];
		if (num == 1000)
		{
			SetFishBookMapData(json);
			SetFishBookMap();
			SetFishBookRewardList();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Replaces both cached lists on each response, so stale rewards or catches from an earlier
	/// fetch never mix into the rebuilt rows.
	/// </summary>
	private void SetFishBookMapData(IDictionary dic)
	{
		IList list = (IList)dic["rewards"];
		m_rewardListDic.Clear();
		m_fishListDic.Clear();
		if (list.Count > 0)
		{
			for (int i = 0; i < list.Count; i++)
			{
				IDictionary item = (IDictionary)list[i];
				m_rewardListDic.Add(item);
			}
		}
		IList list2 = (IList)dic["fishes"];
		// An empty "fishes" list leaves m_fishListDic empty, which makes every row show all fish
		// as uncaught.
		if (list2.Count <= 0)
		{
			return;
		}
		for (int j = 0; j < list2.Count; j++)
		{
			IDictionary item2 = (IDictionary)list2[j];
			m_fishListDic.Add(item2);
		}
	}

	private void SetFishBookMap()
	{
		TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(m_mapIdx);
		if (map != null)
		{
			m_uiFishBookRewardTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode) + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("fishdoc_list_ui_04");
		}
	}

	/// <summary>
	/// Rebuilds every row from scratch; old children are destroyed first so repeated refreshes do
	/// not stack duplicate rows in the grid.
	/// </summary>
	private void SetFishBookRewardList()
	{
		Util.DestroyChildAll(m_uiFishBookRewardGrid.gameObject.transform);
		List<TBFishBook> fishBookList = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookList(m_mapIdx);
		for (int i = 0; i < fishBookList.Count; i++)
		{
			GameObject gameObject = NGUITools.AddChild(m_uiFishBookRewardGrid.gameObject, m_fishBookRewardPrefab);
			UILabel componentInChildren = Util.GetComponentInChildren<UILabel>(gameObject, "Label(Title)");
			UISprite componentInChildren2 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(Fish01)");
			UISprite componentInChildren3 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(Fish02)");
			UISprite componentInChildren4 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(Fish03)");
			UIButton componentInChildren5 = Util.GetComponentInChildren<UIButton>(gameObject, "Sprite(RewardButton)");
			UITexture componentInChildren6 = Util.GetComponentInChildren<UITexture>(gameObject, "Texture(Icon)");
			UILabel componentInChildren7 = Util.GetComponentInChildren<UILabel>(gameObject, "Label(Reward)");
			UISprite componentInChildren8 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(Grade)");
			UISprite componentInChildren9 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(Clear)");
			componentInChildren9.gameObject.SetActive(false);
			componentInChildren.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBookList[i].NameCode);
			componentInChildren5.isEnabled = false;
			componentInChildren6.color = Color.gray;
			List<UISprite> list = new List<UISprite>();
			list.Add(componentInChildren2);
			list.Add(componentInChildren3);
			list.Add(componentInChildren4);
			List<long> list2 = new List<long>();
			List<long> fishIdxs = fishBookList[i].FishIdxs;
			long num = 0L;
			// Counts the non-zero fish slots; a row is claimable only when every one of them has
			// been caught.
			for (int j = 0; j < fishIdxs.Count; j++)
			{
				if (fishIdxs[j] != 0)
				{
					num++;
				}
			}
			// Assumes FishIdxs has at least three entries, one per fish sprite; a shorter list
			// would index out of range here.
			for (int k = 0; k < list.Count; k++)
			{
				UISprite componentInChildren10 = Util.GetComponentInChildren<UISprite>(list[k].gameObject, "Sprite(FishGrade)");
				UITexture componentInChildren11 = Util.GetComponentInChildren<UITexture>(list[k].gameObject, "Texture(FishIcon)");
				UILabel componentInChildren12 = Util.GetComponentInChildren<UILabel>(list[k].gameObject, "Label(FishName)");
				componentInChildren10.gameObject.SetActive(false);
				if (fishIdxs[k] == 0L)
				{
					list[k].gameObject.SetActive(false);
					continue;
				}
				list[k].gameObject.SetActive(true);
				Texture2D texture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadFishUIIcon(fishIdxs[k]);
				componentInChildren11.mainTexture = texture;
				TBFish fish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(fishIdxs[k]);
				componentInChildren12.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("book_fish_notcatch");
				if (fish == null)
				{
					continue;
				}
				// A known but uncaught fish is drawn as a black silhouette; a caught one is
				// switched to white below.
				componentInChildren11.color = Color.black;
				if (m_fishListDic.Count <= 0)
				{
					continue;
				}
				for (int l = 0; l < m_fishListDic.Count; l++)
				{
					IDictionary dictionary = m_fishListDic[l];
					long num2 = (long)dictionary["fish_idx"];
					long num3 = (long)dictionary["grade"];
					if (fish.Idx == num2)
					{
						componentInChildren10.spriteName = "icon_grade_0" + num3;
						componentInChildren12.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fish.NameCode);
						componentInChildren11.color = Color.white;
						componentInChildren10.gameObject.SetActive(true);
						list2.Add(num3);
						break;
					}
				}
			}
			// Next grade to claim: 1 when nothing was claimed yet, otherwise the last claimed
			// grade plus one, so a claimed grade 3 gives 4.
			long num4 = 1L;
			if (m_rewardListDic.Count > 0)
			{
				for (int m = 0; m < m_rewardListDic.Count; m++)
				{
					IDictionary dictionary2 = m_rewardListDic[m];
					long num5 = (long)dictionary2["fish_book_idx"];
					long num6 = (long)dictionary2["grade"];
					if (num5 != fishBookList[i].Idx)
					{
						continue;
					}
					num4 = num6 + 1;
					// Past grade 7 every reward is claimed; 8 marks the collection complete, hides
					// the reward widgets and shows the clear mark.
					if (num4 > 7)
					{
						num4 = 8L;
						componentInChildren5.isEnabled = false;
						componentInChildren6.color = Color.gray;
						componentInChildren6.gameObject.SetActive(false);
						componentInChildren7.gameObject.SetActive(false);
						componentInChildren8.gameObject.SetActive(false);
					}
				}
			}
			bool flag = false;
			// Claimable only if every fish in the row is caught and each caught grade is at least
			// the next grade, e.g. grades 4, 5, 6 allow claiming grade 4 but not 5.
			if (list2.Count > 0 && num == (long)list2.Count)
			{
				flag = true;
				for (int n = 0; n < list2.Count; n++)
				{
					long num7 = list2[n];
					if (num4 > num7)
					{
						flag = false;
						break;
					}
				}
			}
			if (flag)
			{
				componentInChildren5.isEnabled = true;
				componentInChildren6.color = Color.white;
			}
			componentInChildren8.spriteName = "icon_grade_0" + num4;
			List<TBFishBook.Reward> rewards = fishBookList[i].Rewards;
			Texture2D mainTexture = null;
			string empty = string.Empty;
			long number = 0L;
			string empty2 = string.Empty;
			if (num4 < 8)
			{
				// Rewards is indexed by grade minus one, so it needs at least seven entries for
				// grades 1 to 7.
				empty = rewards[(int)(num4 - 1)].RewardType;
				number = rewards[(int)(num4 - 1)].RewardIdx;
				empty2 = "x " + Util.GetComma(rewards[(int)(num4 - 1)].RewardCount);
				mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(empty, number);
			}
			else
			{
				mainTexture = null;
				componentInChildren9.gameObject.SetActive(true);
			}
			componentInChildren6.mainTexture = mainTexture;
			componentInChildren7.text = empty2;
			// The button carries its collection index and grade on an attached data component,
			// read back in OnRewardGradeClick.
			EventDelegate.Add(componentInChildren5.onClick, OnRewardGradeClick);
			componentInChildren5.gameObject.AddComponent<UIFishBookRewardData>();
			UIFishBookRewardData component = componentInChildren5.gameObject.GetComponent<UIFishBookRewardData>();
			component.m_fishBookIdx = fishBookList[i].Idx;
			component.m_grade = num4;
		}
		m_uiFishBookRewardGrid.Reposition();
		// Only the first build scrolls back to the top; later rebuilds after a claim keep the drag
		// amount at zero without resetting.
		if (m_isCheckResetPosition)
		{
			m_isCheckResetPosition = false;
			m_uiFishBookRewardPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_uiFishBookRewardPanel.GetComponent<UIScrollView>().SetDragAmount(0f, 0f, updateScrollbars: false);
		}
	}

	public void OnRewardGradeClick()
	{
		// The button row's data component holds which collection and grade to claim; no request
		// goes out if it is missing.
		UIFishBookRewardData componentInParent = UIButton.current.GetComponentInParent<UIFishBookRewardData>();
		m_uiFishBookRewardData = componentInParent;
		if (m_uiFishBookRewardData != null)
		{
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long fishBookIdx = m_uiFishBookRewardData.m_fishBookIdx;
			long grade = m_uiFishBookRewardData.m_grade;
			Packet.FishBookReward(uIdx, admitCode, fishBookIdx, grade, base.gameObject, FishBookRewardCallBack);
		}
	}

	private void FishBookRewardCallBack(IDictionary json)
	{
		long num = (long)json["code"];
		if (num == 1000)
		{
			string rewardType = (string)json["reward_type"];
			long rewardIdx = (long)json["reward_idx"];
			// On the virtual server the reward is passed into the gift request; otherwise only a
			// toast with the reward icon is shown.
			if (AppSettings.Instance.isVirtualServer)
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(json, null, null);
			}
			else
			{
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_rewardsend_01");
				Texture2D mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(rewardType, rewardIdx);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(title, Global.ToastType.reward_item, 1.5f, 0f, mainTexture);
			}
			// Refetches the map so the row moves on to the next grade and the button state matches
			// the server.
			CreateContents();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Without the ad banner, the panel's bottom anchor is dropped to the screen edge, except on
	/// iPhone X layouts.
	/// </summary>
	private void setNoAds()
	{
		if (!SingletonMonoBehaviour<AppController>.Instance.isIphoneX())
		{
			m_uiFishBookRewardPanel.bottomAnchor.Set(0f, 0f);
			m_uiFishBookRewardPanel.ResetAndUpdateAnchors();
		}
	}
}
