/*
 * Shows the detail popup for one shop item and runs its purchase. CreateContents takes a
 * UIItemShopDetailData from the Intent and calls SetMyBagDetail. SetMyBagDetail hides both detail
 * panels and gates the purchase buttons on the player's normal or VIP level. It then hands off to
 * one per-type filler, which shows either the tool panel (rod, reel, fish line) or the item panel
 * (fish bait, ground bait, ticket, boost) and fills it from TableManager rows. A purchase click
 * checks the balance, asks for confirmation and sends ShopBuy or VipShopBuy. The reply handler
 * updates app state, may use a bought material ticket at once, or shows an error popup, and
 * DestroyContents reports the shown type and the Error_2014 choice back through IntentReturn.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The three private flags and m_isCheckCreateContents are the only state carried between
/// CreateContents, DestroyContents, popup callbacks and network replies. The detail data itself is
/// replaced only when an Intent carries "detail_data".
/// </summary>
public class UIItemShopDetailController : ViewController
{
    /// <summary>
    /// Serialized, so it can also be set in the Inspector, but CreateContents overwrites it
    /// whenever the Intent carries "detail_data". Every filler, the purchase click and the
    /// analytics call after a successful buy read from it.
    /// </summary>
    [SerializeField] private UIItemShopDetailData m_uiItemShopDetailData;
		
    /// <summary>
    /// Root of the tool layout used by the rod, reel and fish line fillers. Its children are found
    /// by exact names such as "Label(ItemName)", so the child names in the prefab must match the
    /// strings used below.
    /// </summary>
    public GameObject m_shopToolDetail;
	/// <summary>
	/// Root of the simpler layout used by the fish bait, ground bait, ticket and boost fillers.
	/// Those fillers look up no grade, durability or damage labels under it.
	/// </summary>
	public GameObject m_shopItemDetail;

	/// <summary>
	/// Both purchase buttons are enabled or disabled together by the level gates, whichever panel
	/// is showing.
	/// </summary>
	public UIButton m_toolPurchaseButton;
	public UIButton m_itemPurchaseButton;

	/// <summary>
	/// Level-limit captions beside each purchase button. Both always get the same text, and the
	/// text is empty when the player meets the limit.
	/// </summary>
	public UILabel m_uiToolLimitLevel;
	public UILabel m_uiItemLimitLevel;
		
	/// <summary>
	/// Set only by the OK handler of the Error_2014 prompt. When it is true, DestroyContents adds
	/// "check_extend" to IntentReturn.
	/// </summary>
	private bool m_isCheckExtend = false;
	/// <summary>
	/// Item type chosen by the last SetMyBagDetail dispatch. An unmatched type string leaves the
	/// previous value (or the enum default), and that value is still returned under
	/// "shop_detail_states".
	/// </summary>
	private Global.ItemType m_shopDetailStates;
    /// <summary>
    /// Assigned true in DestroyContents just before it is read, so "check_return" in IntentReturn
    /// is always true.
    /// </summary>
    private bool m_isCheckIntentReturn = false;
	/// <summary>
	/// When false, the next CreateContents skips the rebuild once and resets it to true.
	/// CheckPopupCallBack can clear it from a popup result.
	/// </summary>
	public bool m_isCheckCreateContents = true;

	/// <summary>
	/// Accepts a popup result dictionary. Only a "check_return" entry changes anything; a null
	/// dictionary or a missing key leaves the flag as it was.
	/// </summary>
	void CheckPopupCallBack(Dictionary<string, object> dic)
	{
        if (dic != null)
        {
            if (dic.ContainsKey("check_return"))
            {
                // The cast unboxes, so the entry must be a boxed bool or the cast throws
                // InvalidCastException.
                m_isCheckCreateContents = (bool)dic["check_return"];
            }
        }
	}

    /// <summary>
    /// Runs when the view is shown or shown again. New detail data is read from the Intent before
    /// the skip check, so data arriving with an Intent is stored even on the one pass where the
    /// rebuild is skipped.
    /// </summary>
    public override void CreateContents()
    {
        // 다음 화면에서 돌아왔을때 
        if (Intent != null)
        {
            if (Intent.ContainsKey("detail_data"))
            {
                m_uiItemShopDetailData = (UIItemShopDetailData)Intent["detail_data"];
                // Clearing the Intent stops the same data from being applied again on later calls.
                // An Intent without "detail_data" is left in place.
                Intent = null;
            }
        }
		
        // 다음 화면으로 넘어가서 뭔가하고 돌아온 거라면
        if (m_isCheckCreateContents == false)
        {
            // Consumes the skip: one false value suppresses exactly one rebuild, and the panels
            // keep what they showed before.
            m_isCheckCreateContents = true;
            return;
        }

        // Rebuilds everything from m_uiItemShopDetailData, including the button gate and the
        // recorded item type.
        SetMyBagDetail();
    }

    /// <summary>
    /// Builds the dictionary handed back to the previous screen. Example: after an accepted
    /// Error_2014 prompt on a reel, IntentReturn holds check_return = true, shop_detail_states =
    /// reel and check_extend = true. Otherwise the check_extend key is absent rather than false.
    /// </summary>
    public override void DestroyContents()
    {
        m_isCheckIntentReturn = true;

        Dictionary<string, object> dic = new Dictionary<string, object>();

        dic.Add("check_return", m_isCheckIntentReturn);
        // The enum value goes in boxed, so a reader must unbox it as Global.ItemType.
        dic.Add("shop_detail_states", m_shopDetailStates);

        if ( m_isCheckExtend )
			dic.Add("check_extend", true);

        IntentReturn = dic;
    }

	#region >>>>> MyBag 관련
	/// <summary>
	/// Both panels are hidden first, so only the one the chosen filler activates ends up visible,
	/// and the button gate runs before the filler. Types are compared as strings against each enum
	/// name via ToString, so m_itemType must match the enum spelling exactly. A string that matches
	/// no branch shows neither panel.
	/// </summary>
	void SetMyBagDetail()
	{
		m_shopToolDetail.SetActive(false);
		m_shopItemDetail.SetActive(false);

		// The VIP flag picks which gate applies: VIP items are checked only against the VIP level,
		// and other items only against the normal level.
		bool checkVip = m_uiItemShopDetailData.m_checkVip;

		if (checkVip == false)
		{
			SetPurchaseButton();
		}
		else
		{
			SetPurchaseVipButton();
		}

		// The branch order does not matter because each string compared is a distinct enum name.
		string str_item_type = m_uiItemShopDetailData.m_itemType;

		if (str_item_type == Global.ItemType.rod.ToString())
		{
			// Each branch records the type for DestroyContents before it fills the panel.
			m_shopDetailStates = Global.ItemType.rod;
			SetShopRodItemDetail();
		}
		else if (str_item_type == Global.ItemType.reel.ToString())
		{
			m_shopDetailStates = Global.ItemType.reel;
			SetShopReelItemDetail();
		}
		else if (str_item_type == Global.ItemType.fish_line.ToString())
		{
			m_shopDetailStates = Global.ItemType.fish_line;
			SetShopFishLineItemDetail();
		}
		else if (str_item_type == Global.ItemType.fish_bait.ToString())
		{
			m_shopDetailStates = Global.ItemType.fish_bait;
			SetShopFishBaitItemDetail();
		}
		else if (str_item_type == Global.ItemType.ground_bait.ToString())
		{
			m_shopDetailStates = Global.ItemType.ground_bait;
			SetShopGroundBaitItemDetail();
		}
		else if (str_item_type == Global.ItemType.ticket.ToString())
		{
			m_shopDetailStates = Global.ItemType.ticket;
			SetShopTicketItemDetail();
		}
		else if (str_item_type == Global.ItemType.boost.ToString())
		{
			m_shopDetailStates = Global.ItemType.boost;
			SetShopBoostItemDetail();
		}
	}

	/// <summary>
	/// Disables both buttons when AppController.Level is strictly below the item's m_limitLevel.
	/// Example: level 7 with limit 10 gives 7 &lt; 10, so the buttons are disabled and the caption
	/// ends in "10". Level 10 with limit 10 leaves them enabled with an empty caption.
	/// </summary>
	void SetPurchaseButton()
	{
		// what: 구매하기 옆에 표기해줄 LimitLevel 표시 및 Level 체크
		long my_level = SingletonMonoBehaviour<AppController>.Instance.Level;
		long limit_level = m_uiItemShopDetailData.m_limitLevel;
		string display_lv_limit = string.Empty;

		if (my_level < limit_level)
		{
			// 표기할 스트링 가져오기
			display_lv_limit = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_lvlimit_01") + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + limit_level.ToString();

			// SetState with true forces the disabled look at once, and isEnabled turns input off.
			// The enabled branch only sets isEnabled.
			m_toolPurchaseButton.SetState(UIButtonColor.State.Disabled, true);
			m_itemPurchaseButton.SetState(UIButtonColor.State.Disabled, true);

			m_toolPurchaseButton.isEnabled = false;
			m_itemPurchaseButton.isEnabled = false;
		}
		else
		{
			m_toolPurchaseButton.isEnabled = true;
			m_itemPurchaseButton.isEnabled = true;
		}

		// The caption is written in both branches, so a caption left from an earlier item is
		// cleared when the gate passes.
		m_uiToolLimitLevel.text = display_lv_limit;
		m_uiItemLimitLevel.text = display_lv_limit;
	}

	/// <summary>
	/// Same gate as SetPurchaseButton, but it compares AppController.VipLevel against
	/// m_limitVipLevel and uses the "lobby_vip_text" label. Example: VIP 1 with limit 3 disables
	/// both buttons and shows the caption ending in " 3".
	/// </summary>
	void SetPurchaseVipButton()
	{
		long my_level = SingletonMonoBehaviour<AppController>.Instance.VipLevel;
		long limit_level = m_uiItemShopDetailData.m_limitVipLevel;
		string display_lv_limit = string.Empty;

		if (my_level < limit_level)
		{
			// 표기할 스트링 가져오기
			display_lv_limit = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_lvlimit_01") + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_vip_text") + " " + limit_level.ToString();

			m_toolPurchaseButton.SetState(UIButtonColor.State.Disabled, true);
			m_itemPurchaseButton.SetState(UIButtonColor.State.Disabled, true);

			m_toolPurchaseButton.isEnabled = false;
			m_itemPurchaseButton.isEnabled = false;
		}
		else
		{
			m_toolPurchaseButton.isEnabled = true;
			m_itemPurchaseButton.isEnabled = true;
		}

		m_uiToolLimitLevel.text = display_lv_limit;
		m_uiItemLimitLevel.text = display_lv_limit;
	}
	
	/// <summary>
	/// Fills the tool panel for a rod. m_itemIdx is used as a rod enchant key: the enchant row
	/// gives damage, durability and option text, and its RodIdx leads to the rod row, which gives
	/// the name and rarity. The icon is loaded with the same m_itemIdx.
	/// </summary>
	public void SetShopRodItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopToolDetail.SetActive(true);
		// Children are looked up by name under the tool panel on every call, not cached.
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopToolDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextLevel = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Grade)");
        UILabel l_shopDetailTextDurability = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Durability)");
        UILabel l_shopDetailTextDamage = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Damage)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Purchase)");
		UITexture l_shopDetailTextureIcon = Util.GetComponentInChildren<UITexture>(m_shopToolDetail, "Texture(Icon)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopToolDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Sale)");
		UILabel l_shopDetailTextShopDamage = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ShopDamage)");
		
		// Sale and purchase captions are localized on every fill, so a language change shows up
		// the next time the panel is filled.
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Rod Item 정보
		long rod_idx = m_uiItemShopDetailData.m_itemIdx;
		long rod_enchant_idx = m_uiItemShopDetailData.m_itemCount;
		string rod_price_type = m_uiItemShopDetailData.m_priceType;
		long rod_price = m_uiItemShopDetailData.m_price;
		long rod_sale_point = m_uiItemShopDetailData.m_salePoint;
		long rod_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (rod_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(rod_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(rod_sale_price);
		}
		
		// Price type "g" maps to currency row 1 and "c" to row 2. Any other string keeps the
		// default 1, so the gold row's icon is shown.
		long currency_idx = 1;
		
		if (rod_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (rod_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        // If the currency row is missing, the price icon keeps its previous sprite name.
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
		TBRodEnchant tbRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(rod_idx);
		// The shop damage line uses " :" and Util.GetComma, while the Damage label below uses " :
		// " and plain ToString. Both read the same Damage value.
		if (tbRodEnchant != null)
			l_shopDetailTextShopDamage.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " :" + Util.GetComma(tbRodEnchant.Damage);
		
		string str_info = string.Empty;
		
		if (tbRodEnchant != null)
		{
            // The same Durability value appears on both sides of the slash, so a value of 50 shows
            // as 50/50.
            l_shopDetailTextDurability.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + tbRodEnchant.Durability.ToString() + "/" + tbRodEnchant.Durability.ToString();
            l_shopDetailTextDamage.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + tbRodEnchant.Damage.ToString();
            
            // Options are joined with a blank line between them: options A, B and C give
            // "A\n\nB\n\nC". The i == 0 branch keeps a separator off the front.
            if (tbRodEnchant.OptionExplainList.Count > 0)
            {
                for (int i = 0; i < tbRodEnchant.OptionExplainList.Count; ++i)
                {
                    if (i == 0)
                    {
                        str_info += tbRodEnchant.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        str_info = str_info + "\n\n" + tbRodEnchant.OptionExplainList[i].ExplainFullString;
                    }
                }
                
                // Name, grade and icon are set only when the enchant row has at least one option
                // and the rod row exists. Otherwise those widgets keep whatever they showed
                // before.
                TBRod tbRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(tbRodEnchant.RodIdx);
                if (tbRod != null)
                {
                    // The name is "+", the enchant level and the localized rod name, then two
                    // spaces, the count and the unit string. Enchant level 3 with count 1 gives
                    // "+3" + name + "  1" + unit.
                    l_shopDetailItemTextName.text = "+" + tbRodEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tbRod.NameCode);
                    string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                    l_shopDetailItemTextName.text += str_count;
                    l_shopDetailTextLevel.text = Util.GetRare((int)tbRod.Rare);
                    
                    // The icon is loaded by type name and m_itemIdx, so icon files are keyed by
                    // the enchant index, not by RodIdx.
                    Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.rod.ToString(), rod_idx);
                    l_shopDetailTextureIcon.mainTexture = tex;
                }
            }
        }
		
		// Written even when no enchant row was found, so the info label is emptied in that case.
		l_shopDetailTextInfo.text = str_info;
	}

	/// <summary>
	/// Same flow as the rod filler, but with the reel tables. m_itemIdx is a reel enchant key, and
	/// ReelIdx leads to the reel row. Name, grade and icon are again set only when the option list
	/// is non-empty.
	/// </summary>
	public void SetShopReelItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopToolDetail.SetActive(true);
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopToolDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextLevel = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Grade)");
        UILabel l_shopDetailTextDurability = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Durability)");
        UILabel l_shopDetailTextDamage = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Damage)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Purchase)");
		UITexture l_shopDetailTextureIcon = Util.GetComponentInChildren<UITexture>(m_shopToolDetail, "Texture(Icon)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopToolDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Sale)");
		UILabel l_shopDetailTextShopDamage = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ShopDamage)");
		
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Reel Item 정보
		long reel_idx = m_uiItemShopDetailData.m_itemIdx;
		long reel_enchant_idx = m_uiItemShopDetailData.m_itemCount;
		string reel_price_type = m_uiItemShopDetailData.m_priceType;
		long reel_price = m_uiItemShopDetailData.m_price;
		long reel_sale_point = m_uiItemShopDetailData.m_salePoint;
		long reel_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (reel_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(reel_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(reel_sale_price);
		}
		
		// Same currency mapping as the rod: "c" gives 2, and anything else gives 1.
		long currency_idx = 1;	
		
		if (reel_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (reel_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
		TBReelEnchant tbReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(reel_idx);
		// The damage value comes from the reel enchant row, shown twice with different formatting.
		if (tbReelEnchant != null)
			l_shopDetailTextShopDamage.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " :" + Util.GetComma(tbReelEnchant.Damage);
		
		string str_info = string.Empty;
		
		if (tbReelEnchant != null)
		{
            l_shopDetailTextDurability.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + tbReelEnchant.Durability.ToString() + "/" + tbReelEnchant.Durability.ToString();
            l_shopDetailTextDamage.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + tbReelEnchant.Damage.ToString();
            
            if (tbReelEnchant.OptionExplainList.Count > 0)
            {
                for (int i = 0; i < tbReelEnchant.OptionExplainList.Count; ++i)
                {
                    if (i == 0)
                    {
                        str_info += tbReelEnchant.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        str_info = str_info + "\n\n" + tbReelEnchant.OptionExplainList[i].ExplainFullString;
                    }
                }

                // The reel row is looked up only inside the non-empty option branch, so a reel
                // enchant with no options never gets a name or icon here.
                TBReel tbReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(tbReelEnchant.ReelIdx);
                if (tbReel != null)
                {
                    l_shopDetailItemTextName.text = "+" + tbReelEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tbReel.NameCode);
                    string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                    l_shopDetailItemTextName.text += str_count;
                    l_shopDetailTextLevel.text = Util.GetRare((int)tbReel.Rare);
                    
                    Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.reel.ToString(), reel_idx);
                    l_shopDetailTextureIcon.mainTexture = tex;
                }
            }
        }
		
		l_shopDetailTextInfo.text = str_info;
	}
	
	/// <summary>
	/// Fish line filler on the tool panel. The fish line row is looked up directly by m_itemIdx,
	/// and no enchant level appears in the name. The info text comes from two localized templates
	/// instead of an option list.
	/// </summary>
	public void SetShopFishLineItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopToolDetail.SetActive(true);
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopToolDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextLevel = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Grade)");
        UILabel l_shopDetailTextDurability = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Durability)");
        UILabel l_shopDetailTextDamage = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Damage)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Purchase)");
		UITexture l_shopDetailTextureIcon = Util.GetComponentInChildren<UITexture>(m_shopToolDetail, "Texture(Icon)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopToolDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(Sale)");
		UILabel l_shopDetailTextShopDamage = Util.GetComponentInChildren<UILabel>(m_shopToolDetail, "Label(ShopDamage)");
		
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Line 정보
		long line_idx = m_uiItemShopDetailData.m_itemIdx;
		long line_enchant_idx = m_uiItemShopDetailData.m_itemCount;
		string line_price_type = m_uiItemShopDetailData.m_priceType;
		long line_price = m_uiItemShopDetailData.m_price;
		long line_sale_point = m_uiItemShopDetailData.m_salePoint;
		long line_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (line_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(line_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(line_sale_price);
		}
		
		long currency_idx = 1;	
		
		if (line_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (line_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
		TBFishLine tbFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(line_idx);
		if (tbFishLine != null)
			l_shopDetailTextShopDamage.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " :" + Util.GetComma(tbFishLine.Damage);
		
		string str_info = string.Empty;
		
		if (tbFishLine != null)
		{
            // The durability label shows line_enchant_idx, which was read from m_itemCount above,
            // not a table value.
            l_shopDetailTextDurability.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + Util.GetComma((long)line_enchant_idx);
			l_shopDetailTextDamage.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + tbFishLine.Damage.ToString();
            
            // The line length is converted by Util.fishLineToStandardUnit and passed as the
            // template argument. The second template gets the count, and a blank line joins the
            // two.
            str_info = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_line_des_01", new object[] { Util.fishLineToStandardUnit(tbFishLine.Length) });
			str_info += "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_line_des_02", new object[] { line_enchant_idx });
			
            // Unlike the rod and reel fillers, the name, icon and grade here depend only on the
            // row existing.
            l_shopDetailItemTextName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishLine.NameCode);
            string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
            l_shopDetailItemTextName.text += str_count;
            
            Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.fish_line.ToString(), line_idx);
			l_shopDetailTextureIcon.mainTexture = tex;
			
            // Rare is passed to GetRare without the int cast used for rods and reels.
            l_shopDetailTextLevel.text = Util.GetRare(tbFishLine.Rare);
        }
		
		l_shopDetailTextInfo.text = str_info;
	}
	
	/// <summary>
	/// Fish bait filler on the item panel: name with count suffix, icon, and option text joined as
	/// for rods. Name and icon are set only when the bait row exists. A missing row changes only
	/// the info label, which becomes empty.
	/// </summary>
	public void SetShopFishBaitItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopItemDetail.SetActive(true);
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Purchase)");
		UITexture l_shopDetailTextureIcon = Util.GetComponentInChildren<UITexture>(m_shopItemDetail, "Texture(Icon)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Sale)");
		
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Bait 정보
		long bait_idx = m_uiItemShopDetailData.m_itemIdx;
		long bait_count = m_uiItemShopDetailData.m_itemCount;
		string bait_price_type = m_uiItemShopDetailData.m_priceType;
		long bait_price = m_uiItemShopDetailData.m_price;
		long bait_sale_point = m_uiItemShopDetailData.m_salePoint;
		long bait_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (bait_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(bait_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(bait_sale_price);
		}
		
		long currency_idx = 1;	
		
		if (bait_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (bait_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
		TBFishBait tbFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(bait_idx);
        string str_info = string.Empty;
		
		if (tbFishBait != null)
		{
            l_shopDetailItemTextName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishBait.NameCode);
            string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
            l_shopDetailItemTextName.text += str_count;
            
            Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.fish_bait.ToString(), bait_idx);
			l_shopDetailTextureIcon.mainTexture = tex;
			
            // Builds the same blank-line-separated list as the rod filler, and an empty list
            // leaves the info empty.
            if (tbFishBait.OptionExplainList.Count > 0)
            {
                for (int i = 0; i < tbFishBait.OptionExplainList.Count; ++i)
                {
                    if (i == 0)
                    {
                        str_info += tbFishBait.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        str_info = str_info + "\n\n" + tbFishBait.OptionExplainList[i].ExplainFullString;
                    }
                }
            }
        }
		
		l_shopDetailTextInfo.text = str_info;
	}
	
	/// <summary>
	/// Same as the fish bait filler, but it uses GetGroundBait and the ground_bait icon folder key.
	/// </summary>
	public void SetShopGroundBaitItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopItemDetail.SetActive(true);
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Purchase)");
		UITexture l_shopDetailTextureIcon = Util.GetComponentInChildren<UITexture>(m_shopItemDetail, "Texture(Icon)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Sale)");
		
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Bait 정보
		long bait_idx = m_uiItemShopDetailData.m_itemIdx;
		long bait_count = m_uiItemShopDetailData.m_itemCount;
		string bait_price_type = m_uiItemShopDetailData.m_priceType;
		long bait_price = m_uiItemShopDetailData.m_price;
		long bait_sale_point = m_uiItemShopDetailData.m_salePoint;
		long bait_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (bait_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(bait_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(bait_sale_price);
		}
		
		long currency_idx = 1;	
		
		if (bait_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (bait_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
		TBGroundBait tbGroundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(bait_idx);
        string str_info = string.Empty;
		
		if (tbGroundBait != null)
		{
            l_shopDetailItemTextName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbGroundBait.NameCode);
            string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
            l_shopDetailItemTextName.text += str_count;
            
            Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.ground_bait.ToString(), bait_idx);
			l_shopDetailTextureIcon.mainTexture = tex;
			
            if (tbGroundBait.OptionExplainList.Count > 0)
            {
                for (int i = 0; i < tbGroundBait.OptionExplainList.Count; ++i)
                {
                    if (i == 0)
                    {
                        str_info += tbGroundBait.OptionExplainList[i].ExplainFullString;
                    }
                    else
                    {
                        str_info = str_info + "\n\n" + tbGroundBait.OptionExplainList[i].ExplainFullString;
                    }
                }
            }
        }
		
		l_shopDetailTextInfo.text = str_info;
	}
	
	/// <summary>
	/// Ticket filler on the item panel. The ticket row is found by m_itemIdx, and its InfoCode
	/// string supplies the info text instead of an option list.
	/// </summary>
	public void SetShopTicketItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopItemDetail.SetActive(true);
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Purchase)");
		UITexture l_shopDetailTextureIcon = Util.GetComponentInChildren<UITexture>(m_shopItemDetail, "Texture(Icon)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Sale)");
		
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Bait 정보
		long ticket_idx = m_uiItemShopDetailData.m_itemIdx;
		long ticket_count = m_uiItemShopDetailData.m_itemCount;
		string bait_price_type = m_uiItemShopDetailData.m_priceType;
		long bait_price = m_uiItemShopDetailData.m_price;
		long bait_sale_point = m_uiItemShopDetailData.m_salePoint;
		long bait_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (bait_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(bait_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(bait_sale_price);
		}
		
		long currency_idx = 1;	
		
		if (bait_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (bait_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
		string str_info = string.Empty;
		TBTicket tbTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(ticket_idx);
		
		if (tbTicket != null)
		{
            // Type 6 names are templates filled with the ticket's Value. The purchase click
            // applies the same rule, so both show the same name.
            if (tbTicket.Type == 6)
            {
                l_shopDetailItemTextName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode, new object[] { tbTicket.Value });
            }
            else
            {
                l_shopDetailItemTextName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode);
            }
			
            string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
            l_shopDetailItemTextName.text += str_count;
            
            // If the ticket row is missing, str_info stays empty and the name and icon keep their
            // earlier content.
            str_info = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.InfoCode);
            
            Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.ticket.ToString(), ticket_idx);
			l_shopDetailTextureIcon.mainTexture = tex;
        }
		
		l_shopDetailTextInfo.text = str_info;
	}
	
	/// <summary>
	/// Boost filler: no table row and no icon are looked up. The name label gets an empty string
	/// plus the count suffix, so a count of 5 shows "  5" + unit. The info label is emptied, and
	/// the icon texture keeps whatever it held.
	/// </summary>
	public void SetShopBoostItemDetail()
    {
		if (m_uiItemShopDetailData == null) return;

		m_shopItemDetail.SetActive(true);
		UILabel l_shopDetailItemTextName = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemName)");
        UILabel l_shopDetailTextPrice = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(ItemPrice)");
        UISprite l_shopDetailSpritePriceIcon = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(IconPrice)");
        UILabel l_shopDetailTextInfo = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(DetailItemInfo)");
		UILabel l_shopDetailTextPurchase = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Purchase)");
		UISprite l_shopDetailSpriteSaleBelt = Util.GetComponentInChildren<UISprite>(m_shopItemDetail, "Sprite(SaleBelt)");
		UILabel l_shopDetailTextSale = Util.GetComponentInChildren<UILabel>(m_shopItemDetail, "Label(Sale)");
		
		l_shopDetailTextSale.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_inappstore_text_01");
		l_shopDetailTextPurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01");
        
		// Shop Bait 정보
		long bait_count = m_uiItemShopDetailData.m_itemCount;
		string bait_price_type = m_uiItemShopDetailData.m_priceType;
		long bait_price = m_uiItemShopDetailData.m_price;
		long bait_sale_point = m_uiItemShopDetailData.m_salePoint;
		long bait_sale_price = m_uiItemShopDetailData.m_salePrice;
		
		// 가격 책정
		if (bait_sale_point <= 0)
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(false);
			l_shopDetailTextPrice.text = Util.GetComma(bait_price);
		}
		else
		{
			l_shopDetailSpriteSaleBelt.gameObject.SetActive(true);
			l_shopDetailTextPrice.text = Util.GetComma(bait_sale_price);
		}
		
		// The currency mapping is the same as in the other fillers, and the sale rule above is
		// unchanged.
		long currency_idx = 1;	
		
		if (bait_price_type == "g")
		{
			// 골드
			currency_idx = 1;
		}
		else if (bait_price_type == "c")
		{
			// 캐시
			currency_idx = 2;
		}
		
        //가격 타입 별 아이콘 보여주기
        TBCurrency tbCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(currency_idx);
        if (tbCurrency != null)
        {
            l_shopDetailSpritePriceIcon.spriteName = tbCurrency.UnityFile;
        }
		
		// 추가 스탯 보여주기
        string str_info = string.Empty;
		string str_extra = string.Empty;

        // str_info is still empty here, so the name consists only of the count suffix.
        l_shopDetailItemTextName.text = str_info;
        string str_count = "  " + m_uiItemShopDetailData.m_itemCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
        l_shopDetailItemTextName.text += str_count;
        
        l_shopDetailTextInfo.text = str_extra;
	}
	#endregion

	/// <summary>
	/// Entry point for both purchase buttons. The purchase fields are copied into locals first; the
	/// confirm lambda captures them, so the request uses values read at click time. It then builds
	/// a display name per type with "\n" before the count, works out the charge, checks the balance
	/// and asks for confirmation.
	/// </summary>
	public void OnItemShopPurchaseClick()
	{
        if (m_uiItemShopDetailData == null) return;

        #region >>>>>>>>>>>>>>>>> 메시지 박스 네임택
        long shopIdx = m_uiItemShopDetailData.m_shopIdx;

        string item_type = m_uiItemShopDetailData.m_itemType;
        long item_idx = m_uiItemShopDetailData.m_itemIdx;
        long item_count = m_uiItemShopDetailData.m_itemCount;
        string price_type = m_uiItemShopDetailData.m_priceType;
        long price = m_uiItemShopDetailData.m_price;
        long sale_point = m_uiItemShopDetailData.m_salePoint;
        long sale_price = m_uiItemShopDetailData.m_salePrice;
        bool checkVip = m_uiItemShopDetailData.m_checkVip;

        string item_name = string.Empty;
		string messageBoxCaption = string.Empty;
        #endregion

        Global.MessageBoxType messageBoxType = Global.MessageBoxType.message_default;
        
        // The name lookup mirrors the fillers: rod and reel go through their enchant rows, and the
        // others are looked up directly. A missing row leaves the name empty, and boost always
        // leaves it empty.
        if (item_type == Global.ItemType.rod.ToString())
        {
            TBRodEnchant tbRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(item_idx);
            
            if (tbRodEnchant != null)
            {
                TBRod tbRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(tbRodEnchant.RodIdx);
                
                if (tbRod != null)
                {
                    // Example: level 3 and count 1 give "+3" + name + "\n1" + unit, which puts the
                    // count on its own line in the box.
                    item_name = "+" + tbRodEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tbRod.NameCode);
                    string str_count = "\n" + item_count.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                    item_name += str_count;
                }
            }
        }
        else if (item_type == Global.ItemType.reel.ToString())
        {
            TBReelEnchant tbReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(item_idx);
            
            if (tbReelEnchant != null)
            {
                TBReel tbReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(tbReelEnchant.ReelIdx);
                
                if (tbReel != null)
                {
                    item_name = "+" + tbReelEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(tbReel.NameCode);
                    string str_count = "\n" + item_count.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                    item_name += str_count;
                }
            }
        }
        else if (item_type == Global.ItemType.fish_line.ToString())
        {
            TBFishLine tbFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(item_idx);

            if (tbFishLine != null)
            {
                item_name = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishLine.NameCode);
                string str_count = "\n" + item_count.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                item_name += str_count;
            }
        }
        else if (item_type == Global.ItemType.fish_bait.ToString())
        {
            TBFishBait tbFishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(item_idx);

            if (tbFishBait != null)
            {
                item_name = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbFishBait.NameCode);
                string str_count = "\n" + item_count.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                item_name += str_count;
            }
        }
        else if (item_type == Global.ItemType.ground_bait.ToString())
        {
            TBGroundBait tbGroundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(item_idx);

            if (tbGroundBait != null)
            {
                item_name = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbGroundBait.NameCode);
                string str_count = "\n" + item_count.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                item_name += str_count;
            }
        }
        else if (item_type == Global.ItemType.ticket.ToString())
        {
			TBTicket tbTicket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(item_idx);
            
            if (tbTicket != null)
            {
                // Type 6 ticket names are filled with Value here just as in
                // SetShopTicketItemDetail.
                if (tbTicket.Type == 6)
                {
                    item_name = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode, new object[] { tbTicket.Value });
                }
                else
                {
                    item_name = SingletonMonoBehaviour<TableManager>.Instance.GetString(tbTicket.NameCode);
                }
                
                string str_count = "\n" + item_count.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_ui_common_01");
                item_name += str_count;
            }
        }
        else if (item_type == Global.ItemType.boost.ToString())
        {
        }
        
        // Same rule as the displayed price: sale_price when sale_point > 0, otherwise price.
        // Example: price 1000, sale point 10 and sale price 900 give 900 to the balance check and
        // to the message box.
        long need_price = price;

        if ( sale_point > 0 )
        {
            need_price = sale_price;
        }

        // 구매 체크는 여기서
        bool check_purchase = CheckItemPurchase(price_type, need_price, item_type);

        // The box type follows the price type, and any other string keeps message_default.
        if (price_type == "g")
        {
            messageBoxType = Global.MessageBoxType.message_gold;
        }
        else if (price_type == "c")
        {
            messageBoxType = Global.MessageBoxType.message_cash;
        }

		if ( check_purchase )
		{
			// The caption is the name (with its count line), a blank line, then the localized
			// confirm question.
			messageBoxCaption = item_name + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01_popup_01");

			#region >>>>>>>>>> MessageBoxDelegate
			// The OK handler picks the endpoint from the VIP flag captured at click time. Both
			// calls send the shop index, not the item index, and route the reply to
			// ItemShopPurchaseCallBack.
			UIMessageBoxController.DelegateOk dele_ok = () =>
			{
				// Vip 체크
				if ( checkVip == false )
				{
					Zenderex.Network.Packet.ShopBuy(
						SingletonMonoBehaviour<AppController>.Instance.UIdx,
						SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
						shopIdx,
						gameObject,
						ItemShopPurchaseCallBack
					);
				}
				else
				{
					Zenderex.Network.Packet.VipShopBuy(
						SingletonMonoBehaviour<AppController>.Instance.UIdx,
						SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
						shopIdx,
						gameObject,
						ItemShopPurchaseCallBack
					);
				}
			};
			// Cancel does nothing, and the detail view stays open.
			UIMessageBoxController.DelegateCancel dele_cancel = () =>
			{
				return;
			};
			
			// need_price is passed along with the box type, so the box receives the same charge
			// that was checked.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
				SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01"), 
				messageBoxCaption, 
				gameObject, 
				dele_ok, 
				dele_cancel, 
				messageBoxType, 
				need_price);
			#endregion
		}
	}

    #region >>>>> 구매 콜백
    /// <summary>
    /// Handles the ShopBuy or VipShopBuy reply. "code", "user_item_idx" and "item_idx" are unboxed
    /// with (long), so each must be boxed as a long in the reply; any other boxed type throws
    /// InvalidCastException.
    /// </summary>
    void ItemShopPurchaseCallBack(IDictionary json)
    {
        long code = (long)json["code"];

        if (code == (long)Global.CodeCommand.Success)
        {
            // RecvShopBuy takes the reply first, and UpdateCash runs after it.
            SingletonMonoBehaviour<AppController>.Instance.RecvShopBuy(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

            // 구매했을때 바로 사용해버리기
            // 사용하는 코드
            long user_item_idx = (long)json["user_item_idx"];
            long item_idx = (long)json["item_idx"];

            //재료 사용
            if (!useMaterialItem(user_item_idx, item_idx))
            {
                string toast_msg = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_02");
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(toast_msg, Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.1f, true);
            }

            //Analytic Trace
            SingletonMonoBehaviour<AnalyticsManager>.Instance.BuyShopItem(m_uiItemShopDetailData.m_itemType, m_uiItemShopDetailData.m_itemIdx, m_uiItemShopDetailData.m_itemCount);
		}
		else if (code == (long)Global.CodeCommand.Error_2014 )
		{
			// On Error_2014, OK sets m_isCheckExtend before removing this controller, so any
			// IntentReturn that DestroyContents builds after that includes check_extend. Cancel
			// leaves the view open and the flag false.
			UIMessageBoxController.DelegateOk dele_ok = () =>
			{
				m_isCheckExtend = true;
				SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
			};
			UIMessageBoxController.DelegateCancel dele_cancel = () =>
			{
				return;
			};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
				SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01"),
				SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01_popup_06"),
				gameObject,
				dele_ok,
				dele_cancel,
				Global.MessageBoxType.message_default);
		}
        else if (code == (long)Global.CodeCommand.Error_2089)
        {
            // Error_2089 and Error_2091 show an OK-only box (cancel is null) titled with the
            // "ingame_ui_ready_05" string and the matching server error text.
            UIMessageBoxController.DelegateOk dele_ok = () =>
            {
                return;
            };
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05"),
                SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_2089"),
                gameObject,
                dele_ok,
                null,
                Global.MessageBoxType.message_default);
        }
        else if (code == (long)Global.CodeCommand.Error_2091)
        {
            UIMessageBoxController.DelegateOk dele_ok = () =>
            {
                return;
            };
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05"),
                SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_2091"),
                gameObject,
                dele_ok,
                null,
                Global.MessageBoxType.message_default);
        }
        else if (code == (long)Global.CodeCommand.Error_2092)
        {
            // Error_2092 uses the common popup title with a VIP text instead of a server error
            // string.
            UIMessageBoxController.DelegateOk dele_ok = () =>
            {
                return;
            };
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                SingletonMonoBehaviour<TableManager>.Instance.GetString("common_pop_01"),
                SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_vip_text_07"),
                gameObject,
                dele_ok,
                null,
                Global.MessageBoxType.message_default);
        }
        else
        {
            // Every other code, including unknown ones, goes to DefaultErrorHandler.
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }

    }

    /// <summary>
    /// Uses a just-bought item at once when itemIdx resolves through GetShop to a shop row of type
    /// "ticket" whose ticket row has Type 8. The checks run in order and stop with false at the
    /// first failure. It returns true as soon as ItemUseMaterial is sent; the outcome arrives later
    /// in the lambda.
    /// </summary>
    bool useMaterialItem(long userItemIdx, long itemIdx)
    {
        if (userItemIdx == 0)
        {
            return false;
        }

        // The reply's item_idx is used as the shop table key here, and the shop row's ItemIdx then
        // serves as the ticket key.
        TBShop tbShopData = SingletonMonoBehaviour<TableManager>.Instance.GetShop(itemIdx);
        if (tbShopData == null)
        {
            return false;
        }

        // string.Equals(string) compares ordinally and case-sensitively, so ItemType must be
        // exactly "ticket".
        if (!tbShopData.ItemType.Equals("ticket"))
        {
            return false;
        }

        TBTicket tbTicketData = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(tbShopData.ItemIdx);

        if (tbTicketData == null || tbTicketData.Type != 8)
        {
            return false;
        }

        Zenderex.Network.Packet.ItemUseMaterial(
            SingletonMonoBehaviour<AppController>.Instance.UIdx,
            SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
            userItemIdx,
            gameObject,
            (IDictionary json) =>
            {
                // The use reply is unboxed the same way as the purchase reply.
                long code = (long)json["code"];

                if (code == (long)Global.CodeCommand.Success)
                {
                    // On success a "shop_02" toast is shown through GetDefaultOrString. On failure
                    // the error handler runs, but the purchase itself has already succeeded.
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("shop_02"), Global.ToastType.toast_default, 1.0f, 0.0f, null, true, 0.0f, true);
                }
                else
                {
                    SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
                }
            }
        );

        return true;
    }
    #endregion

    /// <summary>
    /// Returns whether the player's balance covers price. need_price holds the balance: Gold for
    /// "g", Cash for "c". Example: Cash 300 against a price of 500 gives 300 &lt; 500, so the
    /// shortage popup opens and the method returns false.
    /// </summary>
    bool CheckItemPurchase(string priceType, long price, string itemType)
    {
        long need_price = 0;
        string goods_name = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05"); // Goods 명
        string toast_message = string.Empty;
        // For a price type other than "g" or "c", the balance stays 0 and ment stays empty. Any
        // price above 0 then fails without a popup, because both popup branches test "g" or "c"; a
        // price of 0 passes.
        string ment = string.Empty;
        
        if (priceType == "g")
        {
            need_price = SingletonMonoBehaviour<AppController>.Instance.Gold;
            ment = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold"); // 가격 표기만 골드로...
        }
        else if (priceType == "c")
        {
            need_price = SingletonMonoBehaviour<AppController>.Instance.Cash;
            ment = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash"); // 가격 표기만 캐시로...
        }

        // 가격 체크
        if (need_price < price)
        {
            // The currency name fills the "system_message_emety" template, followed by a blank
            // line and the "system_message_qucikgoing" text.
            toast_message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", new object[] { ment }) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
                
            // OK opens the gold or cash store panel matching the price type, then sets
            // ViewControllerManager.IsCheckDontCreateContents to true after the store is created.
            UIMessageBoxController.DelegateOk dele_ok = () =>
            {
                if (priceType == "g")
                {
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIGoldStore)", null, null);
                }
                else if (priceType == "c")
                {
                    SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UICashStore)", null, null);
                }
                
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
            };
            UIMessageBoxController.DelegateCancel dele_cancel = () =>
            {
                return;
            };
            
            // A gold shortage uses the message_ads_gold box type and a cash shortage uses
            // message_default. Both pass 0 for the two numeric arguments.
            if (priceType == "g")
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(goods_name, toast_message, gameObject, dele_ok, dele_cancel, Global.MessageBoxType.message_ads_gold, 0L, 0L);
            }
            else if (priceType == "c")
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(goods_name, toast_message, gameObject, dele_ok, dele_cancel, Global.MessageBoxType.message_default, 0L, 0L);
            }
			
			// The false return is what keeps OnItemShopPurchaseClick from showing its confirm box
			// while the shortage popup is up.
			return false;
        }
		
		return true;
    }

    /// <summary>
    /// Removes this controller through the manager. On this path m_isCheckExtend stays false, so no
    /// check_extend entry is returned.
    /// </summary>
    public void OnShopCloseDetailClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
    }
}
