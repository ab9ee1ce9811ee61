using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using UnityEngine;

/// <summary>
/// Bait-hook shop screen. It works the same way as the gold shop, with hook packs, a hook bonus
/// table and a hook rewarded ad.
/// </summary>
public class UICurrencyHookController : UICurrencyBaseController
{
    /// <summary>
    /// 훅 상점 타이틀 텍스트
    /// </summary>
    public UILabel m_title;

    /// <summary>
    /// 훅 상점 - 닫기 (텍스트)
    /// </summary>
    public UILabel m_close;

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
    public UILabel m_adsHookRewardLabel;

    /// <summary>
    /// 광고 보상 최소
    /// </summary>
    private long m_adsHookRewardMin;

    /// <summary>
    /// 광고 보상 최대
    /// </summary>
    private long m_adsHookRewardMax;

    /// <summary>
    /// 상점에 준비 되어질 아이템의 가격 및 아이템 관련 실질 수정된 수치가 들어가 있는 자료구조
    /// </summary>
    private List<IDictionary> m_hookShopItemDic = new List<IDictionary>();

    /// <summary>
    /// 상점에 준비 되어질 번들 오브젝트의 버튼 리스트
    /// </summary>
    public List<UIButton> m_uiHookShopButtonList = new List<UIButton>();

    /// <summary>
    /// 보너스 훅 리스트
    /// </summary>
    private List<long> m_bonusHookList = new List<long>();

    /// <summary>
    /// 콘텐츠 체크 여부
    /// </summary>
    public bool m_isCheckCreateContents = true;

    /// <summary>
    /// 체크 팝업의 콜백
    /// </summary>
    /// <param name="dic">되돌려 받아오는 파라미터</param>
    private void CheckPopupCallBack(Dictionary<string, object> dic)
    {
        // Only a bool under "check_return" changes the flag. A null dictionary, or one without the
        // key, leaves it as it was.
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
        // Unlike the gold shop, the labels are set in Awake, so the string table must already be
        // loaded when this object wakes.
        m_title.text = TableManager.Instance.GetString("name_item_currency_hook") + " " + TableManager.Instance.GetString("lobby_menu_main_stroe");

        m_close.text = TableManager.Instance.GetString("lobby_profile_03");

        // Hook bonus amounts, largest first, one per button in sorted pack order. The list needs
        // at least as many entries as m_uiHookShopButtonList.
        m_bonusHookList.Add(200);
        m_bonusHookList.Add(100);
        m_bonusHookList.Add(30);
        m_bonusHookList.Add(10);
        m_bonusHookList.Add(3);
        m_bonusHookList.Add(1);
        m_bonusHookList.Add(0);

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

        {
            // An intent that carries "detail_data" is dropped here, so it is not applied again
            // later.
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
            // A false flag skips the server reload once and resets the flag, so the next
            // CreateContents reloads.
            if (m_isCheckCreateContents == false)
            {
                m_isCheckCreateContents = true;
            }
            else
            {
                long uidIdx = AppController.Instance.UIdx;
                string admitCode = AppController.Instance.AdmitCode;

                // 네트워크 통신
                Packet.ShopHook(uidIdx, admitCode, this.gameObject, ShopHookCallBack);

                startAdsRemainTimeCheck();
            }
        }
    }

    /// <summary>
    /// 훅 상점에 대한 리스트 요청에 대한 콜백
    /// </summary>
    /// <param name="json">응답 json</param>
    private void ShopHookCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];

        // Unlike the gold shop, the ad fields are read only on success and only after the buttons
        // have been filled in.
        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            SetHookShopData(json);

            // 상점에 표시될 리스트들 설정
            SetHookShop();

            AppController.Instance.adsNextHookDate = (string)json["adsNextHookDate"];
            m_adsHookRewardMin = (long)json["min_ads_hook"];
            m_adsHookRewardMax = (long)json["max_ads_hook"];
            // The reward range is shown with the item unit string, for example "5 ~ 20" followed
            // by the unit.
            m_adsHookRewardLabel.text = Util.GetComma(m_adsHookRewardMin) + " ~ " + Util.GetComma(m_adsHookRewardMax) + " " + TableManager.Instance.GetString("name_item_ui_common_01");
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// 훅 상점에 대한 리스트 셋팅
    /// </summary>
    /// <param name="dic">받은 리스트</param>
    private void SetHookShopData(IDictionary dic)
    {
        // Rebuilt from scratch on each response. An empty "hooks" list leaves it empty, and
        // SetHookShop then fails when it indexes into it.
        IList hookList = (IList)dic["hooks"];

        // 초기화
        m_hookShopItemDic.Clear();

        if (hookList.Count > 0)
        {
            for (int count = 0; count < hookList.Count; count++)
            {
                IDictionary json = (IDictionary)hookList[count];

                m_hookShopItemDic.Add(json);
            }

            m_hookShopItemDic.Sort(sortCallBack);
        }
    }

    /// <summary>
    /// 정보에 대한 정렬(아이템 개수가 많은 순서)
    /// </summary>
    /// <param name="compare1">비교할 정보</param>
    /// <param name="compare2">비교가 될 정보</param>
    /// <returns>비교 결과(compare의 결과에 따라서 높은 순서대로 혹은 낮은 순서대로 정렬한다)</returns>
    private int sortCallBack(IDictionary compare1, IDictionary compare2)
    {
        // Sorts by item_count in descending order so that the packs line up with m_bonusHookList
        // by index.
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
    /// 3D/2D의 콘텐트를 제거/소멸시키기 위해 호출된다.
    /// </summary>
    public override void DestroyContents()
    {
        // Lets the ad manager tear down its content and sets the flag that tells the view manager
        // not to rebuild content.
        AdManager.Instance.destroyContents();

        ViewControllerManager.Instance.IsCheckDontCreateContents = true;
    }
    #endregion

    #region 닫기 버튼
    /// <summary>
    /// 훅 상점 - 닫기 버튼을 눌렀을 경우 상점 해당 페이지에 대한 컨트롤러 종료
    /// </summary>
    public void OnCloseHookStoreClick()
    {
        ViewControllerManager.Instance.RemoveViewController(this);
    }
    #endregion

    // 상점 세팅
    /// <summary>
    /// 훅 상점에 대한 리스트 셋팅(서버와 직접적으로 연결 됨)
    /// </summary>
    private void SetHookShop()
    {
        // Walks the buttons, so the server must send at least as many hook packs as there are
        // buttons.
        for (int count = 0; count < m_uiHookShopButtonList.Count; count++)
        {
            IDictionary shopData = m_hookShopItemDic[count];

            // 데이터 셋팅
            long shopIdx = (long)shopData["idx"];
            string itemType = (string)shopData["item_type"];
            long itemIdx = (long)shopData["item_idx"];
            long itemCount = (long)shopData["item_count"];
            string priceType = (string)shopData["price_type"];
            long price = (long)shopData["price"];

            // 검색
            GameObject shopListButton = m_uiHookShopButtonList[count].gameObject;

            // The base amount is item_count minus the bonus. For example, 230 with a bonus of 200
            // shows "30" and "+ 200".
            long bonusHookData = m_bonusHookList[count];
            UILabel labelGetBuy = Util.GetComponentInChildren<UILabel>(shopListButton, "Label(GetBuy)");
            UILabel labelGetPlus = Util.GetComponentInChildren<UILabel>(shopListButton, "Label(GetPlus)");
            UILabel labelPrice = Util.GetComponentInChildren<UILabel>(shopListButton, "Label(Price)");
            UISprite goldIcon = Util.GetComponentInChildren<UISprite>(shopListButton, "Sprite(GoldIcon)");
            UISprite cashIcon = Util.GetComponentInChildren<UISprite>(shopListButton, "Sprite(CashIcon)");

            // 재화 보상 텍스트 - 기본 수량(보너스를 뺀 수량)과 보너스 수량
            labelGetBuy.text = Util.GetComma(itemCount - bonusHookData) + " " + TableManager.Instance.GetString("name_item_ui_common_01");
            labelGetPlus.text = "+ " + Util.GetComma(bonusHookData) + " " + TableManager.Instance.GetString("name_item_ui_common_01");
            labelPrice.text = Util.GetComma(price);

            // A zero bonus hides the "+" label.
            if (bonusHookData == 0)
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

            // The pack's shop data is stored on the button so that OnHookShopPurchaseClick can
            // read it back.
            UIItemShopDetailData uiItemShopDetailData = shopListButton.gameObject.GetComponent<UIItemShopDetailData>();

            uiItemShopDetailData.m_shopIdx = shopIdx;
            uiItemShopDetailData.m_itemType = itemType;
            uiItemShopDetailData.m_itemIdx = itemIdx;
            uiItemShopDetailData.m_itemCount = itemCount;
            uiItemShopDetailData.m_priceType = priceType;
            uiItemShopDetailData.m_price = price;
        }
    }


    // 훅 구입 클릭
    public void OnHookShopPurchaseClick()
    {
        // 클릭한 부분에서 상점 아이템 정보를 가져온다.
        UIItemShopDetailData uiItemShopDetailData = UIButton.current.GetComponentInParent<UIItemShopDetailData>();
        m_uiItemShopDetailData = uiItemShopDetailData;

        // Returns without doing anything when the clicked button carries no shop data.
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
            bool checkBool = CheckHookPurchase(priceType, price, itemType);

            // 모두 가능 하다면
            if (checkBool == true)
            {
                messageText = item_information_titleText + "\n\n" + TableManager.Instance.GetString("store_button_01_popup_01");

                // The buy request is sent only after the player confirms, using the captured
                // shopIdx.
                UIMessageBoxController.DelegateOk delegateOk = () =>
                {
                    // ------------------------- 구매 진행 ------------------------
                    // 보내는 값에 데이터 처리
                    long uidIdx = AppController.Instance.UIdx;
                    string admitCode = AppController.Instance.AdmitCode;
                    long itemShopIdx = shopIdx;

                    // 네트워크 통신
                    Packet.ShopBuy(uidIdx, admitCode, itemShopIdx, this.gameObject, HookShopPurchaseCallBack);
                };

                // Cancelling sets the flag so the next CreateContents skips one reload.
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
    /// 훅 상점 구입에 대한 리스트 요청에 대한 콜백
    /// </summary>
    /// <param name="json">응답 json</param>
    private void HookShopPurchaseCallBack(IDictionary json)
    {
        long resultCode = (long)json["code"];

        if (resultCode == (long)NetTable.ResultInfo.success)
        {
            // After a successful buy, one reload is skipped and the balances come from the
            // response.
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
    private bool CheckHookPurchase(string priceType, long price, string itemType)
    {
        // 변수 생성 및 초기화
        long playData = 0;
        // Returns false and shows a shortage popup when the balance is below price. Any priceType
        // other than "g" or "c" is compared against a balance of 0.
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
                // The gold shortage popup uses the ads message box type, and the cash shortage
                // popup uses the default type.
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
    /// 훅 광고 보기를 눌렀을 경우 실행 되는 부분
    /// </summary>
    public void OnShowAdsHookClick()
    {
        // Needs a UIAdHelper on the same GameObject. The store is refreshed through ResetHookStore
        // after the ad reward.
        UIAdHelper uiAdHelper = this.GetComponent<UIAdHelper>();

        uiAdHelper.showHookReward(ResetHookStore);
    }

    /// <summary>
    /// 훅(낚시포인트) 상점 정보를 갱신한다.
    /// </summary>
    private void ResetHookStore()
    {
        CreateContents();
    }

    /// <summary>
    /// Gives the base controller the next-ad time for the hook ad.
    /// </summary>
    protected override string getAdsNextDate()
    {
        return AppController.Instance.adsNextHookDate;
    }
}
