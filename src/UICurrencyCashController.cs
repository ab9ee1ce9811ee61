/*
 * Runs the cash store view. CreateContents resets the cash-event state and requests the product
 * list; a success reply triggers a sale request, and the sale handler parses any cash sale and
 * then fills the shop buttons. Product indexes are sorted highest first and given to buttons by
 * position, and each button keeps its index in a StoreShopData for the buy click. A cash sale with
 * time left registers ResetCashStore and a timer value with ScheduleManager, which Update reads
 * each frame to refresh the label; closing, destroying and an expired or absent sale clear that
 * registration.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UICurrencyCashController : UICurrencyBaseController
{
//--------------------------------------------------------------------------------------------
// 선언부
//--------------------------------------------------------------------------------------------
	public	UILabel						m_title;

	public	UILabel						m_close;
	
	/// <summary>
	/// Holds the StoreShopData of the last pressed buy button.
	/// </summary>
	private StoreShopData				m_storeShopData;

	public	UILabel						m_timerLabel;					// 이벤트 서버 남은 시간
	
	public	UILabel						m_eventPercentLabel;			// 이벤트 퍼센트 텍스트
	public	UILabel						m_eventTitleLabel;				// 이벤트 제목 텍스트
	public	UILabel						m_eventInfoLabel;				// 이벤트 정보 텍스트
	public UISprite						m_allBlock;						// 전체 블럭
	
	/// <summary>
	/// Ends true only when a sale entry of type "c" still has time left after the offset in
	/// SetStoreSaleData. It picks the Event sprite over the Normal one and lets Update redraw the
	/// timer.
	/// </summary>
	private bool						m_isCheckCashSale;
	
	/// <summary>
	/// Sale percentage taken from "sale_point". It is reset to 0 when no sale is active and is used
	/// in SetStoreCash for the extra-currency text.
	/// </summary>
	private long						m_saleCashPoint;
	
	/// <summary>
	/// Buttons are matched to m_cashShopItemList by index; buttons beyond the item count are
	/// hidden.
	/// </summary>
	public	List<UIButton>				m_uiCashShopButtonList			= new List<UIButton>();
	private List<long>					m_cashShopItemList				= new List<long>();
	
	/// <summary>
	/// While false, the next CreateContents call returns before any request and sets it back to
	/// true; CheckPopupCallBack can set it from a returned dictionary.
	/// </summary>
	public	bool						m_isCheckCreateContents			= true;

//--------------------------------------------------------------------------------------------
// UI 초기화 : 교체
//--------------------------------------------------------------------------------------------

	protected override string getAdsNextDate(){ return SingletonMonoBehaviour<AppController>.Instance.adsNextRouletteDate; }
	
	void Start()
	{
		m_title.text			= SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash") + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_stroe");
		m_close.text			= SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_profile_03");
	}
	
	//--------------------------------------------------------------------------------------------
	// 팝업끄기 : 상점에서 필요없음
	//--------------------------------------------------------------------------------------------
	private void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		// A null dictionary, or one without "check_return", leaves the flag unchanged.
		if (dic != null)
		{
			if (dic.ContainsKey("check_return"))
			{
				m_isCheckCreateContents = (bool)dic["check_return"];
			}
		}
	}

	public override void CreateContents()
	{
		// The purchase block is hidden on every entry, including the reload after a purchase.
		m_allBlock.gameObject.SetActive(false);

		// 캐쉬 이벤트 체크
		m_isCheckCashSale							= false;
		// Sale state is cleared before the skip check below, so even a skipped call leaves no
		// timer or ResetCashStore registration until a sale reply sets them again.
		SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent 			= false;
		ScheduleManager.UpdateCashEvent onDelegateCash	= null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateCashEventCallBack	= onDelegateCash;
		
		if (Intent != null)
		{
			if (Intent.ContainsKey("detail_data"))
			{
				// A "detail_data" entry is dropped without being read.
				Intent				= null;
			}
		}

		if (m_isCheckCreateContents == false)
		{
			m_isCheckCreateContents	= true;
			return;
		}
		
		// 상점 리스트 요청 전문
		long	uIdx		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string	admitCode	= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		
		// Only the product request is sent here; the sale request waits for its success reply, so
		// sale state is applied once the product list exists.
		Zenderex.Network.Packet.StoreCash(uIdx,
		                                  admitCode,
		                                  gameObject,
		                                  StoreCashCallBack);
		
		// The ad countdown restarts on each full call and reads adsNextRouletteDate through
		// getAdsNextDate.
		startAdsRemainTimeCheck();
	}
	
	//--------------------------------------------------------------------------------------------
	// 캐쉬 상점 리스트 요청 전문
	//--------------------------------------------------------------------------------------------
	private void StoreCashCallBack (IDictionary json)
	{
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success)
		{
			// The product list is stored before the sale request is sent, so SetStoreCash later
			// has items to map onto buttons.
			SetStoreCashData(json);
			
			// 스토어 이벤트 상품 전문
			long	uIdx		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string	admitCode	= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			
			Zenderex.Network.Packet.StoreSale(uIdx,
			                                  admitCode,
			                                  gameObject,
			                                  StoreSaleCallBack);
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	
	//--------------------------------------------------------------------------------------------
	// 스토어 이벤트 상품 전문 CallBack
	//--------------------------------------------------------------------------------------------
	private void StoreSaleCallBack (IDictionary json)
	{
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success)
		{
			// Sale data is parsed first, so SetStoreCash reads the current m_isCheckCashSale and
			// m_saleCashPoint.
			SetStoreSaleData(json);
			SetStoreCash();
		}
		else
		{
			// A failed sale reply clears both sale fields, and the buttons are not filled on this
			// path.
			m_isCheckCashSale 	= false;
			m_saleCashPoint 	= 0;
			
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	
	//--------------------------------------------------------------------------------------------
	// 캐쉬 데이터 세팅
	//--------------------------------------------------------------------------------------------
	private void SetStoreCashData (IDictionary dic)
	{
		// Each entry of "goods" is read as a long store index, and the list is rebuilt from
		// scratch on every reply.
		IList shopItems = (IList)dic["goods"];

		m_cashShopItemList.Clear();
		
		if (0 < shopItems.Count)
		{
			for (int i = 0;i < shopItems.Count;i++)
			{
				long itemIdx = (long)shopItems[i];
				m_cashShopItemList.Add(itemIdx);
			}
			
			// Sorted with the highest index first, so the first button gets the largest index.
			m_cashShopItemList.Sort(sortCallBack);
		}

		// The reply also carries the next ad date for the cash store, which is stored on
		// AppController.
		SingletonMonoBehaviour<AppController>.Instance.adsNextCashDate = (string)dic["adsNextCashDate"];	
	}
	
	//--------------------------------------------------------------------------------------------
	// 이벤트 데이터 세팅
	//--------------------------------------------------------------------------------------------
	private void SetStoreSaleData (IDictionary dic)
	{
		IList sales = (IList)dic["sale"];

		if (0 < sales.Count)
		{
			for (int i = 0;i < sales.Count;i++)
			{
				IDictionary saleDic	= (IDictionary)sales[i];
				
				string saleType 		= (string)saleDic["sale_type"];
				long salePoint 			= (long)saleDic["sale_point"];
				
				// Only the first entry whose sale_type is "c" is applied, and the loop breaks
				// after it; a non-empty list without such an entry changes none of the fields
				// here.
				if (saleType == "c")
				{
					m_isCheckCashSale 				= true;
					m_saleCashPoint 				= salePoint;
					
					m_eventPercentLabel.text 	= Util.GetComma(salePoint) + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_font_percent");
					m_eventTitleLabel.text 		= SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_02");
					m_eventInfoLabel.text 		= SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_01", 1);
					
					long diffTime 				= (long)saleDic["diff_time"];
					// The remaining time is reduced by 20 before use. For example, diff_time 7220
					// gives 7200, which SetCashEventTime turns into "2" for "event_text_03", while
					// a diff_time of 20 or less ends the sale here.
					long checkHour 				= diffTime - 20;
					
					if (checkHour > 0)
					{
						m_isCheckCashSale			= true;
						
						m_timerLabel.text 			= SetCashEventTime(checkHour);
						
						SingletonMonoBehaviour<ScheduleManager>.Instance.CashEventTimer 		= checkHour;
						SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent 		= true;
						// ScheduleManager gets the timer value and ResetCashStore, which reruns
						// CreateContents when it is invoked.
						SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateCashEventCallBack = ResetCashStore;
					}
					else
					{
						SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent 		= false;
						ScheduleManager.UpdateCashEvent onDelegateCash							= null;
						SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateCashEventCallBack = onDelegateCash;
						
						m_isCheckCashSale			= false;
						m_saleCashPoint 			= 0;
					}
					
					break;
				}
			}
		}
		else
		{
			SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent 		= false;
			ScheduleManager.UpdateCashEvent onDelegateCash							= null;
			SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateCashEventCallBack = onDelegateCash;
			
			m_isCheckCashSale							= false;
			m_saleCashPoint 							= 0;
		}
	}
	
	/// <summary>
	/// Orders store indexes in descending order: [3, 10, 7] becomes [10, 7, 3].
	/// </summary>
	private int sortCallBack(long compare1, long compare2)
	{
		if (compare1 > compare2)
		{
			return -1;
		}
		else if (compare1 < compare2)
		{
			return 1;
		}
		
		return 0;
	}
	
	//--------------------------------------------------------------------------------------------
	// 상점 셋팅
	//--------------------------------------------------------------------------------------------
	private void SetStoreCash ()
	{
		// i is declared outside the loop so that the second loop resumes where the first one
		// stopped.
		int i = 0;
		
		for (i = 0; i < m_uiCashShopButtonList.Count; i++)
		{
			// With fewer items than buttons the loop stops after the last item; with more items
			// than buttons, the extra items get no button.
			if (i >= m_cashShopItemList.Count)
			{
				break;
			}

			m_uiCashShopButtonList[i].gameObject.SetActive(true);
		
			long itemIdx	= m_cashShopItemList[i];

			GameObject shopButton		= ( m_uiCashShopButtonList[i].gameObject );
			
			GameObject hasItemSprite 	= Util.GetGameObjectInChildren( shopButton, "Normal" );
			GameObject saleItemSprite	= Util.GetGameObjectInChildren( shopButton, "Event" );
			UILabel uiGetBuy			= Util.GetComponentInChildren<UILabel>( shopButton, "Label(GetBuy)" );
			UILabel hasAddItem 			= Util.GetComponentInChildren<UILabel>( shopButton, "Label(GetPlus)" );
			UILabel saleAddItem			= Util.GetComponentInChildren<UILabel>( shopButton, "Label(PlusEvent)" );
			UILabel itemAddItem			= Util.GetComponentInChildren<UILabel>( shopButton, "Label(PlusNormal)" );
			UILabel itemPrice			= Util.GetComponentInChildren<UILabel>( shopButton, "Label(Price)" );
			
			// Title and price come from PurchaseManager by store index, not from the table.
			uiGetBuy.text				= SingletonMonoBehaviour<PurchaseManager>.Instance.GetTitle(itemIdx);
			itemPrice.text			= SingletonMonoBehaviour<PurchaseManager>.Instance.GetPrice(itemIdx);

			// 보너스 재화
			string bonus = string.Empty;
			// 이벤트
			string cashSale = string.Empty;
			
			TBStore tbStore				= SingletonMonoBehaviour<TableManager>.Instance.GetStore(itemIdx);
			// Without a table row, both extra texts stay empty.
			if (tbStore != null)
			{
				if (tbStore.Bonus > 0)
				{
					bonus = "+ " + Util.GetComma(tbStore.Bonus) + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("store_currency_name_02");
				}
				
				if (m_saleCashPoint > 0)
				{
					// The sale extra is ItemCount scaled by the sale percentage; for example, 500
					// with a sale of 20 gives "+ 100".
					cashSale = "+ " + Util.GetComma((long)Mathf.Floor(tbStore.ItemCount * m_saleCashPoint / 100)) + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("store_currency_name_02");
				}
			}
			
			// The Event and Normal sprite groups never show together, and which one shows depends
			// only on m_isCheckCashSale.
			if (m_isCheckCashSale == true)
			{
				hasItemSprite.SetActive(false);
				saleItemSprite.SetActive(true);
			}
			else
			{
				hasItemSprite.SetActive(true);
				saleItemSprite.SetActive(false);
			}
			
			// Both normal labels show the table bonus; only the Event label gets the sale extra.
			hasAddItem.text 			= bonus;
			saleAddItem.text 		= cashSale;
			itemAddItem.text		= bonus;

			// The store index is kept on the button so that OnBuyCashClick can read it back
			// through UIButton.current.
			m_uiCashShopButtonList[i].gameObject.AddComponent<StoreShopData>();
			StoreShopData uiStoreShopData	= m_uiCashShopButtonList[i].gameObject.GetComponent<StoreShopData>();
			
			uiStoreShopData.m_storeIdx				= itemIdx;

		}
		
		// Hides every button past the item count; with 6 buttons and 4 items, buttons 4 and 5 are
		// hidden.
		for (; i < m_uiCashShopButtonList.Count; i++)
		{
			m_uiCashShopButtonList[i].gameObject.SetActive(false);
		}
	}
	
	//--------------------------------------------------------------------------------------------
	// 파괴
	//--------------------------------------------------------------------------------------------
	public override void DestroyContents()
	{
		// Removes this view's ResetCashStore and the event flag from ScheduleManager before the
		// view goes away.
		SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent 		= false;
		ScheduleManager.UpdateCashEvent onDelegateCash							= null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateCashEventCallBack = onDelegateCash;
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents	= true;
	}
	
	//--------------------------------------------------------------------------------------------
	// X 버튼
	//--------------------------------------------------------------------------------------------
	public void OnCloseCashStoreClick()
	{
		// Clears the same cash-event state as DestroyContents before the view is removed.
		SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent 		= false;
		ScheduleManager.UpdateCashEvent onDelegateCash							= null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateCashEventCallBack = onDelegateCash;

		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	//--------------------------------------------------------------------------------------------
	// 상품 클릭
	//--------------------------------------------------------------------------------------------
	public void OnBuyCashClick()
	{
		// The pressed button's StoreShopData, set in SetStoreCash, names the product.
		StoreShopData uiStoreShopData	= UIButton.current.GetComponentInParent<StoreShopData>();
		
		m_storeShopData					= uiStoreShopData;
		
		if (m_storeShopData != null)
		{
			// block
			m_allBlock.gameObject.SetActive(true);

			// Buying Global.NO_ADS_STORE_IDX sets tempHidePauseAds during the purchase; the
			// callback clears it for any product.
			if(m_storeShopData.m_storeIdx == Global.NO_ADS_STORE_IDX)
			{
				SingletonMonoBehaviour<AdManager>.Instance.tempHidePauseAds = true;
			}

			// The block stays up until CashBuyProductCallBack hides it.
			SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProduct( m_storeShopData.m_storeIdx, CashBuyProductCallBack );
		}
	}
	
	//--------------------------------------------------------------------------------------------
	// 캐쉬 상품 구매 CallBack
	//--------------------------------------------------------------------------------------------
	private void CashBuyProductCallBack(bool	success,
	                                    long	storeIdx)
	{
		// The block and the ad flag are reset first, whatever the result.
		m_allBlock.gameObject.SetActive(false);
		
		SingletonMonoBehaviour<AdManager>.Instance.tempHidePauseAds = false;

		if (success)
		{
			string str 		= SingletonMonoBehaviour<TableManager>.Instance.GetString("common_ui_buy_01");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(str, 
		 												 Global.ToastType.toast_default, 
																						 1.0f, 
																						 0,
																						 null
			                                                         );

			// 캐쉬 잔액 갱신
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

			// Passes the bought index to the lobby's no-ads button, if a lobby controller exists.
			checkRemoveAds(storeIdx);
		}
		// The store reloads after every purchase result, success or not, unless
		// m_isCheckCreateContents is false at this point.
		CreateContents();
	}

	private void checkRemoveAds(long storeIdx)
	{
		LobbyRootViewController lobbyRootViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController();

		if(null != lobbyRootViewController)
		{
			lobbyRootViewController.m_noAdsButton.checkRemoveAds(storeIdx);
		}
	}

	//--------------------------------------------------------------------------------------------
	// 이벤트 시간 세팅
	//--------------------------------------------------------------------------------------------
	private string SetCashEventTime (long diffTime)
	{
		// totalSeconds holds whole hours from integer division by 3600. Over 24 hours, the day
		// count is put in front of "ingame_ui_message_06", so 180000 gives 50 and then "2". From 1
		// to 24 hours the number goes into "event_text_03", and under 3600, or a value of zero or
		// below, shows "1".
		long totalSeconds		= 0;
		
		string hour				= string.Empty;
		string min				= string.Empty;
		
		string eventPeriod		= SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
		
		if( diffTime > 0 )
		{
			totalSeconds		= diffTime / 3600;
		}

		if (totalSeconds > 24)
		{
			hour = (totalSeconds / 24).ToString();
			eventPeriod = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
			
			min = hour + eventPeriod;
		}
		else
		{
			if (totalSeconds > 0)
			{
				hour = totalSeconds.ToString();
			}
			else
			{
				hour = "1";
			}
			
			eventPeriod = SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_03", hour);
			
			min = eventPeriod;
		}
		
		return min;
	}
	
	/// <summary>
	/// Registered with ScheduleManager in SetStoreSaleData as the cash-event callback; it reloads
	/// the whole store.
	/// </summary>
	private void ResetCashStore()
	{
		CreateContents();
	}
	
//--------------------------------------------------------------------------------------------
// UI 갱신
//--------------------------------------------------------------------------------------------

	private void Update()
	{
		// Redraws the timer each frame from ScheduleManager.CashEventTimer, which SetStoreSaleData
		// seeds, but only while both this view and ScheduleManager mark the sale as running.
		if (m_isCheckCashSale == true && SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckCashEvent)
		{
			m_timerLabel.text = SetCashEventTime(SingletonMonoBehaviour<ScheduleManager>.Instance.CashEventTimer);
		}
	}
	
	
	//--------------------------------------------------------------------------------------------
	// 광고 보고 포인트
	//--------------------------------------------------------------------------------------------
	public void onRouletteClick()
	{
		// OK starts the ad, and cancel does nothing.
		UIMessageBoxController.DelegateOk delOk = () => { showRoulette(); };
		UIMessageBoxController.DelegateCancel delCancel = () => { };
		int min,max;
		// The message box shows the roulette reward range read from the table.
		SingletonMonoBehaviour<TableManager>.Instance.getRouletteItemCountMinMax(out min,out max);
		UIMessageBoxController controller = SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02"),
		                                                                                                           SingletonMonoBehaviour<TableManager>.Instance.GetString("roulette_msg_text"),
		                                                                                                           gameObject,
		                                                                                                           delOk,
		                                                                                                           delCancel,
		                                                                                                           Global.MessageBoxType.message_reward_count,
		                                                                                                           min,max,
		                                                                                                          "Panel(MessageBox)");
		
		controller.setActiveAds(true);
	}
	
	private void showRoulette()
	{
		// The button stays disabled while the ad runs and is re-enabled only on the two failure
		// results below or on a stopped ad; the base-class countdown also sets it each second from
		// the next ad date.
		m_adsButton.isEnabled = false;

		AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward,adsCallback);
		
		if(result == AdManager.eResult.Exhausted)
		{
			m_adsButton.isEnabled = true;

			MessageBoxHelper.ShowAdsExhaustedMessage(gameObject);
		}
		else if(result == AdManager.eResult.InternetNotRechable)
		{
			m_adsButton.isEnabled = true;

			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"), 
			                                                                  Global.ToastType.toast_default, 
			                                                                 1.0f, 
			                                                                 0,
			                                                                 null
			                                                                 );
		}
	}
		
	private void adsCallback(AdCom.eCallBackResult result,AdCom.eAdCom adCom)
	{
		// Only a finished ad claims the reward from the server. A stopped ad re-enables the button
		// and shows a toast, and other results change nothing here.
		if(result == AdCom.eCallBackResult.Done)
		{		
			long	uIdx	= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string	admitCode	= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			
			Zenderex.Network.Packet.AdsRoulette(uIdx
			                                   ,admitCode
			                                   ,false
			                                   ,gameObject
			                                   ,adsRouletteCallback);
		}
		else if(result == AdCom.eCallBackResult.Stop)
		{
			m_adsButton.isEnabled = true;

			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("reward_05"), 
			                                                                 Global.ToastType.toast_default, 
			                                                                 1.0f, 
			                                                                 0,
			                                                                 null,
			                                                                 true,
			                                                                 0.5f,
			                                                                 true,
			                                                                 string.Empty
			                                                                 );
		}
	}
	
	private void adsRouletteCallback (IDictionary json)
	{
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success)
		{			
			// The roulette is created under the UICamera found below the object tagged "Uiroot".
			// The store then closes through OnCloseCashStoreClick, which also clears the
			// cash-event state.
			UICamera cam = GameObject.FindGameObjectWithTag("Uiroot").GetComponentInChildren<UICamera>();

			UIGameRoulette roulette = UIGameRoulette.create(cam.gameObject);
			roulette.setRecv(json,null);
			OnCloseCashStoreClick();
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}
}
