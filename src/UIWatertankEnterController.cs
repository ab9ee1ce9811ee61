/*
 * Shows one aquarium: its name and background, a scrolling list of its fish with growth gauges and
 * sell and boost buttons, and touchable 3D models of those fish. CreateContents requests the
 * tank's fishes, and each successful reply replaces m_aquaFishDic, which every later step reads.
 * The first reply builds rows and 3D fish. Later fetches and sell replies update rows in place and
 * remove rows and models whose user_fish_idx is gone. m_isCheckCreateContents, cleared by message
 * boxes and the boost popup, makes the next CreateContents skip its request once, while
 * m_isCheckResetPosition limits sorting and scroll resets to the first build.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWatertankEnterController : ViewController
{
	/// <summary>
	/// Tank being shown, taken from the intent key watertank_data. Its m_userAquariumIdx keys the
	/// fish and sell-all requests, and its m_aquariumIdx picks the name and background.
	/// </summary>
	[SerializeField]
	private UIWatertankData m_waterTankData = null;

	public UILabel m_uiWaterTankName = null;
	public GameObject m_waterTankEnterPrefab = null;
	public UIPanel m_uiWaterTankEnterPanel = null;
	public UIGrid m_uiWaterTankEnterGrid = null;
	public GameObject m_uiRootToggleOn = null;
	public GameObject m_uiRootToggleOff = null;
	public GameObject m_rootTweenPosition = null;
	public UITexture m_uiAquariumBG = null;
	public UIButton m_maxFishSellButton = null;
	public UILabel m_maxSell = null;

	/// <summary>
	/// Row data of the last sell or boost button pressed, found through the parents of
	/// UIButton.current.
	/// </summary>
	private UIWatertankEnterData m_uiWatertankEnterData = null;
	public GameObject m_root3D = null;
	public Transform m_fishListBackBG = null;
	public GameObject m_waterTankFishRootPrefab = null;
	public UnityEngine.Camera m_fish3dCamera = null;
	public GameObject m_bgLeftPos = null;
	public GameObject m_bgRightPos = null;
	/// <summary>
	/// One server dictionary per fish from the latest fishes reply. It is replaced on every
	/// successful reply and read by the row, 3D and button-state methods.
	/// </summary>
	private List<IDictionary> m_aquaFishDic = new List<IDictionary>();
	private float m_emptyListPositionY = -871.0f;
	private float m_oneListTweenPositionY = -712.0f;
	private float m_listTweenPositionY = -546.0f;
	private float m_listTweenPositionZ = -500.0f;
	/// <summary>
	/// Roots of the 3D fish, each named after its user_fish_idx so DestroyFish3d can match them to
	/// reply entries by string.
	/// </summary>
	private List<GameObject> m_fish3dList = new List<GameObject>();
	/// <summary>
	/// While true, replies are sorted by diff_time and the next list build resets the scroll view.
	/// It is set false after the first build, after any sell, and when the boost popup returns a
	/// result, so later refreshes keep server order and scroll position.
	/// </summary>
	private bool m_isCheckResetPosition = true;
	/// <summary>
	/// List rows in build order. A non-empty list makes SetWaterTankEnterFishList update rows in
	/// place instead of rebuilding them.
	/// </summary>
	private List<GameObject> m_waterTankFishGameObjectList = new List<GameObject>();
	/// <summary>
	/// When false, the next CreateContents returns without a request and sets it back to true.
	/// </summary>
	public bool m_isCheckCreateContents = true;

	/// <summary>
	/// Result callback of the boost popup. A check_return entry decides whether the next
	/// CreateContents reloads, and it also stops later sorting and scroll resets. A null
	/// dictionary, or one without the key, changes nothing.
	/// </summary>
	private void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		if (dic != null)
		{
			if (dic.ContainsKey("check_return"))
			{
				m_isCheckCreateContents = (bool)dic["check_return"];
				m_isCheckResetPosition = false;
			}
		}
	}

	private void Start ()
	{
		m_maxSell.text = TableManager.Instance.GetString("aqua_ui_text_16");
	}

	/// <summary>
	/// The intent is cleared after use, so only the first call after opening with a tank sets the
	/// name and background. The fish request runs on every call unless the skip flag is set.
	/// </summary>
	public override void CreateContents()
	{
		if (Intent != null)
		{
			if (Intent.ContainsKey("watertank_data"))
			{
				m_waterTankData = (UIWatertankData)Intent["watertank_data"];
				SetWaterTankEnter();
				Intent = null;
			}
		}

		// One-shot skip: returning here leaves the shown rows and models as they are.
		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			return;
		}

		if (m_waterTankData != null)
		{
			long aqua_idx = m_waterTankData.m_userAquariumIdx;
			Zenderex.Network.Packet.WaterTankFishes(AppController.Instance.UIdx, AppController.Instance.AdmitCode, aqua_idx, gameObject
				, new GameServer.OnRecvCallBack(WaterTankFishesCallback));
		}
	}

	/// <summary>
	/// Unloads every 3D fish. The rows and the m_fish3dList entries themselves are left in place.
	/// </summary>
	public override void DestroyContents()
	{
		if (m_fish3dList.Count > 0)
		{
			for (int i = 0; i < m_fish3dList.Count; ++i)
			{
				ResourceManager.Instance.UnLoad(m_fish3dList[i]);
			}
		}
	}

	/// <summary>
	/// Order matters here. The data must be stored before the rows and 3D fish read it, and the
	/// tween endpoints must be set before setDefaultToggle plays the tween. A non-success code goes
	/// to the shared error handler, and nothing here is updated.
	/// </summary>
	private void WaterTankFishesCallback(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			SetWaterTankEnterData(json);
			SetWaterTankEnterFishList();
			SetWaterTankFish3D();
			SetTweenPosition();
			checkEnableMaxSellButton();
			setDefaultToggle();
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}

	void checkEnableMaxSellButton()
	{
		m_maxFishSellButton.isEnabled = (0 < m_aquaFishDic.Count) ? true : false;
	}

	/// <summary>
	/// The tween plays forward when fish are present and in reverse when there are none.
	/// </summary>
	void setDefaultToggle()
	{
		if (0 < m_aquaFishDic.Count)
		{
			UpdateToggle(true);
		}
		else
		{
			UpdateToggle(false);
		}
	}

	/// <summary>
	/// Forward play moves the root from the right marker's local position to the left marker's.
	/// </summary>
	void SetTweenPosition()
	{
		TweenPosition tp = m_rootTweenPosition.GetComponent<TweenPosition>();
		tp.from = m_bgRightPos.transform.localPosition;
		tp.to = m_bgLeftPos.transform.localPosition;
	}

	void SetWaterTankEnter()
	{
		TBAquarium aquarium = TableManager.Instance.GetAquarium(m_waterTankData.m_aquariumIdx);
		if (aquarium != null)
		{
			m_uiWaterTankName.text = TableManager.Instance.GetString(aquarium.NameCode);
			Texture2D bg = ResourceManager.Instance.LoadWaterTank(aquarium.Idx, true);
			m_uiAquariumBG.mainTexture = bg;
		}
	}

	/// <summary>
	/// Copies each entry of fishes in server order and, while m_isCheckResetPosition is true, sorts
	/// them by diff_time. An empty reply only forgets the row list, so the next list build destroys
	/// the grid children instead of updating them.
	/// </summary>
	private void SetWaterTankEnterData(IDictionary dic)
	{
		IList aquaFishList = (IList)dic["fishes"];
		m_aquaFishDic.Clear();
		if (aquaFishList.Count > 0)
		{
			for (int i = 0; i < aquaFishList.Count; ++i)
			{
				IDictionary aquaFishDic = (IDictionary)aquaFishList[i];
				m_aquaFishDic.Add(aquaFishDic);
			}
			if (m_isCheckResetPosition == true)
			{
				m_aquaFishDic.Sort(sortCallBack);
			}
		}
		else
		{
			m_waterTankFishGameObjectList.Clear();
		}
	}

	/// <summary>
	/// Sorts in ascending order of diff_time: entries with 30 and 10 become 10, 30. Equal values
	/// compare as 0, and List.Sort is not stable, so the order of equal entries may change.
	/// </summary>
	int sortCallBack(IDictionary compare1, IDictionary compare2)
	{
		long compareValue1 = (long)compare1["diff_time"];
		long compareValue2 = (long)compare2["diff_time"];
		if (compareValue1 > compareValue2)
		{
			return 1;
		}
		else if(compareValue1 < compareValue2)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// Builds one row per fish only when no rows exist. Otherwise it hands off to the in-place
	/// update, which never adds rows for new fish.
	/// </summary>
	void SetWaterTankEnterFishList()
	{
		if (m_waterTankFishGameObjectList.Count > 0)
		{
			ResetWaterTankEnterFishList();
			return;
		}

		m_waterTankFishGameObjectList.Clear();
		// Clears any leftover children, including rows whose list was forgotten after an empty
		// reply.
		Util.DestroyChildAll(m_uiWaterTankEnterGrid.transform);

		for (int i = 0; i < m_aquaFishDic.Count; ++i)
		{
			IDictionary json = m_aquaFishDic[i];
			long user_fish_idx = 	(long)json["user_fish_idx"];
			long fish_grade_idx =	(long)json["fish_grade_idx"];
			long fish_idx = 		(long)json["fish_idx"];
			long grade = 			(long)json["grade"];
			long size = 			(long)json["size"];
			long map_idx = 			(long)json["map_idx"];
			long diff_time = 		(long)json["diff_time"];
			// 테이블에 있는 속도
			long speed = 			(long)json["speed"];
			// 실제로 물고기를 키우는데 걸리는 시간
			long maxGrowTime = 		0;

			GameObject enter_go = NGUITools.AddChild(m_uiWaterTankEnterGrid.gameObject, m_waterTankEnterPrefab);
			UIFishGrowTimeController growTimeController = enter_go.GetComponent<UIFishGrowTimeController>();
			UILabel sellFish = 		Util.GetComponentInChildren<UILabel>(enter_go, "Label(SellFish)");
			UILabel growupFish  = 	Util.GetComponentInChildren<UILabel>(enter_go, "Label(GrowupFish)");
			UITexture fishIcon = 	Util.GetComponentInChildren<UITexture>(enter_go, "Texture(FishIcon)");
			UILabel fishName = 		Util.GetComponentInChildren<UILabel>(enter_go, "Label(FishRare)");
			UILabel fishGradeName = Util.GetComponentInChildren<UILabel>(enter_go, "Label(FishName)");
			UISprite fishGrade = 	Util.GetComponentInChildren<UISprite>(enter_go, "Sprite(FishGrade)");
			UITexture rewardIcon = 	Util.GetComponentInChildren<UITexture>(enter_go, "Texture(RewardTypeIcon)");
			UILabel rewardValue = 	Util.GetComponentInChildren<UILabel>(enter_go, "Label(RewardValue)");
			UITexture maxRewardIcon = Util.GetComponentInChildren<UITexture>(enter_go, "Texture(MaxRewardTypeIcon)");
			UILabel maxRewardValue = Util.GetComponentInChildren<UILabel>(enter_go, "Label(MaxRewardValue)");
			UIButton sellButton = 	Util.GetComponentInChildren<UIButton>(enter_go, "Sprite(SellFish)");
			UIButton growupButton = Util.GetComponentInChildren<UIButton>(enter_go, "Sprite(GrowupFish)");
			UISprite maxSprite = 	Util.GetComponentInChildren<UISprite>(enter_go, "Sprite(Max)");

			UISprite guageSprite = Util.GetComponentInChildren<UISprite>(enter_go, "Sprite(Guage)");
			UILabel timeLabel = Util.GetComponentInChildren<UILabel>(enter_go, "Label(Time)");
			UILabel useItemLabel = Util.GetComponentInChildren<UILabel>(enter_go, "Label(UseItem)");

			sellFish.text = TableManager.Instance.GetString("mybag_item_common_button_04");
			growupFish.text = TableManager.Instance.GetString("aqua_ui_text_14");
			fishGrade.spriteName = "icon_grade_0" + grade.ToString();
			guageSprite.fillAmount = 0.0f;
			useItemLabel.text = string.Empty;

			TBFish tbFish = TableManager.Instance.GetFish(fish_idx);
			if (tbFish != null)
			{
				fishName.text = Util.GetRare((int) tbFish.Rare);
				fishIcon.mainTexture = ResourceManager.Instance.LoadFishUIIcon(tbFish.Idx);
				fishGradeName.text = TableManager.Instance.GetString(tbFish.NameCode);
			}

			TBFishGrade tbFishGrade = TableManager.Instance.GetFishGrade(fish_grade_idx);
			if (tbFishGrade != null)
			{
				rewardIcon.mainTexture = ResourceManager.Instance.LoadItemIcon(Global.ItemType.currency.ToString(), 1);
				if (tbFishGrade.MaxRewardType == "g")
				{
					maxRewardIcon.mainTexture = ResourceManager.Instance.LoadItemIcon(Global.ItemType.currency.ToString(), 1);
				}
				else if (tbFishGrade.MaxRewardType == "c")
				{
					maxRewardIcon.mainTexture = ResourceManager.Instance.LoadItemIcon(Global.ItemType.currency.ToString(), 2);
				}
				maxRewardValue.text = Util.GetComma(tbFishGrade.MaxRewardAmount);

				// Worked example: GrowTime 10 gives maxGrowTime 600. With diff_time 150 at speed
				// 2, flowTime is 600-300=300 and fillAmountTime is 300, so the label shows 300 and
				// the gauge is (600-300)/600 = 0.5. Because fillAmountTime equals diff_time*speed,
				// the growing branch is taken exactly when that product is positive; a product of
				// 0 shows the max state.
				maxGrowTime = tbFishGrade.GrowTime * 60;
				long flowTime = maxGrowTime - (diff_time * speed);
				long fillAmountTime = maxGrowTime - flowTime;
				if (maxGrowTime > flowTime)
				{
					maxSprite.gameObject.SetActive(false);

					// A speed above 1 is shown with the UseItem text and disables the boost
					// button. A speed of 1 or less enables the button.
					if (speed > 1)
					{
						useItemLabel.text = speed.ToString() + TableManager.Instance.GetString("aqua_ui_text_10");
						growupButton.SetState(UIButtonColor.State.Disabled, true);
						growupButton.isEnabled = false;
					}
					else
					{
						useItemLabel.text = string.Empty;
						growupButton.SetState(UIButtonColor.State.Normal, true);
						growupButton.isEnabled = true;
					}

					timeLabel.text = Util.GetFormatTime((int)(maxGrowTime - flowTime));
					guageSprite.fillAmount = (((float)maxGrowTime - (float)fillAmountTime) / (float)maxGrowTime);
					// The row's UIFishGrowTimeController receives the same values. Its
					// m_isCheckTimeUpdate also tells OnSellFishClick which price applies.
					growTimeController.m_fillAmountTime = fillAmountTime;
					growTimeController.m_maxGrowTime = maxGrowTime;
					growTimeController.m_growSpeed = speed;
					growTimeController.m_fishGradeGold = tbFishGrade.Gold;
					growTimeController.m_fishGradeGrowthValue = tbFishGrade.GrowthValue;
					growTimeController.m_isCheckTimeUpdate = true;
				}
				else
				{
					// Max state: the gauge is full, the timer reads zero, boost is disabled, and
					// the timer flag is false, so selling pays the max reward.
					maxSprite.gameObject.SetActive(true);
					growupButton.isEnabled = false;
					timeLabel.text = "00:00:00";
					guageSprite.fillAmount = 1.0f;
					growTimeController.m_isCheckTimeUpdate = false;
				}

				rewardValue.text = Util.GetComma(tbFishGrade.Gold);
			}

			// Each button type shares one handler. The handlers find their row through
			// UIButton.current, which relies on the data component added below being on the row
			// root, a parent of the buttons.
			EventDelegate.Add(sellButton.onClick, new EventDelegate.Callback(OnSellFishClick));
			EventDelegate.Add(growupButton.onClick, new EventDelegate.Callback(OnGrowupFishClick));
			enter_go.AddComponent<UIWatertankEnterData>();
			UIWatertankEnterData waterTankEnterData = enter_go.GetComponent<UIWatertankEnterData>();
			waterTankEnterData.m_userFishIdx = user_fish_idx;
			waterTankEnterData.m_fishGradeIdx = fish_grade_idx;
			waterTankEnterData.m_fishIdx = fish_idx;
			waterTankEnterData.m_grade = grade;
			waterTankEnterData.m_size = size;
			waterTankEnterData.m_mapIdx = map_idx;
			// Unlike the gauge, this ignores speed. For example, maxGrowTime 600 and diff_time 150
			// give 450 at any speed. With no grade row, maxGrowTime stays 0.
			waterTankEnterData.m_flowTime = (maxGrowTime - diff_time);
			m_waterTankFishGameObjectList.Add(enter_go);
		}

		// The scroll view is reset only on the first build, so refreshes after selling or boosting
		// keep the user's scroll position.
		m_uiWaterTankEnterGrid.Reposition();
		if (m_isCheckResetPosition)
		{
			m_isCheckResetPosition = false;
			m_uiWaterTankEnterPanel.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	/// <summary>
	/// Updates existing rows by matching each row's m_userFishIdx to a reply entry, using the same
	/// growth math as the build, then drops rows whose fish are gone. Entries without a row are not
	/// added. An empty reply destroys all rows instead. In both cases the tween endpoints and the
	/// sell-all button state are refreshed.
	/// </summary>
	void ResetWaterTankEnterFishList()
	{
		if (m_aquaFishDic.Count > 0)
		{
			if (m_waterTankFishGameObjectList.Count > 0)
			{
				for (int i = 0; i < m_waterTankFishGameObjectList.Count; ++i)
				{
					UIWatertankEnterData waterTankEnterData = m_waterTankFishGameObjectList[i].GetComponent<UIWatertankEnterData>();
					if (waterTankEnterData != null)
					{
						long user_fish_idx = waterTankEnterData.m_userFishIdx;
						// Each row scans all entries, so n rows and m entries cost n×m
						// comparisons; only the matching entry is applied.
						for (int j = 0; j < m_aquaFishDic.Count; ++j)
						{
							IDictionary json = m_aquaFishDic[j];
							long aqua_user_fish_idx = 	(long)json["user_fish_idx"];
							long fish_grade_idx =		(long)json["fish_grade_idx"];
							long diff_time =			(long)json["diff_time"];
							// 테이블에 있는 속도
							long speed = 				(long)json["speed"];
							if (user_fish_idx == aqua_user_fish_idx)
							{
								long maxGrowTime = 0;
								GameObject enter_go = m_waterTankFishGameObjectList[i];
								UIFishGrowTimeController growTimeController = enter_go.GetComponent<UIFishGrowTimeController>();
								UIButton growupButton = Util.GetComponentInChildren<UIButton>(enter_go, "Sprite(GrowupFish)");
								UISprite maxSprite = Util.GetComponentInChildren<UISprite>(enter_go, "Sprite(Max)");
								UISprite guageSprite = Util.GetComponentInChildren<UISprite>(enter_go, "Sprite(Guage)");
								UILabel timeLabel = Util.GetComponentInChildren<UILabel>(enter_go, "Label(Time)");
								UILabel useItemLabel = Util.GetComponentInChildren<UILabel>(enter_go, "Label(UseItem)");
								
								guageSprite.fillAmount = 0.0f;
								useItemLabel.text = string.Empty;

								TBFishGrade tbFishGrade = TableManager.Instance.GetFishGrade(fish_grade_idx);
								if (tbFishGrade != null)
								{
									maxGrowTime = tbFishGrade.GrowTime * 60;
									long flowTime = maxGrowTime - (diff_time * speed);
									long fillAmountTime = maxGrowTime - flowTime;
									if (maxGrowTime > flowTime)
									{
										maxSprite.gameObject.SetActive(false);

										if (speed > 1)
										{
											useItemLabel.text = speed.ToString() + TableManager.Instance.GetString("aqua_ui_text_10");
											growupButton.SetState(UIButtonColor.State.Disabled, true);
											growupButton.isEnabled = false;
			}
			else
			{
											useItemLabel.text = string.Empty;
											growupButton.SetState(UIButtonColor.State.Normal, true);
											growupButton.isEnabled = true;
										}

										timeLabel.text = Util.GetFormatTime((int)(maxGrowTime - flowTime));
										
										guageSprite.fillAmount = (((float)maxGrowTime - (float)fillAmountTime) / (float)maxGrowTime);
										growTimeController.m_fillAmountTime = fillAmountTime;
										growTimeController.m_maxGrowTime = maxGrowTime;
										growTimeController.m_growSpeed = speed;
										growTimeController.m_fishGradeGold = tbFishGrade.Gold;
										growTimeController.m_fishGradeGrowthValue = tbFishGrade.GrowthValue;
										growTimeController.m_isCheckTimeUpdate = true;
									}
								else
									{
										maxSprite.gameObject.SetActive(true);
										growupButton.isEnabled = false;
										timeLabel.text = "00:00:00";
										guageSprite.fillAmount = 1.0f;
										growTimeController.m_isCheckTimeUpdate = false;
									}
								}							
							}
						}
					}
				}
			}
			ResetWaterTankFishGameObjectList();
		}
		else
		{
			m_waterTankFishGameObjectList.Clear();
			Util.DestroyChildAll(m_uiWaterTankEnterGrid.transform);
		}
		SetTweenPosition();
		checkEnableMaxSellButton();
	}

	/// <summary>
	/// Walks backwards so RemoveAt does not skip the next row. DestroyImmediate removes the child
	/// at once, so the following grid Reposition no longer lays it out; a deferred Destroy would
	/// leave it in place until the end of the frame.
	/// </summary>
	void ResetWaterTankFishGameObjectList()
	{
		for (int i = m_waterTankFishGameObjectList.Count - 1; i >= 0; --i)
		{
			UIWatertankEnterData waterTankEnterData = m_waterTankFishGameObjectList[i].GetComponent<UIWatertankEnterData>();
			if (waterTankEnterData != null)
			{
				long user_fish_idx = waterTankEnterData.m_userFishIdx;
				bool isCheckRemove = true;
				for (int j = 0; j < m_aquaFishDic.Count; ++j)
				{
					IDictionary json = m_aquaFishDic[j];
					long aqua_user_fish_idx = 	(long)json["user_fish_idx"];
					if (user_fish_idx == aqua_user_fish_idx)
					{
						isCheckRemove = false;
						break;
					}
				}
				if (isCheckRemove)
				{
					UnityEngine.Object.DestroyImmediate(m_waterTankFishGameObjectList[i]);
					m_waterTankFishGameObjectList.RemoveAt(i);
					m_uiWaterTankEnterGrid.Reposition();
				}
			}
		}
	}

	/// <summary>
	/// Clicking the control shown in the on state switches to off, and the handler below does the
	/// reverse.
	/// </summary>
	public void OnToggleOnClick()
	{
		UpdateToggle(false);
	}

	public void OnToggleOffClick()
	{
		UpdateToggle(true);
	}

	public void UpdateToggle(bool on)
	{
		if (on == true)
		{
			m_uiRootToggleOn.SetActive(true);
			m_uiRootToggleOff.SetActive(false);
			TweenPosition tween = m_rootTweenPosition.GetComponent<TweenPosition>();
			tween.PlayForward();
		}
		else
		{
			m_uiRootToggleOn.SetActive(false);
			m_uiRootToggleOff.SetActive(true);
			TweenPosition tween = m_rootTweenPosition.GetComponent<TweenPosition>();
			tween.PlayReverse();
		}
		
	}

	/// <summary>
	/// Opens a sell confirmation for the row that owns the pressed button. Nothing happens if that
	/// row lacks its data or timer component.
	/// </summary>
	public void OnSellFishClick()
	{
		UIWatertankEnterData waterTankEnterData = UIButton.current.GetComponentInParent<UIWatertankEnterData>();
		m_uiWatertankEnterData = waterTankEnterData;
		UIFishGrowTimeController timeController = UIButton.current.GetComponentInParent<UIFishGrowTimeController>();
		if (m_uiWatertankEnterData != null && timeController != null)
		{
			long user_fish_idx = waterTankEnterData.m_userFishIdx;
			long fish_grade_idx = waterTankEnterData.m_fishGradeIdx;
			bool isCheckTimeUpdate = timeController.m_isCheckTimeUpdate;

			string title = TableManager.Instance.GetString("mybag_item_common_button_04");
			string message = string.Empty;
			long currencyAmount = 0;
			Global.MessageBoxType type = Global.MessageBoxType.message_gold;

			TBFishGrade tbFishGrade = TableManager.Instance.GetFishGrade(fish_grade_idx);
			if (tbFishGrade != null)
			{
				TBFish tbFish = TableManager.Instance.GetFish(tbFishGrade.FishIdx);
				if (tbFish != null)
				{
					message = TableManager.Instance.GetString(tbFish.NameCode);
					message = message + "\n" + TableManager.Instance.GetString("store_button_01_popup_07");
				}
				else
				{
					message = TableManager.Instance.GetString("store_button_01_popup_07");
				}
			}
			else
			{
				message = TableManager.Instance.GetString("store_button_01_popup_07");
			}

			// Growing fish sell for the grade's Gold. Fish at max (timer flag false) sell for
			// MaxRewardAmount, shown as gold for g and cash for c; any other MaxRewardType keeps
			// the gold box type.
			if (tbFishGrade != null)
			{
				if (isCheckTimeUpdate == true)
				{
					type = Global.MessageBoxType.message_gold;
					currencyAmount = tbFishGrade.Gold;
				}
				else
				{
					if (tbFishGrade.MaxRewardType == "g")
					{
						type = Global.MessageBoxType.message_gold;
					}
					else if (tbFishGrade.MaxRewardType == "c")
					{
						type = Global.MessageBoxType.message_cash;
					}
					currencyAmount = tbFishGrade.MaxRewardAmount;
				}
			}

			// Both outcomes clear m_isCheckCreateContents so the next CreateContents call skips
			// its request. On OK, the refresh comes from the sell reply instead.
			UIMessageBoxController.DelegateOk ok = delegate()
			{
				m_isCheckCreateContents = false;
				long uidx = AppController.Instance.UIdx;
				string admit_code = AppController.Instance.AdmitCode;
				Zenderex.Network.Packet.WaterTankFishSell(uidx, admit_code, user_fish_idx, gameObject, WaterTankFishSellCallBack);
			};

			UIMessageBoxController.DelegateCancel cancel = delegate()
			{
				m_isCheckCreateContents = false;
			};
				
			ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, ok, cancel, type, currencyAmount);
		}
	}

	/// <summary>
	/// The sell reply carries the remaining fishes. Sorting is turned off first so rows keep their
	/// order; then rows are updated or removed and 3D fish no longer listed are unloaded.
	/// </summary>
	private void WaterTankFishSellCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			m_isCheckResetPosition = false;
			SetWaterTankEnterData(json);
			AppController.Instance.RecvCommonCurrency(json);
			ViewControllerManager.Instance.UpdateCash();
			ResetWaterTankEnterFishList();
			DestroyFish3d(json);
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Sells every fish in the tank after confirmation. The request is skipped if no tank is set.
	/// </summary>
	public void OnFishSellMaxClick()
	{
		UIMessageBoxController.DelegateOk ok = delegate()
		{
			m_isCheckCreateContents = false;
			if (m_waterTankData != null)
			{
				long aqua_idx = m_waterTankData.m_userAquariumIdx;
				long uidx = AppController.Instance.UIdx;
				string admit_code = AppController.Instance.AdmitCode;
				Zenderex.Network.Packet.WaterTankFishSellMax(uidx, admit_code, aqua_idx, gameObject, WaterTankFishSellMaxCallBack);
			}
		};
			
		UIMessageBoxController.DelegateCancel cancel = delegate()
		{
			m_isCheckCreateContents = false;
		};

		string type = TableManager.Instance.GetString("aqua_ui_text_16");
		string message = TableManager.Instance.GetString("aqua_ui_text_17");
		ViewControllerManager.Instance.ShowMessageBox(type, message, gameObject, ok, cancel);
	}

	private void WaterTankFishSellMaxCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			m_isCheckResetPosition = false;
			SetWaterTankEnterData(json);
			// A toast appears when the reply lists fewer fish than there are tracked 3D models,
			// for example 2 fish left against 5 models.
			if (m_aquaFishDic.Count < m_fish3dList.Count)
			{
				string message = TableManager.Instance.GetString("aqua_ui_text_18");
				ViewControllerManager.Instance.ShowToast(message, Global.ToastType.toast_default);
			}
			AppController.Instance.RecvCommonCurrency(json);
			ViewControllerManager.Instance.UpdateCash();
			ResetWaterTankEnterFishList();
			DestroyFish3d(json);
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Keeps only the 3D fish whose name equals some reply entry's user_fish_idx as text; a model
	/// named 42 survives while an entry with user_fish_idx 42 exists. It iterates backwards so
	/// RemoveAt keeps later indexes valid. An empty fishes list unloads and forgets all models.
	/// </summary>
	void DestroyFish3d(IDictionary dic)
	{
		IList aquaFishList = (IList)dic["fishes"];
		if (aquaFishList.Count > 0)
		{
			if (m_fish3dList.Count > 0)
			{
				for (int i = m_fish3dList.Count - 1; i >= 0; --i)
				{
					string destroy_name = m_fish3dList[i].name;
					bool isCheckDestroy = true;
					for (int k = 0; k < aquaFishList.Count; ++k)
					{
						IDictionary aquaFishDic = (IDictionary)aquaFishList[k];
						if (((long)aquaFishDic["user_fish_idx"]).ToString() == destroy_name)
						{
							isCheckDestroy = false;
							break;
						}
					}

					if(isCheckDestroy == true)
					{
						ResourceManager.Instance.UnLoad(m_fish3dList[i]);
						m_fish3dList.RemoveAt(i);
					}
				}
			}
		}
		else
		{
			if (m_fish3dList.Count > 0)
			{
				for (int i = 0; i < m_fish3dList.Count; ++i)
				{
					ResourceManager.Instance.UnLoad(m_fish3dList[i]);
				}
				m_fish3dList.Clear();
			}
		}
	}

	/// <summary>
	/// Opens the boost popup with this row's data. The popup's result comes back through
	/// CheckPopupCallBack.
	/// </summary>
	public void OnGrowupFishClick()
	{
		UIWatertankEnterData waterTankEnterData = UIButton.current.GetComponentInParent<UIWatertankEnterData>();
		m_uiWatertankEnterData = waterTankEnterData;
		if (m_uiWatertankEnterData != null)
		{
			Dictionary<string, object> intent = new Dictionary<string, object>();
			intent.Add("watertank_enter_data", m_uiWatertankEnterData);
			ViewControllerManager.Instance.CreateViewController("Panel(UIWaterTankBoost)", intent, CheckPopupCallBack);
		}
	}

	/// <summary>
	/// Places the list background at a fixed spot on every call, then creates 3D fish only if none
	/// exist yet, so fish that arrive later get no model here.
	/// </summary>
	public void SetWaterTankFish3D()
	{
		// 리스트 강제 움직임... 내가 버려야 할 코드 ㅠㅠ
		m_fishListBackBG.localPosition = new Vector3(0, -450.0f, m_listTweenPositionZ);

		if (m_fish3dList.Count > 0)
		{
			return;
		}

		if (m_aquaFishDic.Count > 0)
		{
			for (int i = 0; i < m_aquaFishDic.Count; ++i)
			{
				IDictionary json = m_aquaFishDic[i];
				long user_fish_idx = 	(long)json["user_fish_idx"];
				long fish_grade_idx =	(long)json["fish_grade_idx"];

				add3DFish(user_fish_idx, fish_grade_idx);
			}
		}
	}

	/// <summary>
	/// The root is named after the user fish index for later matching and is tracked only when the
	/// model loads. The model's controller is then given the root transform and grade index.
	/// </summary>
	private void add3DFish(long userFishIdx, long fishGradeIdx)
	{
		GameObject go = NGUITools.AddChild(m_root3D, m_waterTankFishRootPrefab);
		go.name = userFishIdx.ToString();
		GameObject obj3d = ResourceManager.Instance.LoadWaterTankUIFish(fishGradeIdx);
		if (obj3d != null)
		{
			m_fish3dList.Add(go);
			UIWaterTankFishController animationController = obj3d.GetComponent<UIWaterTankFishController>();
			if (animationController != null)
			{
				animationController.CreateEvent(go.transform, fishGradeIdx);
			}
		}
	}

	/// <summary>
	/// On every frame, each touch is raycast from the 3D fish camera into the Fish layer up to
	/// 10000 units. Every hit that has a UIWaterTankFishController gets TouchEvent, so overlapping
	/// fish all react.
	/// </summary>
	void Update ()
	{
		for (int i = 0; i < Input.touches.Length; ++i)
		{
			UnityEngine.Camera mainCamera = GameObject.FindGameObjectWithTag("Uiroot").GetComponentInChildren<UnityEngine.Camera>();
			Vector3 mousePos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector3 screenPos = m_fish3dCamera.WorldToScreenPoint(mousePos);

			Ray ray3d = m_fish3dCamera.ScreenPointToRay(Input.touches[i].position);
			RaycastHit[] Hits = Physics.RaycastAll(ray3d, 10000f, 1 << LayerMask.NameToLayer("Fish"));
			if (Hits != null)
			{
				for (int j=0;j< Hits.Length; ++j)
				{
					UIWaterTankFishController fishController = Hits[j].transform.GetComponent<UIWaterTankFishController>();
					if (fishController)
					{
						fishController.TouchEvent();
					}
				}
			}
		}
	}
}
