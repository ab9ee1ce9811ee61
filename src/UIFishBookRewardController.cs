/*
 * Shows the reward rows of one fishing map's fish book and lets the player claim the next grade of
 * each. CreateContents takes the map index from the Intent and asks the server for that map's book
 * state. On success, FishBookMapCallBack fills the shared m_rewardListDic (claimed rewards) and
 * m_fishListDic (caught fish) before SetFishBookRewardList reads them to build the rows. Each row
 * gets a UIFishBookRewardData that OnRewardGradeClick sends in a claim request. A successful claim
 * calls CreateContents again, which fetches fresh data and rebuilds every row.
 */
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using UnityEngine;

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

	private void Start()
	{
		SetFishBookMap();
		if (SingletonMonoBehaviour<AdManager>.Instance.removeAds)
		{
			setNoAds();
		}
	}

	/// <summary>
	/// Takes the map data passed under "fishbookmap_data" and then clears the Intent, so a later
	/// call (after a claim) reuses the stored m_mapIdx. No request is sent while m_mapIdx is 0 or
	/// below.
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
		if (m_mapIdx > 0)
		{
			Packet.FishBookMap(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, m_mapIdx, base.gameObject, FishBookMapCallBack);
		}
	}

	/// <summary>
	/// Hands m_isCheckIntentReturn back to the opening controller under "check_return".
	/// </summary>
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

	/// <summary>
	/// On success the order matters: data is stored first, then the title is set, and only then are
	/// the rows built from the stored lists. Any other code goes to the shared error handler and
	/// leaves the rows as they were.
	/// </summary>
	private void FishBookMapCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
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
	/// Both lists are cleared before filling, so a refresh replaces old data rather than adding to
	/// it. If "fishes" is empty the method returns early and m_fishListDic stays empty.
	/// </summary>
	private void SetFishBookMapData(IDictionary dic)
	{
		IList rewards = (IList)dic["rewards"];
		m_rewardListDic.Clear();
		m_fishListDic.Clear();
		if (rewards.Count > 0)
		{
			for (int i = 0; i < rewards.Count; i++)
			{
				IDictionary reward = (IDictionary)rewards[i];
				m_rewardListDic.Add(reward);
			}
		}
		IList fishes = (IList)dic["fishes"];
		if (fishes.Count <= 0)
		{
			return;
		}
		for (int j = 0; j < fishes.Count; j++)
		{
			IDictionary fish = (IDictionary)fishes[j];
			m_fishListDic.Add(fish);
		}
	}

	/// <summary>
	/// Sets the title to the map name plus a fixed suffix string. If the table has no map for
	/// m_mapIdx, which includes the call from Start before any data arrives, the label is left
	/// unchanged.
	/// </summary>
	private void SetFishBookMap()
	{
		TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(m_mapIdx);
		if (map != null)
		{
			m_uiFishBookRewardTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode) + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("fishdoc_list_ui_04");
		}
	}

	private void SetFishBookRewardList()
	{
		// Removes the old rows first, so each rebuild starts from an empty grid.
		Util.DestroyChildAll(m_uiFishBookRewardGrid.gameObject.transform);
		List<TBFishBook> fishBookList = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookList(m_mapIdx);
		for (int i = 0; i < fishBookList.Count; i++)
		{
			GameObject row = NGUITools.AddChild(m_uiFishBookRewardGrid.gameObject, m_fishBookRewardPrefab);
			UILabel titleLabel = Util.GetComponentInChildren<UILabel>(row, "Label(Title)");
			UISprite fishSprite1 = Util.GetComponentInChildren<UISprite>(row, "Sprite(Fish01)");
			UISprite fishSprite2 = Util.GetComponentInChildren<UISprite>(row, "Sprite(Fish02)");
			UISprite fishSprite3 = Util.GetComponentInChildren<UISprite>(row, "Sprite(Fish03)");
			UIButton rewardButton = Util.GetComponentInChildren<UIButton>(row, "Sprite(RewardButton)");
			UITexture rewardIcon = Util.GetComponentInChildren<UITexture>(row, "Texture(Icon)");
			UILabel rewardLabel = Util.GetComponentInChildren<UILabel>(row, "Label(Reward)");
			UISprite gradeSprite = Util.GetComponentInChildren<UISprite>(row, "Sprite(Grade)");
			UISprite clearSprite = Util.GetComponentInChildren<UISprite>(row, "Sprite(Clear)");
			// Each row starts locked: the clear mark is hidden, the button is disabled and the
			// icon is gray. Later steps only unlock the row when it is claimable.
			clearSprite.gameObject.SetActive(false);
			titleLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBookList[i].NameCode);
			rewardButton.isEnabled = false;
			rewardIcon.color = Color.gray;
			List<UISprite> fishSprites = new List<UISprite>();
			fishSprites.Add(fishSprite1);
			fishSprites.Add(fishSprite2);
			fishSprites.Add(fishSprite3);
			List<long> caughtGrades = new List<long>();
			List<long> fishIdxs = fishBookList[i].FishIdxs;
			// Counts the non-zero fish slots. For FishIdxs {101, 102, 0}, fishCount is 2 and the
			// third sprite is hidden.
			long fishCount = 0L;
			for (int j = 0; j < fishIdxs.Count; j++)
			{
				if (fishIdxs[j] != 0)
				{
					fishCount++;
				}
			}
			// Reads fishIdxs[k] for each of the three sprites, so FishIdxs is expected to hold at
			// least three entries.
			for (int k = 0; k < fishSprites.Count; k++)
			{
				UISprite fishGradeSprite = Util.GetComponentInChildren<UISprite>(fishSprites[k].gameObject, "Sprite(FishGrade)");
				UITexture fishIcon = Util.GetComponentInChildren<UITexture>(fishSprites[k].gameObject, "Texture(FishIcon)");
				UILabel fishNameLabel = Util.GetComponentInChildren<UILabel>(fishSprites[k].gameObject, "Label(FishName)");
				fishGradeSprite.gameObject.SetActive(false);
				if (fishIdxs[k] == 0L)
				{
					fishSprites[k].gameObject.SetActive(false);
					continue;
				}
				fishSprites[k].gameObject.SetActive(true);
				Texture2D texture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadFishUIIcon(fishIdxs[k]);
				fishIcon.mainTexture = texture;
				TBFish fish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(fishIdxs[k]);
				// Uncaught fish show a "not caught" name. A known fish shows a black icon until a
				// matching caught entry turns it white and shows its grade.
				fishNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("book_fish_notcatch");
				if (fish == null)
				{
					continue;
				}
				fishIcon.color = Color.black;
				if (m_fishListDic.Count <= 0)
				{
					continue;
				}
				for (int l = 0; l < m_fishListDic.Count; l++)
				{
					IDictionary caughtFish = m_fishListDic[l];
					long fishIdx = (long)caughtFish["fish_idx"];
					long grade = (long)caughtFish["grade"];
					if (fish.Idx == fishIdx)
					{
						fishGradeSprite.spriteName = "icon_grade_0" + grade;
						fishNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fish.NameCode);
						fishIcon.color = Color.white;
						fishGradeSprite.gameObject.SetActive(true);
						// Only caught fish add a grade, so caughtGrades.Count equals fishCount
						// only when every listed fish was caught.
						caughtGrades.Add(grade);
						break;
					}
				}
			}
			// nextGrade is the grade after the highest claimed reward for this book, or 1 if none
			// was claimed. A claimed grade of 3 gives 4. A claimed grade of 7 gives 8, which means
			// every grade is claimed, so the reward parts are hidden.
			long nextGrade = 1L;
			if (m_rewardListDic.Count > 0)
			{
				for (int m = 0; m < m_rewardListDic.Count; m++)
				{
					IDictionary claimedReward = m_rewardListDic[m];
					long fishBookIdx = (long)claimedReward["fish_book_idx"];
					long claimedGrade = (long)claimedReward["grade"];
					if (fishBookIdx != fishBookList[i].Idx)
					{
						continue;
					}
					nextGrade = claimedGrade + 1;
					if (nextGrade > 7)
					{
						nextGrade = 8L;
						rewardButton.isEnabled = false;
						rewardIcon.color = Color.gray;
						rewardIcon.gameObject.SetActive(false);
						rewardLabel.gameObject.SetActive(false);
						gradeSprite.gameObject.SetActive(false);
					}
				}
			}
			bool claimable = false;
			// The row is claimable only if every listed fish was caught at nextGrade or higher.
			// With nextGrade 4, caught grades {4, 5} enable the button, while {3, 5} keep it
			// disabled.
			if (caughtGrades.Count > 0 && fishCount == (long)caughtGrades.Count)
			{
				claimable = true;
				for (int n = 0; n < caughtGrades.Count; n++)
				{
					long caughtGrade = caughtGrades[n];
					if (nextGrade > caughtGrade)
					{
						claimable = false;
						break;
					}
				}
			}
			if (claimable)
			{
				rewardButton.isEnabled = true;
				rewardIcon.color = Color.white;
			}
			gradeSprite.spriteName = "icon_grade_0" + nextGrade;
			List<TBFishBook.Reward> rewards = fishBookList[i].Rewards;
			Texture2D mainTexture = null;
			string rewardType = string.Empty;
			long rewardIdx = 0L;
			string rewardCountText = string.Empty;
			// Grade g uses Rewards[g - 1], so grade 1 reads Rewards[0]. Grades 1–7 therefore
			// expect at least seven reward entries. Grade 8 shows the clear mark with no icon or
			// count.
			if (nextGrade < 8)
			{
				rewardType = rewards[(int)(nextGrade - 1)].RewardType;
				rewardIdx = rewards[(int)(nextGrade - 1)].RewardIdx;
				rewardCountText = "x " + Util.GetComma(rewards[(int)(nextGrade - 1)].RewardCount);
				mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(rewardType, rewardIdx);
			}
			else
			{
				mainTexture = null;
				clearSprite.gameObject.SetActive(true);
			}
			rewardIcon.mainTexture = mainTexture;
			rewardLabel.text = rewardCountText;
			// Rows are recreated on every rebuild, so each new button gets its own click handler
			// and data component holding the book index and the grade to claim.
			EventDelegate.Add(rewardButton.onClick, OnRewardGradeClick);
			rewardButton.gameObject.AddComponent<UIFishBookRewardData>();
			UIFishBookRewardData rewardData = rewardButton.gameObject.GetComponent<UIFishBookRewardData>();
			rewardData.m_fishBookIdx = fishBookList[i].Idx;
			rewardData.m_grade = nextGrade;
		}
		m_uiFishBookRewardGrid.Reposition();
		// Only the first build resets the scroll view. Later rebuilds, such as after a claim, set
		// the drag amount to (0, 0) without updating the scrollbars.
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

	/// <summary>
	/// UIButton.current is the button that raised the click. GetComponentInParent also checks that
	/// button's own object, where SetFishBookRewardList put the data. The found data is kept in
	/// m_uiFishBookRewardData.
	/// </summary>
	public void OnRewardGradeClick()
	{
		UIFishBookRewardData rewardData = UIButton.current.GetComponentInParent<UIFishBookRewardData>();
		m_uiFishBookRewardData = rewardData;
		if (m_uiFishBookRewardData != null)
		{
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long fishBookIdx = m_uiFishBookRewardData.m_fishBookIdx;
			long grade = m_uiFishBookRewardData.m_grade;
			Packet.FishBookReward(uIdx, admitCode, fishBookIdx, grade, base.gameObject, FishBookRewardCallBack);
		}
	}

	/// <summary>
	/// On a virtual server the whole response goes to requestAllGifts. Otherwise a 1.5-second
	/// reward toast shows the item icon. Either way, CreateContents then reloads the map data so
	/// the claimed grade moves forward.
	/// </summary>
	private void FishBookRewardCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			string rewardType = (string)json["reward_type"];
			long rewardIdx = (long)json["reward_idx"];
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
			CreateContents();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Without ads, the panel's bottom anchor is moved to 0 to use the freed space, except on
	/// devices where isIphoneX is true.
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
