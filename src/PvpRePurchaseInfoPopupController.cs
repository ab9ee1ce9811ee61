/*
 * Shows a popup for a ready-equipment item that must be bought again or repaired. CreateContents
 * takes ReadyEquipData from the "ready_equip" intent and fills the message, count and icon
 * according to the item type. On re-purchase, rods and reels are priced locally from their enchant
 * table. Other types ask the server for price details first. Both paths open
 * Panel(PvpRePurchasePopup) with a ReadyEquipDetailData, whose callback closes this popup after a
 * confirmed purchase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Zenderex.Network;


public class PvpRePurchaseInfoPopupController : ViewController 
{
	[SerializeField]
	private ReadyEquipData m_readyEquipData;
	public UILabel m_uiTitle;
	public UILabel m_uiMessage01;
	public UILabel m_uiMessage02;
	public UITexture m_uiItemIcon;
	public UILabel m_uiCount;
	public UIButton m_uiRePurchasePopupButton;
	public UILabel m_uiRePurchase;
	/// <summary>
	/// Starts true. When false, the next CreateContents only sets it back to true and returns
	/// without rebuilding the popup.
	/// </summary>
	private bool m_isCheckCreateContents = true;
	
	void Start()
	{
		m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");	
	}

	void RePurchasePopupCallBack(Dictionary<string,object> dic = null)
	{	
		// Closes this popup only when the child popup reports repurchase_ok as true; a null
		// dictionary, a missing key, or false leaves it open.
		if((dic != null) && dic.ContainsKey("repurchase_ok")) 
		{	
			bool isPurchased = (bool)dic["repurchase_ok"];
			if(isPurchased)
				SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
		}
	}
	
	public override void CreateContents()
	{	
		if(!m_isCheckCreateContents)
		{  
			m_isCheckCreateContents = true;
			return;
		}
		
		// The intent is cleared after use; a later call without it reuses the stored
		// m_readyEquipData.
		if((Intent != null) && Intent.ContainsKey("ready_equip"))
		{
			m_readyEquipData = (ReadyEquipData)Intent["ready_equip"];
			Intent = null;		
		}
		
		SetRePurchaseInfoPopup();
	}
	
	public void OnRePurchaseCloseClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	/// <summary>
	/// Rods and reels take the local repair path. Every other type, such as fish line or bait, asks
	/// the server through ItemBuyInfo and continues in ItemBuyInfoCallBack.
	/// </summary>
	public void OnRePurchaseClick() 
	{
		long userItemIdx = m_readyEquipData.m_userItemIdx;
		long itemIdx = m_readyEquipData.m_itemIdx;
		long itemCount = m_readyEquipData.m_itemCount;
		string itemType = m_readyEquipData.m_itemType;
		
		if((itemType == Global.ItemType.rod.ToString()) || (itemType == Global.ItemType.reel.ToString()))
		{	
			// Repairs always use price type "g". The price is the enchant row's RepairPrice, or 0
			// when the table has no row for the item.
			long itemPrice = 0;
			string itemPriceType = "g";
			if(itemType == Global.ItemType.rod.ToString())
			{
				TBRodEnchant tableData = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
				if(tableData != null)
				{
					itemPrice = tableData.RepairPrice;
				}
			}
			else if(itemType == Global.ItemType.reel.ToString())
			{
				TBReelEnchant tableData = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
				if(tableData != null)
				{
					itemPrice = tableData.RepairPrice;
				}
			}

			// The ReadyEquipDetailData component on RootView is filled and passed as the child
			// popup's intent; ItemBuyInfoCallBack fills the same component.
			ReadyEquipDetailData readyEquipDetailData = RootView.GetComponent<ReadyEquipDetailData>();
			readyEquipDetailData.m_userItemIdx = userItemIdx;
			readyEquipDetailData.m_itemIdx = itemIdx;
			readyEquipDetailData.m_itemCount = itemCount;
			readyEquipDetailData.m_itemPrice = itemPrice;
			readyEquipDetailData.m_itemPriceType = itemPriceType;
			readyEquipDetailData.m_itemType = itemType;
		
			Dictionary<string,object> intent = new Dictionary<string,object>();
			intent.Add("ready_equip_detail", readyEquipDetailData);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(PvpRePurchasePopup)", intent, RePurchasePopupCallBack);
		}
		else
		{
			long userIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			Packet.ItemBuyInfo(userIdx, admitCode, itemIdx, itemType, this.gameObject, ItemBuyInfoCallBack); 
		}
	}
	
	
	void ItemBuyInfoCallBack(IDictionary json)
	{   	
		// On success, the server reply supplies the item type, index, count, price type and price;
		// other codes go to the default error handler.
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{	
			string itemType = (string)json["item_type"];
			long itemIdx = (long)json["item_idx"];
			long itemCount = (long)json["item_count"];
			string itemPriceType = (string)json["price_type"];
			long itemPrice = (long)json["price"];
			
			ReadyEquipDetailData readyEquipDetailData = RootView.GetComponent<ReadyEquipDetailData>();
			readyEquipDetailData.m_itemIdx = itemIdx;
			readyEquipDetailData.m_itemCount = itemCount;
			readyEquipDetailData.m_itemPrice = itemPrice;
			readyEquipDetailData.m_itemPriceType = itemPriceType;
			readyEquipDetailData.m_itemType = itemType;

			Dictionary<string,object> intent = new Dictionary<string,object>();
			intent.Add("ready_equip_detail", readyEquipDetailData);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(PvpRePurchasePopup)", intent, RePurchasePopupCallBack);
		}
		else 
		{    
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	
	//장비 정보 셋팅
	private void SetRePurchaseInfoPopup()
	{
		// With null data, the labels are left as they are. Rods and reels show count against
		// durability; for example, itemCount 3 with Durability 10 gives "3 / 10". Fish line and
		// bait show "x  5" for a count of 5.
		if(m_readyEquipData != null)
		{
			long itemIdx = m_readyEquipData.m_itemIdx;
			long itemCount = m_readyEquipData.m_itemCount;
			string itemType = m_readyEquipData.m_itemType;
		
			string kind = string.Empty;
			string message01 = string.Empty;
			string message02 = string.Empty;
			string itemCountString = string.Empty;
			string rePurchaseString = string.Empty;
			
			if(itemType == Global.ItemType.rod.ToString())
			{	
				kind = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_02");
				message01 =  kind + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_01");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_02");
				rePurchaseString = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
				
				TBRodEnchant rodData = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
				
				if(rodData != null)
				{
					itemCountString = itemCount.ToString() + " / " + rodData.Durability.ToString();
				}
			}		
			else if(itemType == Global.ItemType.reel.ToString())
			{
				kind = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_03");
				message01 =  kind + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_01");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_02");
				rePurchaseString = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
				TBReelEnchant reelData = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
				
				if(reelData != null)
				{
					itemCountString = itemCount.ToString() + " / " + reelData.Durability.ToString();
				}
			}
			else if(itemType == Global.ItemType.fish_line.ToString())
			{
				kind = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_06");
				// Unlike rods and reels, the kind and text are joined with no space here.
				message01 =  kind + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_05");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_06");
				itemCountString = "x  " +  itemCount.ToString(); 
				rePurchaseString = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");	
			}
			else if(itemType == Global.ItemType.fish_bait.ToString())
			{
				kind = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_button_04");
				message01 =  kind + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_05");
				message02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_06");
				itemCountString = "x  " +  itemCount.ToString(); 
				rePurchaseString = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_03");	
			}
			
			// An unmatched item type leaves every string empty, but the icon is still loaded.
			m_uiMessage01.text = message01;
			m_uiMessage02.text = message02;
			m_uiCount.text = itemCountString;
			m_uiItemIcon.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx);
			m_uiRePurchase.text = rePurchaseString;
		}
	}
}
