/*
 * Shows a timed purchase popup for one store package, passed in through the Intent under
 * "event_package". CreateContents stores that package, fills the title, price and description from
 * the store table, then asks the server for the user's packages. The callback either closes the
 * popup or builds the item grid and starts a countdown. While m_isCheckEventPackageTime is set,
 * Update lowers m_eventPackageTime once per tick, rewrites the remaining-time label and closes the
 * popup at zero. Buying pauses the countdown and blocks input until the purchase callback, which
 * then closes the popup or resumes the countdown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Zenderex;
using Zenderex.Network;

public class UIEventPackagePopupController : ViewController 
{
	public UILabel				m_title;
	public UILabel				m_uiBuyItem;
	public UILabel				m_uiClose;
	
	public UILabel				m_uiSalePrice;
	public UILabel				m_uiSale;

	public UILabel				m_uiPackageInfo01;
	public UILabel				m_uiPackageInfo02;
	public TweenScale			m_uiPackageInfoTweenScale;

	public GameObject			m_EventPackagePrefab;
	public UIScrollView			m_uiEventPackagePanel;
	public UIGrid				m_uiEventPackageGrid;

	public UISprite				m_allBlock;

	private EventPackageData 	m_eventPackageData;

	/// <summary>
	/// Remaining display time in seconds. Update subtracts m_time from it on each tick and closes
	/// the popup once it is zero or below.
	/// </summary>
	[SerializeField]
	private long m_eventPackageTime;
	
	/// <summary>
	/// Gates the countdown in Update. It is set only after a successful package response or a
	/// failed purchase. It is cleared on close, on destroy and while a purchase is pending.
	/// </summary>
	private bool m_isCheckEventPackageTime = false;
	private float m_timer = 0.0f;

	/// <summary>
	/// Minimum countdown in seconds, and also the starting diff_time in the callback. Any server
	/// diff_time below 10 is raised to this value.
	/// </summary>
	private long m_defaultEventPackageTime = 10;
	/// <summary>
	/// Compared against whole hours, not days. A remaining time of 744 hours (31 days) or more
	/// leaves the time label empty.
	/// </summary>
	private long m_showEventPackageTimeLimitDay = 744;

	/// <summary>
	/// Tick interval in seconds for Update and the amount taken off m_eventPackageTime per tick. It
	/// is cast to long, so 1.0f subtracts exactly 1.
	/// </summary>
	private float m_time = 1.0f;

	/// <summary>
	/// When false, the next CreateContents only picks up intent data and resets this flag to true,
	/// skipping the label refresh and server request once.
	/// </summary>
	public bool m_isCheckCreateContents = true;

	void Start()
	{
		m_uiBuyItem.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
		m_uiClose.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_profile_03");
		
		m_uiPackageInfo01.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("startpackage_item_03"); // 유예시간 문구 표시
		// Leaves the info tween at its start and disabled. SetEventPackageTime enables it only
		// when less than an hour remains.
		ResetTweenScale(m_uiPackageInfoTweenScale);
	}
	
	public override void CreateContents()
	{
		// Hides the input blocker in case the view is re-created while it was left visible by a
		// pending purchase.
		m_allBlock.gameObject.SetActive(false);
		
		// The Intent is consumed and cleared, so a later CreateContents without a new intent
		// reuses the previous m_eventPackageData.
		if (Intent != null && Intent.ContainsKey ("event_package"))
		{
			m_eventPackageData = (EventPackageData)Intent["event_package"];
			Intent = null;
		}
		if(m_isCheckCreateContents == false)
		{
			m_isCheckCreateContents = true;
			return;
		}
		SetEventPackageLabel();
		GetEventPackage ();
	}
	
	#region Custom

	/// <summary>
	/// Fills the title, price and sale text from the store row of the current package. With no
	/// package data or no store row, the labels keep their previous text.
	/// </summary>
	private void SetEventPackageLabel()
	{
		if(m_eventPackageData != null)
		{
			long eventPackageTimeIdx = m_eventPackageData.m_storeTableIdx;
			TBStore tableData = SingletonMonoBehaviour<TableManager>.Instance.GetStore(eventPackageTimeIdx);
			if(tableData != null)
			{
				m_title.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableData.NameCode);
				
				m_uiSalePrice.text = SingletonMonoBehaviour<PurchaseManager>.Instance.GetPrice(tableData.Idx);
				m_uiSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableData.InfoCode);
			}
		}
	}

	private void GetEventPackage()
	{
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string code = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		// The request carries the user index and admit code. The reply arrives in
		// EventPackageCallBack with this object passed as owner.
		Packet.EventPackage (uIdx, code, base.gameObject, EventPackageCallBack);
	}

	private void EventPackageCallBack(IDictionary json)
	{
		long result = (long)json["code"];
		if(result == (long)NetTable.ResultInfo.success)
		{
			IList packages = (IList)json["packages"];
			// True here means the popup will close. It becomes false only when the entry whose idx
			// matches the current store index has a positive diff_time.
			bool isShowEvnetPacakge = true;
			long diff_time = m_defaultEventPackageTime;
			if(packages.Count > 0)
			{
				if(m_eventPackageData != null)
				{
					long eventPackageIdx = m_eventPackageData.m_storeTableIdx;

					for(int i = 0; i < packages.Count; i++)
					{
						IDictionary package_arr = (IDictionary)packages[i];
						long idx = (long)package_arr["idx"];
						// Only the first matching entry counts. A match with diff_time 0 or less
						// still breaks out, leaving the flag true, so the popup closes.
						if(idx == eventPackageIdx)
						{
							long diffTime = (long)package_arr["diff_time"];
							if(diffTime > 0)
							{
								diff_time = diffTime;
								isShowEvnetPacakge = false;
							}
							break;
						}
					}
				}
			}

			if(isShowEvnetPacakge == true)
			{
				// 이벤트 패키지가 없다면 보여주지 말기
				OnCloseEventPackageClick();
			}
			else
			{
				SetEventPackage();

				// Example: diff_time 5 gives a 10 second countdown, while diff_time 7200 counts
				// down the full 7200 seconds.
				if(diff_time < m_defaultEventPackageTime) 
				{
					// 유예 시간 보다 낮은 경우 유예 시간 지날 때 까지 보여주기
					m_eventPackageTime = m_defaultEventPackageTime;

				}
				else
				{
					// 유예 시간 보다 높은 경우 남은 시간 만큼 보여주기 실시간으로 시간 감소
					m_eventPackageTime = diff_time;
				}

				// Countdown starts on the next Update tick, after the grid has been built by
				// SetEventPackage above.
				m_isCheckEventPackageTime = true;
			}
		}
		else
		{
			// On any non-success code the popup stays open with no items and no countdown.
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler (json);
		}
	}
	
	public override void DestroyContents()
	{
		m_isCheckEventPackageTime = false;
	}

	public void OnCloseEventPackageClick()
	{
		m_isCheckEventPackageTime = false;
		// The flag is cleared first so Update stops counting and does not call this again before
		// the view is removed.
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController (this);
	}

	/// <summary>
	/// Rebuilds the grid with one prefab per item of the package, going from store row to package
	/// index to item list. It relies on m_eventPackageData being set, which the callback has
	/// already checked.
	/// </summary>
	private void SetEventPackage()
	{
		Util.DestroyChildAll(m_uiEventPackageGrid.transform);

		// Starts empty so a missing store row produces no items and skips the reposition below.
		List<TBPackageItem> eventPackageList = new List<TBPackageItem>();

		long eventPackageIdx = m_eventPackageData.m_storeTableIdx;

		TBStore tableData = SingletonMonoBehaviour<TableManager>.Instance.GetStore(eventPackageIdx);
		if(tableData != null)
		{
			eventPackageList = SingletonMonoBehaviour<TableManager>.Instance.GetPackageItemList(tableData.PackageIdx);
		}

		if(eventPackageList.Count > 0) 
		{
			for(int i = 0; i < eventPackageList.Count; i++)
			{
				string itemType = eventPackageList[i].ItemType;
				long itemIdx = eventPackageList[i].ItemIdx;
				long itemCount = eventPackageList[i].ItemCount;
				
				GameObject item = NGUITools.AddChild(m_uiEventPackageGrid.gameObject, m_EventPackagePrefab);
				UILabel ivLabel = Util.GetComponentInChildren<UILabel> (item, "Label(ItemValue)");
				UITexture iTexture = Util.GetComponentInChildren<UITexture> (item, "Texture(ItemIcon)");
				
				GameObject tool = Util.GetGameObjectInChildren(item, "Tool");
				UILabel toolRareLabel  = Util.GetComponentInChildren<UILabel>(item, "Label(ToolRare)");  
				UILabel toolNameLabel  = Util.GetComponentInChildren<UILabel>(item, "Label(ToolName)");  
				
				GameObject itemNameBg 	 	= Util.GetGameObjectInChildren(item, "Item");
				UILabel itemNameLabel 	= Util.GetComponentInChildren<UILabel>(item, "Label(ItemName)");
				
				// Both name panels start hidden. Rod, reel and fish line enable the tool panel,
				// while fish bait, ticket, boost and currency enable the item name panel. Ground
				// bait sets a name but shows neither panel.
				tool.SetActive(false);
				itemNameBg.SetActive(false);

				string toolNameStr = string.Empty;
				string itemNameStr = string.Empty;
				string itemRareStr = string.Empty;

				ivLabel.text = Util.GetComma(itemCount);
				iTexture.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx);
				if(itemType == Global.ItemType.rod.ToString())
				{
					tool.SetActive(true);
					TBRodEnchant rodEnchantData = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
					if(rodEnchantData != null)
					{
						TBRod rodData = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchantData.RodIdx);
						if(rodData != null)
						{
							// Builds the level prefix with no space, e.g. level 3 gives "+3"
							// followed by the localized rod name.
							toolNameStr = "+" + rodEnchantData.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(rodData.NameCode);
							itemRareStr = Util.GetRare((int)rodData.Rare);
						}
					}
				}
				else if(itemType == Global.ItemType.reel.ToString())
				{
					tool.SetActive(true);
					TBReelEnchant reelEnchantData = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
					if(reelEnchantData != null)
					{
						TBReel reelData = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchantData.ReelIdx);
						if(reelData != null)
						{
							toolNameStr = "+" + reelEnchantData.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(reelData.NameCode);
							itemRareStr = Util.GetRare((int)reelData.Rare);
						}
					}
				}
				else if(itemType == Global.ItemType.fish_line.ToString())
				{
					tool.SetActive(true);
					TBFishLine fishLinetData = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
					if(fishLinetData != null)
					{
						toolNameStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLinetData.NameCode);
						itemRareStr = Util.GetRare(fishLinetData.Rare);
					}
				}
				else if(itemType == Global.ItemType.fish_bait.ToString())
				{
					itemNameBg.SetActive(true);
					TBFishBait fishBaitData = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
					if(fishBaitData != null)
					{
						itemNameStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBaitData.NameCode);
					}
				}
				else if(itemType == Global.ItemType.ground_bait.ToString())
				{
					TBGroundBait groundBaitData = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
					if(groundBaitData != null)
					{
						itemNameStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBaitData.NameCode);
					}
				}
				else if(itemType == Global.ItemType.ticket.ToString())
				{
					itemNameBg.SetActive(true);
					TBTicket ticketData = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
					if(ticketData != null)
					{
						// For ticket Type 6 the table Value is passed as an argument to the string
						// lookup. All other ticket types use the plain name.
						if(ticketData.Type == 6)
						{
							itemNameStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticketData.NameCode, ticketData.Value);
						}
						else
						{
							itemNameStr = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticketData.NameCode);
						}
					}
				}
				else if(itemType == Global.ItemType.boost.ToString())
				{
					itemNameBg.SetActive(true);
				}
				else if(itemType == Global.ItemType.currency.ToString())
				{
					itemNameBg.SetActive(true);
					TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency (itemIdx);
					if (tbCurrency != null) 
					{
						itemNameStr = SingletonMonoBehaviour<TableManager>.Instance.GetString (tbCurrency.NameCode);
					}
				}
				
				
				// All three labels are always written, so failed lookups blank them instead of
				// leaving prefab text.
				toolRareLabel.text = itemRareStr;
				toolNameLabel.text = toolNameStr;
				itemNameLabel.text = itemNameStr;
			}
			// Repositioning runs once after all children are added, then the scroll view is reset
			// to its start.
			m_uiEventPackageGrid.Reposition();
			m_uiEventPackagePanel.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	public void OnBuyEventPackageClick()
	{
		if(m_eventPackageData != null)
		{
			// Pausing the countdown keeps the popup from closing itself while the purchase is in
			// progress. m_allBlock covers input until the callback.
			m_isCheckEventPackageTime = false;

			m_allBlock.gameObject.SetActive(true);
			SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProduct(m_eventPackageData.m_storeTableIdx, CashBuyProductCallBack);
		}
	}
	
	/// <summary>
	/// Hides the blocker in both outcomes. Success shows a toast, refreshes cash and closes.
	/// Failure resumes the countdown from the value it held when buying began.
	/// </summary>
	private void CashBuyProductCallBack(bool success, long shopIdx)
	{	
		m_allBlock.gameObject.SetActive(false);
		if(success)
		{
			string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_ui_buy_01");	
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(contents, Global.ToastType.toast_default, 1.0f);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
		
			OnCloseEventPackageClick();
		}
		else
		{
			m_isCheckEventPackageTime = true;
		}
	}
	
	private void ResetTweenScale(TweenScale tweenScale, bool isTweenScale = false)
	{
		// Reversing and then resetting leaves the tween at its starting scale. The enabled flag
		// then decides whether it animates, and it stays stopped by default.
		tweenScale.PlayReverse();
		tweenScale.ResetToBeginning();
		tweenScale.enabled = isTweenScale;
	}

	/// <summary>
	/// Turns remaining seconds into the label text by way of whole hours. Examples: 90000 s is 25
	/// h, giving "1" plus the unit string. 7200 s is 2 h, giving event_text_03 with "2". 3599 s is
	/// 0 h, so a formatted clock time is shown.
	/// </summary>
	private string SetEventPackageTime(long diffTime)
	{
		long time = 0;
		string time_str = string.Empty;
		string unit_str = string.Empty;

		string time_unit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06"); // 시간
		if(diffTime > 0)
		{
			time = diffTime / 3600;
		}
		
		// Exactly 24 hours does not enter this branch and is shown as "24" through event_text_03.
		// Day counts use integer division, so 47 hours shows 1.
		if(time > 24) 
		{
			if(time < m_showEventPackageTimeLimitDay)
			{
				time_str = (time / 24).ToString();
				time_unit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06"); // 시간
				unit_str = time_str + time_unit;
			}
			else
			{
				unit_str = string.Empty;
			}
		}
		else if(time > 0)
		{
			time_str = time.ToString();
			time_unit = SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_03", time_str); // 시간
			unit_str = time_unit;
		}
		 else {
			time_str = Util.GetFormatTime((int)diffTime);
			unit_str = time_str;

			// The tween is enabled only on the first tick in this range, so it is not restarted
			// every second.
			if(m_uiPackageInfoTweenScale.enabled == false)
			{
				ResetTweenScale(m_uiPackageInfoTweenScale, true);
			}
		}

		return unit_str;
	}

	#endregion

	#region Event Handler

	void Update()
	{
		// m_timer advances on every interval even when the countdown is off. The countdown
		// therefore resumes on the normal cadence instead of catching up.
		if(Time.time > m_timer + m_time)
		{
			m_timer = Time.time;

			if(m_isCheckEventPackageTime == true)
			{
				m_eventPackageTime = m_eventPackageTime - (long)m_time;
				// The label is written before the zero check, so the last tick shows the formatted
				// zero time before the popup closes.
				m_uiPackageInfo02.text = SetEventPackageTime(m_eventPackageTime);
				
				if(m_eventPackageTime <= 0)
				{
					m_isCheckEventPackageTime = false;
					OnCloseEventPackageClick();
				}
			}
		}
	}

	#endregion
}
