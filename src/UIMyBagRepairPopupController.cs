/*
 * Shows the durability and repair cost of one rod or reel, and sends a repair request when the
 * player has enough gold. The item arrives through the Intent as "detail_data". SetRepairPopup
 * fills the labels from the enchant and base item tables. OnItemReRepairClick recomputes the same
 * cost, then either shows a not-enough-gold message box or sends a ToolRepair request. On success
 * the new durability is written back into the detail data, which DestroyContents returns with
 * "check_return" set to true.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Global;

public class UIMyBagRepairPopupController : ViewController
{
	/// <summary>
	/// The item being repaired. m_count holds its current durability, and m_type is compared with
	/// the ItemType names.
	/// </summary>
	[SerializeField]
	private UIMyBagDetailData m_bagDetailData;

	public UILabel m_uiTitle;
	public UITexture m_uiItemIcon;
	public UILabel m_uiCount;
	public UILabel m_uiName;
	public UILabel m_uiValue;

	public UILabel m_uiClose;
	public UILabel m_uiRepair;
	
	private bool m_isCheckIntentReturn = false;

	public bool m_isCheckCreateContents = true;

	void Start ()
	{
		m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
		m_uiClose.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_profile_03");
		m_uiRepair.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_01");
	}

	public override void CreateContents() 
	{
		if(Intent != null)
		{
			if(Intent.ContainsKey("detail_data"))
			{
				m_bagDetailData = (UIMyBagDetailData)Intent["detail_data"];
				this.Intent = null;	
			}
		}
		// Runs even when no detail data arrived; SetRepairPopup then returns early and the labels
		// keep their prefab text.
		SetRepairPopup();
	}

	public override void DestroyContents() 
	{
		// check_return is true on every close, whether or not a repair happened.
		m_isCheckIntentReturn = true;		
		Dictionary<string, object> intent = new Dictionary<string, object>();	
		intent.Add("check_return" ,m_isCheckIntentReturn);
		intent.Add("repair_data", m_bagDetailData);
		this.IntentReturn = intent;
	}

	public void OnRepairCloseClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	public void OnItemReRepairClick()
	{
		if(m_bagDetailData == null) 
		{
			return;
		}
		
		long userItemIdx = m_bagDetailData.m_userItemIdx;
		long idx = m_bagDetailData.m_idx;
		long count = m_bagDetailData.m_count;
		string type = m_bagDetailData.m_type;

		// Both stay 0 for an unknown type or a missing enchant row, so the gold check below then
		// passes.
		long maxDurability = 0;
		long price = 0;

		if(type == ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(idx);
			if(rodEnchant != null)
			{
				maxDurability = rodEnchant.Durability;
				// The cost is charged per missing point: RepairPrice 10, Durability 100 and count
				// 40 give 10 * 60 = 600.
				price = rodEnchant.RepairPrice * (maxDurability - count);
			}
		}
		else if(type == ItemType.reel.ToString())
		{
			TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(idx);
			if(reelEnchant != null)
			{
				maxDurability = reelEnchant.Durability;
				price = reelEnchant.RepairPrice * (maxDurability - count);
			}
		}
		
		
		// 엔다고 가진게 부족하면 창이 뜸
		if( SingletonMonoBehaviour<AppController>.Instance.Gold < price )
		{
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
			string emetyGold = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");
			
			string contents = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", emetyGold) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			
			// OK opens the gold store and sets IsCheckDontCreateContents. Cancel does nothing, and
			// the popup stays open either way.
			UIMessageBoxController.DelegateOk callOk = delegate()
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIGoldStore)", null, null);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			UIMessageBoxController.DelegateCancel callCancel = delegate() {	};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, contents, this.gameObject, callOk, callCancel, MessageBoxType.message_ads_gold);
		}
		else
		{
			Zenderex.Network.Packet.ToolRepair(SingletonMonoBehaviour<AppController>.Instance.UIdx,
			                                  SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
			                                  userItemIdx, type, 
			                                  gameObject, new GameServer.OnRecvCallBack(ToolRepairCallBack));
		}
	}

	void ToolRepairCallBack(IDictionary json)
	{
		long code = (long)json ["code"];
		if(code == (long)NetTable.ResultInfo.success)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_buy_or_repair_ok");
			SingletonMonoBehaviour<AppController>.Instance.RecvToolRepair(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

			// item_count is the durability after repair. Storing it lets DestroyContents return
			// the updated data under "repair_data".
			long count = (long)json["item_count"];
			m_bagDetailData.m_count = count;

			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_item_repair_01");
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(title);	
			// The popup closes itself only on success; on error it stays open after the default
			// handler runs.
			this.OnRepairCloseClick();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	void SetRepairPopup()
	{
		if(m_bagDetailData == null) 
		{
			return;
		}

		long idx = m_bagDetailData.m_idx;		
		long count = m_bagDetailData.m_count;
		string type = m_bagDetailData.m_type;

		string itemName = string.Empty;
		string durability = string.Empty;
		string price = string.Empty;		
		
		if(type == ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(idx);
			if(rodEnchant != null)
			{
				TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
				
				if(rod != null)
				{
					// The name is "+" plus the enchant level plus the localized rod name, with no
					// space between them.
					itemName = "+" + rodEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
					
					Texture2D rodIcon = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.rod.ToString(), idx);
					m_uiItemIcon.mainTexture = rodIcon;
				}
				
				// Durability and price are filled whenever the enchant row exists, even if the
				// base rod row is missing and the name and icon stay unset.
				durability = count.ToString() + " / " + rodEnchant.Durability.ToString();
				long itemPrice = rodEnchant.RepairPrice * (rodEnchant.Durability - count);
				// GetComma formats the same per-point cost that OnItemReRepairClick checks against
				// gold.
				price = Util.GetComma(itemPrice);
			}
		}
		else if(type == ItemType.reel.ToString())
		{
			TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(idx);
			if(reelEnchant != null)
			{
				TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
				
				if(reel != null)
				{
					itemName = "+" + reelEnchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
					
					Texture2D reelIcon = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.reel.ToString(), idx);
					m_uiItemIcon.mainTexture = reelIcon;
				}
				
				durability = count.ToString() + " / " + reelEnchant.Durability.ToString();
				long itemPrice = reelEnchant.RepairPrice * (reelEnchant.Durability - count);
				price = Util.GetComma(itemPrice);
			}
		}

		m_uiName.text = itemName;
		m_uiCount.text = durability;
		m_uiValue.text = price;
	}
}
