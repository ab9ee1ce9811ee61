/*
 * Purchase panel for one package: it reads packageIdx from the Intent and shows the title, the
 * package's items in a scroll grid, the store price and an optional countdown. Buying takes two
 * steps. onPurchase first asks the server whether the bag has room for the store entry's items,
 * and only on success does it raise m_block and call PurchaseManager.BuyProduct.
 * CashBuyProductCallBack lowers the block; on success it requests gifts, marks the package as
 * purchased in AppController and closes the panel. If the bag is full, the player is offered the
 * bag panel instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class UIPurchasePackageController : ViewController
{
    /// <summary>
    /// 스크롤뷰 프리팹
    /// </summary>
    [SerializeField]
    private GameObject m_scrollItemPrefab;

    /// <summary>
    /// 스크롤뷰
    /// </summary>
    [SerializeField]
    private UIPanel m_scrollViewPanel;

    /// <summary>
    /// 스크롤뷰 차일드
    /// </summary>
    [SerializeField]
    private UIGrid m_scrollViewGrid;

    /// <summary>
    /// 가격
    /// </summary>
    [SerializeField]
    private UILabel m_price;

    /// <summary>
    /// 이름
    /// </summary>
    [SerializeField]
    private UILabel m_title;

    /// <summary>
    /// 구매 블럭
    /// </summary>
    [SerializeField]
    private GameObject m_block;

    /// <summary>
    /// 남은 시간
    /// </summary>
    [SerializeField]
    private UILabel m_remainTime;

    /// <summary>
    /// 구매 버튼
    /// </summary>
    [SerializeField]
    private UIButton m_purchase;

    /// <summary>
    /// Set in setPrice from the package row before the store lookup, so it holds the index even
    /// when no store row exists; the inventory check and BuyProduct both use it.
    /// </summary>
    private long m_storeIdx;

    /// <summary>
    /// Filled from the store row's GoogleProductId only when that row exists.
    /// </summary>
    private string m_productIdx;

    /// <summary>
    /// Package index from the Intent; after a successful purchase it is passed to setPurchase.
    /// </summary>
    private int m_packageIdx;

    /// <summary>
    /// View Controller가 생선될 때 호출되는 함수
    /// </summary>
    public override void CreateContents()
    {
        // Without an Intent, a packageIdx key or a table row, the panel keeps its prefab contents.
        if (null != Intent)
        {
            if (true == Intent.ContainsKey("packageIdx"))
            {
                // The boxed value must be an int; a boxed long here would make the unboxing cast
                // throw.
                m_packageIdx = (int)Intent["packageIdx"];

                TBPackage tbPackage = SingletonMonoBehaviour<TableManager>.Instance.getPackage(m_packageIdx);
                if (null != tbPackage)
                {
                    setTitle(tbPackage.nameCode);
                    setScrollItems(m_packageIdx);
                    setPrice(tbPackage);
                    setRemainTime(m_packageIdx);
                }
            }
        }
    }

    /// <summary>
    /// 제목 설정
    /// </summary>
    private void setTitle(string nameCode)
    {
        m_title.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(nameCode);
    }

    /// <summary>
    /// 가격 설정
    /// </summary>
    private void setPrice(TBPackage tbPackage)
    {
        m_storeIdx = tbPackage.storeIdx;

        TBStore tbStore = SingletonMonoBehaviour<TableManager>.Instance.GetStore(tbPackage.storeIdx);
        if(null == tbStore)
        {
            return;
        }

        m_productIdx = tbStore.GoogleProductId;
        m_price.text = SingletonMonoBehaviour<PurchaseManager>.Instance.GetPrice(m_storeIdx);
    }

    /// <summary>
    /// 스크롤 아이템들 설정
    /// </summary>
    private void setScrollItems(int packageIdx)
    {
        // Existing grid children are removed first, so items from an earlier fill do not remain.
        Util.DestroyChildAll(m_scrollViewGrid.gameObject.transform);

        List<TBPackageItem> tbPackageItems = SingletonMonoBehaviour<TableManager>.Instance.GetPackageItemList(packageIdx);
        if (null == tbPackageItems)
        {
            return;
        }

        foreach (TBPackageItem tbPackageItem in tbPackageItems)
        {
            GameObject scrollItem = NGUITools.AddChild(m_scrollViewGrid.gameObject, m_scrollItemPrefab);
            UIPurchasePackageScrollItem uiPurchasePackageScrollItem = scrollItem.GetComponent<UIPurchasePackageScrollItem>();
            uiPurchasePackageScrollItem.setData(tbPackageItem.ItemIdx, tbPackageItem.ItemType, tbPackageItem.ItemCount);
        }

        // After the children are added, the grid is repositioned and the scroll view reset so the
        // list starts at its first item.
        m_scrollViewGrid.Reposition();
        m_scrollViewPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    // 인벤토리 공간 확인
    private void checkEnoughInventoryFreeSpace()
    {
        // The item list comes from the store row's PackageIdx, not m_packageIdx. If the store row
        // is missing, its PackageIdx is 0 or less, or it has no items, the method returns without
        // sending a request, so no purchase starts.
        TBStore tbStore = SingletonMonoBehaviour<TableManager>.Instance.GetStore(m_storeIdx);
        if (null == tbStore)
        {
            return;
        }
        if (0 >= tbStore.PackageIdx)
        {
            return;
        }

        List<TBPackageItem> tbPackageItems = SingletonMonoBehaviour<TableManager>.Instance.GetPackageItemList(tbStore.PackageIdx);
        if (null == tbPackageItems || 0 == tbPackageItems.Count)
        {
            return;
        }

        // Only each item's type and index go into the request; item counts are not sent.
        CS_EnoughInventoryFreeSpaceItems sendPacketItems = new CS_EnoughInventoryFreeSpaceItems();
        foreach (TBPackageItem tbPackageItem in tbPackageItems)
        {
            CS_EnoughInventoryFreeSpaceItems.Item item = new CS_EnoughInventoryFreeSpaceItems.Item();
            item.itemType = tbPackageItem.ItemType;
            item.itemIdx = tbPackageItem.ItemIdx;

            sendPacketItems.items.Add(item);
        }

        long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
        string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
        Packet.EnoughInventoryFreeSpace(uIdx, admitCode, sendPacketItems, this.gameObject, (IDictionary json) =>
        {
            long Code = (long)json["code"];

            if ((long)NetTable.ResultInfo.success == Code)       // 성공
            {
                // The block is raised just before BuyProduct and lowered again in
                // CashBuyProductCallBack.
                m_block.SetActive(true);
                SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProduct(m_storeIdx, CashBuyProductCallBack);
            }
            else if ((long)eServerError.ERR_NOT_ENOUGH_BAG_SIZE == Code)  // 가방크기 부족
            {
                // Bag too small: no purchase is made, and the block was never raised on this path.
                GoBagSizeExtend();
            }
            else
            {
                // Other errors are reported, then CashBuyProductCallBack(false, 0) lowers the
                // block and clears tempHidePauseAds without closing the panel.
                SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
                CashBuyProductCallBack(false, 0L);
            }
        });
    }

    /// <summary>
    /// OK sets IsCheckDontCreateContents before opening Panel(UIMyBag) with message_check_extend =
    /// true; Cancel does nothing. This method does not close the purchase panel in either case.
    /// </summary>
    private void GoBagSizeExtend()
    {
        string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01_popup_06");
        UIMessageBoxController.DelegateOk delegateOk = () =>
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;

            Dictionary<string, object> Intent = new Dictionary<string, object>();
            Intent.Add("message_check_extend", true);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", Intent);
        };
        UIMessageBoxController.DelegateCancel delegateCancel = () =>
        {
        };
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(message, title, gameObject, delegateOk, delegateCancel);
    }

    public void onPurchase()
    {
        checkEnoughInventoryFreeSpace();
    }
    public void onClose()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
    }

    /// <summary>
    /// 패키지 구매 후 다시 받아온다.
    /// </summary>
    private void CashBuyProductCallBack(bool success, long storeIdx)
    {
        m_block.SetActive(false);
        // tempHidePauseAds is set to false on every result, success or failure.
        SingletonMonoBehaviour<AdManager>.Instance.tempHidePauseAds = false;

        // On failure the panel stays open, so the player can try again.
        if (true == success)
        {
            Dictionary<string, object> Intent = new Dictionary<string, object>();
            // isGift is sent as the long value 1.
            Intent.Add("isGift", 1L);
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_ui_buy_01");
            SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(Intent, message);
            SingletonMonoBehaviour<AppController>.Instance.package.setPurchase(m_packageIdx);

            onClose();
        }
    }

    /// <summary>
    /// Unlike UIPackageButton, this hides the label only when the tick is exactly 0. When the
    /// countdown ends, the label hides and the purchase button is disabled, but the panel stays
    /// open.
    /// </summary>
    private void setRemainTime(long packageIdx)
    {
        SC_Lobby.Package package = SingletonMonoBehaviour<AppController>.Instance.package.getPackage(packageIdx);
        if(null == package)
        {
            m_remainTime.gameObject.SetActive(false);
            return;
        }

        if (0L == package.endCoolTimeTick)
        {
            m_remainTime.gameObject.SetActive(false);
            return;
        }

        DateTime dateTime = new DateTime(package.endCoolTimeTick);
        StartCoroutine(Util.coRemainTimeCheck(dateTime.ToString(), m_remainTime, 60, (isEnd) => {
            if (true == isEnd)
            {
                m_remainTime.gameObject.SetActive(false);
                m_purchase.isEnabled = false;
            }
        }));
    }
}
