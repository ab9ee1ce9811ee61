/*
 * Runs a two-tier item shop: it requests the regular shop list from the server, then the VIP list,
 * and sorts each returned entry into a per-category list by its "item_type" string. Once both
 * lists are in, it runs the onClick handlers of the tab button for the current category. Each tab
 * handler rebuilds the grid with regular rows followed by VIP rows, and attaches a
 * UIItemShopDetailData to every row button. Clicking a row fills comparison stats from the
 * equipped gear and opens a detail popup, whose result dictionary sets flags that steer the next
 * reload, scroll reset or hand-off to the bag view. State shared across these steps includes
 * m_shopStates (the active category) and the one-shot flags m_isCheckCreateContents,
 * m_isCheckResetPosition and m_isCheckExtend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derives from UICurrencyBaseController, which supplies the inherited members used below: Intent,
/// IntentReturn, RootView, startAdsRemainTimeCheck and the getAdsNextDate hook.
/// </summary>
public class UIItemShopController : UICurrencyBaseController
{
    /// <summary>
    /// Category tab buttons, indexed by the integer value of Global.ItemType. SetShopButton and
    /// SetShopEnableButton both compare the list index with (int)shopStates, so the button at
    /// position i must belong to the category whose enum value is i. A category whose value is past
    /// the end of the list has no tab.
    /// </summary>
    public System.Collections.Generic.List<UIButton> m_uiShopButtonList = new System.Collections.Generic.List<UIButton>();

    /// <summary>
    /// Regular shop entries, one list per category, each element the raw dictionary from the
    /// response's "shop" array. SetItemShopData clears and refills all seven lists on every
    /// successful shop response. Entries keep the order in which the server sent them.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.IDictionary> m_rodShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_reelShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_lineShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_fishBaitShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_groundBaitShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_ticketShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_boostShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();

    /// <summary>
    /// VIP counterparts of the lists above, filled by SetItemVipShopData. The SetVipShop*Item
    /// methods append these rows after the regular rows of the same category.
    /// </summary>
    private System.Collections.Generic.List<System.Collections.IDictionary> m_rodVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_reelVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_lineVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_fishBaitVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_groundBaitVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_ticketVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();
    private System.Collections.Generic.List<System.Collections.IDictionary> m_boostVipShopItemDic = new System.Collections.Generic.List<System.Collections.IDictionary>();

    /// <summary>
    /// Currently selected category. It is read from the "item_states" intent in CreateContents and
    /// overwritten by each tab handler. It is compared against the popup's "shop_detail_states" and
    /// sent on to the bag view as "item_states".
    /// </summary>
    public Global.ItemType m_shopStates;

    /// <summary>
    /// Static captions; Start fills them once from the string table.
    /// </summary>
    public UILabel m_uiTopShopLabel;
    public UILabel m_uiMyBagLabel;
    public UILabel m_uiRodShopLabel;
    public UILabel m_uiReelShopLabel;
    public UILabel m_uiLineShopLabel;
    public UILabel m_uiFishBaitShopLabel;
    public UILabel m_uiGroundBaitShopLabel;
    public UILabel m_uiTicketShopLabel;
    public UILabel m_uiBoostShopLabel;

    /// <summary>
    /// Button that leads to the bag view. OnMyBagGoClick disables it when pressed, and
    /// SetShopEnableButton enables it again on every tab change.
    /// </summary>
    public UIButton m_uiMyBagGoButton;

    /// <summary>
    /// Row prefab for rod, reel and fish-line entries; unlike m_shopItemPrefab, it carries grade
    /// and damage labels. Both prefabs must contain a child named "Sprite(ShopTool)" holding the
    /// UIButton, because every row builder looks it up by that name.
    /// </summary>
    public GameObject m_shopToolPrefab;
    public GameObject m_shopItemPrefab;
    /// <summary>
    /// Scrollable panel and grid the rows are parented to; the panel must carry a UIScrollView,
    /// which the tab handlers fetch with GetComponent.
    /// </summary>
    public UIPanel m_uiShopPanel;
    public UIGrid m_uiShopGrid;

    /// <summary>
    /// One-shot switch for the scroll reset after a rebuild. When it is false, the next tab rebuild
    /// keeps the current scroll position and then sets the switch back to true. Only
    /// CheckPopupCallBack sets it false.
    /// </summary>
    private bool m_isCheckResetPosition = true;

    /// <summary>
    /// Data component of the most recently clicked row; the same object is passed to the detail
    /// popup as "detail_data".
    /// </summary>
    private UIItemShopDetailData m_uiItemShopDetailData;

    /// <summary>
    /// Captions of the three stat lines; Start appends " :" to the localized text.
    /// </summary>
    public UILabel m_uiEnchantDamageText;
    public UILabel m_uiDamageText;
    public UILabel m_uiLengthText;

    /// <summary>
    /// Value labels showing the totals for the currently equipped gear. SetEquipInfo refreshes them
    /// on every tab change.
    /// </summary>
    public UILabel m_uiEnchantDamage;
    public UILabel m_uiDamage;
    public UILabel m_uiLength;

    /// <summary>
    /// Containers for the "compare" values. SetEquipInfo hides them on each tab change, and
    /// OnShopDetailInfoClick shows them only after a rod, reel or fish-line row is clicked.
    /// </summary>
    public GameObject m_compareEnchantDamage;
    public GameObject m_compareDamage;
    public GameObject m_compareLength;

    /// <summary>
    /// Stat totals recomputed as if the clicked item replaced the equipped one in its slot.
    /// </summary>
    public UILabel m_uiCompareEnchantDamageInfo;
    public UILabel m_uiCompareDamageInfo;
    public UILabel m_uiCompareLengthInfo;

    /// <summary>
    /// Pending request to move to the bag view with "check_extend". It is set from the popup
    /// result, consumed by CheckExtend after the VIP list arrives, and forwarded by OnMyBagGoClick.
    /// </summary>
    private bool m_isCheckExtend;

    /// <summary>
    /// When false, the next CreateContents call skips the network reload and only restores this
    /// flag to true. It is set false by the "shop_create_contents" intent key or by a popup result
    /// whose "check_return" is false.
    /// </summary>
    public bool m_isCheckCreateContents = true;
    /// <summary>
    /// Value that DestroyContents hands back under "check_return".
    /// </summary>
    private bool m_isCheckIntentReturn;

    /// <summary>
    /// Localizes the fixed labels once when the component starts. The stat captions get " :"
    /// appended so the numeric value labels can stay separate.
    /// </summary>
    void Start()
    {
		m_uiTopShopLabel.text = TableManager.Instance.GetString( "lobby_menu_main_stroe" );
        m_uiMyBagLabel.text = TableManager.Instance.GetString("lobby_menu_main_mybag");

        m_uiRodShopLabel.text = TableManager.Instance.GetString( "mybag_button_02" );
        m_uiReelShopLabel.text = TableManager.Instance.GetString( "mybag_button_03" );
        m_uiLineShopLabel.text = TableManager.Instance.GetString( "mybag_button_06" );

        m_uiFishBaitShopLabel.text = TableManager.Instance.GetString( "mybag_button_04" );
        m_uiGroundBaitShopLabel.text = TableManager.Instance.GetString( "mybag_button_05" );
        m_uiTicketShopLabel.text = TableManager.Instance.GetString( "mybag_button_08" );
        m_uiBoostShopLabel.text = TableManager.Instance.GetString( "mybag_button_07" );

        m_uiEnchantDamageText.text = TableManager.Instance.GetString( "mybag_item_common_des_05" ) + " :";
        m_uiDamageText.text = TableManager.Instance.GetString( "mybag_item_common_des_03" ) + " :";
        m_uiLengthText.text = TableManager.Instance.GetString( "store_item_line_des_01" ) + " :";

        // Recomputes the shop panel's anchors. setNoAds later changes the bottom anchor and calls
        // the same method again so the change takes effect.
        m_uiShopPanel.ResetAndUpdateAnchors();
    }

    /// <summary>
    /// Result handler for the detail popup opened in OnShopDetailInfoClick. A null dictionary
    /// changes nothing. The values must be a boxed bool for "check_return" and "check_extend" and a
    /// boxed Global.ItemType for "shop_detail_states", or the unboxing casts throw.
    /// </summary>
    private void CheckPopupCallBack( System.Collections.Generic.Dictionary<string, object> dic )
    {
		if (dic != null)
		{
			if (dic.ContainsKey ("check_return"))
			{
				// Example: if the popup returns check_return = false, the next CreateContents call
				// returns early, so the lists and grid from before the popup stay as they are.
				m_isCheckCreateContents = (bool)dic ["check_return"];

				// The category is consulted only when "check_return" is present; without it,
				// m_isCheckResetPosition is left untouched.
				if (dic.ContainsKey ("shop_detail_states")) 
				{
					Global.ItemType states = (Global.ItemType)dic ["shop_detail_states"];

					// Example: the rod tab is showing and the popup reports rod. The flag goes
					// false, so the next rod rebuild keeps the list scrolled where the user left
					// it. Any other category, or no category, makes the next rebuild scroll back
					// to the start.
					if (states == m_shopStates) {
						m_isCheckResetPosition = false;
					} else {
						m_isCheckResetPosition = true;
					}
				} 
				else 
				{
					m_isCheckResetPosition = true;
				}
			}

			// Read independently of "check_return", so a result can request the bag hand-off
			// without affecting reload or scroll behaviour.
			if (dic.ContainsKey ("check_extend")) 
			{
				m_isCheckExtend = (bool)dic ["check_extend"];
			}
		}
    }

    /// <summary>
    /// View entry point. The shop BGM is started on every call, including calls that skip the
    /// reload. The category arrives through Intent and is applied once. A full run then adjusts the
    /// layout when ads are removed, sends the shop request (which chains into the VIP request and
    /// the grid build) and starts the ad countdown.
    /// </summary>
    public override void CreateContents()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_shop_bag");

		// The intent is only consulted when it carries "item_states"; a "shop_create_contents" key
		// without "item_states" is ignored and Intent is not cleared.
		if (Intent != null && Intent.ContainsKey ("item_states")) 
		{
			m_shopStates = (Global.ItemType)Intent ["item_states"];

			if(Intent.ContainsKey ("shop_create_contents")) 
			{
				// Only the presence of the key matters; its value is never read.
				m_isCheckCreateContents = false;
			}

			// Clearing Intent makes the category a one-time input, so a later CreateContents call
			// keeps whatever tab the user has since chosen.
			Intent = null;
		}

		// Skip path: the flag is restored to true so exactly one call is skipped. On that call the
		// no-ads layout, the shop request and the ad countdown are all left out.
		if (!m_isCheckCreateContents) 
		{
			m_isCheckCreateContents = true;
			return;
		}

		// Applies the no-ads layout, which setNoAds itself skips on devices flagged by isIphoneX.
		if (SingletonMonoBehaviour<AdManager>.Instance.removeAds) {
			setNoAds ();
		}

		// The user index and admit code are read fresh from AppController for each request. The
		// response arrives later in ShopCallBack, so the grid is not built within this call.
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Zenderex.Network.Packet.Shop( uIdx, admitCode, gameObject, new GameServer.OnRecvCallBack(this.ShopCallBack) );
        // Started right after the request is sent, without waiting for the response. It belongs to
        // the base class, and this class supplies the date through the getAdsNextDate override.
        startAdsRemainTimeCheck();
    }

    /// <summary>
    /// Hands a result back to whichever view receives IntentReturn: a dictionary with the single
    /// entry "check_return" holding m_isCheckIntentReturn.
    /// </summary>
    public override void DestroyContents()
    {
		System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string,object> ();
		dic.Add ("check_return",m_isCheckIntentReturn);
		IntentReturn = dic;
    }

    /// <summary>
    /// Handles the regular shop response. "code" must be a boxed long. On success the entries are
    /// sorted, and only then is the VIP request sent, so the grid is built only after both calls
    /// succeed. On failure the default error handler receives the whole json, no VIP request is
    /// made, and the category lists keep their previous contents.
    /// </summary>
    private void ShopCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
			SetItemShopData(json);

            ShopPacketVipItem();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler( json );
        }
    }

    /// <summary>
    /// Sends the VIP shop request with the same user index and admit code; the reply goes to
    /// VipShopCallBack.
    /// </summary>
    private void ShopPacketVipItem()
    {
        long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
        string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
        Zenderex.Network.Packet.VipShop( uIdx, admitCode, gameObject, new GameServer.OnRecvCallBack(this.VipShopCallBack) );
    }

    /// <summary>
    /// Handles the VIP response. On success it sorts the entries, then fires the tab for
    /// m_shopStates, which builds the grid from both list sets. CheckExtend runs last and may
    /// replace this view with the bag view straight away. On failure the grid is not rebuilt.
    /// </summary>
    private void VipShopCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
			SetItemVipShopData(json);

            SetShopButton(m_shopStates);

            CheckExtend();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler( json );
        }
    }

    /// <summary>
    /// Shows the stat totals for the gear currently equipped. Each Get* helper is called with no
    /// arguments, so every slot falls back to the equipped item. The compare containers are hidden
    /// because no row is selected after a tab change.
    /// </summary>
    private void SetEquipInfo()
    {
        m_compareEnchantDamage.SetActive(false);
        m_compareDamage.SetActive(false);
        m_compareLength.SetActive(false);

        m_uiEnchantDamage.text = Util.GetComma( GetTotalEnchantDamage() );
        m_uiDamage.text = Util.GetComma( GetTotalDamage() );
        // The raw length from the fish-line table is formatted by Util.fishLineToStandardUnit
        // rather than with GetComma.
        m_uiLength.text = Util.fishLineToStandardUnit( GetFishLineLength() );
    }

    /// <summary>
    /// Consumes a pending bag hand-off. The flag is cleared first, then the bag view is created
    /// with the current category, "bag_create_contents" = false and "check_extend" = true, and this
    /// controller is removed. Creating the new view before removing this one means the values it
    /// needs are read while this view still exists.
    /// </summary>
    private void CheckExtend()
    {
        if (m_isCheckExtend)
        {
            m_isCheckExtend = false;

            System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string,object> ();
            dic.Add ("item_states",m_shopStates);
            dic.Add ("bag_create_contents",false);
            dic.Add( "check_extend", true );

            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UIMyBag)", dic, null );
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( this );
        }
    }

    /// <summary>
    /// Selects a category programmatically by running the onClick delegates of its tab button, just
    /// as a tap would. Example: if shopStates has integer value 3, the fourth button's handlers
    /// run. A value at or beyond the list count runs nothing, and the grid then keeps its old rows.
    /// </summary>
    private void SetShopButton(Global.ItemType shopStates)
    {
        for (int i = 0; i < m_uiShopButtonList.Count; i++)
        {
            if (i == (int)shopStates)
            {
                EventDelegate.Execute( m_uiShopButtonList[i].onClick );
                break;
            }
        }
    }

    /// <summary>
    /// Updates the tab bar for a newly chosen category: the chosen tab is disabled so it cannot be
    /// pressed again, and every other tab is enabled. With an out-of-range value all tabs are
    /// enabled. Finally the equipped-gear stats are refreshed and the compare values are hidden.
    /// </summary>
    private void SetShopEnableButton(Global.ItemType shopStates)
    {
        // Re-enables the bag button that OnMyBagGoClick disabled.
        m_uiMyBagGoButton.isEnabled = true;

        for (int i = 0; i < m_uiShopButtonList.Count; i++)
        {
            if (i == (int)shopStates)
            {
                m_uiShopButtonList[i].isEnabled = false;
            }
            else
            {
                m_uiShopButtonList[i].isEnabled = true;
            }
        }

        SetEquipInfo();
    }

    /// <summary>
    /// Sorts the regular shop response into the seven category lists. "shop" must be a list of
    /// dictionaries, each with a string "item_type". All lists are cleared before filling, so a
    /// repeated response replaces the previous data instead of adding to it.
    /// </summary>
    private void SetItemShopData(System.Collections.IDictionary dic)
    {
		System.Collections.IList shop = (System.Collections.IList)dic[ "shop" ];

        m_rodShopItemDic.Clear();
        m_reelShopItemDic.Clear();
        m_lineShopItemDic.Clear();
        m_fishBaitShopItemDic.Clear();
        m_groundBaitShopItemDic.Clear();
        m_ticketShopItemDic.Clear();
        m_boostShopItemDic.Clear();


        // An empty array leaves all seven lists empty, so each tab then shows only its VIP rows,
        // if any.
        if (shop.Count > 0)
        {
            for (int i = 0; i < shop.Count; i++)
            {
                System.Collections.IDictionary item = (System.Collections.IDictionary)shop[ i ];

				string itemType = (string)item ["item_type"];

                // Types are matched against the enum member names, e.g. an entry with "item_type"
                // = "fish_line" goes to the line list. A string matching none of the seven names
                // is dropped silently.
                if (itemType == Global.ItemType.rod.ToString())
                {
                    m_rodShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.reel.ToString())
                {
                    m_reelShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.fish_line.ToString())
                {
                    m_lineShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.fish_bait.ToString())
                {
                    m_fishBaitShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.ground_bait.ToString())
                {
                    m_groundBaitShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.ticket.ToString())
                {
                    m_ticketShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.boost.ToString())
                {
                    m_boostShopItemDic.Add( item );
                }
            }
        }
    }

    /// <summary>
    /// Same routing as SetItemShopData, applied to the VIP response, which also carries its entries
    /// under "shop". Only the VIP lists are cleared, so the regular lists from the earlier response
    /// are kept.
    /// </summary>
    private void SetItemVipShopData(System.Collections.IDictionary dic)
    {
		System.Collections.IList shop = (System.Collections.IList)dic[ "shop" ];

        m_rodVipShopItemDic.Clear();
        m_reelVipShopItemDic.Clear();
        m_lineVipShopItemDic.Clear();
        m_fishBaitVipShopItemDic.Clear();
        m_groundBaitVipShopItemDic.Clear();
        m_ticketVipShopItemDic.Clear();
        m_boostVipShopItemDic.Clear();


        if (shop.Count > 0)
        {
            for (int i = 0; i < shop.Count; i++)
            {
                System.Collections.IDictionary item = (System.Collections.IDictionary)shop[ i ];

				string itemType = (string)item ["item_type"];

                if (itemType == Global.ItemType.rod.ToString())
                {
                    m_rodVipShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.reel.ToString())
                {
                    m_reelVipShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.fish_line.ToString())
                {
                    m_lineVipShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.fish_bait.ToString())
                {
                    m_fishBaitVipShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.ground_bait.ToString())
                {
                    m_groundBaitVipShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.ticket.ToString())
                {
                    m_ticketVipShopItemDic.Add( item );
                }
                else if (itemType == Global.ItemType.boost.ToString())
                {
                    m_boostVipShopItemDic.Add( item );
                }
            }
        }
    }

    /// <summary>
    /// Rod tab handler, reached either by a tap or through SetShopButton. The category and tab
    /// states change first, even if the method then returns without rebuilding. Otherwise it
    /// replaces the grid contents with one row per regular rod entry, appends the VIP rod rows,
    /// lays them out and decides whether to scroll back to the start.
    /// </summary>
    public void OnShopRodItemClick()
    {
        m_shopStates = Global.ItemType.rod;
        SetShopEnableButton( m_shopStates );

        // If another view sits above this one (for example the detail popup), the tap only closes
        // that top view. The grid keeps its old rows while the tab bar already shows the new
        // category, so a second tap performs the rebuild.
        if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        // Existing rows under the grid are removed so the new category does not mix with the old
        // one.
        Util.DestroyChildAll( m_uiShopGrid.transform );

		for (int i = 0; i < m_rodShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_rodShopItemDic [i];

			// Every regular entry must carry these keys with boxed long or string values,
			// otherwise the casts throw and the rows from this entry onward are not built.
			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			// These three fields exist only in regular entries; VIP entries use "limit_vip"
			// instead and have no sale data.
			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			// A fresh row is instantiated under the grid, and its parts are found by child name,
			// so the prefab's child names must match these strings exactly.
			GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopToolPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
			UILabel itemGradeLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemGrade)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );  
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Sale)" );
			// The sale caption is always localized; whether it is seen depends only on the sale
			// belt sprite toggled below.
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			// For rods, "item_idx" is a key into the rod enchant table, not the rod table. The
			// enchant row supplies Damage, Level and RodIdx, and RodIdx leads to the rod row that
			// supplies the name and rarity.
			TBRodEnchant itemData = TableManager.Instance.GetRodEnchant (itemIdx);
			UILabel itemDamageLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Damage)" );
			// The damage label is switched on even when the lookup fails, and in that case it
			// keeps whatever text the prefab had.
			itemDamageLabel.gameObject.SetActive (true);
			if (itemData != null) {
				itemDamageLabel.text = TableManager.Instance.GetString ("mybag_item_common_des_03") + " : " + Util.GetComma(itemData.Damage);
			}

			if (itemData != null) {
				TBRod data = TableManager.Instance.GetRod (itemData.RodIdx);

				if (data != null) {
					// The name is built as "+" followed by the enchant level, the localized rod
					// name, two spaces, the count and a unit string. For level 3 and count 1 that
					// is "+3" + name + "  1" + unit.
					itemNameLabel.text = "+" + itemData.Level.ToString() + TableManager.Instance.GetString (data.NameCode);
					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

					itemGradeLabel.text = Util.GetRare ((int)data.Rare);
					// The icon is loaded with the category name and the enchant index, not with
					// the rod index.
					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon (Global.ItemType.rod.ToString (), itemIdx);
					itemIconTexture.mainTexture = iconTexture;
				}
			}
  
			// Level gate: when the player level is below "limit_level", the price is replaced by
			// the required level.
			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Example: player level 12 with limit_level 15 shows "[ff7d7dff]" + level caption +
			// "15" instead of a price, and the sale belt still appears if sale_point > 0. At level
			// 15 or higher with sale_point 20, the belt shows and the label shows sale_price. With
			// sale_point 0 or below, the belt is hidden and the label shows the regular price.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				// The leading bracket code is an NGUI inline colour tag that tints the
				// locked-level text.
				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}

			// Maps the price type to a currency table key: "g" gives 1 and "c" gives 2. Any other
			// string keeps the initial value 1, so unknown types display with currency 1's sprite.
			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			// When the currency row is missing, the price icon keeps the prefab's sprite.
			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			// The row button calls OnShopDetailInfoClick, which finds this entry again through
			// UIButton.current. For that to work, the data component must sit on the same
			// GameObject as the UIButton.
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			// The regular-entry fields are copied onto the component. m_checkVip and
			// m_limitVipLevel are not set here; only the VIP builders fill them.
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}
                
        // VIP rod rows are added to the same grid before Reposition, so one layout pass arranges
        // both sets.
        SetVipShopRodItem();

        // Lays out all children currently under the grid, including the VIP rows just added.
        m_uiShopGrid.Reposition();

		// Consumes the one-shot scroll flag: normally the list scrolls back to the start. When
		// CheckPopupCallBack cleared the flag, this single rebuild keeps the position and the flag
		// returns to true.
		if (m_isCheckResetPosition)
		{
			m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
		}
		else
		{
			m_isCheckResetPosition = true;
		}
    }

    /// <summary>
    /// Reel tab handler, structured like the rod handler. Reel entries resolve through the reel
    /// enchant table to TBReel, and the VIP reel rows are appended after the regular ones.
    /// </summary>
    public void OnShopReelItemClick()
    {
        m_shopStates = Global.ItemType.reel;
        SetShopEnableButton( m_shopStates );

        // As in the rod handler, an overlying view is closed instead of rebuilding, and the tab
        // state has already moved to reel.
        if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        Util.DestroyChildAll( m_uiShopGrid.transform );


		for (int i = 0; i < m_reelShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_reelShopItemDic [i];

			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopToolPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
			UILabel itemGradeLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemGrade)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );  
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Sale)" );
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			// For reels, "item_idx" is a reel enchant key. Its Level gives the "+n" prefix and its
			// ReelIdx gives the reel row used for the name and rarity.
			TBReelEnchant itemData = TableManager.Instance.GetReelEnchant(itemIdx);
			UILabel itemDamageLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Damage)" );
			itemDamageLabel.gameObject.SetActive (true);
			if (itemData != null) {
				itemDamageLabel.text = TableManager.Instance.GetString ("mybag_item_common_des_03") + " : " + Util.GetComma(itemData.Damage);
			}

			if (itemData != null) {
				TBReel data = TableManager.Instance.GetReel (itemData.ReelIdx);

				if (data != null) {
					itemNameLabel.text = "+" + itemData.Level.ToString() + TableManager.Instance.GetString (data.NameCode);
					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

					itemGradeLabel.text = Util.GetRare ((int)data.Rare);
					// The icon is looked up by the "reel" category and the enchant index.
					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon (Global.ItemType.reel.ToString (), itemIdx);
					itemIconTexture.mainTexture = iconTexture;
				}
			}


			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Same level and sale rules as the rod rows: locked items show the required level in
			// the red tag, and unlocked items show sale_price when sale_point > 0, otherwise
			// price.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}

			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			// Each row's data component is what OnShopDetailInfoClick reads and passes to the
			// popup.
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}

        SetVipShopReelItem();

        // One layout pass for the regular and VIP reel rows together.
        m_uiShopGrid.Reposition();

        if (m_isCheckResetPosition)
        {
            m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            m_isCheckResetPosition = true;
        }
    }

    /// <summary>
    /// Fish-line tab handler. Unlike rods and reels, "item_idx" here is a direct key into the
    /// fish-line table, so names carry no "+level" prefix and rarity is taken from the line row
    /// itself.
    /// </summary>
    public void OnShopLineItemClick()
    {
        m_shopStates = Global.ItemType.fish_line;
        SetShopEnableButton( m_shopStates );

		if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        Util.DestroyChildAll( m_uiShopGrid.transform );


		for (int i = 0; i < m_lineShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_lineShopItemDic [i];

			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopToolPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
			UILabel itemGradeLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemGrade)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" ); 
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Sale)" );
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			// A single fish-line lookup supplies the damage, name, rarity and icon key.
			TBFishLine itemData = TableManager.Instance.GetFishLine( itemIdx );
			UILabel itemDamageLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Damage)" );
			itemDamageLabel.gameObject.SetActive (true);
			if (itemData != null) {
				itemDamageLabel.text = TableManager.Instance.GetString ("mybag_item_common_des_03") + " : " + Util.GetComma(itemData.Damage);
			}

			if (itemData != null) 
			{
				// No enchant level applies, so the name is just the localized line name followed
				// by the count and unit.
				itemNameLabel.text = TableManager.Instance.GetString( itemData.NameCode );
				string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
				itemNameLabel.text += item_count;

				// Rare is passed to GetRare without the int cast used for rods and reels.
				itemGradeLabel.text = Util.GetRare( itemData.Rare );
				Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.fish_line.ToString(), itemIdx );
				itemIconTexture.mainTexture = iconTexture;
			}


			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Uses the same level gate and sale display as the other regular rows.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}

			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}

        // Appends the VIP line rows before the layout pass.
        SetVipShopLineItem();

        m_uiShopGrid.Reposition();

        if (m_isCheckResetPosition)
        {
            m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            m_isCheckResetPosition = true;
        }
    }

    /// <summary>
    /// Fish-bait tab handler. Rows use m_shopItemPrefab, which has no grade or damage label, so
    /// only the name, icon, price, currency and sale belt are set.
    /// </summary>
    public void OnShopFishBaitItemClick()
    {
        m_shopStates = Global.ItemType.fish_bait;
        SetShopEnableButton( m_shopStates );

        if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        Util.DestroyChildAll( m_uiShopGrid.transform );


		for (int i = 0; i < m_fishBaitShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_fishBaitShopItemDic [i];

			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			// The button is still found under the name "Sprite(ShopTool)", so the item prefab must
			// use that child name too.
			GameObject shopItem = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopItem, "Sprite(ShopTool)" );
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopItem, "Label(ItemName)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopItem, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopItem, "Sprite(IconPrice)" );
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopItem, "Texture(Icon)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopItem, "Sprite(SaleBelt)" ); 
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopItem, "Label(Sale)" );
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			// A missing bait row leaves the prefab's name and icon untouched; the price and the
			// click data are still set.
			TBFishBait itemData = TableManager.Instance.GetFishBait( itemIdx );

			if (itemData != null) 
			{
				itemNameLabel.text = TableManager.Instance.GetString( itemData.NameCode );
				string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
				itemNameLabel.text += item_count;

				Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.fish_bait.ToString(), itemIdx );
				itemIconTexture.mainTexture = iconTexture;
			}


			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Uses the same level gate and sale display as the tool rows.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}

			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			// The click handler and data component work the same way as on tool rows, so bait rows
			// open the same detail popup.
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}

        // Appends the VIP bait rows.
        SetVipShopFishBaitItem();

        m_uiShopGrid.Reposition();

        if (m_isCheckResetPosition)
        {
            m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            m_isCheckResetPosition = true;
        }
    }

    /// <summary>
    /// Ground-bait tab handler; same layout as fish bait, with the lookup going to the ground-bait
    /// table.
    /// </summary>
    public void OnShopGroundBaitItemClick()
    {
        m_shopStates = Global.ItemType.ground_bait;
        SetShopEnableButton( m_shopStates );

		if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        Util.DestroyChildAll( m_uiShopGrid.transform );
                
		for (int i = 0; i < m_groundBaitShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_groundBaitShopItemDic [i];

			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" ); 
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Sale)" );
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			// The ground-bait row provides the name key; the icon is loaded under the
			// "ground_bait" category.
			TBGroundBait itemData = TableManager.Instance.GetGroundBait( itemIdx );

			if (itemData != null) 
			{
				itemNameLabel.text = TableManager.Instance.GetString( itemData.NameCode );
				string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
				itemNameLabel.text += item_count;

				Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.ground_bait.ToString(), itemIdx );
				itemIconTexture.mainTexture = iconTexture;
			}


			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Same level gate and sale display as the other regular rows.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}


			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}
                
        // Appends the VIP ground-bait rows.
        SetVipShopGroundBaitItem();

        m_uiShopGrid.Reposition();

        if (m_isCheckResetPosition)
        {
            m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            m_isCheckResetPosition = true;
        }
    }

    /// <summary>
    /// Ticket tab handler; same layout as bait, except that the name text depends on the ticket's
    /// Type.
    /// </summary>
    public void OnShopTicketItemClick()
    {
        m_shopStates = Global.ItemType.ticket;
        SetShopEnableButton( m_shopStates );

		if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        Util.DestroyChildAll( m_uiShopGrid.transform );
                
		for (int i = 0; i < m_ticketShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_ticketShopItemDic [i];

			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
			UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" ); 
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Sale)" );
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			// Looks up the ticket row that supplies Type, NameCode and Value.
			TBTicket itemData = TableManager.Instance.GetTicket( itemIdx );

			if (itemData != null) 
			{
				// Tickets whose Type equals 6 pass Value to the string lookup as an argument for
				// the name text; all other types use the plain localized name.
				if (itemData.Type == 6)
				{
					itemNameLabel.text = TableManager.Instance.GetString (itemData.NameCode, itemData.Value);
				}
				else
				{
					itemNameLabel.text = TableManager.Instance.GetString (itemData.NameCode);
				}

				// The count suffix is appended in both branches.
				string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
				itemNameLabel.text += item_count;

				Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.ticket.ToString(), itemIdx );
				itemIconTexture.mainTexture = iconTexture;
			}


			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Same level gate and sale display as the other regular rows.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}

			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}

        // Appends the VIP ticket rows.
        SetVipShopTicketItem();

        m_uiShopGrid.Reposition();

        if (m_isCheckResetPosition)
        {
            m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            m_isCheckResetPosition = true;
        }
    }

    /// <summary>
    /// Boost tab handler. Boost rows read no item table, so only the price, currency icon, sale
    /// belt and click data are filled; the name and icon stay as the prefab defines them.
    /// </summary>
    public void OnShopBoostItemClick()
    {
        m_shopStates = Global.ItemType.boost;
        SetShopEnableButton( m_shopStates );

		if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController( RootView ))
        {
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
            return;
        }

        Util.DestroyChildAll( m_uiShopGrid.transform );
                
		for (int i = 0; i < m_boostShopItemDic.Count; i++) 
		{
			System.Collections.IDictionary item = m_boostShopItemDic [i];

			long idx = (long)item["idx"];
			string itemType = (string)item ["item_type"];
			long itemIdx = (long)item ["item_idx"];
			long itemCount = (long)item ["item_count"];
			string priceType = (string)item ["price_type"];
			long price = (long)item ["price"];

			long salePoint = (long)item ["sale_point"];
			long sale_price = (long)item ["sale_price"];
			long limit_level = (long)item ["limit_level"];

			// Uses m_shopItemPrefab; the lookups below only need the button, price, currency and
			// sale children.
			GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
			UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
			UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
			UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
			UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" ); 
			UILabel saleLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(Sale)" );
			saleLabel.text = TableManager.Instance.GetString( "lobby_inappstore_text_01" ); 

			long level = SingletonMonoBehaviour<AppController>.Instance.Level;

			// Same level gate and sale display as the other regular rows.
			if (level < limit_level) {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
				}

				itemPriceLabel.text = "[ff7d7dff]" + TableManager.Instance.GetString ("common_level_text") + limit_level.ToString ();
			} else {
				if (salePoint <= 0) {
					itemSaleBeltSprite.gameObject.SetActive (false);
					itemPriceLabel.text = Util.GetComma (price);
				} else {
					itemSaleBeltSprite.gameObject.SetActive (true);
					itemPriceLabel.text = Util.GetComma (sale_price);
				}
			}

			long priceTypeIdx = 1;

			if (priceType == "g") {
				priceTypeIdx = 1;
			} else if (priceType == "c") {
				priceTypeIdx = 2;
			}

			TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
			if (currencyData != null) 
			{
				itemIconPriceSprite.spriteName = currencyData.UnityFile;
			}
                                    
			// Boost rows still carry full click data, so the detail popup opens for them too.
			EventDelegate.Add( shopToolButton.onClick, OnShopDetailInfoClick );
			shopToolButton.gameObject.AddComponent<UIItemShopDetailData> ();
			UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData> ();
			detailShopData.m_shopIdx = idx;
			detailShopData.m_itemType = itemType;
			detailShopData.m_itemIdx = itemIdx;
			detailShopData.m_itemCount = itemCount;
			detailShopData.m_priceType = priceType;
			detailShopData.m_price = price;

			detailShopData.m_salePoint = salePoint;
			detailShopData.m_salePrice = sale_price;
			detailShopData.m_limitLevel = limit_level;
                    
		}
                
        // Appends the VIP boost rows.
        SetVipShopBoostItem();

        m_uiShopGrid.Reposition();

        if (m_isCheckResetPosition)
        {
            m_uiShopPanel.GetComponent<UIScrollView>().ResetPosition();
        }
        else
        {
            m_isCheckResetPosition = true;
        }
    }

    /// <summary>
    /// Row click handler. It recovers the row's data from the NGUI button that fired the click. For
    /// rods, reels and fish lines it fills the compare labels with totals in which the clicked item
    /// replaces the equipped one. It then opens the detail popup with that data and
    /// CheckPopupCallBack as its result handler. A button without the data component does nothing.
    /// </summary>
    public void OnShopDetailInfoClick()
    {
        Transform trans = UIButton.current.transform;
        UIItemShopDetailData detailShopData = trans.GetComponent<UIItemShopDetailData>();
        m_uiItemShopDetailData = detailShopData;

        if (m_uiItemShopDetailData != null)
        {
            // Other categories leave checkCompare false, so their compare values stay as they
            // were, which is hidden after a tab change.
            bool checkCompare = false;

            if (m_uiItemShopDetailData.m_itemType == Global.ItemType.rod.ToString())
            {
                // The slot is chosen by argument position: rod first, reel second, line third.
                // Zero in a position means "use the equipped item". Here the clicked rod replaces
                // the equipped rod, and the reel and line stay as equipped.
                m_uiCompareEnchantDamageInfo.text = Util.GetComma( GetTotalEnchantDamage( m_uiItemShopDetailData.m_itemIdx ) );
                m_uiCompareDamageInfo.text = Util.GetComma( GetTotalDamage( m_uiItemShopDetailData.m_itemIdx ) );
                // A rod does not change line length, so the compare length is the equipped line's
                // length.
                m_uiCompareLengthInfo.text = Util.fishLineToStandardUnit( GetFishLineLength() );
                checkCompare = true;
            }
            else if (m_uiItemShopDetailData.m_itemType == Global.ItemType.reel.ToString())
            {
                // A leading 0 keeps the equipped rod while the clicked reel is substituted, e.g.
                // GetTotalDamage(0, reelIdx) = equipped rod + clicked reel + equipped line.
                m_uiCompareEnchantDamageInfo.text = Util.GetComma( GetTotalEnchantDamage( 0, m_uiItemShopDetailData.m_itemIdx ) );
                m_uiCompareDamageInfo.text = Util.GetComma( GetTotalDamage( 0, m_uiItemShopDetailData.m_itemIdx ) );
                m_uiCompareLengthInfo.text = Util.fishLineToStandardUnit( GetFishLineLength() );
                checkCompare = true;
            }
            else if (m_uiItemShopDetailData.m_itemType == Global.ItemType.fish_line.ToString())
            {
                // Zeros in the first two positions keep the equipped rod and reel; the clicked
                // line replaces the equipped line in both damage totals and in the length.
                m_uiCompareEnchantDamageInfo.text = Util.GetComma( GetTotalEnchantDamage( 0, 0, m_uiItemShopDetailData.m_itemIdx ) );
                m_uiCompareDamageInfo.text = Util.GetComma( GetTotalDamage( 0, 0, m_uiItemShopDetailData.m_itemIdx ) );
                m_uiCompareLengthInfo.text = Util.fishLineToStandardUnit( GetFishLineLength( m_uiItemShopDetailData.m_itemIdx ) );
                checkCompare = true;
            }

            if (checkCompare)
            {
                m_compareEnchantDamage.SetActive( true );
                m_compareDamage.SetActive( true );
                m_compareLength.SetActive( true );
            }

            // The popup receives the same data component instance that is kept in
            // m_uiItemShopDetailData.
            System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string,object> ();
            dic.Add ("detail_data",m_uiItemShopDetailData);

            SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UIShopItemDetail)", dic, CheckPopupCallBack );
        }
    }

    /// <summary>
    /// Bag button handler. It disables the pressed button, which stays disabled until
    /// SetShopEnableButton runs again. It closes any view above this one, opens the bag view with
    /// the current category, forwards a pending "check_extend", and then removes this controller.
    /// </summary>
    public void OnMyBagGoClick()
    {
        Transform trans = UIButton.current.transform;
        UIButton myBagGoButton = trans.gameObject.GetComponent<UIButton>();
        myBagGoButton.isEnabled = false;

		if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.CheckTopViewController (RootView)) 
		{
            // The manager flag is raised before the top view is removed, so the removal happens
            // with it set.
            SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController() );
        }

        System.Collections.Generic.Dictionary<string, object> dic = new System.Collections.Generic.Dictionary<string,object> ();
        dic.Add ("item_states",m_shopStates);
		// "bag_create_contents" is always sent as false.
		dic.Add ("bag_create_contents",false);

        // The flag is read but not cleared here, because this controller is removed right after.
        if (m_isCheckExtend)
        {
            dic.Add("check_extend", true);
        }

        SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController( "Panel(UIMyBag)", dic, null );
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( this );
    }

    /// <summary>
    /// Sums the damage each slot's gear would have at level 10 (the value of maxLevel). For the rod
    /// and reel, the chosen enchant row is only used to find the master item, and that master's
    /// level-10 enchant row is then added. The fish line has no enchant step, so its own Damage is
    /// added. All zero arguments give the equipped loadout.
    /// </summary>
    private long GetTotalEnchantDamage(long rodItemIdx = 0, long reelItemIdx = 0, long fishLineItemIdx = 0)
    {
        long totalDamage = 0;
        long maxLevel = 10;

        EquipTool rodData = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool( Global.ItemType.rod.ToString() );
        EquipTool reelData = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool( Global.ItemType.reel.ToString() );
        EquipItem fishLineData = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem( Global.ItemType.fish_line.ToString() );

        long rodItemIdxData = 0;
        long reelItemIdxData = 0;
        long fishLineItemIdxData = 0;

        // A nonzero argument always wins. Zero means the equipped item when IsUse is true,
        // otherwise the index stays 0. Example: rodItemIdx = 0 with no rod equipped passes 0 to
        // the lookup, and a null result adds nothing.
        if (rodData.IsUse && rodItemIdx == 0)
        {
            rodItemIdxData = rodData.ItemIdx;
        }
        else
        {
            rodItemIdxData = rodItemIdx;
        }

        if (reelData.IsUse && reelItemIdx == 0)
        {
            reelItemIdxData = reelData.ItemIdx;
        }
        else
        {
            reelItemIdxData = reelItemIdx;
        }

        if (fishLineData.IsUse && fishLineItemIdx == 0)
        {
            fishLineItemIdxData = fishLineData.ItemIdx;
        }
        else
        {
            fishLineItemIdxData = fishLineItemIdx;
        }


        // Example: the chosen enchant row points to a rod whose level-10 row has Damage 500. With
        // a reel at 300 and a line at 50 the total is 850, whatever level the equipped rod
        // currently has.
        TBRodEnchant rodEnchantData = TableManager.Instance.GetRodEnchant( rodItemIdxData );

        if (rodEnchantData != null)
        {
            TBRod rodMasterData = TableManager.Instance.GetRod( rodEnchantData.RodIdx );

            if (rodMasterData != null)
            {
                // The level-10 row for the master is dereferenced without a null check, so the
                // table needs a row for every rod master at level 10.
                rodEnchantData = TableManager.Instance.GetRodEnchant( rodMasterData.Idx, maxLevel );
                totalDamage += rodEnchantData.Damage;
            }
        }

        TBReelEnchant reelEnchantData = TableManager.Instance.GetReelEnchant( reelItemIdxData );

        if (reelEnchantData != null)
        {
            TBReel reelMasterData = TableManager.Instance.GetReel( reelEnchantData.ReelIdx );

            if (reelMasterData != null)
            {
                // The same level-10 rule applies to the reel, with the same requirement that a row
                // exists for the master at maxLevel.
                reelEnchantData = TableManager.Instance.GetReelEnchant( reelMasterData.Idx, maxLevel );
                totalDamage += reelEnchantData.Damage;
            }
        }

        // The fish line is only looked up for a positive index, so with no line equipped and none
        // given it adds nothing.
        if (fishLineItemIdxData > 0)
        {
            TBFishLine fishLineData2 = TableManager.Instance.GetFishLine( fishLineItemIdxData );

            if (fishLineData2 != null)
            {
                totalDamage += fishLineData2.Damage;
            }
        }

        return totalDamage;
    }

    /// <summary>
    /// Sums the damage of the chosen gear at its actual enchant level. Slot selection works the
    /// same way as in GetTotalEnchantDamage: a nonzero argument overrides the equipped item in that
    /// slot.
    /// </summary>
    private long GetTotalDamage(long rodItemIdx = 0, long reelItemIdx = 0, long fishLineItemIdx = 0)
    {
        long totalDamage = 0;

        EquipTool rodData = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool( Global.ItemType.rod.ToString() );
        EquipTool reelData = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool( Global.ItemType.reel.ToString() );
        EquipItem fishLineData = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem( Global.ItemType.fish_line.ToString() );

        long rodItemIdxData = 0;
        long reelItemIdxData = 0;
        long fishLineItemIdxData = 0;

        if (rodData.IsUse && rodItemIdx == 0)
        {
            rodItemIdxData = rodData.ItemIdx;
        }
        else
        {
            rodItemIdxData = rodItemIdx;
        }

        if (reelData.IsUse && reelItemIdx == 0)
        {
            reelItemIdxData = reelData.ItemIdx;
        }
        else
        {
            reelItemIdxData = reelItemIdx;
        }

        if (fishLineData.IsUse && fishLineItemIdx == 0)
        {
            fishLineItemIdxData = fishLineData.ItemIdx;
        }
        else
        {
            fishLineItemIdxData = fishLineItemIdx;
        }


        // The rod and reel enchant rows are used directly, so their current Damage is added
        // without the level-10 lookup.
        TBRodEnchant rodEnchantData = TableManager.Instance.GetRodEnchant( rodItemIdxData );

        if (rodEnchantData != null)
        {
            totalDamage += rodEnchantData.Damage;
        }

        TBReelEnchant reelEnchantData = TableManager.Instance.GetReelEnchant( reelItemIdxData );

        if (reelEnchantData != null)
        {
            totalDamage += reelEnchantData.Damage;
        }

        if (fishLineItemIdxData > 0)
        {
            TBFishLine fishLineData2 = TableManager.Instance.GetFishLine( fishLineItemIdxData );

            if (fishLineData2 != null)
            {
                totalDamage += fishLineData2.Damage;
            }
        }

        return totalDamage;
    }

    /// <summary>
    /// Returns the Length of the given fish line, or of the equipped one when the argument is 0. It
    /// returns 0 when the index ends up 0 or the table has no row.
    /// </summary>
    private long GetFishLineLength(long fishLineItemIdx = 0)
    {
        long length = 0;

        EquipItem fishLineData = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem( Global.ItemType.fish_line.ToString() );

        long fishLineItemIdxData = 0;

        if (fishLineData.IsUse && fishLineItemIdx == 0)
        {
            fishLineItemIdxData = fishLineData.ItemIdx;
        }
        else
        {
            fishLineItemIdxData = fishLineItemIdx;
        }

        if (fishLineItemIdxData > 0)
        {
            TBFishLine fishLinedata = TableManager.Instance.GetFishLine( fishLineItemIdxData );

            if (fishLinedata != null)
            {
                length += fishLinedata.Length;
            }
        }

        return length;
    }

    /// <summary>
    /// Appends one row per VIP rod entry to the grid without clearing it, so it must run after the
    /// rod handler's regular rows. The sale belt is always hidden and no sale caption is set. The
    /// VIP level gate replaces the player-level gate.
    /// </summary>
    public void SetVipShopRodItem()
	{
        // An empty VIP list adds nothing, leaving only the regular rows.
        if (m_rodVipShopItemDic.Count > 0)
        {
            for (int i = 0; i < m_rodVipShopItemDic.Count; i++)
            {
				System.Collections.IDictionary item = m_rodVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];
           
				// "limit_vip" is required in VIP entries; the sale and limit_level fields are
				// neither read nor copied.
				long limitVip = (long)item ["limit_vip"];

                GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopToolPrefab );
                UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
                UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
                UILabel itemGradeLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemGrade)" );
                UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
                UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
                UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
                UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
                // VIP entries carry no sale data, so the belt is always hidden.
                itemSaleBeltSprite.gameObject.SetActive( false );

				TBRodEnchant itemData = TableManager.Instance.GetRodEnchant( itemIdx );

                if (itemData != null)
                {
                    TBRod data = TableManager.Instance.GetRod( itemData.RodIdx );

                    if (data != null)
                    {
                        itemNameLabel.text = "+" + itemData.Level.ToString() + TableManager.Instance.GetString( data.NameCode );
					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

                        itemGradeLabel.text = Util.GetRare( (int)data.Rare );
					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.rod.ToString(), itemIdx );
                        itemIconTexture.mainTexture = iconTexture;
                    }
                }


				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

				// Example: VIP level 2 with limit_vip 3 shows "[ffaf00ff]" + VIP caption + " 3" in
				// place of the price, and at VIP level 3 or higher the plain price appears. Unlike
				// the level text, the VIP caption and number are separated by a space.
				if (vipLevel < limitVip) {
					itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
				} else {
					itemPriceLabel.text = Util.GetComma (price);
				}

				// Uses the same "g"/"c" currency mapping as the regular rows, with unknown types
				// falling back to currency 1.
				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
                if (currencyData != null)
                {
                    itemIconPriceSprite.spriteName = currencyData.UnityFile;
                }
                                    
					EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
					shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
					UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
					detailShopData.m_shopIdx = idx;
					detailShopData.m_itemType = itemType;
					detailShopData.m_itemIdx = itemIdx;
					detailShopData.m_itemCount = itemCount;
					detailShopData.m_priceType = priceType;
					detailShopData.m_price = price;

					// Marks the data as a VIP offer and records the VIP level it requires; the
					// regular builders leave these fields unset.
					detailShopData.m_checkVip = true;
					detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

    /// <summary>
    /// Appends the VIP reel rows after the regular reel rows, using the reel enchant and reel
    /// tables for the name, rarity and icon. Pricing is gated on VIP level and the sale belt is
    /// hidden.
    /// </summary>
    public void SetVipShopReelItem()
	{
        if (m_reelVipShopItemDic.Count > 0)
        {
            for (int i = 0; i < m_reelVipShopItemDic.Count; i++)
            {
				System.Collections.IDictionary item = m_reelVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];

				long limitVip = (long)item ["limit_vip"];

                GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopToolPrefab );
                UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
                UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
                UILabel itemGradeLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemGrade)" );
                UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
                UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
                UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
                UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
                itemSaleBeltSprite.gameObject.SetActive( false );

				// "item_idx" is a reel enchant key here as well; its Level forms the "+n" prefix.
				TBReelEnchant itemData = TableManager.Instance.GetReelEnchant( itemIdx );

				if (itemData != null) {
					TBReel data = TableManager.Instance.GetReel (itemData.ReelIdx);

					if (data != null) {
						itemNameLabel.text = "+" + itemData.Level.ToString () + TableManager.Instance.GetString (data.NameCode);
						string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
						itemNameLabel.text += item_count;

						itemGradeLabel.text = Util.GetRare ((int)data.Rare);
						Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon (Global.ItemType.reel.ToString (), itemIdx);
						itemIconTexture.mainTexture = iconTexture;
					}
				}


				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

				// Uses the same VIP gate as the VIP rod rows.
				if (vipLevel < limitVip) {
					itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
				} else {
					itemPriceLabel.text = Util.GetComma (price);
				}

				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
                if (currencyData != null)
                {
                    itemIconPriceSprite.spriteName = currencyData.UnityFile;
                }
                                    
					EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
					shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
					UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
					detailShopData.m_shopIdx = idx;
					detailShopData.m_itemType = itemType;
					detailShopData.m_itemIdx = itemIdx;
					detailShopData.m_itemCount = itemCount;
					detailShopData.m_priceType = priceType;
					detailShopData.m_price = price;

					// Flags the row as VIP so the popup receives the VIP requirement.
					detailShopData.m_checkVip = true;
					detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

    /// <summary>
    /// Appends the VIP fish-line rows, with names and rarity taken directly from the fish-line
    /// table and no level prefix.
    /// </summary>
    public void SetVipShopLineItem()
	{
		if (m_lineVipShopItemDic.Count > 0)
		{
			for (int i = 0; i < m_lineVipShopItemDic.Count; i++)
			{
				System.Collections.IDictionary item = m_lineVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];

				long limitVip = (long)item ["limit_vip"];

                GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopToolPrefab );
                UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
                UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
                UILabel itemGradeLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemGrade)" );
                UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
                UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
                UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
                UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
                itemSaleBeltSprite.gameObject.SetActive( false );

				// The name, rarity and icon come from one fish-line lookup; there is no damage
				// label on VIP line rows.
				TBFishLine itemData = TableManager.Instance.GetFishLine( itemIdx );

				if (itemData != null) 
				{
					itemNameLabel.text = TableManager.Instance.GetString( itemData.NameCode );
					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

                        itemGradeLabel.text = Util.GetRare( itemData.Rare );
					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.fish_line.ToString(), itemIdx );
                        itemIconTexture.mainTexture = iconTexture;
                    }


				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

				// Uses the same VIP gate and orange tag as the other VIP rows.
				if (vipLevel < limitVip) {
					itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
				} else {
					itemPriceLabel.text = Util.GetComma (price);
				}

				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
                if (currencyData != null)
                {
                    itemIconPriceSprite.spriteName = currencyData.UnityFile;
                }
                                    
					EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
					shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
					UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
					detailShopData.m_shopIdx = idx;
					detailShopData.m_itemType = itemType;
					detailShopData.m_itemIdx = itemIdx;
					detailShopData.m_itemCount = itemCount;
					detailShopData.m_priceType = priceType;
					detailShopData.m_price = price;

					detailShopData.m_checkVip = true;
					detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

    /// <summary>
    /// Appends the VIP fish-bait rows using m_shopItemPrefab, so only the name, icon, price,
    /// currency and VIP data are set.
    /// </summary>
    public void SetVipShopFishBaitItem()
	{
		if (m_fishBaitVipShopItemDic.Count > 0)
		{
			for (int i = 0; i < m_fishBaitVipShopItemDic.Count; i++)
			{
				System.Collections.IDictionary item = m_fishBaitVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];

				long limitVip = (long)item ["limit_vip"];

				GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
				UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
				UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
				UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
				UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
				UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
				UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
				itemSaleBeltSprite.gameObject.SetActive( false );

				// A missing bait row leaves the prefab's name and icon in place.
				TBFishBait itemData = TableManager.Instance.GetFishBait( itemIdx );

				if (itemData != null) 
				{
					itemNameLabel.text = TableManager.Instance.GetString( itemData.NameCode );
					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.fish_bait.ToString(), itemIdx );
					itemIconTexture.mainTexture = iconTexture;
				}

				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

				// Uses the same VIP gate as the other VIP rows.
				if (vipLevel < limitVip) {
					itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
				} else {
					itemPriceLabel.text = Util.GetComma (price);
				}

				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
				if (currencyData != null)
				{
					itemIconPriceSprite.spriteName = currencyData.UnityFile;
				}

				EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
				shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
				UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
				detailShopData.m_shopIdx = idx;
				detailShopData.m_itemType = itemType;
				detailShopData.m_itemIdx = itemIdx;
				detailShopData.m_itemCount = itemCount;
				detailShopData.m_priceType = priceType;
				detailShopData.m_price = price;

				detailShopData.m_checkVip = true;
				detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

    /// <summary>
    /// Appends the VIP ground-bait rows in the same way as the VIP fish-bait rows, reading the
    /// ground-bait table.
    /// </summary>
    public void SetVipShopGroundBaitItem()
	{
		if (m_groundBaitVipShopItemDic.Count > 0)
		{
			for (int i = 0; i < m_groundBaitVipShopItemDic.Count; i++)
			{
				System.Collections.IDictionary item = m_groundBaitVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];

				long limitVip = (long)item ["limit_vip"];

				GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
				UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
				UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
				UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
				UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
				UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
				UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
				itemSaleBeltSprite.gameObject.SetActive( false );

				TBGroundBait itemData = TableManager.Instance.GetGroundBait( itemIdx );

				if (itemData != null) 
				{
					itemNameLabel.text = TableManager.Instance.GetString( itemData.NameCode );
					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.ground_bait.ToString(), itemIdx );
					itemIconTexture.mainTexture = iconTexture;
				}

				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

				// Uses the same VIP gate as the other VIP rows.
				if (vipLevel < limitVip) {
					itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
				} else {
					itemPriceLabel.text = Util.GetComma (price);
				}

				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
				if (currencyData != null)
				{
					itemIconPriceSprite.spriteName = currencyData.UnityFile;
				}

				EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
				shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
				UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
				detailShopData.m_shopIdx = idx;
				detailShopData.m_itemType = itemType;
				detailShopData.m_itemIdx = itemIdx;
				detailShopData.m_itemCount = itemCount;
				detailShopData.m_priceType = priceType;
				detailShopData.m_price = price;

				detailShopData.m_checkVip = true;
				detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

    /// <summary>
    /// Appends the VIP ticket rows, using the same Type-dependent name formatting as the regular
    /// ticket rows.
    /// </summary>
    public void SetVipShopTicketItem()
	{
		if (m_ticketVipShopItemDic.Count > 0)
		{
			for (int i = 0; i < m_ticketVipShopItemDic.Count; i++)
			{
				System.Collections.IDictionary item = m_ticketVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];

				long limitVip = (long)item ["limit_vip"];

				GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
				UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
				UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemName)" );
				UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
				UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );
				UITexture itemIconTexture = Util.GetComponentInChildren<UITexture>( shopTool, "Texture(Icon)" );
				UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
				itemSaleBeltSprite.gameObject.SetActive( false );

				TBTicket itemData = TableManager.Instance.GetTicket(itemIdx );

				if (itemData != null) 
				{
					// As with regular tickets, Type 6 passes Value to the string lookup for the
					// name.
					if (itemData.Type == 6) {
						itemNameLabel.text = TableManager.Instance.GetString (itemData.NameCode, itemData.Value);
					} else {
						itemNameLabel.text = TableManager.Instance.GetString (itemData.NameCode);
					}

					string item_count = "  " + itemCount.ToString() + TableManager.Instance.GetString("name_item_ui_common_01");
					itemNameLabel.text += item_count;

					Texture2D iconTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon( Global.ItemType.ticket.ToString(), itemIdx );
					itemIconTexture.mainTexture = iconTexture;
				}

				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

				// Uses the same VIP gate as the other VIP rows.
				if (vipLevel < limitVip) {
					itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
				} else {
					itemPriceLabel.text = Util.GetComma (price);
				}

				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
				if (currencyData != null)
				{
					itemIconPriceSprite.spriteName = currencyData.UnityFile;
				}
                                    
				EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
				shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
				UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
				detailShopData.m_shopIdx = idx;
				detailShopData.m_itemType = itemType;
				detailShopData.m_itemIdx = itemIdx;
				detailShopData.m_itemCount = itemCount;
				detailShopData.m_priceType = priceType;
				detailShopData.m_price = price;

				detailShopData.m_checkVip = true;
				detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

    /// <summary>
    /// Appends the VIP boost rows. As with regular boosts, no table lookup is made and the name and
    /// icon stay as the prefab defines them.
    /// </summary>
    public void SetVipShopBoostItem()
	{
		if (m_boostVipShopItemDic.Count > 0)
		{
			for (int i = 0; i < m_boostVipShopItemDic.Count; i++)
			{
				System.Collections.IDictionary item = m_boostVipShopItemDic[ i ];

				long idx = (long)item["idx"];
				string itemType = (string)item ["item_type"];
				long itemIdx = (long)item ["item_idx"];
				long itemCount = (long)item ["item_count"];
				string priceType = (string)item ["price_type"];
				long price = (long)item ["price"];

				long limitVip = (long)item ["limit_vip"];

                GameObject shopTool = NGUITools.AddChild( m_uiShopGrid.gameObject, m_shopItemPrefab );
                UIButton shopToolButton = Util.GetComponentInChildren<UIButton>( shopTool, "Sprite(ShopTool)" );
                UILabel itemPriceLabel = Util.GetComponentInChildren<UILabel>( shopTool, "Label(ItemPrice)" );
                UISprite itemIconPriceSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(IconPrice)" );            
                UISprite itemSaleBeltSprite = Util.GetComponentInChildren<UISprite>( shopTool, "Sprite(SaleBelt)" );
                itemSaleBeltSprite.gameObject.SetActive( false );
                    

					long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

					// Uses the same VIP gate as the other VIP rows.
					if (vipLevel < limitVip) {
						itemPriceLabel.text = "[ffaf00ff]" + TableManager.Instance.GetString ("lobby_vip_text") + " " + limitVip.ToString ();
					} else {
						itemPriceLabel.text = Util.GetComma (price);
					}

				long priceTypeIdx = 1;

				if (priceType == "g") {
					priceTypeIdx = 1;
				} else if (priceType == "c") {
					priceTypeIdx = 2;
				}

				TBCurrency currencyData = TableManager.Instance.GetCurrency( priceTypeIdx );
                        
                if (currencyData != null)
                {
                    itemIconPriceSprite.spriteName = currencyData.UnityFile;
                }
                                    
					// Each VIP boost row still gets click data flagged as VIP, so the popup can
					// show the VIP requirement.
					EventDelegate.Add(shopToolButton.onClick, OnShopDetailInfoClick);
					shopToolButton.gameObject.AddComponent<UIItemShopDetailData>();
					UIItemShopDetailData detailShopData = shopToolButton.gameObject.GetComponent<UIItemShopDetailData>();
					detailShopData.m_shopIdx = idx;
					detailShopData.m_itemType = itemType;
					detailShopData.m_itemIdx = itemIdx;
					detailShopData.m_itemCount = itemCount;
					detailShopData.m_priceType = priceType;
					detailShopData.m_price = price;

					detailShopData.m_checkVip = true;
					detailShopData.m_limitVipLevel = limitVip;
            }
        }
    }

	/// <summary>
	/// Gold-reward ad button handler. It needs a UIAdHelper on the same GameObject and calls
	/// showGoldReward with a null argument.
	/// </summary>
	public void OnAdGoldClick()
	{
		UIAdHelper uiuihelper = GetComponent<UIAdHelper> ();

		uiuihelper.showGoldReward (null);

	}

	/// <summary>
	/// Hook for the base class's ad countdown; the shop supplies the next gold-ad date held by
	/// AppController.
	/// </summary>
	override protected string getAdsNextDate()
	{
		return SingletonMonoBehaviour<AppController>.Instance.adsNextGoldDate;
	}

	/// <summary>
	/// Layout change applied when ads are removed. It does nothing on devices for which isIphoneX
	/// returns true.
	/// </summary>
	private void setNoAds()
	{
		if (SingletonMonoBehaviour<AppController>.Instance.isIphoneX ()) {
			return;
		}

		// NGUI's AnchorPoint.Set(relative, absolute) with (0, 0) places the panel's bottom edge
		// exactly on the bottom of its anchor target. The following ResetAndUpdateAnchors applies
		// the new anchor right away.
		m_uiShopPanel.bottomAnchor.Set(0f, 0);
		m_uiShopPanel.ResetAndUpdateAnchors();
	}
}
