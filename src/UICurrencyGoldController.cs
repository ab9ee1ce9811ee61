using System;
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using UnityEngine;

/// <summary>
/// Gold shop screen. It loads gold packs from the server, shows each pack's base and bonus amounts
/// on a fixed set of buttons, checks the player's balance before buying, and offers a rewarded ad
/// for gold.
/// </summary>
public class UICurrencyGoldController : UICurrencyBaseController
{
    /// <summary>
    /// 금화 상점 타이틀 텍스트
    /// </summary>
    public UILabel m_title;

    /// <summary>
    /// 금화 상점 - 닫기 (텍스트)
    /// </summary>
    public UILabel m_close;

    /// <summary>
    /// 상점 아이템 데이터 오브젝트 (현재 상점의 아이템들을 가리고 있는 오브젝트 인덱스 참조)
    /// </summary>
    private StoreShopData m_storeShopData;

    /// <summary>
    /// 아이템 상세정보
    /// </summary>
    private UIItemShopDetailData m_uiItemShopDetailData;

    /// <summary>
    /// 블럭
    /// </summary>
    public UISprite m_allBlock;

    /// <summary>
    /// 광고 보기 글씨
    /// </summary>
    public UILabel m_adsShowLabel;

    /// <summary>
    /// 광고 보기 가격 글씨
    /// </summary>
    public UILabel m_adsPriceLabel;

    /// <summary>
    /// 광고 보상 보기 글씨
    /// </summary>
    public UILabel m_adsGoldRewardLabel;

    /// <summary>
    /// 광고 보상 최소
    /// </summary>
    private long m_adsGoldRewardMin;

    /// <summary>
    /// 광고 보상 최대
    /// </summary>
    private long m_adsGoldRewardMax;

    /// <summary>
    /// 상점에 준비 되어질 아이템의 가격 및 아이템 관련 실질 수정된 수치가 들어가 있는 자료구조
    /// </summary>
    private List<IDictionary> m_goldShopItemDic = new List<IDictionary>();

    /// <summary>
    /// 상점에 준비 되어질 번들 오브젝트의 버튼 리스트
    /// </summary>
    public List<UIButton> m_uiGoldShopButtonList = new List<UIButton>();

    /// <summary>
    /// 콘텐츠 체크 여부
    /// </summary>
    public bool m_isCheckCreateContents = true;

    /// <summary>
    /// 보너스 금화 리스트
    /// </summary>
    private List<long> m_bonusGoldList = new List<long>();

    /// <summary>
    /// 체크 팝업의 콜백
    /// </summary>
    /// <param name="dic">되돌려 받아오는 파라미터</param>
    private void CheckPopupCallBack(Dictionary<string, object> dic)
    {
        // Runs when a check popup closes. Only a bool under "check_return" changes the flag. A
        // null dictionary, or one without the key, leaves it as it was.
        if (dic != null)
        {
            if (dic.ContainsKey("check_return") == true)
            {
                // 콘텐츠 생성을 체크한다
                m_isCheckCreateContents = (bool)dic["check_return"];
            }
        }
    }

    #region UCC - 유니티 라이프 사이클 관련

    /// <summary>
    /// 초기화시 한번 실행된다.(단, 최초 로드시에만 실행이 되며, 씬 하나당 한번만 실행된다)
    /// </summary>
    private void Awake()
    {
        // Bonus amounts in button order, largest first. They match the packs after sortCallBack
        // puts the largest item_count first, so index i here must stay aligned with button i. The
        // list needs at least as many entries as m_uiGoldShopButtonList.
        m_bonusGoldList.Add(76400);
        m_bonusGoldList.Add(48600);
        m_bonusGoldList.Add(15400);
        m_bonusGoldList.Add(8300);
        m_bonusGoldList.Add(2100);
        m_bonusGoldList.Add(400);
        m_bonusGoldList.Add(0);
    }

    /// <summary>
    /// 최초 로드시 한번만 실행이 된다
    /// </summary>
    private void Start()
    {
        m_title.text = TableManager.Instance.GetString("name_item_currency_gold") + " " + TableManager.Instance.GetString("lobby_menu_main_stroe");

        m_close.text = TableManager.Instance.GetString("lobby_profile_03");

        m_adsShowLabel.text = TableManager.Instance.GetString("advertising_bonus_02");

        m_adsPriceLabel.text = TableManager.Instance.GetString("store_item_common_07");
    }

    /// <summary>
    /// 3D/2D의 콘텐트를 화면에 표시하기 위해 호출된다
    /// </summary>
    public override void CreateContents()
    {
        // 블럭 오브젝트를 비활성화한다.
        m_allBlock.gameObject.SetActive(false);

		// Clears the gold event flag and callback every time the screen opens, so no gold event
		// callback from earlier stays attached to this screen.
		ScheduleManager.Instance.isCheckGoldEvent = false;
		ScheduleManager.Instance.UpdateGoldEventCallBack = null;

        {
            // An intent that carries "detail_data" is dropped here, so it is not applied again on
            // a later CreateContents.
            if (this.Intent != null)
            {
                if (this.Intent.ContainsKey("detail_data") == true)
                {
                    this.Intent = null;
                }
            }
        }

        // 기존 처럼 콘텐트를 생성한다.
        {
            // A false flag means the last action was a cancelled popup or a finished purchase.
            // That call skips the server reload once and resets the flag, so the next
            // CreateContents reloads as usual.
            if (m_isCheckCreateContents == false)
            {
                m_isCheckCreateContents = true;
            }
            else
            {
                long uidIdx = AppController.Instance.UIdx;
                string admitCode = AppController.Instance.AdmitCode;

                // 네트워크 통신
                Packet.StoreGold(uidIdx, admitCode, this.gameObject, StoreGoldCallBack);

                startAdsRemainTimeCheck();
            }
        }
    }

    /// <summary>
    /// 골드 상점에 대한 리스트 요청에 대한 콜백
    /// </summary>
    /// <param name="json">응답 json</param>
    private void StoreGoldCallBack(IDictionary json)
    {
        // Code 1000 is the only success value checked. Any other code goes to the shared error
        // handler and the shop is left as it was.
        long resultCode = (long)json["code"];

        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            SetStoreGoldData(json);

            // 상점에 표시될 리스트들 설정
            SetStoreGold();
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// 골드 상점에 대한 리스트 셋팅
    /// </summary>
    /// <param name="dic">받은 리스트</param>
    private void SetStoreGoldData(IDictionary dic)
    {
        // The list is rebuilt from scratch on each response. An empty "golds" list leaves it
        // empty, and SetStoreGold then fails when it indexes into it.
        IList goldList = (IList)dic["golds"];

        // 초기화
        m_goldShopItemDic.Clear();

        if (goldList.Count > 0)
        {
            for (int count = 0; count < goldList.Count; count++)
            {
                IDictionary json = (IDictionary)goldList[count];

                m_goldShopItemDic.Add(json);
            }

            m_goldShopItemDic.Sort(sortCallBack);
        }

        // The next ad time and the reward range come from the same response as the pack list. The
        // label shows the range, for example "1,000 ~ 5,000" followed by the currency name.
        AppController.Instance.adsNextGoldDate = (string)dic["adsNextGoldDate"];
        m_adsGoldRewardMin = (long)dic["min_ads_gold"];
		m_adsGoldRewardMax = (long)dic["max_ads_gold"];
		m_adsGoldRewardLabel.text = Util.GetComma(m_adsGoldRewardMin) + " ~ " + Util.GetComma(m_adsGoldRewardMax) + " " + TableManager.Instance.GetString("store_currency_name_01");
	}

    /// <summary>
    /// 정보에 대한 정렬(아이템 개수가 많은 순서)
    /// </summary>
    /// <param name="compare1">비교할 정보</param>
    /// <param name="compare2">비교가 될 정보</param>
    /// <returns>비교 결과(compare의 결과에 따라서 높은 순서대로 혹은 낮은 순서대로 정렬한다)</returns>
    private int sortCallBack(IDictionary compare1, IDictionary compare2)
    {
        // Sorts by item_count in descending order, so the biggest pack lands on the first button
        // and lines up with the largest entry in m_bonusGoldList. Equal counts return 0, and
        // List.Sort does not keep their original order.
        long sortFirst = (long)compare1["item_count"];

        long sortSecond = (long)compare2["item_count"];

        if (sortFirst > sortSecond)
        {
            return -1;
        }
        else if (sortFirst < sortSecond)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// 골드 상점에 대한 리스트 셋팅(서버와 직접적으로 연결 됨)
    /// </summary>
    private void SetStoreGold()
    {
        // Walks the buttons, not the data. This assumes the server sends at least as many packs as
        // there are buttons and that m_bonusGoldList has one entry per button.
        for (int count = 0; count < m_uiGoldShopButtonList.Count; count++)
        {
            IDictionary shopData = m_goldShopItemDic[count];

            // 데이터 셋팅
            long shopIdx = (long)shopData["idx"];
            string itemType = (string)shopData["item_type"];
            long itemIdx = (long)shopData["item_idx"];
            long itemCount = (long)shopData["item_count"];
            string priceType = (string)shopData["price_type"];
            long price = (long)shopData["price"];

            // 검색
            GameObject shopListButton = m_uiGoldShopButtonList[count].gameObject;

            // item_count already includes the bonus, so the base amount is the count minus the
            // bonus. For example, 100,000 with a bonus of 76,400 shows "23,600" and "+ 76,400".
            long bonusGoldData = m_bonusGoldList[count];
            UILabel labelGetBuy = Util.GetComponentInChildren<UILabel>(shopListButton, "Label(GetBuy)");
            UILabel labelGetPlus = Util.GetComponentInChildren<UILabel>(shopListButton, "Label(GetPlus)");
            UILabel labelPrice = Util.GetComponentInChildren<UILabel>(shopListButton, "Label(Price)");
            UISprite goldIcon = Util.GetComponentInChildren<UISprite>(shopListButton, "Sprite(GoldIcon)");
            UISprite cashIcon = Util.GetComponentInChildren<UISprite>(shopListButton, "Sprite(CashIcon)");

            // 재화 보상 텍스트 - 기본 수량(보너스를 뺀 수량)과 보너스 수량
            labelGetBuy.text = Util.GetComma(itemCount - bonusGoldData) + " " + TableManager.Instance.GetString("name_item_ui_common_01");
            labelGetPlus.text = "+ " + Util.GetComma(bonusGoldData) + " " + TableManager.Instance.GetString("name_item_ui_common_01");
            labelPrice.text = Util.GetComma(price);

            // A zero bonus (the last button) hides the "+" label instead of showing "+ 0".
            if (bonusGoldData == 0)
            {
                labelGetPlus.text = string.Empty;
            }

            // 재화 가격 텍스트	
            if (priceType == "g")
            {
                // 골드
                goldIcon.gameObject.SetActive(true);
                cashIcon.gameObject.SetActive(false);
            }
            else if (priceType == "c")
            {
                // 캐쉬
                goldIcon.gameObject.SetActive(false);
                cashIcon.gameObject.SetActive(true);
            }

            // 상점 리스트 버튼에 데이터 저장해 넣기
            shopListButton.gameObject.AddComponent<UIItemShopDetailData>();

            // The pack's shop data is stored on the button itself. OnBuyGoldClick reads it back
            // from the clicked button through GetComponentInParent.
            UIItemShopDetailData uiItemShopDetailData = shopListButton.gameObject.GetComponent<UIItemShopDetailData>();

            uiItemShopDetailData.m_shopIdx = shopIdx;
            uiItemShopDetailData.m_itemType = itemType;
            uiItemShopDetailData.m_itemIdx = itemIdx;
            uiItemShopDetailData.m_itemCount = itemCount;
            uiItemShopDetailData.m_priceType = priceType;
            uiItemShopDetailData.m_price = price;
        }
    }

    /// <summary>
    /// 3D/2D의 콘텐트를 제거/소멸시키기 위해 호출된다.
    /// </summary>
    public override void DestroyContents()
    {
		// Clears the gold event hook, lets the ad manager tear down its content, and sets the flag
		// that tells the view manager not to rebuild content.
		ScheduleManager.Instance.isCheckGoldEvent = false;
		ScheduleManager.Instance.UpdateGoldEventCallBack = null;

        AdManager.Instance.destroyContents();

        ViewControllerManager.Instance.IsCheckDontCreateContents = true;
    }
    #endregion

    #region 닫기 버튼
    /// <summary>
    /// 금화 상점 - 닫기 버튼을 눌렀을 경우 상점 해당 페이지에 대한 컨트롤러 종료
    /// </summary>
    public void OnCloseGoldStoreClick()
	{
		// Clears the gold event hook before the controller is removed.
		ScheduleManager.Instance.isCheckGoldEvent = false;
		ScheduleManager.Instance.UpdateGoldEventCallBack = null;

		ViewControllerManager.Instance.RemoveViewController(this);
	}
    #endregion

    // 골드 구입 클릭
    public void OnBuyGoldClick()
    {
        // 클릭한 부분에서 상점 아이템 정보를 가져온다.
        UIItemShopDetailData uiItemShopDetailData = UIButton.current.GetComponentInParent<UIItemShopDetailData>();
        // Returns without doing anything when the clicked button has no shop data, for example
        // before the first server response has filled in the buttons.
        m_uiItemShopDetailData = uiItemShopDetailData;

        if (m_uiItemShopDetailData != null)
        {
            // 변수 생성 및 초기화
            long shopIdx = m_uiItemShopDetailData.m_shopIdx;
            string itemType = m_uiItemShopDetailData.m_itemType;
            long itemIdx = m_uiItemShopDetailData.m_itemIdx;
            long itemCount = m_uiItemShopDetailData.m_itemCount;
            string priceType = m_uiItemShopDetailData.m_priceType;
            long price = m_uiItemShopDetailData.m_price;

            string item_information_titleText = string.Empty;
            string messageText = string.Empty;

			// The title gets a name and count only for currency items. Any other type leaves an
			// empty title line in the confirm message.
			if (itemType == Global.ItemType.currency.ToString())
			{
				TBCurrency TBCurrencyInformation = TableManager.Instance.GetCurrency(itemIdx);

				if (TBCurrencyInformation != null)
				{
					item_information_titleText = TableManager.Instance.GetString(TBCurrencyInformation.NameCode);

                    string count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");

					item_information_titleText += count;
				}
			}

            // 구매 하려는 아이템에 대한 구매가 가능한지 체크 한다.(재화 체크)
            bool checkBool = CheckGoldPurchase(priceType, price, itemType);

            // 모두 가능 하다면
            if (checkBool == true)
            {
                messageText = item_information_titleText + "\n\n" + TableManager.Instance.GetString("store_button_01_popup_01");

                // The purchase request is sent only after the player confirms. shopIdx is captured
                // from the button that was clicked.
                UIMessageBoxController.DelegateOk delegateOk = () =>
                {
                    // ------------------------- 구매 진행 ------------------------
                    // 보내는 값에 데이터 처리
                    long uidIdx = AppController.Instance.UIdx;
                    string admitCode = AppController.Instance.AdmitCode;
                    long itemshopIdx = shopIdx;

                    // 네트워크 통신
                    Packet.ShopBuy(uidIdx, admitCode, itemshopIdx, this.gameObject, GoldShopPurchaseCallBack);
                };

                // Cancelling sets the flag so the next CreateContents skips one server reload.
                UIMessageBoxController.DelegateCancel delegateCancel = () =>
                {
                    m_isCheckCreateContents = false;
                };

                // 구입하시겠습니다.
                ViewControllerManager.Instance.ShowMessageBox(TableManager.Instance.GetString("store_button_01"), messageText, this.gameObject, delegateOk, delegateCancel);
            }
        }
    }

    /// <summary>
    /// 골드 상점 구입에 대한 리스트 요청에 대한 콜백
    /// </summary>
    /// <param name="json">응답 json</param>
    private void GoldShopPurchaseCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];

        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            // After a successful buy, the flag skips one reload, and the new balance comes from
            // the purchase response instead.
            m_isCheckCreateContents = false;

            AppController.Instance.RecvCommonCurrency(json);

			ViewControllerManager.Instance.UpdateCash();

            string getText = TableManager.Instance.GetString("common_ui_buy_01");

            ViewControllerManager.Instance.ShowToast(getText, Global.ToastType.toast_default);
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// 선택한 장비에 대한 언어 및 가격을 체크 한다
    /// </summary>
    /// <param name="priceType">제화 종류(g, c, f)</param>
    /// <param name="price">제화 가격</param>
    /// <returns>가능(true) - 불가능(false)</returns>
    private bool CheckGoldPurchase(string priceType, long price, string itemType)
    {
        // 변수 생성 및 초기화
        long playData = 0;
        // Returns false and shows a shortage popup when the balance for priceType is below price.
        // A priceType other than "g" or "c" compares price against 0, so any positive price fails
        // and no popup is shown.
        string item_information_titleText = TableManager.Instance.GetString("ingame_ui_ready_05");
        string messageText = string.Empty;

        // 부족한 정보의 이름
        string emeryInformationPriceString = string.Empty;

        if (priceType == "g")
        {
            playData = AppController.Instance.Gold;
            emeryInformationPriceString = TableManager.Instance.GetString("name_item_currency_gold");
        }
        else if (priceType == "c")
        {
            playData = AppController.Instance.Cash;
            emeryInformationPriceString = TableManager.Instance.GetString("name_item_currency_cash");
        }

        if (playData < price)
        {
            messageText = TableManager.Instance.GetString("system_message_emety", emeryInformationPriceString) + "\n\n" + TableManager.Instance.GetString("system_message_qucikgoing");

            UIMessageBoxController.DelegateOk delegateOk = () =>
            {
                if (priceType == "g")
                {
                    // The OK button opens the store for the missing currency and marks the content
                    // as not to be rebuilt.
                    ViewControllerManager.Instance.CreateViewController("Panel(UIGoldStore)", null);
                }
                else if (priceType == "c")
                {
                    ViewControllerManager.Instance.CreateViewController("Panel(UICashStore)", null);
                }

                ViewControllerManager.Instance.IsCheckDontCreateContents = true;
            };

            UIMessageBoxController.DelegateCancel delegateCancel = () =>
            {
                m_isCheckCreateContents = false;
            };

            if (priceType == "g")
            {
                // The gold shortage popup uses the ads message box type. The cash shortage popup
                // uses the default type.
                ViewControllerManager.Instance.ShowMessageBox(item_information_titleText, messageText, this.gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_ads_gold);
            }
            else if (priceType == "c")
            {
                ViewControllerManager.Instance.ShowMessageBox(item_information_titleText, messageText, this.gameObject, delegateOk, delegateCancel);
            }
            
            return false;
        }

        return true;
    }

    /// <summary>
    /// 보너스 금화에 대한 텍스트
    /// </summary>
    /// <param name="diffTime">남은 날짜와 시간의 차이 값</param>
    /// <returns>해당 텍스트</returns>
    private string SetGoldEventTime(long diffTime)
    {
        long diffHour = 0;

        string diff = string.Empty;
        string diffTimeText = string.Empty;

        string dayText = TableManager.Instance.GetString("ingame_ui_message_06");

        // Converts seconds to whole hours, and a value of 0 or less counts as 0 hours. Above 24
        // hours it shows whole days, so 90,000 s is 25 h, which shows as 1 day. Otherwise it shows
        // the hours, with a minimum of 1, so 3,000 s is 0 h, which shows as 1.
        if (diffTime > 0)
        {
            diffHour = diffTime / 3600;
        }

        if (diffHour > 24)
        {
            // 24시간보다 크다 - 시간을 일로 변환한다.
            diff = (diffHour / 24).ToString();
            dayText = TableManager.Instance.GetString("ingame_ui_message_06");

            diffTimeText = diff + dayText;
        }
        else
        {
            // 24시간 이하, 그대로 해당 시간으로 써준다.
            if (diffHour > 0)
            {
                diff = diffHour.ToString();
            }
            else
            {
                diff = "1";
            }
            
            dayText = TableManager.Instance.GetString("event_text_03", diff);

            diffTimeText = dayText;
        }

        return diffTimeText;
    }

    /// <summary>
    /// 광고 보상과 같이 상점의 정보가 변경 됐을 경우 갱신 처리 해주는 부분
    /// </summary>
    private void ResetGoldStore()
    {
        // Rerunning CreateContents reloads the pack list and the ad data after an ad reward. It
        // only reloads if m_isCheckCreateContents is true.
        CreateContents();
    }
	

	private void Update () {
        
	}

    /// <summary>
    /// 금화 광고 보기를 눌렀을 경우 실행 되는 부분
    /// </summary>
    public void OnShowAdsGoldClick()
    {
        // Needs a UIAdHelper on the same GameObject. ResetGoldStore runs as the reward callback.
        UIAdHelper uiAdHelper = this.GetComponent<UIAdHelper>();

        uiAdHelper.showGoldReward(ResetGoldStore);
    }

    /// <summary>
    /// Gives the base controller the next-ad time for the gold ad, which startAdsRemainTimeCheck
    /// uses.
    /// </summary>
    protected override string getAdsNextDate()
    {
        return AppController.Instance.adsNextGoldDate;
    }
}
