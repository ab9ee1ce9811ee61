/*
 * Runs the lobby's bottom menu. Start fills the localized button labels, each click handler asks
 * ViewControllerManager to open a named panel, and SetNewIcon shows or hides badge objects based
 * on AppController counts. The message, friend, bag, treasure box and fish book panels pass
 * CheckPopupCallBack, which can overwrite m_isCheckCreateContents from a check_return value; shop
 * and water tank pass no callback. setNoBannerUiPos re-anchors the bar except when isIphoneX
 * reports true.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBottomController : ViewSegmentController
{
    public UILabel m_uiMessageButton;
    public UILabel m_uiFriendButton;
    public UILabel m_uiInventoryButton;
    public UILabel m_uiTresureBoxButton;
    public UILabel m_uiFishDocumentButton;

    public GameObject m_messageNewIcon;
    public GameObject m_fishBookNewIcon;
    public GameObject m_waterTankNewIcon;

    /// <summary>
    /// Defaults to true; within this class it changes only through CheckPopupCallBack.
    /// </summary>
    public bool m_isCheckCreateContents = true;

    void Start()
    {
        m_uiMessageButton.text       = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_message");
        m_uiFriendButton.text        = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_friend");
        m_uiInventoryButton.text     = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_bag");
        m_uiTresureBoxButton.text    = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_tresurebox");
        m_uiFishDocumentButton.text  = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_fishdoc");

        // Hidden at start until SetNewIcon finds MaxFish above 0.
        m_waterTankNewIcon.SetActive(false);
    }

    void CheckPopupCallBack(Dictionary<string, object> dic)
    {
        if(dic != null)
        {
            // A null dictionary or a missing check_return key leaves the flag unchanged; the value
            // must be a bool, or the cast throws.
            if(dic.ContainsKey("check_return") == true)
            {
                m_isCheckCreateContents = (bool)dic["check_return"];
            }
        }
    }
    
    public void OnMassageClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMessage)", null, CheckPopupCallBack);
    }

    public void OnFriendClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFriend)", null, CheckPopupCallBack);
    }

    public void OnInventoryClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", null, CheckPopupCallBack);
    }

    public void OnTresureBoxClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UITreasureBox)", null, CheckPopupCallBack);
    }

    public void OnShopClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", null, null);
    }

    public void OnWaterTankClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWaterTank)", null, null);
    }

    public void OnFishDocumentClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishBook)", null, CheckPopupCallBack);
    }

    public void SetNewIcon()
    {
        long dailyGiftCount = SingletonMonoBehaviour<AppController>.Instance.GiftCount;
        long messageGiftCount = SingletonMonoBehaviour<AppController>.Instance.MessageCount;

        // Either count above 0 shows the message badge, so 0 gifts and 2 messages still show it.
        if (dailyGiftCount > 0 || messageGiftCount > 0)
        {
            m_messageNewIcon.SetActive(true);
        }      
        else
        {
            m_messageNewIcon.SetActive(false);
        }

        List<long> tempFishBookList = SingletonMonoBehaviour<AppController>.Instance.FishBookList;

        if (tempFishBookList.Count > 0)
        {
            m_fishBookNewIcon.SetActive(true);
        }       
        else
        {
            m_fishBookNewIcon.SetActive(false);
        }

        if (SingletonMonoBehaviour<AppController>.Instance.MaxFish > 0)
        {
            m_waterTankNewIcon.SetActive(true);
        }
        else
        {
            m_waterTankNewIcon.SetActive(false);
        }
    }

	public void setNoBannerUiPos() {
		if (SingletonMonoBehaviour<AppController>.Instance.isIphoneX ()) {
			return;
		}

		UIWidget uiWidget = this.GetComponent<UIWidget> ();
		// NGUI anchor points take a relative and then an absolute value. The bottom edge sits on
		// the target's bottom and the top edge 162 units above it, giving a bar 162 units tall.
		uiWidget.bottomAnchor.Set (0f, 0f);
		uiWidget.topAnchor.Set (0f, 162f);
		uiWidget.ResetAndUpdateAnchors ();
	}
}
