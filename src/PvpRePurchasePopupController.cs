/*
 * Shows a popup that lets the player repair a rod or reel, or buy more fishing line or bait, using
 * the detail data passed in the "ready_equip_detail" intent entry. CreateContents reads that
 * entry, then SetRePurchasePopup fills the labels and icon and shows the one button that fits the
 * item type. The click handlers check the player's gold or cash, send a repair or buy packet, and
 * the callbacks update currency, show a toast and close the popup. Three flags carry state between
 * calls: m_isCheckSever and m_isCheckCreateContents decide whether the next CreateContents
 * rebuilds the view, and m_isCheckRePurchase is handed back through IntentReturn on destroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenderex;
using Zenderex.Network;

public class PvpRePurchasePopupController : ViewController
{
    // Reference
    [SerializeField]
    private ReadyEquipDetailData m_readyEquipDetailData;

    // Container
    public UILabel m_uiTitle;
    public UITexture m_uiItemIcon;
    public UILabel m_uiCount;
    public UILabel m_uiName;
    public UILabel m_uiValue;

    public UIButton m_uiReRepairButton;
    public UILabel m_uiReRepair;
    public UIButton m_uiRePurchaseButton;
    public UILabel m_uiRePurchase;

    public UISprite m_uiGoldIcon;
    public UISprite m_uiCashIcon;

    // 서버 체크
    private bool m_isCheckSever = false;
    /// <summary>
    /// Set only by a successful repair or buy callback; DestroyContents returns it to the opener
    /// under "repurchase_ok".
    /// </summary>
    private bool m_isCheckRePurchase = false;
    /// <summary>
    /// Starts true; a cancelled insufficient-currency message box clears it, so the next
    /// CreateContents call returns at once and sets it back to true.
    /// </summary>
    private bool m_isCheckCreateContents = true;

    //============================================================
    // 생성
    //============================================================
    public override void CreateContents()
    {
        // 자원상점 체크
        if (!m_isCheckCreateContents)
        {
            // Skips exactly one call. The view and the stored detail data stay as they are, and
            // the flag is re-armed for later calls.
            m_isCheckCreateContents = true;
            return;
        }

        // 인텐트
        if (Intent != null)
        {
            // The detail data is replaced only when the intent carries this key. Intent is then
            // cleared, so later calls keep the stored m_readyEquipDetailData instead of reading it
            // again.
            if (Intent.ContainsKey("ready_equip_detail"))
            {
                m_readyEquipDetailData = (ReadyEquipDetailData)Intent["ready_equip_detail"];
                Intent = null;
            }
        }

        // 서버 체크
        // 서버 체크가 있는 경우 뷰셋팅 하지 않음.
        if (m_isCheckSever)
        {
            // Both click handlers raise m_isCheckSever before their currency check, and only a
            // successful callback lowers it. After a failed check or an error reply, the next call
            // skips SetRePurchasePopup once and clears the flag.
            m_isCheckSever = false;
        }
        else
        {
            // SetRePurchasePopup reads m_readyEquipDetailData directly, so this path expects an
            // intent to have supplied it at least once.
            SetRePurchasePopup();
        }
    }

    //============================================================
    // 삭제
    //============================================================
    public override void DestroyContents()
    {
        // 인텐트
        Dictionary<string, object> intent = new Dictionary<string, object>();
        // Reports whether a repair or purchase succeeded while the popup was open; it stays false
        // if the player only closed it or every request failed.
        intent.Add("repurchase_ok", m_isCheckRePurchase);
        IntentReturn = intent;
    }

    //============================================================
    // 닫기클릭
    //============================================================
    public void OnRePurchaseCloseClick()
    {
        // Shared by the close button and both success callbacks.
        ViewControllerManager.Instance.RemoveViewController(this);
    }

    //============================================================
    // 도구수리클릭
    //============================================================
    public void OnItemReRepairClick()
    {
        // Does nothing if no detail data was received.
        if (m_readyEquipDetailData != null)
        {
            long itemIdx = m_readyEquipDetailData.m_userItemIdx;
            string itemType = m_readyEquipDetailData.m_itemType;

            // 재화체크
            bool isCheckCurrency = CheckItemRepair();

            // 도구수리
            m_isCheckSever = true;
            // The flag above is raised even when the check fails, so the next CreateContents skips
            // rebuilding the view. A failed check has already shown its own message box, and
            // returning false stops the request here.
            if (isCheckCurrency)
            {
                // The reply arrives later in ToolRepairCallBack, and m_isCheckSever stays true
                // until a success reply clears it.
                Packet.ToolRepair(AppController.Instance.UIdx, AppController.Instance.AdmitCode, itemIdx, itemType, gameObject, ToolRepairCallBack);
            }
        }
    }

    //============================================================
    // 도구수리 콜백
    //============================================================
    private void ToolRepairCallBack(IDictionary json)
    {
        // The reply's "code" entry is read as a long. Any value other than Success goes to the
        // shared error handler and leaves the popup open with m_isCheckSever still set.
        long code = (long)json["code"];
        if (code == (long)Global.CodeCommand.Success)     // CodeCommand.Success = 1000 = 성공
        {
            SoundManager.Instance.PlayOneShot("game_buy_or_repair_ok");

            // Clearing the server flag and marking success before closing means the intent
            // returned on destroy reports repurchase_ok as true.
            m_isCheckSever = false;
            m_isCheckRePurchase = true;
            // RecvToolRepair receives the full reply before the currency labels are refreshed and
            // the popup closes.
            AppController.Instance.RecvToolRepair(json);

            // 재화
            ViewControllerManager.Instance.UpdateCash();

            // 토스트메세지
            string strMessage = TableManager.Instance.GetString("ingame_item_repair_01");     // 수리 했어요!
            ViewControllerManager.Instance.ShowToast(strMessage, Global.ToastType.toast_default, 1.0f, 0f, null, true, 0.1f);

            // 팝업닫기
            OnRePurchaseCloseClick();
        }
        else
        {
            // 기본에러 핸들러
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    //============================================================
    // 아이템재구매클릭
    //============================================================
    public void OnItemRePurchaseClick()
    {
        if (m_readyEquipDetailData != null)
        {
            // Unlike repair, buying uses the catalog item index, list price and price type from
            // the detail data.
            long itemIdx = m_readyEquipDetailData.m_itemIdx;
            long itemPrice = m_readyEquipDetailData.m_itemPrice;
            string itemCurrency = m_readyEquipDetailData.m_itemPriceType;
            string itemType = m_readyEquipDetailData.m_itemType;

            // 재화체크
            bool isCheckCurrency = CheckItemCurrency(itemCurrency, itemPrice);

            // 아이템구매
            m_isCheckSever = true;
            // Same flag rule as repair: the flag is raised before the check, and a failed currency
            // check returns before any packet is sent.
            if (isCheckCurrency)
            {
                long uid = AppController.Instance.UIdx;
                string admitCode = AppController.Instance.AdmitCode;
                // ItemBuyCallBack handles the reply.
                Packet.ItemBuy(uid, admitCode, itemIdx, itemType, gameObject, ItemBuyCallBack);
            }
        }
    }

    //============================================================
    // 아이템구매 콜백
    //============================================================
    private void ItemBuyCallBack(IDictionary json)
    {
        // Handled the same way as ToolRepairCallBack, but with RecvItemBuy and the purchase toast
        // text.
        long code = (long)json["code"];
        if (code == (long)Global.CodeCommand.Success)     // CodeCommand.Success = 1000 = 성공
        {
            SoundManager.Instance.PlayOneShot("game_buy_or_repair_ok");

            m_isCheckSever = false;
            m_isCheckRePurchase = true;
            AppController.Instance.RecvItemBuy(json);

            // 재화
            ViewControllerManager.Instance.UpdateCash();

            // 토스트메세지
            string strMessage = TableManager.Instance.GetString("ingame_item_repair_02");     // 구매 했어요!
            ViewControllerManager.Instance.ShowToast(strMessage, Global.ToastType.toast_default, 1.0f, 0f, null, true, 0.1f);

            // 팝업닫기
            OnRePurchaseCloseClick();
        }
        else
        {
            // 기본에러 핸들러
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    //============================================================
    // 재화체크
    //============================================================
    private bool CheckItemCurrency(string priceType, long price)
    {
        // Compares the player's gold ("g") or cash ("c") with price and returns true if the
        // balance covers it. For any other price type userCurrency stays 0, so a positive price
        // fails with no message box and a price of 0 passes. Example: type "c", price 300 and Cash
        // 250 give 250 < 300, so the cash-store prompt is shown and false is returned.
        long userCurrency = 0;
        string title = TableManager.Instance.GetString("ingame_ui_ready_05");       // 잠시만요!
        string message = string.Empty;
        string currencyName = string.Empty;

        // 골드체크
        if (priceType == "g")
        {
            userCurrency = AppController.Instance.Gold;
            currencyName = TableManager.Instance.GetString("name_item_currency_gold");
        }
        else if (priceType == "c")
        {
            userCurrency = AppController.Instance.Cash;
            currencyName = TableManager.Instance.GetString("name_item_currency_cash");
        }

        // 재화체크
        if (userCurrency < price)
        {
            // 결제창으로 이동
            message = TableManager.Instance.GetString("system_message_emety", currencyName)       // currencyName + "이 부족합니다."
                    + "\n\n" + TableManager.Instance.GetString("system_message_qucikgoing");      // 바로 가시겠습니까?

            // Confirming opens the store for the missing currency and then sets
            // IsCheckDontCreateContents on the view manager.
            UIMessageBoxController.DelegateOk delegateOk = delegate ()
            {
                if (priceType == "g")
                {
                    ViewControllerManager.Instance.CreateViewController("Panel(UIGoldStore)");
                }
                else if (priceType == "c")
                {
                    ViewControllerManager.Instance.CreateViewController("Panel(UICashStore)");
                }
                ViewControllerManager.Instance.IsCheckDontCreateContents = true;
            };

            // 취소시에 파라메터 초기화 세팅
            UIMessageBoxController.DelegateCancel delegateCancel = delegate ()
            {
                // Cancelling makes the next CreateContents on this popup return at once, leaving
                // its view unchanged.
                m_isCheckCreateContents = false;
            };

            // A gold shortage uses the message_ads_gold box type; a cash shortage uses the default
            // type.
            if (priceType == "g")
            {
                ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_ads_gold);
            }
            else if (priceType == "c")
            {
                ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, delegateOk, delegateCancel);
            }
            // Returning false also stops the calling click handler from sending its request.
            return false;
        }
        return true;
    }

    //============================================================
    // 수리체크
    //============================================================
    private bool CheckItemRepair()
    {
        // 리피셋에서는 ReadyEquipData가 없으니 체크
        if (m_readyEquipDetailData == null)
        {
            // Without detail data there is nothing to price, so no repair is allowed.
            return false;
        }

        long itemIdx = m_readyEquipDetailData.m_itemIdx;
        // m_itemCount holds the current durability here, and the repair cost scales with the
        // points missing from the maximum.
        long itemLv = m_readyEquipDetailData.m_itemCount;
        string itemType = m_readyEquipDetailData.m_itemType;

        long maxDurability = 0;
        string message = string.Empty;
        long price = 0;

        if (itemType == Global.ItemType.rod.ToString())
        {
            TBRodEnchant rodEnchant = TableManager.Instance.GetRodEnchant(itemIdx);
            if (rodEnchant != null)
            {
                maxDurability = rodEnchant.Durability;
                // Example: RepairPrice 10, Durability 100 and a current count of 70 give 10 * (100
                // - 70) = 300 gold.
                price = rodEnchant.RepairPrice * (maxDurability - itemLv);
            }
        }
        else if (itemType == Global.ItemType.reel.ToString())
        {
            TBReelEnchant reelEnchant = TableManager.Instance.GetReelEnchant(itemIdx);
            if (reelEnchant != null)
            {
                maxDurability = reelEnchant.Durability;
                price = reelEnchant.RepairPrice * (maxDurability - itemLv);
            }
        }

        // Repair is always paid in gold. For item types other than rod or reel, or when the
        // enchant row is missing, price stays 0 and the check passes.
        if (AppController.Instance.Gold < price)
        {
            string title = TableManager.Instance.GetString("ingame_ui_ready_05");       // 잠시만요!
            string currencyName = TableManager.Instance.GetString("name_item_currency_gold");
            message = TableManager.Instance.GetString("system_message_emety", currencyName)       // currencyName + "이 부족합니다."
                    + "\n\n" + TableManager.Instance.GetString("system_message_qucikgoing");      // 바로 가시겠습니까?

            UIMessageBoxController.DelegateOk delegateOk = delegate ()
            {
                ViewControllerManager.Instance.CreateViewController("Panel(UIGoldStore)");
                ViewControllerManager.Instance.IsCheckDontCreateContents = true;
            };

            // 취소시에 파라메터 초기화 세팅
            UIMessageBoxController.DelegateCancel delegateCancel = delegate ()
            {
                m_isCheckCreateContents = false;
            };

            ViewControllerManager.Instance.ShowMessageBox(title, message, gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_ads_gold);
            return false;
        }
        return true;
    }

    //============================================================
    // 팝업세팅
    //============================================================
    private void SetRePurchasePopup()
    {
        // Both buttons start hidden, and each branch shows only the one that fits the item type.
        // An unknown type leaves neither button shown and all four labels empty.
        m_uiReRepairButton.gameObject.SetActive(false);
        m_uiRePurchaseButton.gameObject.SetActive(false);

        long itemIdx = m_readyEquipDetailData.m_itemIdx;
        long itemLv = m_readyEquipDetailData.m_itemCount;
        long itemPrice = m_readyEquipDetailData.m_itemPrice;
        string itemCurrency = m_readyEquipDetailData.m_itemPriceType;
        string itemType = m_readyEquipDetailData.m_itemType;

        m_uiReRepair.text = TableManager.Instance.GetString("mybag_item_common_button_01");    // 수리하기
        m_uiRePurchase.text = TableManager.Instance.GetString("ingame_ui_text_03");    // 재구매

        string title = string.Empty;
        string itemCount = string.Empty;
        string itemName = string.Empty;
        string itemValue = string.Empty;

        if (itemType == Global.ItemType.rod.ToString())
        {
            // Rods and reels get the repair button, and their count label shows current over
            // maximum durability.
            m_uiReRepairButton.gameObject.SetActive(true);

            title = TableManager.Instance.GetString("mybag_button_02");     // 낚싯대
            title = title + " "+ TableManager.Instance.GetString("mybag_item_common_button_01");     // 수리하기

            TBRodEnchant rodEnchant = TableManager.Instance.GetRodEnchant(itemIdx);
            if(rodEnchant != null)
            {
                TBRod rod = TableManager.Instance.GetRod(rodEnchant.RodIdx);
                if (rod != null)
                {
                    // The name is a plus sign and the enchant level followed directly by the
                    // localized rod name. For example, level 3 becomes "+3" with the name appended
                    // without a space.
                    itemName = "+"+ rodEnchant.Level +"" + TableManager.Instance.GetString(rod.NameCode);
                    Texture2D image = ResourceManager.Instance.LoadItemIcon(Global.ItemType.rod.ToString(), itemIdx);
                    m_uiItemIcon.mainTexture = image;
                }

                itemCount = itemLv + " / " + rodEnchant.Durability;

                // The displayed cost multiplies m_itemPrice by the missing durability: price 5,
                // durability 50 and count 20 give 5 * 30 = 150, formatted through Util.GetComma.
                long repariCost = itemPrice * ( rodEnchant.Durability - itemLv);
                itemValue = Util.GetComma(repariCost);
            }
        }
        else if (itemType == Global.ItemType.reel.ToString())
        {
            m_uiReRepairButton.gameObject.SetActive(true);

            title = TableManager.Instance.GetString("mybag_button_03");     // 릴
            title = title + " " + TableManager.Instance.GetString("mybag_item_common_button_01");     // 수리하기

            TBReelEnchant reelEnchant = TableManager.Instance.GetReelEnchant(itemIdx);
            if (reelEnchant != null)
            {
                TBReel reel = TableManager.Instance.GetReel(reelEnchant.ReelIdx);
                if (reel != null)
                {
                    itemName = "+" + reelEnchant.Level + "" + TableManager.Instance.GetString(reel.NameCode);
                    Texture2D image = ResourceManager.Instance.LoadItemIcon(Global.ItemType.reel.ToString(), itemIdx);
                    m_uiItemIcon.mainTexture = image;
                }

                itemCount = itemLv + " / " + reelEnchant.Durability;

                long repariCost = itemPrice * (reelEnchant.Durability - itemLv);
                itemValue = Util.GetComma(repariCost);
            }
        }
        else if (itemType == Global.ItemType.fish_line.ToString())
        {
            // Fishing line and bait get the re-purchase button. Their count label shows the
            // quantity, and the value is the list price unchanged.
            m_uiRePurchaseButton.gameObject.SetActive(true);

            title = TableManager.Instance.GetString("mybag_button_06");     // 합사
            title = title + " " + TableManager.Instance.GetString("ingame_ui_text_03");     // 재구매

            TBFishLine fishline = TableManager.Instance.GetFishLine(itemIdx);
            if (fishline != null)
            {
                itemName = TableManager.Instance.GetString(fishline.NameCode);

                itemCount = "x  " + itemLv;
                
                itemValue = Util.GetComma(itemPrice);

                Texture2D image = ResourceManager.Instance.LoadItemIcon(Global.ItemType.fish_line.ToString(), itemIdx);
                m_uiItemIcon.mainTexture = image;
            }
        }
        else if (itemType == Global.ItemType.fish_bait.ToString())
        {
            m_uiRePurchaseButton.gameObject.SetActive(true);

            title = TableManager.Instance.GetString("mybag_button_04");     // 미끼
            title = title + " " + TableManager.Instance.GetString("ingame_ui_text_03");     // 재구매

            TBFishBait fishbait = TableManager.Instance.GetFishBait(itemIdx);
            if (fishbait != null)
            {
                itemName = TableManager.Instance.GetString(fishbait.NameCode);

                itemCount = "x  " + itemLv;

                itemValue = Util.GetComma(itemPrice);

                Texture2D image = ResourceManager.Instance.LoadItemIcon(Global.ItemType.fish_bait.ToString(), itemIdx);
                m_uiItemIcon.mainTexture = image;
            }
        }
        
        // The currency icon follows the price type; for any other value both icons keep their
        // previous state.
        if (itemCurrency == "g")
        {
            m_uiGoldIcon.gameObject.SetActive(true);
            m_uiCashIcon.gameObject.SetActive(false);
        }
        else if (itemCurrency == "c")
        {
            m_uiGoldIcon.gameObject.SetActive(false);
            m_uiCashIcon.gameObject.SetActive(true);
        }

        // The labels are written once at the end, so a missing table row leaves its fields as
        // empty strings.
        m_uiTitle.text = title;
        m_uiCount.text = itemCount;
        m_uiName.text = itemName;
        m_uiValue.text = itemValue;
    }
}
