/*
 * Popup that repairs a rod or reel, or buys a fish line or bait, using the ReadyEquipDetailData
 * passed under "ready_equip_detail". SetRePurchasePopup shows only the repair button for rods and
 * reels, or only the buy button for line and bait, along with name, count, icon and price. A click
 * first checks the player's gold or cash locally. If funds are short, a message box offers the
 * store; otherwise a ToolRepair or ItemBuy request is sent. On success the sound, app state, cash
 * display and a toast are updated and the popup closes. DestroyContents reports that success to
 * the opener through "repurchase_ok".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRePurchasePopupController : ViewController 
{
	[SerializeField]
	private ReadyEquipDetailData m_readyEquipDetailData;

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

	/// <summary>
	/// Set by every repair or buy click, even when the local funds check fails. The next
	/// CreateContents, such as after coming back from the message box or store, then keeps the
	/// current display instead of rebuilding it. That call or a successful response clears it.
	/// </summary>
	private bool m_isCheckSever;

	/// <summary>
	/// Becomes true only after a successful server response. It is returned as repurchase_ok when
	/// the popup is destroyed, and the info popup closes itself only on true.
	/// </summary>
	private bool m_isCheckRePurchase;

	/// <summary>
	/// Set false by the cancel handler of an insufficient-funds message box. The following
	/// CreateContents then returns before even reading the intent, and resets this to true.
	/// </summary>
	private bool m_isCheckCreateContents = true;

	public UIRePurchasePopupController()
	{
		
	}

	public override void CreateContents()
	{
		if (m_isCheckCreateContents == false) {
			m_isCheckCreateContents = true;
			return;
		}

		// The intent is read before the server-check skip, so new detail data is still stored when
		// the redraw is skipped.
		if (Intent != null && Intent.ContainsKey("ready_equip_detail")) {
			m_readyEquipDetailData = (ReadyEquipDetailData)Intent["ready_equip_detail"];
			Intent = null;
		}

		//서버 확인 하고 들어온거면 return;
		if (m_isCheckSever == true) {
			m_isCheckSever = false;
			return;
		}

		SetRePurchasePopup();
	}

	public override void DestroyContents()
	{
		// Built on every destroy, so the opener always gets a value. It is false when the popup
		// closes without a successful repair or purchase.
		Dictionary<string, object> intentReturn = new Dictionary<string, object>();
		intentReturn.Add("repurchase_ok", m_isCheckRePurchase);

		IntentReturn = intentReturn;
	}

	public void OnRePurchaseCloseClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	public void OnItemReRepairClick()
	{
		if (m_readyEquipDetailData != null) {
			long gameitemidx = m_readyEquipDetailData.m_userItemIdx;
			string itemtype = m_readyEquipDetailData.m_itemType;
			
			// The funds check runs before the request. m_isCheckSever is set whatever the check
			// returns.
			bool ischeck = CheckItemRepair();
			m_isCheckSever = true;
			if (ischeck == true) {
				// Repair identifies the item by the user's item index and type, not by the table
				// index.
				Zenderex.Network.Packet.ToolRepair(SingletonMonoBehaviour<AppController>.Instance.UIdx,
				                                  SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
				                                  gameitemidx, itemtype, gameObject, ToolRepairCallBack);
			}
		}
	}
	
	private void ToolRepairCallBack(IDictionary json) {
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_buy_or_repair_ok");
			
			// Flags are set before the popup closes, so DestroyContents reports repurchase_ok as
			// true.
			m_isCheckSever = false;
			m_isCheckRePurchase = true;
			
			SingletonMonoBehaviour<AppController>.Instance.RecvToolRepair(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			
			string str = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_01");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(str, 
			                                                                 Global.ToastType.toast_default, 
			                                                                 1.0f, 0.0f, null, true, 0.1f, true);
			
			// Closing goes through the same path as the close button, which removes the controller
			// and triggers DestroyContents.
			OnRePurchaseCloseClick();
		} else {
			// On failure the popup stays open and m_isCheckSever stays set.
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);		
		}
	}

	public void OnItemRePurchaseClick()
	{
		if (m_readyEquipDetailData != null) {
			long itemidx = m_readyEquipDetailData.m_itemIdx;
			long itemprice = m_readyEquipDetailData.m_itemPrice;
			string pricetype = m_readyEquipDetailData.m_itemPriceType;
			string itemtype = m_readyEquipDetailData.m_itemType;
			
			bool ischeck = CheckItemCurrency(pricetype, itemprice);
			m_isCheckSever = true;
			
			if (ischeck == true) {
				long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
				string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
				
				// The purchase request carries the table item index and type but no price; the
				// local check only decides whether the request is sent.
				Zenderex.Network.Packet.ItemBuy(uidx, admitCode, itemidx, itemtype, gameObject, ItemBuyCallBack);
			}
		}
	}

	private void ItemBuyCallBack(IDictionary json) {
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_buy_or_repair_ok");
			
			m_isCheckSever = false;
			m_isCheckRePurchase = true;
			
			SingletonMonoBehaviour<AppController>.Instance.RecvItemBuy(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			
			// Same success sequence as ToolRepairCallBack, but with the purchase response handler
			// and a different toast string key.
			string str = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_02");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(str, 
			                                                                 Global.ToastType.toast_default, 
			                                                                 1.0f, 0.0f, null, true, 0.1f, true);

			OnRePurchaseCloseClick();
		} else {
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);		
		}
	}

	private bool CheckItemCurrency(string priceType, long price)
	{
		// An unrecognized priceType leaves currency at 0 and the currency name empty. Any positive
		// price then fails the check and no message box is shown, because neither box branch
		// matches; a price of 0 passes.
		long currency = 0;
		
		string messageBoxTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
		string messageBoxMessage = string.Empty;
		string messageBoxCurrency = string.Empty;
		
		// "g" is compared against the app's Gold and "c" against its Cash.
		if (priceType == "g") {
			currency = SingletonMonoBehaviour<AppController>.Instance.Gold;
			messageBoxCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");
		} else if (priceType == "c") {
			currency = SingletonMonoBehaviour<AppController>.Instance.Cash;
			messageBoxCurrency = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_cash");
		}
		
		if (currency < price) {
			messageBoxMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", messageBoxCurrency) + "\n\n" +
				SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			
			// OK opens the store for the missing currency and sets the manager's
			// IsCheckDontCreateContents. Cancel sets this popup's own skip flag, so its next
			// CreateContents returns early.
			UIMessageBoxController.DelegateOk ok = delegate() {
				if (priceType == "g") {
					SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIGoldStore)", null, null);
				} else if (priceType == "c") {
					SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UICashStore)", null, null);
				}
				
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			
			UIMessageBoxController.DelegateCancel cancel = delegate() {
				m_isCheckCreateContents = false;
			};
			
			// A gold shortage uses the message_ads_gold box type, while a cash shortage uses the
			// default type.
			if (priceType == "g") {
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(messageBoxTitle, 
				                                                                      messageBoxMessage, 
				                                                                      gameObject,
				                                                                      ok, cancel, 
				                                                                      Global.MessageBoxType.message_ads_gold);
			} else if (priceType == "c") {
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(messageBoxTitle, 
				                                                                      messageBoxMessage, 
				                                                                      gameObject,
				                                                                      ok, cancel,
				                                                                      Global.MessageBoxType.message_default);
			}
			return false;
		}
		
		return true;
	}

	private bool CheckItemRepair()
	{
		// With no detail data it returns false without showing a message box.
		if (m_readyEquipDetailData == null) {
			return false;
		}
		
		long itemidx = m_readyEquipDetailData.m_itemIdx;
		long itemcount = m_readyEquipDetailData.m_itemCount;
		string itemtype = m_readyEquipDetailData.m_itemType;
		
		long durability = 0;
		string messageBoxMessage = string.Empty;
		long currency = 0;
		
		if (itemtype == Global.ItemType.rod.ToString()) {
			TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemidx);
			if (table != null) {
				durability = table.Durability;
				// The cost is RepairPrice times the missing durability. For example, RepairPrice
				// 50, Durability 10 and count 7 give 50 × 3 = 150 gold.
				currency = table.RepairPrice * (durability - (long)itemcount);
			}
		} else if (itemtype == Global.ItemType.reel.ToString()) {
			TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemidx);
			if (table != null) {
				durability = table.Durability;
				currency = table.RepairPrice * (durability - (long)itemcount);
			}
		}
		
		// Repair cost is always checked against Gold. For types other than rod or reel, or an
		// unknown enchant, the cost stays 0, so the check passes whenever Gold is at least 0.
		if (SingletonMonoBehaviour<AppController>.Instance.Gold < currency) {
			string messageBoxTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");
			messageBoxMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", title) + "\n\n" +
				SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			
			UIMessageBoxController.DelegateOk ok = delegate() {
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIGoldStore)", null, null);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			
			UIMessageBoxController.DelegateCancel cancel = delegate() {
				m_isCheckCreateContents = false;
			};
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(messageBoxTitle,
			                                                                      messageBoxMessage, 
			                                                                      gameObject,
			                                                                      ok, cancel,
			                                                                      Global.MessageBoxType.message_ads_gold);
			return false;
		}
		
		return true;
	}

	private void SetRePurchasePopup()
	{
		// Both buttons start hidden and each type branch turns on exactly one, so an unmatched
		// type shows neither.
		m_uiReRepairButton.gameObject.SetActive(false);
		m_uiRePurchaseButton.gameObject.SetActive(false);
		
		long itemidx = m_readyEquipDetailData.m_itemIdx;
		long itemCount = m_readyEquipDetailData.m_itemCount;
		long price = m_readyEquipDetailData.m_itemPrice;
		string priceType = m_readyEquipDetailData.m_itemPriceType;
		string itemtype = m_readyEquipDetailData.m_itemType;
		
		m_uiReRepair.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
		m_uiRePurchase.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");
		
		string title = string.Empty;
		string count = string.Empty;
		string itemName = string.Empty;
		string prices = string.Empty;
		
		if (itemtype == Global.ItemType.rod.ToString()) {
			m_uiReRepairButton.gameObject.SetActive(true);
			title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_02");
			title = title + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
			
			TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemidx);
			if (table != null) {
				TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(table.RodIdx);
				if (rod != null) {
					// The name puts the enchant level in front of the localized rod name with no
					// space. Level 3 gives "+3" followed by the name.
					itemName = "+" + table.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
					
					//아이템 옵션에 따른 아이콘 변경(업그레이드)
					Texture2D itemIcon = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.rod.ToString(), itemidx);
					m_uiItemIcon.mainTexture = itemIcon;
				}
				// Count and price are filled even when the rod entry is missing; only the name and
				// icon depend on it.
				count = itemCount.ToString() + " / " + table.Durability.ToString();
				
				//수리비 계산
				long value = price * (table.Durability - (long)itemCount);
				// For rods and reels the info popup stored the per-unit RepairPrice in price, so
				// the shown total matches CheckItemRepair. For example, 50 per unit with count 7
				// of 10 gives 150, formatted by GetComma.
				prices = Util.GetComma(value);
			}
		} else if (itemtype == Global.ItemType.reel.ToString()) {
			m_uiReRepairButton.gameObject.SetActive(true);
			title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_03");
			title = title + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
			
			TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemidx);
			if (table != null) {
				TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(table.ReelIdx);
				if (reel != null) {
					itemName = "+" + table.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
					
					//아이템 옵션에 따른 아이콘 변경(업그레이드)
					Texture2D itemIcon = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.reel.ToString(), itemidx);
					m_uiItemIcon.mainTexture = itemIcon;
				}
				
				// Same layout and repair-cost formula as the rod branch, using the reel enchant
				// and reel tables.
				count = itemCount.ToString() + " / " + table.Durability.ToString();
				
				//수리비 계산
				long value = price * (table.Durability - (long)itemCount);
				prices = Util.GetComma(value);
			}
		} else if (itemtype == Global.ItemType.fish_line.ToString()) {
			m_uiRePurchaseButton.gameObject.SetActive(true);
			title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_06");
			title = title + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");
			
			TBFishLine table = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemidx);
			if (table != null) {
				itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(table.NameCode);
				// Line and bait show the held count and the stored price as is, with no
				// multiplication.
				count = "x  " + itemCount.ToString();
				prices = Util.GetComma(price);
				
				Texture2D itemIcon = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.fish_line.ToString(), itemidx);
				m_uiItemIcon.mainTexture = itemIcon;
			}
		} else if (itemtype == Global.ItemType.fish_bait.ToString()) {
			m_uiRePurchaseButton.gameObject.SetActive(true);
			title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_04");
			title = title + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");
			
			TBFishBait table = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemidx);
			if (table != null) {
				itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(table.NameCode);
				count = "x  " + itemCount.ToString();
				prices = Util.GetComma(price);
				
				Texture2D itemIcon = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(Global.ItemType.fish_bait.ToString(), itemidx);
				m_uiItemIcon.mainTexture = itemIcon;
			}
		}
		
		//가격 타입에 따른 농도 표현
		if (priceType == "g") {
			// Which icon shows follows priceType. Any other value leaves both icons in whatever
			// state they already had.
			m_uiGoldIcon.gameObject.SetActive(true);
			m_uiCashIcon.gameObject.SetActive(false);
		} else if (priceType == "c") {
			m_uiGoldIcon.gameObject.SetActive(false);
			m_uiCashIcon.gameObject.SetActive(true);
		}
		
		// Labels are assigned at the end, so missing table entries leave empty strings rather than
		// earlier text.
		m_uiTitle.text = title;
		m_uiCount.text = count;
		m_uiName.text = itemName;
		m_uiValue.text = prices;
	}
}
