/*
 * Shows the screen for a failed catch. It fills the labels with localized text, names the fish
 * that got away, plays a run animation with the loaded fish model, and may open one follow-up
 * popup. CreateContents picks the throw data for the current game mode and passes it to
 * SetResultFail, which reads the grade and fish tables, places the fish model, then calls
 * ShowFailHelper. The retry and give-up buttons report their choice through IntentReturn and then
 * call HideContents, which unloads the model kept in m_fishRun. Retry is gated by contest state,
 * cash and the equipment checks in CheckRetry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ResultFailController : ViewSegmentController
{
	public UILabel m_uiFishGrade;
	public UILabel m_uiFishName;
	public UILabel m_uiTip;
	public UIButton m_uiGoShopButton;
	public UILabel m_uiGoShop;
	public UILabel m_uiGiveUp;
	public UIButton m_uiRetryButton;
	public UILabel m_uiRetry;
	public UILabel m_uiRetryCash;
	/// <summary>
	/// When false, ShowFailHelper shows no popup and sets this back to true, so a false from
	/// SetResultFailText lasts for one call only.
	/// </summary>
	private bool m_isShowFailPopup = true;
	/// <summary>
	/// Fish model loaded by SetResultFail, kept so HideContents can unload it and clear the
	/// reference.
	/// </summary>
	private GameObject m_fishRun;

	[SerializeField]
	private long m_isContestOpen;

	public long IsContestOpen
	{
		set
		{
			m_isContestOpen = value;
		}
	}

	private void Start()
	{
		m_uiGoShop.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_stroe");
		m_uiGiveUp.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_result_fail_02");
		m_uiRetry.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_result_fail_01");
		// The price shown is the same global retry_fishing_price that OnRetryClick compares
		// against Cash.
		m_uiRetryCash.text = "x " + SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("retry_fishing_price").ToString();
	}

	public override void CreateContents(Dictionary<string, object> intent, OnIntentCallBack intentCallBack)
	{
		base.CreateContents(intent, intentCallBack);
		// Only the throw-data key that matches the game mode is read. If that key is missing, or
		// the mode is none of the three, SetResultFail is not called and the fish labels keep
		// their earlier text.
		if (Intent != null)
		{
			GameMode gameMode = SingletonMonoBehaviour<AppController>.Instance.GameMode;
			if (gameMode == GameMode.Tour)
			{
				if (Intent.ContainsKey("fishing_throw_data"))
				{
					FishingThrowData fishingThrowData = (FishingThrowData)Intent["fishing_throw_data"];
					SetResultFail(fishingThrowData, null);
				}
			}
			else if (gameMode == GameMode.Contest)
			{
				if (Intent.ContainsKey("contest_throw_data"))
				{
					ContestThrowData contestThrowData = (ContestThrowData)Intent["contest_throw_data"];
					SetResultFail(null, contestThrowData);
				}
			}
			else if (gameMode == GameMode.Write && Intent.ContainsKey("test_throw_data"))
			{
				TestThrowData testThrowData = (TestThrowData)Intent["test_throw_data"];
				SetResultFail(null, null, testThrowData);
			}
		}
		// The retry button's state depends only on RetryCount and is set even when Intent is null.
		// A count of 0 or less disables it.
		if (SingletonMonoBehaviour<AppController>.Instance.RetryCount <= 0L)
		{
			m_uiRetryButton.isEnabled = false;
		}
		else
		{
			m_uiRetryButton.isEnabled = true;
		}
	}

	public override void HideContents()
	{
		base.HideContents();
		// Without this unload the model loaded in SetResultFail would stay in the scene after the
		// screen closes.
		if (m_fishRun != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(m_fishRun);
			m_fishRun = null;
		}
	}

	/// <summary>
	/// The first non-null argument wins, in the order fishing, contest, test. With all three null
	/// the method returns before any table lookup and without calling ShowFailHelper.
	/// </summary>
	private void SetResultFail(FishingThrowData fishingThrowData, ContestThrowData contestThrowData, TestThrowData testThrowData = null)
	{
		long fishGradeIdx = 0L;
		if (fishingThrowData != null)
		{
			fishGradeIdx = fishingThrowData.m_fishGradeIdx;
		}
		else if (contestThrowData != null)
		{
			fishGradeIdx = contestThrowData.m_fishGradeIdx;
		}
		else if (testThrowData != null)
		{
			m_uiTip.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_result_fail_des_01");
			fishGradeIdx = testThrowData.m_fishGradeIdx;
		}
		else
		{
			return;
		}
		// A missing grade skips both the labels and the model but still reaches ShowFailHelper. A
		// missing fish skips only the labels; the model is still loaded by grade index.
		TBFishGrade fishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(fishGradeIdx);
		if (fishGrade != null)
		{
			TBFish fish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(fishGrade.FishIdx);
			if (fish != null)
			{
				m_uiFishGrade.text = Util.GetRare((int)fish.Rare);
				m_uiFishName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fish.NameCode);
			}
			if (Intent.ContainsKey("fish_run_transform"))
			{
				Transform runTransform = (Transform)Intent["fish_run_transform"];
				GameObject fishRun = SingletonMonoBehaviour<ResourceManager>.Instance.LoadFishRun(fishGradeIdx);
				if (fishRun != null)
				{
					// The parent runTransform is reset and its "run" animation started before the
					// fish is placed, so the fish takes the parent's new position.
					runTransform.transform.position = new Vector3(0f, 0f, 2f);
					runTransform.transform.rotation = Quaternion.identity;
					Animation runAnimation = runTransform.GetComponent<Animation>();
					runAnimation.Play("run");
					fishRun.transform.position = runTransform.position;
					// The model is turned 90 degrees about Y and scaled to 1.5 in world space.
					// Setting transform.parent below keeps these world values while the model
					// follows the animated parent.
					fishRun.transform.eulerAngles = new Vector3(0f, 90f, 0f);
					fishRun.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					m_fishRun = fishRun;
					// The fish is kept so HideContents can unload it; parenting makes it follow
					// the animated runTransform.
					m_fishRun.transform.parent = runTransform;
				}
			}
		}
		ShowFailHelper();
	}

	/// <summary>
	/// Picks at most one popup after a failure, and none during autoplay, when m_isShowFailPopup is
	/// false, or while the tutorial check is on. Each PlayerPrefs counter allows its popup 3 times.
	/// Enchant needs a level above 4 and evolution a level above 5. Example: level 5, enchant count
	/// 1, evolution count 0, so only enchant qualifies and its count becomes 2. At level 3 neither
	/// qualifies, and the fail-reason box is shown instead.
	/// </summary>
	private void ShowFailHelper()
	{
		bool isAutoPlay = SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay;
		if (m_isShowFailPopup && !isAutoPlay)
		{
			if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
			{
				// Both counters persist in PlayerPrefs across sessions. Only ShowEnchantPopup and
				// ShowEvolutionPopup raise them.
				int showFailPopupCount = PlayerPrefs.GetInt("fishing_fail_enchant_popup", 0);
				int maxFailPopupCount = 3;
				int showFailEvolutionPopupCount = PlayerPrefs.GetInt("fishing_fail_evolution_popup", 0);
				int maxFailEvolutionPopupCount = 3;
				long level = SingletonMonoBehaviour<AppController>.Instance.Level;
				long quickPopupLevelLimit = 10L;
				long enchantPopupLevel = 4L;
				long evolutionPopupLevel = 5L;
				bool isShowQuickPopup = false;
				bool isShowEnchantPopup = false;
				bool isShowEvolutionPopup = false;
				// Below level 10 the fail-reason box is the fallback when neither upgrade popup
				// qualifies. From level 10 on, that case shows nothing.
				if (level < quickPopupLevelLimit)
				{
					if (showFailPopupCount < maxFailPopupCount || showFailEvolutionPopupCount < maxFailEvolutionPopupCount)
					{
						if (showFailPopupCount < maxFailPopupCount && enchantPopupLevel < level)
						{
							isShowEnchantPopup = true;
						}
						if (showFailEvolutionPopupCount < maxFailEvolutionPopupCount && evolutionPopupLevel < level)
						{
							isShowEvolutionPopup = true;
						}
						if (isShowEnchantPopup || isShowEvolutionPopup)
						{
							if (isShowEnchantPopup && isShowEvolutionPopup)
							{
								// Random.Range with int bounds excludes the upper bound, so pick
								// is 0 or 1 and exactly one popup stays set.
								int pick = UnityEngine.Random.Range(0, 2);
								if (pick == 0)
								{
									isShowEnchantPopup = true;
									isShowEvolutionPopup = false;
								}
								else if (pick == 1)
								{
									isShowEnchantPopup = false;
									isShowEvolutionPopup = true;
								}
							}
						}
						else
						{
							isShowQuickPopup = true;
							isShowEnchantPopup = false;
							isShowEvolutionPopup = false;
						}
					}
					else
					{
						isShowQuickPopup = true;
						isShowEnchantPopup = false;
						isShowEvolutionPopup = false;
					}
				}
				else if (showFailPopupCount < maxFailPopupCount || showFailEvolutionPopupCount < maxFailEvolutionPopupCount)
				{
					if (showFailPopupCount < maxFailPopupCount && enchantPopupLevel < level)
					{
						isShowEnchantPopup = true;
					}
					if (showFailEvolutionPopupCount < maxFailEvolutionPopupCount && evolutionPopupLevel < level)
					{
						isShowEvolutionPopup = true;
					}
					if (isShowEnchantPopup || isShowEvolutionPopup)
					{
						if (isShowEnchantPopup && isShowEvolutionPopup)
						{
							int pick = UnityEngine.Random.Range(0, 2);
							if (pick == 0)
							{
								isShowEnchantPopup = true;
								isShowEvolutionPopup = false;
							}
							else if (pick == 1)
							{
								isShowEnchantPopup = false;
								isShowEvolutionPopup = true;
							}
						}
					}
					else
					{
						isShowEnchantPopup = false;
						isShowEvolutionPopup = false;
					}
				}
				else
				{
					isShowEnchantPopup = false;
					isShowEvolutionPopup = false;
				}
				if (isShowQuickPopup)
				{
					ShowFailReasonPopup();
				}
				else if (isShowEnchantPopup)
				{
					ShowEnchantPopup(showFailPopupCount, Global.ShowFailQuickPopupType.show_popup_enchant);
				}
				else if (isShowEvolutionPopup)
				{
					ShowEvolutionPopup(showFailEvolutionPopupCount, Global.ShowFailQuickPopupType.show_popup_evolution);
				}
			}
		}
		else
		{
			// Skipping the popup restores the default, so the next failure can show one again.
			m_isShowFailPopup = true;
		}
	}

	/// <summary>
	/// The checks run in order: closed contest first, then cash, then equipment through CheckRetry.
	/// This method only compares the price with Cash; it does not subtract it.
	/// </summary>
	public void OnRetryClick()
	{
		// A closed contest blocks the retry whatever the cash. Autoplay is turned off at once so
		// it does not go on while the box is open.
		if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Contest && m_isContestOpen <= 0L)
		{
			if (SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
			{
				SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
			}
			// Confirming clears the auto-play schedule state and restores Time.timeScale to 1
			// before loading the Lobby scene.
			UIMessageBoxController.DelegateOk goLobbyCallBack = delegate
			{
				SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckAutoCount = false;
				SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateAutoCallBack = null;
				SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
				Time.timeScale = 1f;
				SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
			};
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_text_02");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, goLobbyCallBack, null, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
		}
		else
		{
			long retryPrice = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("retry_fishing_price");
			// With too little cash the message offers the cash store. Cancelling does nothing and
			// leaves this screen open.
			if (SingletonMonoBehaviour<AppController>.Instance.Cash < retryPrice)
			{
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
				string cashName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");
				string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", new object[]
				{
					cashName
				}) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
				UIMessageBoxController.DelegateOk goShopCallBack = delegate
				{
					SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UICashStore)", null, null);
					SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
				};
				UIMessageBoxController.DelegateCancel cancelCallBack = delegate
				{
				};
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, goShopCallBack, cancelCallBack, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
			}
			else
			{
				// CheckRetry returns true when something is lacking, and it has already shown a
				// popup for it by then. The retry is reported only when nothing is lacking.
				bool retryBlocked = CheckRetry();
				if (!retryBlocked)
				{
					Dictionary<string, object> returnData = new Dictionary<string, object>();
					returnData.Add("retry", "true");
					IntentReturn = returnData;
					// IntentReturn is set before HideContents so the retry flag is in place when
					// the screen hides.
					HideContents();
				}
			}
		}
	}

	public void OnGoShopClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", null, null);
	}

	public void OnGiveUpClick()
	{
		// Giving up resets ThrowCount to 0 and reports giveup through the same IntentReturn path
		// as retry.
		SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
		Dictionary<string, object> returnData = new Dictionary<string, object>();
		returnData.Add("giveup", "true");
		IntentReturn = returnData;
		HideContents();
	}

	public void ResultAutoGamePlay()
	{
		// Autoplay always gives up after a failure; it never retries.
		OnGiveUpClick();
	}

	/// <summary>
	/// Checks rod, then reel, then line, then bait, then hooks, and records only the first lack.
	/// The default itemType of rod is never passed on for a hook-only lack, because that case takes
	/// the hook branch. Example: broken rod with 0 hooks shows the hook store box, not the
	/// repurchase popup.
	/// </summary>
	private bool CheckRetry()
	{
		EquipTool rodTool = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
		EquipTool reelTool = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
		EquipItem lineItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());
		EquipItem baitItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_bait.ToString());
		long hook = SingletonMonoBehaviour<AppController>.Instance.Hook;
		bool lacking = false;
		Global.ItemType itemType = Global.ItemType.rod;
		EquipTool lackingTool = null;
		EquipItem lackingItem = null;
		// A tool counts as lacking when it is not in use or its durability is 0 or less. Line and
		// bait are checked by IsUse and ItemCount instead.
		if (!rodTool.IsUse || rodTool.Durability <= 0L)
		{
			lacking = true;
			itemType = Global.ItemType.rod;
			lackingTool = rodTool;
		}
		else if (!reelTool.IsUse || reelTool.Durability <= 0L)
		{
			lacking = true;
			itemType = Global.ItemType.reel;
			lackingTool = reelTool;
		}
		else if (!lineItem.IsUse || lineItem.ItemCount <= 0L)
		{
			lacking = true;
			itemType = Global.ItemType.fish_line;
			lackingItem = lineItem;
		}
		else if (!baitItem.IsUse || baitItem.ItemCount <= 0L)
		{
			lacking = true;
			itemType = Global.ItemType.fish_bait;
			lackingItem = baitItem;
		}
		else if (hook <= 0L)
		{
			lacking = true;
		}
		else
		{
			lacking = false;
		}
		// Hooks decide which popup is shown: with hooks left the lacking item is offered again,
		// and without hooks the hook store box is shown.
		if (lacking && hook > 0L)
		{
			SetRePurchasePopup(itemType, lackingTool, lackingItem);
		}
		else if (lacking && hook <= 0L)
		{
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
			string hookName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_hook");
			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", new object[]
			{
				hookName
			}) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			UIMessageBoxController.DelegateOk goStoreCallBack = delegate
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIHookStore)", null, null);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			UIMessageBoxController.DelegateCancel cancelCallBack = delegate
			{
			};
			// This box uses the message_ads_hook type rather than message_default, unlike the cash
			// box in OnRetryClick.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, goStoreCallBack, cancelCallBack, Global.MessageBoxType.message_ads_hook, 0L, 0L, "Panel(MessageBox)");
		}
		return lacking;
	}

	/// <summary>
	/// Tools supply Durability as the count and their ItemType string as given. Items supply
	/// ItemCount and an ItemType turned into a string. itemState records which check failed.
	/// </summary>
	private void SetRePurchasePopup(Global.ItemType itemState, EquipTool equipTool = null, EquipItem equipItem = null)
	{
		long userItemIdx = 0L;
		long itemIdx = 0L;
		long itemCount = 0L;
		string itemType = string.Empty;
		if (equipTool != null)
		{
			userItemIdx = equipTool.Idx;
			itemIdx = equipTool.ItemIdx;
			itemCount = equipTool.Durability;
			itemType = equipTool.ItemType;
		}
		else if (equipItem != null)
		{
			userItemIdx = equipItem.Idx;
			itemIdx = equipItem.ItemIdx;
			itemCount = equipItem.ItemCount;
			itemType = equipItem.ItemType.ToString();
		}
		// The repurchase data is written onto the shared ReadyEquipData readyEquip on RootView
		// rather than a new object, so later readers of that readyEquip see these values. When both
		// equip arguments are null, the fields are reset to 0 and an empty type.
		ReadyEquipData readyEquip = RootView.GetComponent<ReadyEquipData>();
		readyEquip.m_userItemIdx = userItemIdx;
		readyEquip.m_itemIdx = itemIdx;
		readyEquip.m_itemCount = itemCount;
		readyEquip.m_itemType = itemType;
		readyEquip.m_itemState = itemState;
		Dictionary<string, object> popupIntent = new Dictionary<string, object>();
		popupIntent.Add("ready_equip", readyEquip);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(RePurchaseInfoPopup)", popupIntent, null);
	}

	/// <summary>
	/// Sets the tip that ShowFailReasonPopup later shows. Passing false suppresses the next
	/// ShowFailHelper popup once.
	/// </summary>
	public void SetResultFailText(string tip, bool isShowFailPopup = true)
	{
		m_uiTip.text = tip;
		m_isShowFailPopup = isShowFailPopup;
	}

	private void ShowFailReasonPopup()
	{
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
		// The box shows whatever the tip label holds at that moment, whether set by
		// SetResultFailText or by the test-mode path.
		string ingameResultFailText = m_uiTip.text;
		UIMessageBoxController.DelegateOk callBack = delegate
		{
		};
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, ingameResultFailText, base.gameObject, callBack, null, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
	}

	private void ShowEnchantPopup(int showEnchantPopupCount, Global.ShowFailQuickPopupType showFailQuickPopupType)
	{
		// The count is raised and saved before the box appears, so showing the box counts whether
		// or not the player accepts. Example: count 2 becomes 3, and the enchant popup never
		// qualifies again.
		showEnchantPopupCount++;
		PlayerPrefs.SetInt("fishing_fail_enchant_popup", showEnchantPopupCount);
		PlayerPrefs.Save();
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_enchantquick_02");
		string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_enchantquick_01");
		UIMessageBoxController.DelegateOk callBack = delegate
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			Dictionary<string, object> bagIntent = new Dictionary<string, object>();
			bagIntent.Add("item_states", Global.ItemType.rod);
			bagIntent.Add("check_fail_enchant", true);
			// The callback captures the popup type passed in, so the bag view opened on confirm
			// receives it along with the rod filter.
			bagIntent.Add("show_quick_popup_type", showFailQuickPopupType);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", bagIntent, null);
		};
		UIMessageBoxController.DelegateCancel cancelCallBack = delegate
		{
		};
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, callBack, cancelCallBack, Global.MessageBoxType.message_fail_enchant, 0L, 0L, "Panel(MessageBox)");
	}

	private void ShowEvolutionPopup(int showEvolutionPopupCount, Global.ShowFailQuickPopupType showFailQuickPopupType)
	{
		// Same counting as ShowEnchantPopup, using the evolution key and its limit of 3.
		showEvolutionPopupCount++;
		PlayerPrefs.SetInt("fishing_fail_evolution_popup", showEvolutionPopupCount);
		PlayerPrefs.Save();
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_evolutionquick_01");
		string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_evolutionquick_02");
		UIMessageBoxController.DelegateOk callBack = delegate
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			Dictionary<string, object> bagIntent = new Dictionary<string, object>();
			bagIntent.Add("item_states", Global.ItemType.rod);
			// This flag marks the bag view as opened from the evolution popup, where the enchant
			// path sends check_fail_enchant.
			bagIntent.Add("check_fail_evolution", true);
			bagIntent.Add("show_quick_popup_type", showFailQuickPopupType);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", bagIntent, null);
		};
		UIMessageBoxController.DelegateCancel cancelCallBack = delegate
		{
		};
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, callBack, cancelCallBack, Global.MessageBoxType.message_fail_evolution, 0L, 0L, "Panel(MessageBox)");
	}
}
