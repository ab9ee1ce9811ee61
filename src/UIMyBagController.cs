/*
 * Drives the "my bag" inventory screen, which shows the player's owned items as a scrollable grid
 * with one tab per item category. CreateContents sends two requests. ItemsCallBack sorts the
 * returned items into per-category lists, records the bag capacity and extension cost, and selects
 * the starting tab; materialsAllCallBack stores the owned materials. Each tab handler rebuilds the
 * grid from its list. It attaches a UIMyBagDetailData to each item button, and that object is what
 * OnMyBagDetailInfoClick later hands to the detail popup. Several one-shot flags carry state
 * between Intent parsing, popup callbacks and the next redraw or reload. Each flag is reset by the
 * code that consumes it.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using Zenderex.Network;

/// <summary>
/// Screen controller for the bag view. It relies on the ViewController base for Intent,
/// IntentReturn and RootView, and on several singleton managers for tables, sounds, resources, user
/// state and view navigation.
/// </summary>
public class UIMyBagController : ViewController
{
	/// <summary>
	/// The active tab. The tab handlers set it, CreateContents can preset it from the Intent, and
	/// OnMyBagShopClick forwards it to the shop. SetMyBagButton casts it to int and uses it as an
	/// index into m_uiMyBagButtonList.
	/// </summary>
	public Global.ItemType m_myBagStates;			//< 낚싯 장비 종류.
	public UILabel m_uiTopMyBagLabel;				//< 상단 낚싯장비 이름
	public UILabel m_uiShopLabel;					//< 상점 이름
	public UILabel m_uiRodLabel;					//< 낚싯대 이름
	public UILabel m_uiReelLabel;					//< 릴 이름
	public UILabel m_uiLineLabel;					//< 낚시줄 이름
	public UILabel m_uiFishBaitLabel;				//< 미끼 이름
	public UILabel m_uiGroundBaitLabel;				//< 찌 이름
	public UILabel m_uiTicketLabel;					//< 티켓 이름
	public UILabel m_uiBoostLabel;					//< 소모품 이름
	public UIButton m_uiMyBagShopGoButton;			//< 상점으로 가는 버튼.
	/// <summary>
	/// Set by OnMyBagDetailInfoClick, either from its argument or from the tapped button. The
	/// detail popup receives this reference.
	/// </summary>
	private UIMyBagDetailData m_uiMyBagDetailData;	//< UIButton에 추가되어있는 UIMyBagDetailData 정보.
	public List<UIButton> m_uiMyBagButtonList = new List<UIButton>();	   //< 낚시도구 버튼


	/// <summary>
	/// SetMyBagData clears and refills these seven lists on every successful bag response. Each
	/// entry is the raw item dictionary from the server. The tab handlers read user_item_idx,
	/// item_type, item_idx, item_count and equipped from these entries.
	/// </summary>
	private List<IDictionary> m_rodMyItemDic = new List<IDictionary>();		//< 낚싯대 인벤토리 리스트.
	private List<IDictionary> m_reelMyItemDic = new List<IDictionary>();	//< 릴 인벤토리 리스트.
	private List<IDictionary> m_lineMyItemDic = new List<IDictionary>();	//< 낚시줄 인벤토리 리스트.
	private List<IDictionary> m_fishBaitMyItemDic = new List<IDictionary>();	//< 미끼 인벤토리 리스트.
	private List<IDictionary> m_groundBaitMyItemDic = new List<IDictionary>();	//< 찌 인벤토리 리스트.
	private List<IDictionary> m_ticketMyItemDic = new List<IDictionary>();	//< 티켓 인벤토리 리스트.
	private List<IDictionary> m_boostMyItemDic = new List<IDictionary>();	//< 소모품 인벤토리 리스트.
	/// <summary>
	/// Rod and reel tabs instantiate this prefab. The line tab also uses it. It must contain the
	/// Damage label that those tabs look up, or they skip the damage text.
	/// </summary>
	public GameObject m_myBagToolPrefab;			//< 낚시도구 prerfab
	/// <summary>
	/// Bait, ground bait, ticket and boost tabs instantiate this prefab instead of the tool prefab.
	/// </summary>
	public GameObject m_myBagItemPrefab;			//< 낚시용품 prefab

	public UIPanel m_uiMyBagPanel;					//< 스크롤뷰 패널.
	public UIGrid m_uiMyBagGrid;					//< UIMyBagTool이 들어갈 그리드.
	public UISprite m_uiLevelGauge;					//< 레벨 게이지
	public UILabel m_uiLevel;						//< 레벨
	public UILabel m_uiLevelGaugePercent;			// 게이지 성취도
	/// <summary>
	/// Filled from bag_size in the bag response. Shown as the denominator of the size label and in
	/// the "cannot extend further" toast.
	/// </summary>
	private long m_bagSize;							//< 가방 최대 갯수.
	private long m_extendSize;						//< 가방 증설시 늘어나는 갯수.
	/// <summary>
	/// Parsed from the second '|'-separated field of extend_price. OnMyBagExtendClick compares it
	/// with the player's cash, and a successful extension subtracts it locally.
	/// </summary>
	private long m_extendPrice;						//< 가방 증설에 필요한 가격.

	public Camera m_myBag3DRootCamera;				//< 마이백 3D 오브젝트를 출력 할 카메라.
	public GameObject m_root3DMyBag;				//< 마이백에 출력할 낚시도구 3D 오브젝트들의 최상위 root.
	/// <summary>
	/// Local z given to the bag camera when the screen opens outside the lobby, so that it does not
	/// share the in-game camera's depth.
	/// </summary>
	private float m_ingameCameraZposition = 5000f;	//< 인게임의 카메라의 Zposition값.

	/// <summary>
	/// Handle to the 3D tackle object currently built under m_root3DMyBag. Each Util.GetTackle3D
	/// call receives the old handle and stores the returned one here. CheckPopupCallBack can also
	/// replace it with the object held by the popup's detail data.
	/// </summary>
	public GameObject m_Rod3DMyBag;					//< 마이백에 설정되어있는 3D 낚싯대 오브젝트.

	public UILabel m_uiDamageText;				    //< 나의 장비정보 데미지텍스트.
	public UILabel m_uiLengthText;					//< 나의 장비정보 길이텍스트.
	public UILabel m_uiDamageValue;					//< 나의 장비정보 데미지 값.
	public UILabel m_uiLengthValue;					//< 나의 장비정보 길이 값.

	/// <summary>
	/// One-shot flag. When false, the next tab redraw keeps the scroll position and then sets it
	/// back to true. CheckPopupCallBack clears it only when the popup closed on the same category
	/// as the active tab.
	/// </summary>
	private bool m_isCheckResetPosition = true;			//< m_uiMyBagPanel 스크롤 포지션 초기화등을 위한 변수.
	/// <summary>
	/// One-shot flag. When false, the next CreateContents skips both requests and sets it back to
	/// true. Popup results (check_return), the bag_create_contents Intent key and the cash-shortage
	/// cancel button can clear it.
	/// </summary>
	public bool m_isCheckCreateContents = true;			//< CreateContents 실행 시 Packet 을 보낼지 안보낼지 체크하는 변수.
	/// <summary>
	/// When true after the bag data arrives, CheckIntentData opens the extension dialog straight
	/// away and clears the flag.
	/// </summary>
	private bool m_isCheckExtend;						//< 마이백을 열면서 바로 확장진행을 체크하는 bool 값.
	/// <summary>
	/// Set from the Intent. After the rod grid is built, either this flag or the evolution flag
	/// makes the rod tab reopen the detail popup for the equipped rod. The rod tab then clears both
	/// flags.
	/// </summary>
	private bool m_isCheckFailEnchant;					//< 구입팝업에서 +버튼으로 장비구매 기능 체크.
	private bool m_isCheckFailEvolution;				//< 장비구입팝업에서 진화버튼 눌러서 장비구매 기능 체크.
	/// <summary>
	/// Chooses which availability flag, enchant or evolution, OnMyBagDetailInfoClick adds for a rod
	/// when it is called with explicit detail data.
	/// </summary>
	private Global.ShowFailQuickPopupType m_showFailQuickPopupType;		//< 구입하고 상세정보 팝업 열기 타입.
	public UILabel m_uiMyBagPlus;												//< 낚시장비 슬롯을 늘려준다.
	public UILabel m_uiMyBagSize;												//< 낚싯장비 현재 진열된 슬롯의 수를 보여준다.

	/// <summary>
	/// Passed back to the previous controller as check_return in DestroyContents.
	/// </summary>
	private bool m_isCheckIntentReturn;											//< m_isCheckCreateContents 값 전달.

	/// <summary>
	/// Replaced wholesale by each successful MaterialsAll response.
	/// </summary>
	private List<IDictionary> m_MaterialDatas = new List<IDictionary>() ;        // 보유 재료
	/// <summary>
	/// Unity start hook. It fills localized labels, the level gauge and the bag camera pose, then
	/// applies the no-ads layout if ads were removed.
	/// </summary>
	void Start()
	{
		// BGM 설정.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_shop_bag");

		// Label texts come from the string table by key. The keys are not in tab order; for
		// example, mybag_button_06 labels the line tab and mybag_button_04 the bait tab.
		m_uiTopMyBagLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_mybag");
		m_uiShopLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_stroe");
		m_uiRodLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_02");
		m_uiReelLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_03");
		m_uiLineLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_06");
		m_uiFishBaitLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_04");
		m_uiGroundBaitLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_05");
		m_uiTicketLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_08");
		m_uiBoostLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_07");

		m_uiLevel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + SingletonMonoBehaviour<AppController>.Instance.Level.ToString();
		// The fill ratio is Exp over MaxExp, for example 337 / 1000 = 0.337. Both values are cast
		// to float first, so a MaxExp of zero yields Infinity or NaN instead of throwing.
		m_uiLevelGauge.fillAmount = (float)SingletonMonoBehaviour<AppController>.Instance.Exp / (float)SingletonMonoBehaviour<AppController>.Instance.MaxExp;
		// The percent text is truncated to one decimal: 0.3378 * 1000 = 337.8, floored to 337,
		// then divided by 10 gives 33.7. The string-table percent suffix is appended.
		m_uiLevelGaugePercent.text = (Mathf.Floor(m_uiLevelGauge.fillAmount * 1000) / 10).ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_font_percent");

		m_uiDamageText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " :";
		m_uiLengthText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_item_line_des_01") + " :";

		// A non-null lobby controller means the bag was opened from the lobby. Otherwise it was
		// opened from the in-game scene, which gets a different camera z.
		LobbyRootViewController lobbyRootViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetLobbyViewController();
		if(lobbyRootViewController != null) {
			// 로비일 경우에는 로비카메라의 좌표를 가지고 있도록 한다.
			m_myBag3DRootCamera.transform.position = Camera.main.transform.position;
			m_myBag3DRootCamera.transform.rotation = Camera.main.transform.rotation;
		} else {
			// 메인카메라의 z좌표가 인게임카메라와 겹치는 부분이 일어나 따로 인게임카메라 좌표값을 지정해준다.
			m_myBag3DRootCamera.transform.position = Camera.main.transform.position;
			// The world position is copied first, and then only the local z is overwritten. With a
			// transformed parent, that z is in the parent's space. For example, a local position
			// of (1, 2, -10) becomes (1, 2, 5000).
			Vector3 pos = m_myBag3DRootCamera.transform.localPosition;
			pos.z = m_ingameCameraZposition;
			m_myBag3DRootCamera.transform.localPosition = pos;
			m_myBag3DRootCamera.transform.rotation = Camera.main.transform.rotation;
		}
		// Re-resolves the panel anchors after the camera move. setNoAds may then change the bottom
		// anchor and resolve again.
		m_uiMyBagPanel.ResetAndUpdateAnchors();
		
		// When the player has removed ads, the panel is re-anchored so it reaches the bottom edge.
		if(SingletonMonoBehaviour<AdManager>.Instance.removeAds)
		{
			setNoAds();
		}
	}

	//----------------------------------------------------
	// 설명 : 팝업을 닫을때 실행해야할 CallBack.
	// 파라미터 : 팝업을 닫을때 팝업에서 넘겨주는 파라미터.
	//----------------------------------------------------
	private void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		// Handles the result of the material and item-detail popups. A missing dictionary or a
		// missing check_return key leaves every flag unchanged.
		if (dic != null && dic.ContainsKey("check_return"))
		{
			// A false value makes the next CreateContents skip reloading the bag.
			m_isCheckCreateContents = (bool)dic["check_return"];
            if( dic.ContainsKey( "mybag_detail_data_return" ) )
            {
                // The popup may have rebuilt the 3D tackle, so its current object handle is
                // adopted here. Later GetTackle3D calls then replace that object instead of an
                // older one.
                UIMyBagDetailData data = (UIMyBagDetailData)dic[ "mybag_detail_data_return" ];
                m_Rod3DMyBag = data.m_Rod3DMyBag;
            }
			// When a reload will happen, the scroll position is kept only if the popup reports the
			// same category as the active tab. A mismatch or a missing category resets the scroll.
			if (m_isCheckCreateContents)
			{
				if (dic.ContainsKey("mybag_detail_states"))
				{
					Global.ItemType itemType = (Global.ItemType)dic["mybag_detail_states"];
					if (itemType == m_myBagStates)
					{
						m_isCheckResetPosition = false;
					}
					else
					{
						m_isCheckResetPosition = true;
					}
				}
				else
				{
					m_isCheckResetPosition = true;
				}
			}
		}
	}

	//----------------------------------------------------
	// 설명 : ViewController에 실제 contents 를 생성을 담당하는 함수.
	//----------------------------------------------------
	public override void CreateContents()
	{
		// Intent dic 이 null 이 아니면 다른 곳에서 넘어온것이다.
		if (Intent != null)
		{
			// Keys inside this block are read only when item_states is present. The exception is
			// message_check_extend, which is read on its own below.
			if (Intent.ContainsKey("item_states"))
			{
				m_myBagStates = (Global.ItemType)Intent["item_states"];
				// Only the presence of bag_create_contents matters. Its value is ignored, and the
				// next check makes this CreateContents call return early.
				if (Intent.ContainsKey("bag_create_contents"))
				{
					m_isCheckCreateContents = false;
				}
				if (Intent.ContainsKey("check_extend"))
				{
					m_isCheckExtend = true;
				}
				if (Intent.ContainsKey("check_fail_enchant"))
				{
					// The popup type is read only inside the enchant or evolution branch. If both
					// branches are present, both write the same key, and the second write wins.
					m_isCheckFailEnchant = (bool)Intent["check_fail_enchant"];
					if (Intent.ContainsKey("show_quick_popup_type"))
					{
						m_showFailQuickPopupType = (Global.ShowFailQuickPopupType)Intent["show_quick_popup_type"];
					}
				}
				if (Intent.ContainsKey("check_fail_evolution"))
				{
					m_isCheckFailEvolution = (bool)Intent["check_fail_evolution"];
					if (Intent.ContainsKey("show_quick_popup_type"))
					{
						m_showFailQuickPopupType = (Global.ShowFailQuickPopupType)Intent["show_quick_popup_type"];
					}
				}
			}
			if (Intent.ContainsKey("message_check_extend"))
			{
				// Unlike check_extend, this key's boolean value is used, so a false value cancels
				// an extension request set above.
				m_isCheckExtend = (bool)Intent["message_check_extend"];
			}
			// Clearing the Intent makes these keys apply only to the first CreateContents after
			// navigation.
			Intent = null;
		}

		// m_isCheckCreateContents 가 false 이면, 현재 마이백에 데이터를 불러오지 않는다.
		if (m_isCheckCreateContents == false)
		{
			// The flag is restored before returning, so only one reload is skipped.
			m_isCheckCreateContents = true;
			return;
		}

		// 마이백에 가지고 있는 낚시도구, 낚시도구 강화 테이블, 낚시용품 리스트를 parsing 하는 함수.
		Packet.ItemBag(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, gameObject, ItemsCallBack);
		Packet.MaterialsAll(SingletonMonoBehaviour<AppController>.Instance.UIdx, SingletonMonoBehaviour<AppController>.Instance.AdmitCode, gameObject, materialsAllCallBack);

	}

	//----------------------------------------------------
	// callback
	//----------------------------------------------------
	private void ItemsCallBack(IDictionary json)
	{
		// The order below matters. SetMyBagData fills the lists and sizes that the tab redraw
		// reads. CheckIntentData can open the extension dialog, which needs m_extendPrice.
		// setMyBagExtendInfo shows the size values that SetMyBagData just read.
		long code = (long)json["code"];

		if (code == (long)NetTable.ResultInfo.success)
		{
			// 마이백 정보를 parsing 한다.
			SetMyBagData(json);

			// 상단의 낚시도구 버튼을 설정한다.
			SetMyBagButton(m_myBagStates);
			
			// 구입하기에서 넘어 왔을 경우.
			CheckIntentData();
			
			//가방확장 정보
			setMyBagExtendInfo();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	/// <summary>
	/// Stores the owned materials from the MaterialsAll response, replacing any previous list.
	/// Non-success codes go to the shared error handler.
	/// </summary>
	private void materialsAllCallBack(IDictionary json)
	{
		// A success response must contain a materials list. Each element is cast to IDictionary as
		// it is copied.
		long code = (long)json["code"];

		if(code == (long)NetTable.ResultInfo.success)
		{
			IList materials = (IList)json["materials"];
			m_MaterialDatas.Clear();
			for (int i = 0; i < materials.Count; ++i)
			{
				IDictionary data = (IDictionary)materials[i];
				m_MaterialDatas.Add(data);
			}
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	//----------------------------------------------------
	// 설명 : 페이지를 close 할 때 마지막으로 불리게되는 함수.
	//----------------------------------------------------
	public override void DestroyContents()
	{
		// 마이백 바로 전에 열렸던 컨트롤러에게 반환할 딕셔너리 만들어주기.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		// Runs when the page closes. It packs the return flag under check_return, and IntentReturn
		// delivers that dictionary to the controller that opened this view.
		dic.Add("check_return", m_isCheckIntentReturn);

		// 반환할 인텐트 설정.
		IntentReturn = dic;
	}

	//----------------------------------------------------
	// 설명 : 상단의 낚시도구 버튼을 설정하는 함수.
	// 파라미터 : 마이백 낚시도구의 종류.
	//----------------------------------------------------
	private void SetMyBagButton(Global.ItemType itemStates)
	{
		// Selects the starting tab by invoking the onClick delegates of the button at index
		// (int)itemStates, the same handlers a tap would run. That button is then disabled and all
		// others enabled. The list order must match the ItemType numbering. If the state's index
		// is outside the list, no delegate runs and every button stays enabled.
		for(int i = 0; i < m_uiMyBagButtonList.Count; i++)
		{
			if(i == (int)itemStates)
			{
				// 상단 버튼 SendMessage 와 동일한 기능.
				EventDelegate.Execute(m_uiMyBagButtonList[i].onClick);
				m_uiMyBagButtonList[i].isEnabled = false;
			}
			else 
			{
				m_uiMyBagButtonList[i].isEnabled = true;
			}
		}
	}

	//----------------------------------------------------
	// 설명 : 상단의 낚시도구 버튼을 설정하는 함수.
	// 파라미터 : 마이백 낚시도구의 종류.
	//----------------------------------------------------
	private void SetMyBagEnableButton(Global.ItemType itemStates)
	{
		// 상점으로 가기 버튼 활성화
		m_uiMyBagShopGoButton.isEnabled = true;

		// Same enable pattern as SetMyBagButton, without invoking any click. Every tab handler
		// calls this first, so the shop button is enabled and the active tab disabled even when
		// the handler later returns early.
		for(int i = 0; i < m_uiMyBagButtonList.Count; i++)
		{
			if(i == (int)itemStates)
			{
				m_uiMyBagButtonList[i].isEnabled = false;
			}
			else 
			{
				m_uiMyBagButtonList[i].isEnabled = true;
			}
		}

        // 내 낚싯대 장비창 활성화될 때 교체된 낚싯대 출력 하는 코드. 3D 로드
		m_Rod3DMyBag = Util.GetTackle3D(m_root3DMyBag, m_Rod3DMyBag, 0, 0, true);
		// 나의 장비정보 출력
		m_uiDamageValue.text = Util.GetComma(GetTotalDamage(0, 0, 0));
		// With zero arguments, GetTotalDamage and GetFishLineLength use the equipped rod, reel and
		// line. The summary therefore shows the current loadout whenever a tab is selected.
		m_uiLengthValue.text = Util.fishLineToStandardUnit(GetFishLineLength(0));
	}

	//----------------------------------------------------
	// 설명 : 인텐트 데이터가 존재하는지 체크하는 함수.
	//----------------------------------------------------
	private void CheckIntentData()
	{
		// Consumes the extension request once, so a later successful bag reload does not open the
		// dialog again.
		if (m_isCheckExtend)			// 가방 증설을 체크.
		{
			m_isCheckExtend = false;
			OnMyBagExtendClick();
		}
	}

	//----------------------------------------------------
	// 설명 : 마이백에 가지고 있는 낚시도구, 낚시도구 강화 테이블, 낚시용품 리스트를 parsing 하는 함수.
	// 파라미터 : 마이백 낚시도구의 종류를 구별하기 위해 전달해주는 받은 json 데이터.
	//----------------------------------------------------
	private void SetMyBagData(IDictionary dic)
	{
		// 마이백에 가지고 있는 장비의 수.
		IList items = (IList)dic["items"];

		// 유저의 보유 장비 수치.
		SingletonMonoBehaviour<AppController>.Instance.UserItemCount = items.Count;

		// 유저의 낚시도구 리스트 지우기.
		m_rodMyItemDic.Clear();
		// All seven lists are cleared before refilling, so a reload never keeps stale entries. An
		// empty items array leaves every tab empty.
		m_reelMyItemDic.Clear();
		m_lineMyItemDic.Clear();
		m_fishBaitMyItemDic.Clear();
		m_groundBaitMyItemDic.Clear();
		m_ticketMyItemDic.Clear();
		m_boostMyItemDic.Clear();

		// Each item goes to one list by comparing its item_type string with the ItemType enum
		// name, for example "fish_line". Items with any other type are counted in UserItemCount
		// but appear in no tab.
		if(items.Count > 0)
		{
			for (int i = 0; i < items.Count; i++)
			{
				// 마이백의 장비품 리스트.
				IDictionary itemsList = (IDictionary)items[i];
				string itemType = (string)itemsList["item_type"];

				// 낚싯대의 데이터만 추가한다.
				if(itemType == Global.ItemType.rod.ToString())
				{
					m_rodMyItemDic.Add(itemsList);
				}
				else if(itemType == Global.ItemType.reel.ToString() )
				{
					// 릴을 장비리스트의 추가한다.
					m_reelMyItemDic.Add(itemsList);
				}
				else if(itemType == Global.ItemType.fish_line.ToString())
				{
					// 낚시줄을 장비리스트에 추가
					m_lineMyItemDic.Add(itemsList);
				}
				else if(itemType == Global.ItemType.fish_bait.ToString())
				{
					// 미끼를 장비리스트에 추가.
					m_fishBaitMyItemDic.Add(itemsList);
				}
				else if(itemType == Global.ItemType.ground_bait.ToString())
				{
					// 찌를 장비리스트에 추가.
					m_groundBaitMyItemDic.Add(itemsList);
				}
				else if(itemType == Global.ItemType.ticket.ToString())
				{
					//티켓을 장비리스트에 추가.
					m_ticketMyItemDic.Add(itemsList);
				}
				else if(itemType == Global.ItemType.boost.ToString())
				{
					//소모품을 장비리스트에 추가.
					m_boostMyItemDic.Add(itemsList);
				}
			}
		}

		// The response must carry bag_size and extend_size as long and extend_price as a string.
		// Otherwise the casts throw.
		m_bagSize = (long)dic["bag_size"];
		m_extendSize = (long)dic["extend_size"];

		string str = (string)dic["extend_price"];
		string[] priceArr = str.Split('|');
		// Only the second field of the split is used. For example, "x|300" gives 300. A string
		// without a '|' makes priceArr[1] throw, and a non-numeric second field makes
		// Convert.ToInt64 throw.
		m_extendPrice = Convert.ToInt64(priceArr[1]);
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 낚싯대 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyRodItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.rod;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		// When another view is on top of this one, that view is removed and the grid is not
		// rebuilt. The tab state and button states set above still apply.
		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}

		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// Remembers the equipped rod's detail data so the failed-enchant or failed-evolution flow
		// can reopen its popup after the grid is built. If several rods are marked equipped, the
		// last one wins.
		UIMyBagDetailData currentEquippedDetailData = null;

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_rodMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagToolPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			// The prefab's child objects are found by these exact names. Renaming them in the
			// prefab breaks these lookups.
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			UILabel itemNameText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemName)");
			UILabel itemCountText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemCount)");
			UILabel itemGradeText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemGrade)");
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>(tool, "Texture(Icon)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			UILabel itemDamageText = Util.GetComponentInChildren<UILabel>(tool, "Label(Damage)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			// Every slot shows the item face. The blank and plus children of the prefab are hidden
			// here.
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			// The server fields are unboxed with exact casts: user_item_idx, item_idx and
			// item_count as long, item_type and equipped as string. Any other boxed type throws.
			IDictionary itemData = m_rodMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			// Only the exact string "y" marks an item as equipped and shows the check mark with
			// its label.
			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			// item_idx selects a row in the enchant table, and the base rod row is then found
			// through RodIdx. The damage, level and durability all come from that enchant row.
			TBRodEnchant rodEnchantTable = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);

			// 낚시도구 데미지 값 출력					
			if(null != itemDamageText)
			{ 
				itemDamageText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + Util.GetComma(rodEnchantTable.Damage); // rodEnchantTable->RodEnchant.csv 참조
			}

			if (rodEnchantTable != null)
			{
				TBRod rodTable = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchantTable.RodIdx);
				if (rodTable != null)
				{
					// The name is prefixed with the enchant level, for example level 3 gives "+3"
					// followed by the localized name. The grade text and icon are set only when
					// the base rod row exists.
					itemNameText.text = "+" + rodEnchantTable.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(rodTable.NameCode);
					itemGradeText.text = Util.GetRare((int)rodTable.Rare);
					Texture2D ResourceTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.rod.ToString(), itemIdx);
					itemIconTexture.mainTexture = ResourceTexture;
				}
				// Shows the owned count against the enchant row's durability, for example 4/10.
				itemCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + itemCount.ToString() + "/" + rodEnchantTable.Durability;
			}

			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			// Each button gets a fresh UIMyBagDetailData. The click lambda passes no argument, so
			// OnMyBagDetailInfoClick finds this component through UIButton.current.
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_level = rodEnchantTable.Level;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
			detailData.m_uiDamageValue = m_uiDamageValue;
			detailData.m_root3DMyBag = m_root3DMyBag;
			detailData.m_Rod3DMyBag = m_Rod3DMyBag;

			// Records the equipped rod for the auto-open step below.
			if(isEquipped == "y")
			{
				currentEquippedDetailData = detailData;
			}
		}
		SetMyBagBlankSlot();
		SetMyBagExtend();
		m_uiMyBagGrid.Reposition();
		// Consumes the one-shot scroll flag. Either the scroll is reset, or the flag is restored
		// to true after being skipped once.
		if(m_isCheckResetPosition)
		{
			m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}

		// Both fail flags are cleared together, whether or not an equipped rod was found. Calling
		// with explicit data lets OnMyBagDetailInfoClick add the enchant or evolution availability
		// flag.
		if(m_isCheckFailEnchant || m_isCheckFailEvolution)
		{
			m_isCheckFailEnchant = false;
			m_isCheckFailEvolution = false;
			if( currentEquippedDetailData != null ){
				OnMyBagDetailInfoClick(currentEquippedDetailData );
			}
		}
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 릴 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyReelItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.reel;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		// Same top-view guard as the rod tab. The grid is rebuilt only while this controller's
		// root view is on top.
		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}
		
		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_reelMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagToolPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			UILabel itemNameText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemName)");
			UILabel itemCountText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemCount)");
			UILabel itemGradeText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemGrade)");
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>(tool, "Texture(Icon)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			UILabel itemDamageText = Util.GetComponentInChildren<UILabel>(tool, "Label(Damage)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			IDictionary itemData = m_reelMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			// Reel rows come from the reel enchant table, and the base reel row is found through
			// ReelIdx. The name, count and durability formatting match the rod tab.
			TBReelEnchant reelEnchantTable = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);

			// 낚시도구 데미지 값 출력					
			if(null != itemDamageText)
			{ 
				itemDamageText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + Util.GetComma(reelEnchantTable.Damage); // reelEnchantTable->reelEnchant.csv 참조
			}
			if (reelEnchantTable != null)
			{
				TBReel reelTable = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchantTable.ReelIdx);
				if (reelTable != null)
				{
					// For example, a level 2 reel gives "+2" followed by the localized reel name.
					itemNameText.text = "+" + reelEnchantTable.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(reelTable.NameCode);
					itemGradeText.text = Util.GetRare((int)reelTable.Rare);
					Texture2D ResourceTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.reel.ToString(), itemIdx);
					itemIconTexture.mainTexture = ResourceTexture;
				}
				itemCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + itemCount.ToString() + "/" + reelEnchantTable.Durability;
			}
			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_level = reelEnchantTable.Level;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
			detailData.m_uiDamageValue = m_uiDamageValue;
			detailData.m_root3DMyBag = m_root3DMyBag;
			// The current 3D handle is copied into each reel slot's data, and
			// OnMyBagDetailInfoClick overwrites it with the rebuilt object when the slot is
			// opened.
			detailData.m_Rod3DMyBag = m_Rod3DMyBag;
		}
		SetMyBagBlankSlot();
		SetMyBagExtend();
		m_uiMyBagGrid.Reposition();
		if(m_isCheckResetPosition)
		{
			m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 낚시줄 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyLineItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.fish_line;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}
		
		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_lineMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagToolPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			UILabel itemNameText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemName)");
			UILabel itemCountText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemCount)");
			UILabel itemGradeText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemGrade)");
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>(tool, "Texture(Icon)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			UILabel itemDamageText = Util.GetComponentInChildren<UILabel>(tool, "Label(Damage)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			IDictionary itemData = m_lineMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			// Lines come from a single table with no enchant level. The name has no "+level"
			// prefix, and the count is shown without a durability denominator.
			TBFishLine fishTable = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);

			// 낚시도구 데미지 값 출력					
			if(null != itemDamageText)
			{ 
				itemDamageText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + Util.GetComma(fishTable.Damage); // fishTable->fishTable.csv 참조
			}
			if (fishTable != null)
			{
				itemNameText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishTable.NameCode);
				// Uses the mybag_item_common_des_02 caption, the same one as rods and reels, while
				// the bait, ground bait and ticket tabs use mybag_item_common_des_01.
				itemCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + itemCount.ToString();
				itemGradeText.text = Util.GetRare(fishTable.Rare);
				Texture2D ResourceTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.fish_line.ToString(), itemIdx);
				itemIconTexture.mainTexture = ResourceTexture;
			}

			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
		}
		SetMyBagBlankSlot();
		SetMyBagExtend();
		m_uiMyBagGrid.Reposition();
		// This tab always resets the scroll and does not read or restore m_isCheckResetPosition. A
		// pending false flag is then consumed by the next tab that checks it.
		m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 미끼 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyFishBaitItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.fish_bait;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}
		
		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_fishBaitMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagItemPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			UILabel itemNameText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemName)");
			UILabel itemCountText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemCount)");
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>(tool, "Texture(Icon)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			// Bait slots use the item prefab, which has no grade or damage label. Only the name,
			// count and icon are filled.
			IDictionary itemData = m_fishBaitMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			// If the bait row is missing, the slot keeps the prefab's default name, count and
			// icon, but it still gets detail data and a click handler.
			TBFishBait fishBaitTable = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
			if (fishBaitTable != null)
			{
				itemNameText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBaitTable.NameCode);
				// Consumables show "caption : count" with no maximum, for example a caption
				// followed by " : 12".
				itemCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + itemCount.ToString();
				Texture2D ResourceTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.fish_bait.ToString(), itemIdx);
				itemIconTexture.mainTexture = ResourceTexture;
			}

			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
		}
		SetMyBagBlankSlot();
		SetMyBagExtend();
		m_uiMyBagGrid.Reposition();
		if(m_isCheckResetPosition)
		{
			m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 찌 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyGroundBaitItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.ground_bait;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}
		
		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_groundBaitMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagItemPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			UILabel itemNameText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemName)");
			UILabel itemCountText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemCount)");
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>(tool, "Texture(Icon)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			IDictionary itemData = m_groundBaitMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			// Ground bait follows the same pattern as bait, using its own table and the
			// ground_bait icon folder.
			TBGroundBait groundBaitTable = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
			if (groundBaitTable != null)
			{
				itemNameText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBaitTable.NameCode);
				itemCountText.text = itemCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + itemCount.ToString();
				Texture2D ResourceTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.ground_bait.ToString(), itemIdx);
				itemIconTexture.mainTexture = ResourceTexture;
			}

			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
		}
		
		SetMyBagBlankSlot();
		SetMyBagExtend();

		m_uiMyBagGrid.Reposition();
		if(m_isCheckResetPosition)
		{
			m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 토큰 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyTicketItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.ticket;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}
		
		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_ticketMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagItemPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			UILabel itemNameText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemName)");
			UILabel itemCountText = Util.GetComponentInChildren<UILabel>(tool, "Label(ItemCount)");
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>(tool, "Texture(Icon)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			IDictionary itemData = m_ticketMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			TBTicket ticketTable = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
			if (ticketTable != null)
			{
				// For tickets of type 6, the table's Value is passed as a format argument to the
				// name string. All other types use the name string as-is.
				if(ticketTable.Type == 6)
				{
					itemNameText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticketTable.NameCode, ticketTable.Value);
				}
				else
				{
					itemNameText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticketTable.NameCode);
				}
				itemCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_01") + " : " + itemCount.ToString();
				Texture2D ResourceTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.ticket.ToString(), itemIdx);
				itemIconTexture.mainTexture = ResourceTexture;
			}

			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
			// Ticket slots also receive this screen's level gauge, level label and percent label,
			// which the rod and consumable tabs do not pass.
			detailData.m_uiLevelGauge = m_uiLevelGauge;
			detailData.m_uiLevel = m_uiLevel;
			detailData.m_uiLevelGaugePercent = m_uiLevelGaugePercent;
		}
		SetMyBagBlankSlot();
		SetMyBagExtend();
		m_uiMyBagGrid.Reposition();
		if(m_isCheckResetPosition)
		{
			m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}
	}
	
	//-------------------------------------------------------------------------------------------------------
	// 설명 : 소모품 상단 버튼 클릭 시.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyBoostItemClick()
	{
		// 버튼 경로 찾아서 해당 상점 지정.
		m_myBagStates = Global.ItemType.boost;

		// shop 버튼 활성화
		SetMyBagEnableButton(m_myBagStates);

		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
			return;
		}
		
		// 그려져있던 낚시도구 툴들 리셋.
		Util.DestroyChildAll(m_uiMyBagGrid.transform);

		// 마이백에 가지고있는 낚시도구를 그리드에 추가.
		for (int i = 0; i < m_boostMyItemDic.Count; i++)
		{
			// UIMyBagTool prefab 로드.
			GameObject tool = NGUITools.AddChild(m_uiMyBagGrid.gameObject, m_myBagItemPrefab);

			// UIMyBagTool 설정.
			UIButton itemButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagItem)");
			// Boost slots look up no table. Only the check mark and the detail data are set, and
			// the name, count and icon keep the prefab defaults.
			UIButton blankButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(BlankSlot)");
			UIButton plusButton = Util.GetComponentInChildren<UIButton>(tool, "Sprite(MyBagPlus)");
			UILabel checkItemText = Util.GetComponentInChildren<UILabel>(tool, "Label(CheckItem)");
			GameObject itemcheck = Util.GetGameObjectInChildren(tool, "Sprite(MyCheckItem)");

			// 버튼 활성화.
			itemButton.gameObject.SetActive(true);
			blankButton.gameObject.SetActive(false);
			plusButton.gameObject.SetActive(false);

			// check 버튼 비활성화.
			itemcheck.SetActive(false);

			IDictionary itemData = m_boostMyItemDic[i];
			long userItemIdx = (long)itemData["user_item_idx"];
			string itemType = (string)itemData["item_type"];
			long itemIdx = (long)itemData["item_idx"];
			long itemCount = (long)itemData["item_count"];
			string isEquipped = (string)itemData["equipped"];

			// The equipped marker uses the same "y" test as the other tabs.
			if (isEquipped == "y")
			{
				// check 버튼 활성화.
				itemcheck.SetActive(true);

				// 현재 착용중인 내용 텍스트 설정.
				checkItemText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_09");
			}

			// UIButton 태그 추가 및 Tag 추가.
			EventDelegate.Add(itemButton.onClick, () => { OnMyBagDetailInfoClick(); });
			itemButton.gameObject.AddComponent<UIMyBagDetailData>();
			UIMyBagDetailData detailData = itemButton.gameObject.GetComponent<UIMyBagDetailData>();
			detailData.m_userItemIdx = userItemIdx;
			detailData.m_idx = itemIdx;
			detailData.m_count = itemCount;
			detailData.m_type = itemType;
			detailData.m_equipped = isEquipped;
		}
		SetMyBagBlankSlot();
		SetMyBagExtend();
		m_uiMyBagGrid.Reposition();
		if(m_isCheckResetPosition)
		{
			m_uiMyBagPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 재료 창고 진입하기
	//-------------------------------------------------------------------------------------------------------
	public void OnMaterialBagClick()
	{
		// 넘겨 줄 파라미터 설정

		Dictionary<string, object> dic = new Dictionary<string, object>();

		// 팝업 호출
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBagMaterial)", dic, CheckPopupCallBack);
	}

	private void SetMyBagBlankSlot()
	{
	}

	private void SetMyBagExtend()
	{
	}

	//----------------------------------------------------
	// 설명 : 마이 백의 낚시장비 보유량을 늘려주는 함수.
	//----------------------------------------------------
	public void OnMyBagExtendClick()
	{
		// The comparison below is strict, so cash exactly equal to the price goes to the
		// confirmation dialog. For example, with price 100, cash 99 gets the shortage dialog and
		// cash 100 gets the confirmation.
		long price = m_extendPrice;
		// With too little cash, the message box offers to open the cash store.
		if (SingletonMonoBehaviour<AppController>.Instance.Cash < price)
		{
			// 소지하고 있는 자산이 낮으면 상점으로 이동한다.
			string messageTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_11");
			string cash = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");
            string messageContent = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", cash) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");

            UIMessageBoxController.DelegateOk messageBoxCallBackOk = new UIMessageBoxController.DelegateOk(() => 
                {
                    // Opens the cash store and sets the manager's IsCheckDontCreateContents flag.
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UICashStore)", null, null);
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
                }
            );

			UIMessageBoxController.DelegateCancel messageBoxCallBackCancel = new UIMessageBoxController.DelegateCancel(() =>
			    {
					// Declining the store sets the skip flag, so the next CreateContents does not
					// reload the bag.
					m_isCheckCreateContents = false;
				}
			);

			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(messageTitle, messageContent, gameObject, messageBoxCallBackOk, messageBoxCallBackCancel);
		}
		else
		{
			UIMessageBoxController.DelegateOk messageBoxCallBackOk = new UIMessageBoxController.DelegateOk(() => 
                {
                    long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
                    string adc = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
                    // The extension is requested only after the player confirms. The result
                    // arrives in BagExtendCallBack.
                    Packet.BagExtend(uidx, adc, gameObject, BagExtendCallBack);
                }
            );

			UIMessageBoxController.DelegateCancel messageBoxCallBackCancel = new UIMessageBoxController.DelegateCancel(() =>
					{ 
						// Cancelling the confirmation sets the reload flag back to true.
						m_isCheckCreateContents = true;
					}
				);

            string messageTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_11");
            // The confirmation text fills the price into the mybag_item_slot_04 string.
            string messageContent = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_slot_02") + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_slot_04", price);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(messageTitle, messageContent, gameObject, messageBoxCallBackOk, messageBoxCallBackCancel);
		}
	}

	//----------------------------------------------------
	// 설명 : 마이 백의 낚시장비 보유량 증가에 대한 response 함수.
	//----------------------------------------------------
	private void BagExtendCallBack(IDictionary json)
	{
		// Handles the extension response: success, the server's "cannot extend further" code, or
		// any other error.
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			// 소비한 자산.
			SingletonMonoBehaviour<AppController>.Instance.Cash -= m_extendPrice;
            // On success, cash is reduced locally by m_extendPrice before the cash display is
            // refreshed. The toast reports m_extendSize as the number of added slots.
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

			// For example, an extend_size of 5 formats mybag_item_slot_06 with 5.
			string str = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_slot_06", m_extendSize);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(str);
		}
		else if(code == (long)eServerError.ERR_CAN_NOT_MORE_EXTEND_BAG_SIZE)
		{
			// 최대값보다 크게 업데이트 시키고자 한다면 실패를 보여준다.
			string str = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_slot_07", m_bagSize);
			// When the bag is already at its limit, the toast shows m_bagSize from the last bag
			// response.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(str);
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	//-------------------------------------------------------------------------------------------------------
	// 설명 : 낚시도구 아이템을 클릭 할 경우, 클릭한 낚시도구 아이템의 디테일 정보 팝업으로 보냄.
	//-------------------------------------------------------------------------------------------------------
	public void OnMyBagDetailInfoClick(UIMyBagDetailData myBagDetailData = null)
	{
		// 파라미터로 detail 데이터가 들어올 경우.
		if (myBagDetailData != null)
		{
			// Explicit data comes from the failed-enchant or failed-evolution path. Grid taps pass
			// null and use the component on UIButton.current.
			m_uiMyBagDetailData = myBagDetailData;
		}
		else
		{
			// 버튼 경로 찾아서 해당 상점 지정.
			Transform buttonCurrent = UIButton.current.transform;
			// If the tapped object has no UIMyBagDetailData, the field becomes null and no popup
			// opens.
			UIMyBagDetailData tagDetailData = buttonCurrent.GetComponent<UIMyBagDetailData>();
			m_uiMyBagDetailData = tagDetailData;
		}
		
		// Before the popup opens, the summary is updated as if the selected item replaced the
		// equipped one. Zero arguments keep the equipped rod, reel or line.
		if (m_uiMyBagDetailData != null)
		{
			// For a rod, the 3D tackle is rebuilt with the selected rod, and the damage summary
			// uses that rod with the equipped reel and line.
			if (m_uiMyBagDetailData.m_type == Global.ItemType.rod.ToString())
			{
				// 내 낚싯대 장비창 활성화될 때 교체된 낚싯대 출력 하는 코드. 3D 로드
				m_Rod3DMyBag = Util.GetTackle3D(m_root3DMyBag, m_Rod3DMyBag, m_uiMyBagDetailData.m_idx, 0, true);
				m_uiDamageValue.text = Util.GetComma(GetTotalDamage(m_uiMyBagDetailData.m_idx, 0, 0)); // 나의 장비정보 출력
				// The rebuilt object is stored in the detail data, so the popup holds the live 3D
				// handle. CheckPopupCallBack reads that handle back.
				m_uiMyBagDetailData.m_Rod3DMyBag = m_Rod3DMyBag; 
			} 
			else if (m_uiMyBagDetailData.m_type == Global.ItemType.reel.ToString())
			{
				// 내 릴 장비창 활성화 될 때 낚싯대 그대로 출력하기 위해서 교체된 낚싯대 출력 하는 코드. 3D 로드
				m_Rod3DMyBag = Util.GetTackle3D(m_root3DMyBag, m_Rod3DMyBag, 0, m_uiMyBagDetailData.m_idx, true);
				m_uiDamageValue.text = Util.GetComma(GetTotalDamage(0, m_uiMyBagDetailData.m_idx, 0)); // 나의 장비정보 출력
				m_uiMyBagDetailData.m_Rod3DMyBag = m_Rod3DMyBag;
			} 
			else if(m_uiMyBagDetailData.m_type == Global.ItemType.fish_line.ToString())
			{
				// A line changes both damage and length. Rod and reel selections leave the length
				// label unchanged.
				m_uiDamageValue.text = Util.GetComma(GetTotalDamage(0, 0, m_uiMyBagDetailData.m_idx)); // 나의 장비정보 출력
				m_uiLengthValue.text = Util.fishLineToStandardUnit(GetFishLineLength(m_uiMyBagDetailData.m_idx)); // 나의 장비정보 출력
			}

			// 팝업 호출.
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// Always carries the detail data. The availability keys below are added only on the
			// explicit-data path and only for rods.
			dic.Add("detail_data", m_uiMyBagDetailData);			// m_uiMyBagDetailData에서 받아온 정보를 인텐트 param 에 담는다.
			if(myBagDetailData != null)
			{
				if(myBagDetailData.m_type == Global.ItemType.rod.ToString())
				{
					TBRodEnchant rodEnchantTable = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(myBagDetailData.m_idx);
					if(rodEnchantTable != null)
					{
						TBRod rodTable = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchantTable.RodIdx);
						if(rodTable != null)
						{
							// If the popup type is neither enchant nor evolution, no availability
							// key is added.
							if(m_showFailQuickPopupType == Global.ShowFailQuickPopupType.show_popup_enchant)
							{
								// 강화를 할 할 수 있는 도구이면 강화버튼을 활성화.
								if(myBagDetailData.m_level < rodTable.MaxLevel)
								{			
									// Enchanting is available below the rod's maximum level. For
									// example, level 5 with MaxLevel 10 gives true, and level 10
									// gives false.
									dic.Add("detail_data_check_enchant", true);
								}
								else 
								{
									dic.Add("detail_data_check_enchant", false);
								}
							}
							else if(m_showFailQuickPopupType == Global.ShowFailQuickPopupType.show_popup_evolution)
							{
								// 다음단계 진화가 존재 할 경우 시작버튼을 활성화 하지 않는다.
								if(rodTable.NextIdx > 0)
								{			
									// True when the rod row has a positive NextIdx, and false for
									// zero or negative values.
									dic.Add("detail_data_check_evolution", true);
								}
								else 
								{
									dic.Add("detail_data_check_evolution", false);
								}
							}
						}
					}
				}
			}
	        // CheckPopupCallBack runs when the detail popup closes and decides whether to reload
	        // and whether to keep the scroll.
	        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBagItemDetail)", dic, CheckPopupCallBack);
		}
	}

	//----------------------------------------------------
	// 설명 : 총 공격력 수치.
	//----------------------------------------------------
	private long GetTotalDamage(long rodItemIdx = 0, long reelItemIdx = 0, long fishLineItemIdx = 0)
	{
		// Sums the damage of a rod, reel and line combination. A zero argument means "use the
		// equipped item of that kind" when it is in use. A non-zero argument replaces the equipped
		// item.
		long total = 0;

		// 유저의 보유 장비 획득.
		EquipTool rodItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
		EquipTool reelItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
		EquipItem fishLieItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());
		
		long rodLevelIdx = 0;
		long reelLevelIdx = 0;
		long fishLineIdx = 0;

		// For example, with rod 12 equipped and in use, GetTotalDamage(0, 0, 0) uses 12 and
		// GetTotalDamage(30, 0, 0) uses 30. If no rod is in use and the argument is 0, index 0 is
		// looked up.
		if(rodItem.IsUse == true && rodItemIdx == 0)
		{
			rodLevelIdx = rodItem.ItemIdx;
		}
		else 
		{
			rodLevelIdx = rodItemIdx;
		}
		if(reelItem.IsUse == true && reelItemIdx == 0)
		{
			reelLevelIdx = reelItem.ItemIdx;
		}
		else 
		{
			reelLevelIdx = reelItemIdx;
		}

		if(fishLieItem.IsUse == true && fishLineItemIdx == 0)
		{
			fishLineIdx = fishLieItem.ItemIdx;
		}
		else 
		{
			fishLineIdx = fishLineItemIdx;
		}

		// Rod and reel rows are looked up even for index 0. Any lookup that returns null adds
		// nothing.
		TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(rodLevelIdx);
		if(rodEnchant != null)
		{
			total += rodEnchant.Damage;
		}

		TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(reelLevelIdx);
		if(reelEnchant != null)
		{
			total += reelEnchant.Damage;
		}

		// The line table is consulted only for a positive index, so a missing line contributes 0.
		if(fishLineIdx > 0)
		{
			TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(fishLineIdx);
			if(fishLine != null)
			{
				total += fishLine.Damage;
			}	
		}

		// For example, rod damage 100, reel damage 50 and line damage 20 give 170, which callers
		// format with Util.GetComma.
		return total;
	}

	//----------------------------------------------------
	// 설명 : 총 낚시줄 길이값의 수치.
	//----------------------------------------------------
	private long GetFishLineLength(long fishLineItemIdx = 0)
	{
		// Uses the same zero-means-equipped rule as GetTotalDamage, but for the line only.
		long total = 0;
		
		// 현재 유저의 유저의 보유 장비중 낚시줄 획득.
		EquipItem fishLieItem = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());
		
		long fishLineIdx = 0;
		
		// With no line in use and no argument, the index stays 0, and the result is 0.
		if(fishLieItem.IsUse == true && fishLineItemIdx == 0)
		{
			fishLineIdx = fishLieItem.ItemIdx;
		}
		else 
		{
			fishLineIdx = fishLineItemIdx;
		}
		
		// Non-positive indices and missing rows both give a length of 0. Callers pass the result
		// to Util.fishLineToStandardUnit for display.
		if(fishLineIdx > 0)
		{
			TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(fishLineIdx);
			if(fishLine != null)
			{
				total += fishLine.Length;
			}	
		}
		
		return total;
	}
	//--------------------------------------------------------------------------------
	// 설명 : MyBag Shop버튼 클릭시.
	//--------------------------------------------------------------------------------
	public void OnMyBagShopClick()
	{
		// The pressed button is disabled first, so repeated taps during the transition do nothing.
		Transform trObj = UIButton.current.transform;
		UIButton uiButton = trObj.gameObject.GetComponent<UIButton>();
		uiButton.isEnabled = false;
		
		// If another view sits above the bag, IsCheckDontCreateContents is set and that view is
		// removed before the shop opens.
		bool result = SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController(RootView);
		if (!result)
		{
		    SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController());
		}
		
		// The shop receives the active tab's category and a false shop_create_contents value.
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("item_states", m_myBagStates);
		dic.Add("shop_create_contents", false);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", dic);
		// The shop is created before this controller removes itself, so the view stack is never
		// left without this screen or the shop.
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
		
	}
	
	//-------------------------------------------------------------------------------------------------------
	// 설명 : 보유 낚시장비 슬롯을 늘려 플러스 해주는 값과 슬롯의 수를 표시해준다.
	//-------------------------------------------------------------------------------------------------------
	private void setMyBagExtendInfo()
	{
		// 낚시장비 가방을 늘려서 플러스 해준다.
		m_uiMyBagPlus.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_slot_01", m_extendSize); 
		//현재 장비의 가지고 있는 슬롯의 갯수를 표시해준다.
		m_uiMyBagSize.text = "(" + SingletonMonoBehaviour<AppController>.Instance.UserItemCount + " / " + m_bagSize + ")" ;
	}
	
	//--------------------------------------------------
	// 광고제거 아이템을 구매했을 떄 셋업 하는 부분 
	//--------------------------------------------------
	private void setNoAds()
	{
		// 아이폰x 대응 추가.
		if (SingletonMonoBehaviour<AppController>.Instance.isIphoneX() == true)
		{
			// On iPhone X, the layout from Start is kept unchanged.
			return;
		}
		
		
		// Otherwise the panel's bottom anchor is set to relative 0 and offset 0, and the anchors
		// are resolved again so the change applies at once.
		m_uiMyBagPanel.bottomAnchor.Set(0, 0f);
		m_uiMyBagPanel.ResetAndUpdateAnchors();
	}
}
