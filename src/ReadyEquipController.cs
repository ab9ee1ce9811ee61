/*
 * Drives the ready screen shown before play. It fills the equipped tool and item slots from
 * AppController state, shows the auto-play count and timer, and sends button clicks to other
 * panels through ViewControllerManager. Start sets the title and the fixed labels once, and
 * CreateContents redraws every slot each time the view's contents are created. Clicking a slot
 * opens a repurchase popup when the equipped rod or reel has no durability left, or the equipped
 * line or bait has no count left; otherwise it opens an upgrade or bag panel. EnableToggle must be
 * called before UpdateToggle, because its flag decides whether the on/off indicators appear at
 * all.
 */
using static Global;
using Zenderex;
using Zenderex.Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadyEquipController : ViewSegmentController
{
    public UILabel m_uiTitle;
    public UILabel m_uiWorldMap;
    public UILabel m_uiAquarium;
    public UILabel m_uiItemShop;
    public UILabel m_uiAutoLabel;
    public UILabel m_uiAutoSettingLabel;
    public GameObject m_uiRightRootToggleOn;
    public GameObject m_uiRightRootToggleOff;
    public GameObject m_uiLeftRootToggleOn;
    public GameObject m_uiLeftRootToggleOff;
    public GameObject m_autoToggle;
    public GameObject m_uiLeftFrame;
    public GameObject m_uiRightFrame;
    /// <summary>
    /// Entry idx here is filled from AppController's equip tool at the same index, so list order
    /// must match the slot order.
    /// </summary>
    public List<GameObject> m_uiRootEquipTools = new List<GameObject>();
    public List<GameObject> m_uiRootEquipItems = new List<GameObject>();
    /// <summary>
    /// OnEquipItemClick casts a button's position in this list to ItemType, so the list order must
    /// follow the enum's declared order.
    /// </summary>
    public List<UIButton> m_uiEquipButtonList = new List<UIButton>();
    /// <summary>
    /// Set only through EnableToggle. While false, UpdateToggle hides every indicator, the title
    /// and the auto toggle, and only slides the frames.
    /// </summary>
    private bool m_enableToggle;
    public UIButton m_uiAutoButton;
    public UILabel m_uiAutoCount;
    public UILabel m_uiAutoTime;

    private void Start()
    {
        var gameMode = AppController.Instance.GameMode;
        var title = string.Empty;
        // Only Tour and Arena get a map title. Contest and any other mode leave the title empty.
        if (gameMode == GameMode.Tour || gameMode == GameMode.Arena)
        {                        
            var tbMap = TableManager.Instance.GetMap(AppController.Instance.PlayMapIdx);
            // A map index with no table row also leaves the title empty.
            if (tbMap != null)
            {
                title = TableManager.Instance.GetString(tbMap.NameCode);
            }
        }
        else if (gameMode == GameMode.Contest)
        {
            
        }

        m_uiTitle.text = title;

        m_uiWorldMap.text = TableManager.Instance.GetString("ingame_ui_ready_01");
        m_uiAquarium.text = TableManager.Instance.GetString("lobby_menu_main_aqua");
        m_uiItemShop.text = TableManager.Instance.GetString("lobby_menu_main_stroe");
        m_uiAutoLabel.text = TableManager.Instance.GetString("ingame_auto_text_01");
        m_uiAutoSettingLabel.text = TableManager.Instance.GetString("setting_text_01");
    }

    public override void CreateContents(Dictionary<string, object> intent = null, OnIntentCallBack intentCallBack = null)
    {
        base.CreateContents(intent, intentCallBack);

        // Refreshes the auto count label and timer visibility before the slots are drawn.
        CheckEquipAutoTime();

        for (int idx = 0; idx < m_uiRootEquipTools.Count; ++idx)
        {
            var equipTool = m_uiRootEquipTools[idx];
            var iconTexture = equipTool.GetComponentInChildren<UITexture>("Texture(Icon)");
            var iconSprite = equipTool.GetComponentInChildren<UISprite>("Sprite(Icon)");
            var count = equipTool.GetComponentInChildren<UILabel>("Label(Count)");
            var redRound = equipTool.GetComponentInChildren<UISprite>("Sprite(RedRound)");
            // The warning marker and placeholder sprite are reset on every pass, so a slot drawn
            // earlier keeps no stale state. A null equip skips the rest and leaves the texture and
            // count as they were.
            redRound.gameObject.SetActive(false);
            iconSprite.gameObject.SetActive(true);

            var equip = AppController.Instance.GetEquipTool(idx);
            if (equip != null)
            {
                if (!equip.IsUse)
                {
                    iconTexture.mainTexture = null;
                    count.text = string.Empty;
                }
                else
                {
                    // The loaded icon replaces the placeholder sprite, which is hidden only for
                    // equipped slots.
                    iconTexture.mainTexture = ResourceManager.Instance.LoadItemIcon(equip.ItemType, equip.ItemIdx);
                    iconSprite.gameObject.SetActive(false);

                    if (equip.ItemType == ItemType.rod.ToString())
                    {
                        var tbRodEnchant = TableManager.Instance.GetRodEnchant(equip.ItemIdx);
                        if (tbRodEnchant != null)
                        {
                            // Shows remaining over full durability. For example, 3 left of a table
                            // value of 50 gives "3/50". A value of 0 or below turns on the red
                            // marker, which is the same test OnEquipItemClick uses to offer a
                            // repurchase. A missing table row leaves the count text unchanged.
                            count.text = equip.Durability.ToString() + "/" + tbRodEnchant.Durability.ToString();
                                                      
                            if(equip.Durability <= 0)
                            {
                                redRound.gameObject.SetActive(true);
                            }
                        }
                    }
                    else if (equip.ItemType == ItemType.reel.ToString())
                    {
                        var tbReelEnchant = TableManager.Instance.GetReelEnchant(equip.ItemIdx);
                        if (tbReelEnchant != null)
                        {
                            count.text = equip.Durability.ToString() + "/" + tbReelEnchant.Durability.ToString();
                            if (equip.Durability <= 0)
                            {
                                redRound.gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }
        }

        // Item slots follow the same pattern as tools, but they show a stack count and, when
        // nothing is equipped, a type name.
        for (int idx = 0; idx < m_uiRootEquipItems.Count; ++idx)
        {
            var equipItem = m_uiRootEquipItems[idx];
            var iconTexture = equipItem.GetComponentInChildren<UITexture>("Texture(Icon)");
            var iconSprite = equipItem.GetComponentInChildren<UISprite>("Sprite(Icon)");
            var count = equipItem.GetComponentInChildren<UILabel>("Label(Count)");
            var name = equipItem.GetComponentInChildren<UILabel>("Label(Name)");
            iconSprite.gameObject.SetActive(true);
            
            var equip = AppController.Instance.GetEquipItem(idx);

            //애초에 걸린게 없을때
			if (equip == null)
			{
				// An empty slot keeps the placeholder sprite and skips every label update.
				continue;
			}

            //장비가 되어 있지 않을때...
            if (!equip.IsUse)
            {
                iconTexture.mainTexture = null;
                count.text = string.Empty;
                var itemName = string.Empty;
                // An unequipped slot shows a type name instead of a count. Types other than the
                // four listed get an empty name.
                if(equip.ItemType == ItemType.fish_line.ToString())
                {
                    itemName = TableManager.Instance.GetString("mybag_button_06");
                }
                else if (equip.ItemType == ItemType.fish_bait.ToString())
                {
                    itemName = TableManager.Instance.GetString("mybag_button_04");
                }
                else if (equip.ItemType == ItemType.ground_bait.ToString())
                {
                    itemName = TableManager.Instance.GetString("mybag_button_05");
                }
                else if (equip.ItemType == ItemType.boost.ToString())
                {
                    itemName = TableManager.Instance.GetString("mybag_button_07");
                }

                name.text = itemName;
            }
            else
            {
                iconSprite.gameObject.SetActive(false);
                iconTexture.mainTexture = ResourceManager.Instance.LoadItemIcon(equip.ItemType.ToString(), equip.ItemIdx);
                name.text = string.Empty;
                
                // The table lookup serves only as an existence check; the count comes from the
                // equip itself, so 5 gives "x  5". Types other than these three, such as boost,
                // leave the count text unchanged.
                if (equip.ItemType == ItemType.fish_line.ToString())
                {
                    var tbFishLine = TableManager.Instance.GetFishLine(equip.ItemIdx);
                    if (tbFishLine != null)
                    {
                        count.text = "x  " + equip.ItemCount.ToString();
                    }
                }
                else if (equip.ItemType == ItemType.fish_bait.ToString())
                {
                    var tbFishBait = TableManager.Instance.GetFishBait(equip.ItemIdx);
                    if (tbFishBait != null)
                    {
                        count.text = "x  " + equip.ItemCount.ToString();
                    }
                }
                else if (equip.ItemType == ItemType.ground_bait.ToString())
                {
                    var tbGroundBait = TableManager.Instance.GetGroundBait(equip.ItemIdx);
                    if (tbGroundBait != null)
                    {
                        count.text = "x  " + equip.ItemCount.ToString();
                    }
                }
            }
        }
    }

    public void OnAutoClick()
    {
        // The button stays disabled until ItemClearCountCallBack runs, so a second click cannot
        // send another request while one is pending.
        m_uiAutoButton.isEnabled  = false;
        var uid = AppController.Instance.UIdx;
        var admit_code = AppController.Instance.AdmitCode;
        Packet.ItemClearCount(uid, admit_code, gameObject, ItemClearCountCallBack);        
    }

    private void ItemClearCountCallBack(IDictionary json)
    {
        // The unboxing casts need "code" and "time_pass" to be stored as long values; another
        // numeric type throws InvalidCastException.
        var code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)  //자동낚시 담당
        {
            // time_pass is stored as the clear ticket count whatever its value. Only a positive
            // value writes CheckAutoPlay's result to IsAutoPlay.
            var time_pass = (long)json["time_pass"];
            AppController.Instance.ClearTicketCount = time_pass;
            if (time_pass <= 0) // 시간이 끝남
            {
                CheckAutoPlay();
            }
            else
            {
                AppController.Instance.IsAutoPlay = CheckAutoPlay();
            }
            m_uiAutoButton.isEnabled = true;
        }
        else //실패
        {
            // Failure also re-enables the button before passing the response to the shared error
            // handler.
            m_uiAutoButton.isEnabled = true;
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Returns true without checking anything, so a successful response with a positive time_pass
    /// sets IsAutoPlay to true.
    /// </summary>
    public bool CheckAutoPlay()
    {       
        return true;
    }

    /// <summary>
    /// Clicking the "on" indicator switches to off, and clicking the "off" indicator switches to
    /// on.
    /// </summary>
    public void OnToggleOnClick()
    {
        UpdateToggle(false);
    }

    public void OnToggleOffClick()
    {
        UpdateToggle(true);
    }

    /// <summary>
    /// Keeps the on and off objects of each side opposite, so exactly one of each pair is shown.
    /// </summary>
    private void setActiveToggleOnOff(bool on){
        m_uiRightRootToggleOn.SetActive(on);
        m_uiRightRootToggleOff.SetActive(!on);
        m_uiLeftRootToggleOn.SetActive(on);
        m_uiLeftRootToggleOff.SetActive(!on);

    }

    /// <summary>
    /// With the toggle enabled, on shows the on indicators, the title and the auto toggle and plays
    /// both frame tweens forward; off hides them and plays the tweens in reverse. With it disabled,
    /// all of these stay hidden and only the frame slide follows on.
    /// </summary>
    public void UpdateToggle(bool on)
    {
        if (m_enableToggle)
        {
            if (on)
            {
                setActiveToggleOnOff(true);
                m_uiTitle.gameObject.SetActive(true); 
                m_autoToggle.SetActive(true);
                // Both frames need a TweenPosition component; it is looked up again on every call.
                var leftTweenPosition = m_uiLeftFrame.GetComponent<TweenPosition>();
                var rightTweenPosition = m_uiRightFrame.GetComponent<TweenPosition>();
				leftTweenPosition.PlayForward();
                rightTweenPosition.PlayForward();             
            }
            else
            {
                setActiveToggleOnOff(false);
                m_uiTitle.gameObject.SetActive(false);
                m_autoToggle.SetActive(false);
                var leftTweenPosition = m_uiLeftFrame.GetComponent<TweenPosition>();
                var rightTweenPosition = m_uiRightFrame.GetComponent<TweenPosition>();
				leftTweenPosition.PlayReverse();
				rightTweenPosition.PlayReverse();
            }
        }
        else
        {
            m_uiRightRootToggleOn.SetActive(false);
            m_uiRightRootToggleOff.SetActive(false);
            m_uiLeftRootToggleOn.SetActive(false);
            m_uiLeftRootToggleOff.SetActive(false);
            m_uiTitle.gameObject.SetActive(false);
            m_autoToggle.SetActive(false);
            if (on)
            {
                var leftTweenPosition = m_uiLeftFrame.GetComponent<TweenPosition>();
                var rightTweenPosition = m_uiRightFrame.GetComponent<TweenPosition>();
				leftTweenPosition.PlayForward();
				rightTweenPosition.PlayForward();
            }
            else
            {
                var leftTweenPosition = m_uiLeftFrame.GetComponent<TweenPosition>();
                var rightTweenPosition = m_uiRightFrame.GetComponent<TweenPosition>();
				leftTweenPosition.PlayReverse();
				rightTweenPosition.PlayReverse();
            }
        }
    }

    public void EnableToggle(bool enable)
    {
        m_enableToggle = enable;
    }
    
    /// <summary>
    /// Each navigation button opens its panel by its registered name, without an intent.
    /// </summary>
    public void OnGoAquariumClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWaterTank)");
    }

    public void OnGoWorldMapClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWorldMap)");
    }

    public void OnGoShopClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)");
    }

    /// <summary>
    /// From a button click with default arguments, the button comes from UIButton.current. With
    /// isCheckRootView true, the caller picks it by buttonIndex, which must be a valid index into
    /// m_uiEquipButtonList.
    /// </summary>
    public void OnEquipItemClick(int buttonIndex = 0, bool isCheckRootView = false)
    {
        Transform transform = null;
        if (isCheckRootView)
        {
            transform = m_uiEquipButtonList[buttonIndex].gameObject.transform;
        }
        else
        {
            transform = UIButton.current.transform;
        }
       
        if (transform != null)
        {
            var objectName = transform.gameObject.name;
            var itemType = ItemType.rod;
            // Matches the clicked object by name. The loop does not stop at a match, so with
            // duplicate names the last one wins, and with no match the type stays rod.
            for (int idx = 0; idx < m_uiEquipButtonList.Count; ++idx)
            {
                if (m_uiEquipButtonList[idx].name == objectName)
                {
                    //기타 아이템일경우
                    if (idx == m_uiEquipButtonList.Count - 1)
                    {
                        itemType = (ItemType)(m_uiEquipButtonList.Count - 1);
                    }
                    else
                    {
                        itemType = (ItemType)idx;
                    }
                }
            }

            // All four lookups run whatever type was chosen. The branches below read IsUse and the
            // counts without null checks, so the rod, reel, line and bait slots must exist.
            var equipTool = AppController.Instance.GetEquipTool(ItemType.rod.ToString());
            var equipReel = AppController.Instance.GetEquipTool(ItemType.reel.ToString());
            var equipFishLine = AppController.Instance.GetEquipItem(ItemType.fish_line.ToString());
            var equipFishBait = AppController.Instance.GetEquipItem(ItemType.fish_bait.ToString());
            
            var isRePurchase = false;            
            EquipTool equipToolParam = null;
            EquipItem equipItemParam = null;
            
            // A repurchase is offered only for an equipped rod or reel with durability at 0 or
            // below, or an equipped line or bait with a count at 0 or below. Ground bait and other
            // types never trigger it.
            if(itemType == ItemType.rod)
            {
                if(equipTool.IsUse && equipTool.Durability <= 0)
                {
                    isRePurchase = true;
                    equipToolParam = equipTool;
                }
				
            }
            else if(itemType == ItemType.reel){
                if(equipReel.IsUse && equipReel.Durability <= 0)
                {
                    isRePurchase = true;
                    equipToolParam = equipReel;
                }
            }
            else if (itemType == ItemType.fish_line)
            {
                if(equipFishLine.IsUse && equipFishLine.ItemCount <= 0)
                {
                    isRePurchase = true;
                    equipItemParam = equipFishLine;
                }
            }
            else if (itemType == ItemType.fish_bait)
            {
                if (equipFishBait.IsUse && equipFishBait.ItemCount <= 0)
                {
                    isRePurchase = true;
                    equipItemParam = equipFishBait;
                }
            }
            else if (itemType == ItemType.ground_bait)
            {
                isRePurchase = false;
            }

            if (isRePurchase)
            {
                SetRePurchasePopup(itemType, equipToolParam, equipItemParam);
            }
            else
            {
                // Otherwise rod and reel open their upgrade screens, and every other type opens
                // the bag with that type.
                if (itemType == ItemType.rod)
                {
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.openRodUpgrade();
                }
                else if (itemType == ItemType.reel)
                {
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.openReelUpgrade();
                }
                else
                {
                    goMyBag(itemType);
                }  
            }     
        }
    }

    /// <summary>
    /// Copies the chosen equip's ids, type and remaining amount into the ReadyEquipData component
    /// on RootView, then passes that component to the popup under "ready_equip". Tools fill the
    /// count from Durability and items from ItemCount. With neither given, the ids and count are 0
    /// and the type is empty.
    /// </summary>
    private void SetRePurchasePopup(ItemType itemState, EquipTool equipTool = null, EquipItem equipItem = null)
    {
        var userItemIdx = 0L;
        var itemIdx = 0L;
        var itemCount = 0L;
        var itemType = string.Empty;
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

        var readyEquipData = RootView.GetComponent<ReadyEquipData>();
        readyEquipData.m_userItemIdx = userItemIdx;
        readyEquipData.m_itemIdx = itemIdx;
        readyEquipData.m_itemCount = itemCount;
        readyEquipData.m_itemType = itemType;
        readyEquipData.m_itemState = itemState;

        var intent = new Dictionary<string, object>();
        intent.Add("ready_equip", readyEquipData);

        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(RePurchaseInfoPopup)", intent);
    }

    void goMyBag(ItemType itemState)
    {
        // Passes the type under "item_states", the same key OnEquipItemBoosterClick uses for
        // boost.
        var intent = new Dictionary<string, object>();
        intent.Add("item_states",itemState);
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", intent);
    }

    public void OnEquipItemBoosterClick()
    {
        var intent = new Dictionary<string, object>();
        intent.Add("item_states",ItemType.boost);
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", intent);
    }

    public void OnAutoSettingClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIAutoSettingPopup)");
    }

    public void SetEquipAutoTime()
    {
        // Refreshes the timer text only while AutoCount is below MaxAutoCount, the same range in
        // which CheckEquipAutoTime shows the label. The timer is truncated to a whole int before
        // formatting.
        if (AppController.Instance.AutoCount < AppController.Instance.MaxAutoCount)
        {
            m_uiAutoTime.text = Util.GetFormatTimeHour((int)ScheduleManager.Instance.AutoTimer);
        }
    }

    public void CheckEquipAutoTime()
    {
        // The count label is always updated. The timer label is shown only while more auto plays
        // can still be gained, for example 2 of a maximum of 5.
        m_uiAutoCount.text = AppController.Instance.AutoCount.ToString();
        if (AppController.Instance.AutoCount < AppController.Instance.MaxAutoCount)
        {
            m_uiAutoTime.gameObject.SetActive(true);
        }
        else
        {
            m_uiAutoTime.gameObject.SetActive(false);
        }
    }
}
