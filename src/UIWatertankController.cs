/*
 * Builds and runs the aquarium list screen. CreateContents asks the server for the player's
 * aquariums; the callback stores the returned "aquariums" and "max_fish" arrays, then rebuilds a
 * grid with one open slot per owned tank followed by closed slots for table aquariums not yet
 * owned. Each slot carries a UIWatertankData component, which the click handlers read back to
 * extend, buy, enter or mark a tank as main. Extensions and purchases first compare the price with
 * the player's gold or cash and offer a store panel when it is short; confirmed requests go
 * through Packet, and their callbacks hand the response to AppController. Cancelling most dialogs
 * clears m_isCheckCreateContents, so the next CreateContents call skips one server refresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class UIWatertankController : ViewController {
	public UILabel m_uiWatertankTitle;
	/// <summary>
	/// Prefab instantiated for each owned tank; m_waterTankClosePrefab is used for each table
	/// aquarium the player does not own yet.
	/// </summary>
	public GameObject m_waterTankOpenPrefab;
	public GameObject m_waterTankClosePrefab;
	public UIPanel m_uiWaterTankPanel;
	public UIGrid m_uiWaterTankGrid;
	/// <summary>
	/// Set by whichever click handler ran last, from the slot whose button was pressed; each click
	/// overwrites it.
	/// </summary>
	private UIWatertankData m_uiWatertankData;

	/// <summary>
	/// Rebuilt from the "aquariums" array on every successful response; each entry must hold idx,
	/// aquarium_idx, scale, cur_scale and is_master, which SetAquariumsList casts directly.
	/// </summary>
	private List<IDictionary> m_aquariumDic = new List<IDictionary>();                  //내가 가지고 있는 수족관
	/// <summary>
	/// Only each entry's user_aquarium_idx is read, to decide which owned tanks show the New
	/// sprite.
	/// </summary>
	private List<IDictionary> m_maxFishDic = new List<IDictionary>();                   //수족관 안의 물고기 각각의 수
	/// <summary>
	/// True until the first list build: that build snaps the scroll view back to its start, and
	/// later rebuilds call SetDragAmount(0, 0) instead.
	/// </summary>
	private bool m_isCheckResetPosition = true;
	/// <summary>
	/// One-shot skip flag: when false, the next CreateContents call only sets it back to true and
	/// sends no request.
	/// </summary>
	public bool m_isCheckCreateContents = true;

	/// <summary>
	/// Sets the title and anchors, applies the no-ads layout when ads are removed, and starts the
	/// screen's BGM.
	/// </summary>
	private void Start(){
		m_uiWatertankTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_name_01");
		m_uiWaterTankPanel.ResetAndUpdateAnchors();

		if( SingletonMonoBehaviour<AdManager>.Instance.removeAds ){
			setNoAds();
		}
        
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_watertank");
	}

	/// <summary>
	/// A skip consumes the flag, so of two calls in a row after a cancel, only the second refreshes
	/// the list.
	/// </summary>
	public override void CreateContents(){
		if( !m_isCheckCreateContents ){
			m_isCheckCreateContents = true;
			return;
		}

        // The response is delivered to AquariumsCallback; nothing in the grid changes until then.
        Packet.Aquariums( SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, gameObject, AquariumsCallback );
        return;
	}

	/// <summary>
	/// Reads "code" as a long; any result other than success goes to the shared error handler and
	/// leaves the current grid untouched.
	/// </summary>
	private void AquariumsCallback(IDictionary json){
		long responseCode = (long)json["code"];
		if (responseCode == (long)NetTable.ResultInfo.success) {
			// Order matters: SetAquariumsList reads the two lists that SetAquariumsData has just
			// refilled.
			SetAquariumsData( json );
			SetAquariumsList();

			SingletonMonoBehaviour<AppController>.Instance.RecvAquariums( json );
		} else {
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler( json );
		}
	}

	/// <summary>
	/// Handles the add-slot button on an owned tank: checks cap and funds, then asks for
	/// confirmation before sending the extend request.
	/// </summary>
	public void OnAddSlotClick(){
		// The button sits below the slot root that holds UIWatertankData, so the lookup walks up
		// the parents.
		UIWatertankData uiWatertankData = UIButton.current.GetComponentInParent<UIWatertankData>();
		m_uiWatertankData = uiWatertankData;
		if( m_uiWatertankData != null ){
			// Copied into locals so the OK delegate sends the tank that was clicked, even if
			// m_uiWatertankData changes before the dialog closes.
			long userAquariumIdx = m_uiWatertankData.m_userAquariumIdx;
			long aquariumIdx = m_uiWatertankData.m_aquariumIdx;
			long scale = m_uiWatertankData.m_scale;
        	
			string priceType = string.Empty;
            long price = 0;
            long maxScale = 0;

            TBAquarium tableData = SingletonMonoBehaviour<TableManager>.Instance.GetAquarium( aquariumIdx );
            // With no table row, priceType stays empty and price stays 0, so CheckAquaiumExtend
            // returns false and no dialog appears.
            if( tableData != null ){
            	priceType = tableData.AddPriceType;
            	price = tableData.AddPrice;
            	maxScale = tableData.MaxScale;
            }

        	// The tank's current scale goes in as the third argument and the table MaxScale as the
        	// fourth.
        	bool isCheckPrice = CheckAquaiumExtend( priceType, price, scale, maxScale );
        	if( isCheckPrice ){
        		UIMessageBoxController.DelegateOk OKDelegate = delegate()
	            {
	            	long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
					string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
	                Packet.AquariumExtend(uIdx, admitCode, userAquariumIdx, this.gameObject, AquariumExtendCallBack );
	            };
	            UIMessageBoxController.DelegateCancel CancelDelegate = delegate()
	            {
	            	m_isCheckCreateContents = false;
	            };

				// A price type other than "g" or "c" leaves this empty, so the dialog shows the
				// prompt text with no price line.
				string value = string.Empty;
				if( priceType == "g" ){
					value = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold") + " " + price.ToString();
				} else if( priceType == "c" ){
					value = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash") + " " + price.ToString();
				}
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_03");
	            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_05") + "\n\n" + value;
	            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, (UIMessageBoxController.DelegateOk)OKDelegate, (UIMessageBoxController.DelegateCancel)CancelDelegate, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");        		
        	}
		}
	}

	/// <summary>
	/// Extend result: on success AppController receives the response, the currency display is
	/// refreshed and a short toast is shown; the grid is not rebuilt here.
	/// </summary>
	private void AquariumExtendCallBack(IDictionary json){
		long responseCode = (long)json["code"];
		if (responseCode == (long)NetTable.ResultInfo.success) {
			SingletonMonoBehaviour<AppController>.Instance.RecvAquariumExtend( json );
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_06");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast( message, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true, string.Empty );
		} else {
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler( json );
		}
	}

	/// <summary>
	/// Returns true only when the aquarium is priced, below its table cap and the player can pay;
	/// every false path except the first one also opens a dialog.
	/// </summary>
	private bool CheckAquaiumExtend(string priceType, long price, long maxScale, long maxScaleTable){
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_03");
        string message = string.Empty;

        // Missing price data returns false with no message, which is the path OnAddSlotClick hits
        // when the table row is absent.
        if( priceType == string.Empty || price <= 0 || maxScaleTable <= 0 ){
        	return false;
        }

		// For example, scale 20 with MaxScale 20 shows the already-full message, and its OK only
		// suppresses the next refresh.
		if( maxScale >= maxScaleTable ){
        	UIMessageBoxController.DelegateOk OKDelegate = delegate()
            {
            	m_isCheckCreateContents = false;
            };
            message = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_07");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, (UIMessageBoxController.DelegateOk)OKDelegate, null, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");
        	return false;
		} else {
			// Gold shortfall, for example Gold 300 against price 500: offers the gold store
			// instead of extending.
			if( priceType == "g" && SingletonMonoBehaviour<AppController>.Instance.Gold < price ){
				string curreny = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");

	            message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", curreny);
	            message += "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
	            // OK opens the gold store panel and sets IsCheckDontCreateContents on the view
	            // manager; Cancel suppresses this screen's next refresh.
	            UIMessageBoxController.DelegateOk OKDelegate = delegate()
	            {
	                SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UIGoldStore)", null, null );
	                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
	            };

	            UIMessageBoxController.DelegateCancel CancelDelegate = delegate()
	            {
	            	m_isCheckCreateContents = false;
	            };
	            // The gold prompt uses the message_ads_gold box type, while the cash prompt below
	            // uses message_default.
	            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, OKDelegate, CancelDelegate, Global.MessageBoxType.message_ads_gold, 0, 0, "Panel(MessageBox)");
				return false;
			} else if( priceType == "c" && SingletonMonoBehaviour<AppController>.Instance.Cash < price ){
				string cash = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");

	            message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", cash);
	            message += "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
	            UIMessageBoxController.DelegateOk OKDelegate = delegate()
	            {
	                SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UICashStore)", null, null );
	                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
	            };

	            UIMessageBoxController.DelegateCancel CancelDelegate = delegate()
	            {
	            	m_isCheckCreateContents = false;
	            };
	            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, OKDelegate, CancelDelegate, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");
				return false;
			}
		}
		// Also reached when the price type is neither "g" nor "c", since neither funds check
		// applies then.
		return true;
	}
	
	/// <summary>
	/// Asks for confirmation, then sends the change-main request for the clicked tank; Cancel
	/// suppresses the next refresh.
	/// </summary>
	public void OnMainCheckClick(){
		UIWatertankData uiWatertankData = UIButton.current.GetComponentInParent<UIWatertankData>();
		m_uiWatertankData = uiWatertankData;
		if( m_uiWatertankData != null ){
			long userAquariumIdx = m_uiWatertankData.m_userAquariumIdx;
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_aqua");
        	string message = string.Empty;

        	UIMessageBoxController.DelegateOk OKDelegate = delegate()
	        {
				long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
				string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
	        	Packet.AquariumChangeMain(uIdx, admitCode, userAquariumIdx, this.gameObject, AquariumChangeMainCallBack );
	        };
	        UIMessageBoxController.DelegateCancel CancelDelegate = delegate()
	        {
	        	m_isCheckCreateContents = false;
	        };

        	message = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_08");
        	SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, (UIMessageBoxController.DelegateOk)OKDelegate, (UIMessageBoxController.DelegateCancel)CancelDelegate, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");
		}
	}

	/// <summary>
	/// On success AppController receives the response and the currency display is refreshed; the
	/// list itself is not rebuilt here.
	/// </summary>
	private void AquariumChangeMainCallBack(IDictionary json){
		long responseCode = (long)json["code"];
		if (responseCode == (long)NetTable.ResultInfo.success) {
			SingletonMonoBehaviour<AppController>.Instance.RecvAquariumChangeMain( json );
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
		} else {
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler( json );
		}
	}

    /// <summary>
    /// Handles a closed slot: checks funds for the table price and asks for confirmation before
    /// sending the buy request.
    /// </summary>
    public void OnWaterTankBuyClick(){
    	// Unlike the other handlers this uses GetComponent, because SetWaterTankBuyList puts both
    	// the UIButton and the UIWatertankData on the same slot root.
    	UIWatertankData uiWatertankData = UIButton.current.GetComponent<UIWatertankData>();
		m_uiWatertankData = uiWatertankData;
		if( m_uiWatertankData != null ){
			long aquariumIdx = m_uiWatertankData.m_aquariumIdx;
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_04");
        	string message = string.Empty;
        	string value = string.Empty;

            TBAquarium tableData = SingletonMonoBehaviour<TableManager>.Instance.GetAquarium( aquariumIdx );
            // A missing table row makes the click do nothing at all.
            if( tableData != null ) {
            	if( tableData.PriceType == "g" ){
	            	value = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold") + " " + tableData.Price.ToString();
	            	// With Gold 300 and Price 500, the store prompt is shown and the method
	            	// returns before the buy confirmation.
	            	if( SingletonMonoBehaviour<AppController>.Instance.Gold < tableData.Price ){
			            string curreny = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");

			            message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", curreny);
			            message += "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			            UIMessageBoxController.DelegateOk OKDelegate = delegate()
			            {
			                SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UIGoldStore)", null, null );
			                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			            };

			            UIMessageBoxController.DelegateCancel CancelDelegate = delegate()
			            {
			            	m_isCheckCreateContents = false;
			            };
			            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, OKDelegate, CancelDelegate, Global.MessageBoxType.message_ads_gold, 0, 0, "Panel(MessageBox)");
						return;
					}
				} else if( tableData.PriceType == "c" ){
	            	value = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash") + " " + tableData.Price.ToString();
	            	if( SingletonMonoBehaviour<AppController>.Instance.Cash < tableData.Price ){
			            string cash = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");

			            message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", cash);
			            message += "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			            UIMessageBoxController.DelegateOk OKDelegate = delegate()
			            {
			                SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UICashStore)", null, null );
			                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			            };

			            UIMessageBoxController.DelegateCancel CancelDelegate = delegate()
			            {
			            	m_isCheckCreateContents = false;
			            };
			            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, OKDelegate, CancelDelegate, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");
						return;
					}
				}

				// Reached when funds cover the price, or when the price type is neither "g" nor
				// "c", in which case value is empty.
				UIMessageBoxController.DelegateOk buyOKDelegate = delegate()
				{
					long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
					string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		        	Packet.AquariumBuy(uIdx, admitCode, aquariumIdx, this.gameObject, AquariumBuyCallBack );
		        };
		        UIMessageBoxController.DelegateCancel buyCancelDelegate = delegate()
		        {
		        	m_isCheckCreateContents = false;
		        };

	        	message = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01_popup_01") + "\n\n" + value;
	        	SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, (UIMessageBoxController.DelegateOk)buyOKDelegate, (UIMessageBoxController.DelegateCancel)buyCancelDelegate, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)");
            }
        }
    }

	/// <summary>
	/// Buy result: on success AppController receives the response, the currency display is updated
	/// and a toast is shown; errors go to the default handler.
	/// </summary>
	private void AquariumBuyCallBack(IDictionary json){
		long responseCode = (long)json["code"];
		if (responseCode == (long)NetTable.ResultInfo.success) {
			SingletonMonoBehaviour<AppController>.Instance.RecvAquariumBuy( json );
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_02");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast( message, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true, string.Empty );
		} else {
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler( json );
		}
	}

    /// <summary>
    /// Opens the tank interior panel and passes the clicked slot's UIWatertankData under the
    /// "watertank_data" key.
    /// </summary>
    public void OnEnterAquaiumClick(){
    	UIWatertankData uiWatertankData = UIButton.current.GetComponentInParent<UIWatertankData>();
		m_uiWatertankData = uiWatertankData;
    	if( m_uiWatertankData != null ){
            Dictionary<string, System.Object> userDataDic = new Dictionary<string, System.Object>();
            userDataDic.Add("watertank_data", m_uiWatertankData);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWaterTankEnter)", userDataDic, null);
        }
    }
	
	/// <summary>
	/// Copies both response arrays into the member lists, clearing them first so entries never pile
	/// up across refreshes; both keys must be present and hold lists.
	/// </summary>
	private void SetAquariumsData( IDictionary dic ){
		IList myAquariumList = (IList)dic["aquariums"];
		m_aquariumDic.Clear();
		if( myAquariumList.Count > 0 ){
			for (int i = 0; i < myAquariumList.Count; i++) {
				IDictionary myAquariumDic = (IDictionary)myAquariumList[i];
				m_aquariumDic.Add( myAquariumDic );
			}
		}

    	IList maxFish = (IList)dic["max_fish"];
    	m_maxFishDic.Clear();
    	if( maxFish.Count > 0 ){
            for (int i = 0; i < maxFish.Count; i++) {
    			IDictionary maxFishDic = (IDictionary)maxFish[i];
    			m_maxFishDic.Add( maxFishDic );
    		}
    	}
	}
	
	/// <summary>
	/// Rebuilds the whole grid: open slots for owned tanks in response order, then the closed
	/// purchase slots, then fixes the layout and scroll position.
	/// </summary>
	private void SetAquariumsList(){
		//set list
		Util.DestroyChildAll( m_uiWaterTankGrid.transform );
		for (int i = 0; i < m_aquariumDic.Count; i++) {
			IDictionary myAquariumDic = m_aquariumDic[i];
			long userIdx = (long)myAquariumDic["idx"];
			long aquariumIdx = (long)myAquariumDic["aquarium_idx"];
			long scale = (long)myAquariumDic["scale"];
			long curScale = (long)myAquariumDic["cur_scale"];
			string isMaster = (string)myAquariumDic["is_master"];

			GameObject nguiObj = NGUITools.AddChild( m_uiWaterTankGrid.gameObject, m_waterTankOpenPrefab );
			UILabel			nguiEnterLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(Enter)");
			UILabel			nguiFillCountLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(FishCount)");
			UILabel			nguiMaxCountLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(FishMaxCount)");
			UISprite		nguiNewSprite = Util.GetComponentInChildren<UISprite>(nguiObj, "Sprite(New)");
			UILabel			nguiNameLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(Name)");
			UILabel			nguiAddSlotLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(AddSlot)");
			UITexture		nguiMaxFillTexture = Util.GetComponentInChildren<UITexture>(nguiObj, "Texture(Icon)");
			UIButton		nguiAddSlotButton = Util.GetComponentInChildren<UIButton>(nguiObj, "Sprite(AddSlotButton)");
            UIButton        nguiEnterButton = Util.GetComponentInChildren<UIButton>(nguiObj, "Sprite(EnterButton)");
			
			// Hidden by default; it is turned on only when a max_fish entry refers to this tank.
			nguiNewSprite.gameObject.SetActive(false);

            nguiEnterLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_02");
            nguiMaxCountLabel.text = "/" + scale.ToString();
			// The count is wrapped in an NGUI color tag only when it is positive; for example,
			// cur_scale 3 and scale 10 show a colored "3" over "/10".
			if( curScale > 0 ){
				nguiFillCountLabel.text = "[008fff]" + curScale.ToString();
			} else {
				nguiFillCountLabel.text = curScale.ToString();
			}

			TBAquarium tableData = SingletonMonoBehaviour<TableManager>.Instance.GetAquarium( aquariumIdx );
            if( tableData != null ) {
    			nguiNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tableData.NameCode);

    			string value = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_03");
    			// The add-slot caption always shows "+5" under the localized text, whatever the
    			// table data says.
    			nguiAddSlotLabel.text = value + "\n+5";

				Texture2D tex2d = SingletonMonoBehaviour<ResourceManager>.Instance.LoadWaterTank(aquariumIdx, false);
				nguiMaxFillTexture.mainTexture = tex2d;
            }
                
			// The shared handlers find their slot through UIButton.current, so a single method
			// serves every slot.
			EventDelegate.Add( nguiAddSlotButton.onClick, OnAddSlotClick );
			EventDelegate.Add( nguiEnterButton.onClick, OnEnterAquaiumClick );
			// The component is added to the slot root, which is where OnAddSlotClick and
			// OnEnterAquaiumClick find it via GetComponentInParent.
			nguiObj.AddComponent<UIWatertankData>();
			
			UIWatertankData uiWatertankData = nguiObj.GetComponent<UIWatertankData>();
			uiWatertankData.m_userAquariumIdx = userIdx;
			uiWatertankData.m_aquariumIdx = aquariumIdx;
			uiWatertankData.m_scale = scale;
			uiWatertankData.m_curScale = curScale;
			uiWatertankData.m_isMaster = isMaster;

            // Linear scan for each tank; the first max_fish entry whose user_aquarium_idx equals
            // this tank's idx turns on the New sprite and ends the scan.
            if (m_maxFishDic.Count > 0) {
	            for (int j = 0; j < m_maxFishDic.Count; j++) {
	            	IDictionary maxFishDic = m_maxFishDic[j];
					long userAquariumIdx = (long)maxFishDic["user_aquarium_idx"];

					if( userIdx == userAquariumIdx ){
						nguiNewSprite.gameObject.SetActive(true);
						break;
					}
	            }
        	}
		}

		//set buy enter emety
		SetWaterTankBuyList();

        // Reposition runs after every child exists; the first build resets the scroll view, and
        // later ones set its drag amount to zero.
        m_uiWaterTankGrid.Reposition();
        if (m_isCheckResetPosition) {
            m_isCheckResetPosition = false;
            m_uiWaterTankPanel.GetComponent<UIScrollView>().ResetPosition();
        } else {
			m_uiWaterTankPanel.GetComponent<UIScrollView>().SetDragAmount(0.0f, 0.0f, false);
        }

	}

	/// <summary>
	/// Adds one closed slot for each table aquarium that does not appear in the owned list.
	/// </summary>
	private void SetWaterTankBuyList(){
		int jsonAquariumsCnt = SingletonMonoBehaviour<TableManager>.Instance.GetAquariumCnt();
		int myAquariumCnt = m_aquariumDic.Count;
		// For example, 6 table aquariums and 2 owned give 4; at zero or below, no purchase slots
		// are built.
		int emetyAquariumCnt = jsonAquariumsCnt - myAquariumCnt;

		List<long> aquariumsIdxList = SingletonMonoBehaviour<TableManager>.Instance.GetAquariumIdxList();
        if( emetyAquariumCnt > 0 && aquariumsIdxList.Count > 0 ){
        	// Strips every owned aquarium_idx from the table id list; what remains is exactly the
        	// set of slots to create.
        	for (int i = m_aquariumDic.Count - 1; i >= 0; i--) {
        		IDictionary myAquariumDic = m_aquariumDic[i];
				long aquariumIdx = (long)myAquariumDic["aquarium_idx"];
        		aquariumsIdxList.Remove( (int)aquariumIdx );
        	}

	        // The loop runs over the filtered id list, not over the computed empty count.
	        for (int i = 0; i < aquariumsIdxList.Count; i++) {
				GameObject nguiObj = NGUITools.AddChild( m_uiWaterTankGrid.gameObject, m_waterTankClosePrefab );
				UILabel			nguiTitleLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(Buy)");
				UILabel			nguiPayValueLabel = Util.GetComponentInChildren<UILabel>(nguiObj, "Label(PayValue)");
				UITexture 		nguiIconTexture = Util.GetComponentInChildren<UITexture>(nguiObj, "Texture(Icon)");
				UITexture		nguiPayType = Util.GetComponentInChildren<UITexture>(nguiObj, "Texture(PayType)");
				UIButton		nguiEmetySlotButton = nguiObj.GetComponent<UIButton>();

				nguiTitleLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("aqua_ui_text_04");

				TBAquarium tableData = SingletonMonoBehaviour<TableManager>.Instance.GetAquarium( aquariumsIdxList[i] );
				Texture2D payTexture = null;
				// Without a table row the slot is still created, but it gets no UIWatertankData,
				// so clicking it does nothing.
				if( tableData != null ){
					nguiPayValueLabel.text = Util.GetComma(tableData.Price);

					Texture2D tex2d = SingletonMonoBehaviour<ResourceManager>.Instance.LoadWaterTank(aquariumsIdxList[i], false);
					nguiIconTexture.mainTexture = tex2d;
					// The icon is tinted gray to mark the aquarium as not owned.
					nguiIconTexture.color = Color.gray;

					if( tableData.PriceType == "g" ){
						payTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.currency.ToString(), 1 );
					} else if( tableData.PriceType == "c" ){
						payTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.currency.ToString(), 2 );
					}
                    
					nguiObj.AddComponent<UIWatertankData>();
					UIWatertankData uiWatertankData = nguiObj.GetComponent<UIWatertankData>();
					uiWatertankData.m_aquariumIdx = tableData.Idx;
				}
				// Stays null when the price type is neither "g" nor "c", so no currency icon is
				// shown.
				nguiPayType.mainTexture = payTexture;
			
				EventDelegate.Add( nguiEmetySlotButton.onClick, OnWaterTankBuyClick );
			}
		}
	}

    /// <summary>
    /// On every device except the one isIphoneX reports, pins the panel's bottom anchor with zero
    /// offset and re-resolves anchors, letting the list use the bottom area.
    /// </summary>
    private void setNoAds(){
		if( SingletonMonoBehaviour<AppController>.Instance.isIphoneX() ){
			return;
		}

        m_uiWaterTankPanel.bottomAnchor.Set(0, 0);
        m_uiWaterTankPanel.ResetAndUpdateAnchors();
	}
}
