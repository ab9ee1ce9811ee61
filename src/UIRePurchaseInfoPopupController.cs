/*
 * Popup for an equipped item (rod, reel, fish line or bait) passed in under the "ready_equip"
 * intent. It shows type-specific messages, count and icon, and offers two choices: swap the item
 * in the bag, or go on to repair or buy it. For rods and reels the price comes from the local
 * enchant table in gold. For other types the price is first requested from the server. In both
 * cases the details are written to a ReadyEquipDetailData component on RootView and handed to the
 * repurchase popup. That popup's "repurchase_ok" return value decides whether this popup closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRePurchaseInfoPopupController : ViewController 
{
	/// <summary>
	/// Set from the intent in CreateContents. SetRePurchaseInfoPopup does nothing while it is null,
	/// and the click handlers read it directly, so they assume CreateContents has already stored
	/// it.
	/// </summary>
	[SerializeField]
	private ReadyEquipData m_readyEquipData;
	
	public UILabel m_uiTitle;
	
	public UILabel m_uiMessage01;
	
	public UILabel m_uiMessage02;
	
	public UITexture m_uiItemIcon;
	
	public UILabel m_uiCount;
	
	public UIButton m_uiChangeButton;

	public UILabel m_uiChange;

	public UIButton m_uiRePurchasePopupButton;
	
	public UILabel m_uiRePurchase;
	
	private bool m_isCheckCreateContents = true;

	public UIRePurchaseInfoPopupController()
	{
		
	}

	private void Start()
	{
		// The title is set once in Start rather than in CreateContents, so it is the same for
		// every item type.
		m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
	}
	
	/// <summary>
	/// Receives the repurchase popup's return intent. This popup closes only when repurchase_ok
	/// holds true, so closing the other popup without success leaves this one open for another
	/// choice.
	/// </summary>
	private void RePurchasePopupCallBack(Dictionary<string, object> dic) {
		if (dic != null && dic.ContainsKey("repurchase_ok")) {
			bool isRePurchase = (bool)dic["repurchase_ok"];
			if (isRePurchase) {
				SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
			}
		}
	}
	
	public override void CreateContents()
	{
		if (m_isCheckCreateContents == false) {
			m_isCheckCreateContents = true;
			return;
		}
		
		// The intent is cleared after reading. A later CreateContents with no new intent keeps and
		// redraws the stored data.
		if (Intent != null && Intent.ContainsKey("ready_equip")) {
			m_readyEquipData = (ReadyEquipData)Intent["ready_equip"];
			Intent = null;
		}
		
		SetRePurchaseInfoPopup();
	}
	
	public void OnRePurchaseCloseClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}	
	
	public void OnEquipChangeClick()
	{	
		// Hands the bag panel the item states plus bag_create_contents set to false. The bag panel
		// is created before this popup is removed.
		Dictionary<string, object> intent = new Dictionary<string, object>();
		intent.Add("item_states", m_readyEquipData.m_itemState);
		intent.Add("bag_create_contents", false);
			
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", intent, null);
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}
	
	public void OnRePurchaseClick()
	{
		long gameitemidx = m_readyEquipData.m_userItemIdx;
		long itemidx = m_readyEquipData.m_itemIdx;
		long itemcount = m_readyEquipData.m_itemCount;
		string itemtype = m_readyEquipData.m_itemType;
		
		// Rods and reels skip the server. price takes the enchant table's per-unit RepairPrice,
		// stays 0 when the enchant id is unknown, and the currency is always "g".
		if (itemtype == Global.ItemType.rod.ToString() || itemtype == Global.ItemType.reel.ToString()) {	
			long price = 0;
			string currency = "g";
			
			if (itemtype == Global.ItemType.rod.ToString()) {
				TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemidx);
				if (table != null) {
					price = table.RepairPrice;
				}
			} else if (itemtype == Global.ItemType.reel.ToString()) {
				TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemidx);
				if (table != null) {
					price = table.RepairPrice;
				}
			}
			
			// The detail object is a component on RootView, not a new object, so each opening
			// overwrites the same instance that the repurchase popup then reads.
			ReadyEquipDetailData redata = RootView.GetComponent<ReadyEquipDetailData>();
			redata.m_userItemIdx = gameitemidx;
			redata.m_itemIdx = itemidx;
			redata.m_itemCount = itemcount;
			redata.m_itemPrice = price;
			redata.m_itemPriceType = currency;
			redata.m_itemType = itemtype;
			
			Dictionary<string, object> intent = new Dictionary<string, object>();
			intent.Add("ready_equip_detail", redata);
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(RePurchasePopup)", intent, RePurchasePopupCallBack);
		} else {
			// Other item types ask the server for purchase info; ItemBuyInfoCallBack fills in the
			// details and opens the popup.
			long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			
			Zenderex.Network.Packet.ItemBuyInfo(uidx, admitCode, itemidx, itemtype, gameObject, ItemBuyInfoCallBack);	
		}
	}
	
	private void ItemBuyInfoCallBack(IDictionary json) {
		// The casts assume the response holds a long "code" and, on success, the item and price
		// fields with exactly these types.
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success) {
			string itemtype = (string)json["item_type"];
			long itemidx = (long)json["item_idx"];
			long itemcount = (long)json["item_count"];
			string pricetype = (string)json["price_type"];
			long price = (long)json["price"];

			// Only the fields returned by the server are written here; m_userItemIdx keeps
			// whatever value the shared component already held.
			ReadyEquipDetailData redata = RootView.GetComponent<ReadyEquipDetailData>();
			redata.m_itemIdx = itemidx;
			redata.m_itemCount = itemcount;
			redata.m_itemPrice = price;
			redata.m_itemPriceType = pricetype;
			redata.m_itemType = itemtype;
			
			Dictionary<string, object> intent = new Dictionary<string, object>();
			intent.Add("ready_equip_detail", redata);

			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(RePurchasePopup)", intent, RePurchasePopupCallBack);
		} else {
			// Any code other than success goes to the app's default error handler, and no
			// repurchase popup opens.
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);		
		}
	}
	
	private void SetRePurchaseInfoPopup()
	{
		if (m_readyEquipData != null) {
			long idx = m_readyEquipData.m_itemIdx;
			long count = m_readyEquipData.m_itemCount;
			string itemType = m_readyEquipData.m_itemType;
			
			string title = string.Empty;
			string message01 = string.Empty;
			string message02 = string.Empty;
			string itemCount = string.Empty;
			
			string changeButton = string.Empty;
			
			// Each branch picks localized strings by fixed keys. If the type matches no branch,
			// every string stays empty.
			if (itemType == Global.ItemType.rod.ToString()) {
				title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_02");
				// Rod and reel messages join the title and text with a space. The count is shown
				// against the enchant durability: count 3 with Durability 10 gives "3 / 10". An
				// unknown enchant leaves the count empty.
				message01 = title + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_01");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_02");
				
				changeButton = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
				
				TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(idx);
				if (table != null) {
					itemCount = count.ToString() + " / " + table.Durability.ToString();	
				}
			} else if (itemType == Global.ItemType.reel.ToString()) {
				title =  SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_03");
				message01 = title + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_01");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_02");
				
				changeButton = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
				
				TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(idx);
				if (table != null) {
					itemCount = count.ToString() + " / " + table.Durability.ToString();	
				}
			} else if (itemType == Global.ItemType.fish_line.ToString()) {
				title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_06");
				// Line and bait messages join the title and text without a space, and show the
				// count as "x  5" for 5 units, with two spaces.
				message01 = title + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_05");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_06");
				itemCount = "x  " + count.ToString();
				
				changeButton = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");
			} else if (itemType == Global.ItemType.fish_bait.ToString()) {
				title =  SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_04");
				message01 = title + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_05");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_06");
				itemCount = "x  " + count.ToString();
				
				changeButton = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");
			}
			
			// Labels are always assigned, so an unmatched type clears them while the icon and
			// change label are still set.
			m_uiMessage01.text = message01;
			m_uiMessage02.text = message02;
			m_uiCount.text = itemCount;
						
			Texture2D tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, idx);
			m_uiItemIcon.mainTexture = tex;
			
			m_uiChange.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_04");
			
			// m_uiChange always gets the same key. m_uiRePurchase gets the key chosen per type,
			// which is one key for rod/reel and another for line/bait.
			m_uiRePurchase.text = changeButton;
		}
	}
}
