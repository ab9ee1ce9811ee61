/*
 * Runs the enchant screen for one rod or reel from the bag: it shows the item's current and
 * next-level stats and the cost of three enchant modes, which are gold, a master ticket or a
 * premium ticket. CreateContents takes the item from the Intent and asks the server for ticket
 * counts. The drawing happens in that reply's callback, so the panel is filled only after the
 * reply arrives. Each enchant button sends an ItemEnchant request with a mode letter. Its callback
 * moves m_bagDetailData to the next enchant row on success, fetches the ticket counts again and
 * takes gold off the local balance for gold enchants. The pro and luxury flags mark which ticket
 * request is pending, and the callback clears them. DestroyContents hands the possibly upgraded
 * item back to the caller through IntentReturn.
 */
using System.Collections;
using System.Collections.Generic;
using Zenderex;
using UnityEngine;

public class UIMyBagEnchantController : ViewController
{
	/// <summary>
	/// The item being enchanted. CreateContents replaces it from the Intent, a successful enchant
	/// changes it in place, the evolution popup's return data can replace it, and DestroyContents
	/// returns it to the caller.
	/// </summary>
	[SerializeField]
	private UIMyBagDetailData m_bagDetailData;

	public UILabel m_uiTitle;

	public UILabel m_uiTap1Name;

	public UILabel m_uiTap2Name;

	public UILabel m_uiTap3Name;

	public UILabel m_uiItemName;

	public UITexture m_uiItemIcon;

	public UILabel m_uiRare;

	/// <summary>
	/// checkEnableEnchant sets every button in this list to the same enabled state.
	/// </summary>
	public List<UIButton> m_enchantButtons = new List<UIButton>();

	public UnityEngine.GameObject m_enchantItemSuccessEffect;

	public UnityEngine.GameObject m_enchantItemFailEffect;

	public UnityEngine.GameObject m_enchantEffectPosition;

	/// <summary>
	/// Turned on in CreateContents; in this class it is turned off again only when the player
	/// accepts the ticket-shop prompt.
	/// </summary>
	public UISprite m_uiBlock;

	/// <summary>
	/// Gold cost of the pending gold enchant, read from the table's NMatCount in OnNormalOKClick.
	/// ItemEnchantCallBack subtracts it locally and then resets it to 0, and it is also reset after
	/// any failed request.
	/// </summary>
	private long m_enchantGold;

	/// <summary>
	/// Ticket balances from the last ToolEnchantTicket reply. UpdateView compares them with each
	/// mode's required count to colour the count text.
	/// </summary>
	private long m_enchantPremiumTicket;

	private long m_enchantMasterTicket;

	/// <summary>
	/// Stat rows: index 0 is damage, index 1 is durability, and index 2 onward holds one row per
	/// enchant option. UpdateView hides every row before showing the ones that apply.
	/// </summary>
	public List<UnityEngine.GameObject> m_uiRootStats = new List<UnityEngine.GameObject>();

	/// <summary>
	/// Cost panels looked up by child label names: index 0 is the master ticket, 1 the premium
	/// ticket and 2 gold.
	/// </summary>
	public List<UnityEngine.GameObject> m_uiRootToggleView = new List<UnityEngine.GameObject>();

	/// <summary>
	/// Overwritten with the evolution popup's "check_return" value when that key is present.
	/// </summary>
	public bool m_isCheckCreateContents = true;

	/// <summary>
	/// Set by OnProOKClick and OnLuxuryOKClick before their request goes out. The callback uses
	/// them to skip the local gold deduction and to pick the ticket name for a shortage message,
	/// then clears them.
	/// </summary>
	private bool m_isCheckPro;

	private bool m_isCheckLuxury;

	private bool m_isCheckIntentReturn;

	public UIButton m_uiEvolutionButton;

	/// <summary>
	/// Sets the fixed tab and title texts, then takes the item from the Intent. The Intent is set
	/// to null after it is read, so a later CreateContents keeps the current item instead of
	/// reading it again. The ticket request is asynchronous, which means UpdateView runs only from
	/// its callback and not here.
	/// </summary>
	public override void CreateContents()
	{
		m_uiBlock.gameObject.SetActive(true);
		m_uiTap1Name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_tab_01");
		m_uiTap2Name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_tab_02");
		m_uiTap3Name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_tab_03");
		m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_02");
		if (Intent != null && Intent.ContainsKey("detail_data"))
		{
			m_bagDetailData = (UIMyBagDetailData)Intent["detail_data"];
			Intent = null;
		}
		SetUserEnChantTicketPacket();
		updateEvolutionButtonEnable();
		checkEnableEnchant();
	}

	/// <summary>
	/// Asks the table whether the item's current enchant row can be enchanted further and applies
	/// the answer to all enchant buttons. Any type other than rod or reel returns early and leaves
	/// the buttons as they are.
	/// </summary>
	private void checkEnableEnchant()
	{
		bool enable = false;
		if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
		{
			enable = SingletonMonoBehaviour<TableManager>.Instance.GetEnableRodEnchant(m_bagDetailData.m_idx);
		}
		else
		{
			if (!(m_bagDetailData.m_type == Global.ItemType.reel.ToString()))
			{
				return;
			}
			enable = SingletonMonoBehaviour<TableManager>.Instance.GetEnableReelEnchant(m_bagDetailData.m_idx);
		}

		foreach (var button in m_enchantButtons)
		{
			button.isEnabled = enable;
		}
	}

	/// <summary>
	/// Always reports check_return as true, together with the current item data, so the caller
	/// receives the new idx and level after any enchants done on this screen.
	/// </summary>
	public override void DestroyContents()
	{
		m_isCheckIntentReturn = true;
		Dictionary<string, object> returnData = new Dictionary<string, object>();
		returnData.Add("check_return", m_isCheckIntentReturn);
		returnData.Add("enchant_data", m_bagDetailData);
		IntentReturn = returnData;
	}

	public void OnCancelClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	/// <summary>
	/// Takes the gold cost from the current enchant row's NMatCount and checks it against the local
	/// balance before sending anything. Example: with 500 gold and a cost of 1000, a message box
	/// offers the gold store, and OK opens it with IsCheckDontCreateContents set. With enough gold,
	/// a request in mode "n" is sent. Gold is not subtracted here; that happens in
	/// ItemEnchantCallBack once the server replies.
	/// </summary>
	public void OnNormalOKClick()
	{
		if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(m_bagDetailData.m_idx);
			m_enchantGold = rodEnchant.NMatCount;
		}
		else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
		{
			TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(m_bagDetailData.m_idx);
			m_enchantGold = reelEnchant.NMatCount;
		}
		if (SingletonMonoBehaviour<AppController>.Instance.Gold < m_enchantGold)
		{
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_02");
			string gold = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_gold");
			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", gold) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
			UIMessageBoxController.DelegateOk delegateOk = delegate
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIGoldStore)", null, null);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			UIMessageBoxController.DelegateCancel delegateCancel = delegate
			{
				return;
			};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_ads_gold, 0L, 0L, "Panel(MessageBox)");
		}
		else
		{
			// When the balance is enough, the enchant is left to the server; the callback handles
			// the outcome and the local bookkeeping.
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			Zenderex.Network.Packet.ItemEnchant(uIdx, admitCode, "n", m_bagDetailData.m_userItemIdx, m_bagDetailData.m_type, base.gameObject, ItemEnchantCallBack);
		}
	}

	/// <summary>
	/// Handles the reply for all three modes. A success code carries an "enchant" result of "s"
	/// (upgraded) or "f" (failed). Both of these, and any other value, still consume the cost, so
	/// the gold deduction below runs for every successful reply. A failure code clears the pending
	/// mode and cost without touching the balance.
	/// </summary>
	private void ItemEnchantCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			string enchantResult = (string)json["enchant"];
			if (enchantResult == "s")
			{
				if (m_enchantItemSuccessEffect != null)
				{
					UnityEngine.GameObject particle = NGUITools.AddChild(m_enchantEffectPosition, m_enchantItemSuccessEffect);
					StartCoroutine(coDestroyParticle(particle));
				}
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_06"), Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
				// On success the item's data moves to the next enchant row: idx, level, and count,
				// which is set to that row's durability. If the item is equipped ("y"),
				// AppController is updated as well so the equipped copy matches.
				if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
				{
					TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(m_bagDetailData.m_idx);
					TBRodEnchant nextRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(rodEnchant.NextIdx);
					if (rodEnchant != null && nextRodEnchant != null)
					{
						m_bagDetailData.m_idx = nextRodEnchant.Idx;
						m_bagDetailData.m_level = nextRodEnchant.Level;
						m_bagDetailData.m_count = nextRodEnchant.Durability;
						if (m_bagDetailData.m_equipped == "y")
						{
							long userItemIdx = m_bagDetailData.m_userItemIdx;
							long idx = m_bagDetailData.m_idx;
							long count = m_bagDetailData.m_count;
							string type = m_bagDetailData.m_type;
							SingletonMonoBehaviour<AppController>.Instance.SetEquipItem(userItemIdx, idx, count, type);
						}
					}
					// When the new row has no further row (NextIdx <= 0), the item is at its top
					// level, and checkEnableEnchant runs again to update the buttons.
					if (nextRodEnchant.NextIdx <= 0)
					{
						checkEnableEnchant();
					}
				}
				else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
				{
					// The reel path mirrors the rod path using the reel enchant table.
					TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(m_bagDetailData.m_idx);
					TBReelEnchant nextReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(reelEnchant.NextIdx);
					if (reelEnchant != null && nextReelEnchant != null)
					{
						m_bagDetailData.m_idx = nextReelEnchant.Idx;
						m_bagDetailData.m_level = nextReelEnchant.Level;
						m_bagDetailData.m_count = nextReelEnchant.Durability;
						if (m_bagDetailData.m_equipped == "y")
						{
							long userItemIdx = m_bagDetailData.m_userItemIdx;
							long idx = m_bagDetailData.m_idx;
							long count = m_bagDetailData.m_count;
							string type = m_bagDetailData.m_type;
							SingletonMonoBehaviour<AppController>.Instance.SetEquipItem(userItemIdx, idx, count, type);
						}
					}
					if (nextReelEnchant.NextIdx <= 0)
					{
						checkEnableEnchant();
					}
				}
				// Fetches the ticket counts again; their callback redraws the view with the new
				// row and balances.
				SetUserEnChantTicketPacket();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("enchant_success");
			}
			else if (enchantResult == "f")
			{
				if (m_enchantItemFailEffect != null)
				{
					UnityEngine.GameObject particle = NGUITools.AddChild(m_enchantEffectPosition, m_enchantItemFailEffect);
					StartCoroutine(coDestroyParticle(particle));
				}
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_popup_07"), Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
				SetUserEnChantTicketPacket();
				SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("enchant_fail");
			}
			// Gold is deducted only for a gold enchant, because ticket use is settled by the
			// server and shown through the ticket refetch. Example: 1200 gold with a cost of 1000
			// leaves 200, UpdateCash refreshes the display, and the cost is reset to 0 so it is
			// not applied twice.
			if (!m_isCheckPro && !m_isCheckLuxury)
			{
				if (m_enchantGold > 0)
				{
					SingletonMonoBehaviour<AppController>.Instance.Gold -= m_enchantGold;
					SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
					m_enchantGold = 0L;
				}
			}
			else
			{
				m_isCheckPro = false;
				m_isCheckLuxury = false;
			}
		}
		else
		{
			// Ticket shortage is detected by the server, not locally. The message names the ticket
			// according to the pending flag, and the name is empty if neither flag is set.
			if (code == (long)eServerError.ERR_NOT_ENOUGH_MASTER_ENCHANT_TICKET || code == (long)eServerError.ERR_NOT_ENOUGH_PREMIUM_ENCHANT_TICKET)
			{
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_02");
				string ticketName = string.Empty;
				if (m_isCheckPro)
				{
					ticketName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_tiket_streng_nomal");
				}
				else if (m_isCheckLuxury)
				{
					ticketName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_tiket_streng_premi");
				}
				string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", ticketName) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");
				// OK hides the blocker and opens the shop on its ticket category with
				// shop_create_contents set to false.
				UIMessageBoxController.DelegateOk delegateOk = delegate
				{
					m_uiBlock.gameObject.SetActive(false);
					Dictionary<string, object> shopIntent = new Dictionary<string, object>();
					shopIntent.Add("item_states", Global.ItemType.ticket);
					shopIntent.Add("shop_create_contents", false);
					SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", shopIntent, null);
				};
				UIMessageBoxController.DelegateCancel delegateCancel = delegate
				{
					return;
				};
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
			}
			else
			{
				SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
			}
			// Any failure clears the pending mode and cost so the next attempt starts from a clean
			// state.
			m_isCheckPro = false;
			m_isCheckLuxury = false;
			m_enchantGold = 0L;
		}
	}

	/// <summary>
	/// Removes a spawned enchant effect after two seconds. The null check covers the case where
	/// Unity has already destroyed the object, for example along with its parent.
	/// </summary>
	private IEnumerator coDestroyParticle(UnityEngine.GameObject particle)
	{
		yield return new WaitForSeconds(2f);
		if (particle != null)
		{
			NGUITools.DestroyImmediate(particle);
		}
	}

	/// <summary>
	/// Sends mode "p" with no local balance check; if tickets are short, the server answers with a
	/// shortage code that ItemEnchantCallBack handles.
	/// </summary>
	public void OnProOKClick()
	{
		m_isCheckPro = true;
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Zenderex.Network.Packet.ItemEnchant(uIdx, admitCode, "p", m_bagDetailData.m_userItemIdx, m_bagDetailData.m_type, base.gameObject, ItemEnchantCallBack);
	}

	/// <summary>
	/// Sends mode "m"; this path works the same way as OnProOKClick.
	/// </summary>
	public void OnLuxuryOKClick()
	{
		m_isCheckLuxury = true;
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Zenderex.Network.Packet.ItemEnchant(uIdx, admitCode, "m", m_bagDetailData.m_userItemIdx, m_bagDetailData.m_type, base.gameObject, ItemEnchantCallBack);
	}

	/// <summary>
	/// Redraws everything from m_bagDetailData and the cached ticket counts. The next enchant row
	/// is loaded only when NextIdx &gt; 0. At top level it stays null, so the stat rows remain
	/// hidden while the three cost panels are still filled.
	/// </summary>
	private void UpdateView()
	{
		for (int i = 0; i < m_uiRootStats.Count; i++)
		{
			m_uiRootStats[i].SetActive(false);
		}
		Texture2D mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(m_bagDetailData.m_type, m_bagDetailData.m_idx);
		m_uiItemIcon.mainTexture = mainTexture;
		if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
		{
			TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(m_bagDetailData.m_idx);
			TBRodEnchant nextRodEnchant = null;
			TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
			if (rodEnchant.NextIdx > 0)
			{
				nextRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(rodEnchant.NextIdx);
			}
			if (rod != null && rodEnchant != null)
			{
				// Shows the level as a prefix, so level 3 gives "+3 " followed by the localized
				// item name.
				m_uiItemName.text = "+" + m_bagDetailData.m_level + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
				m_uiRare.text = Util.GetRare((int)rod.Rare);
				UILabel masterNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(Name)");
				UILabel masterCountLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(Count)");
				UILabel masterPercentLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(DicePercent)");
				UILabel masterNeedNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(NeedCountName)");
				UILabel premiumNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(Name)");
				UILabel premiumCountLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(Count)");
				UILabel premiumPercentLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(DicePercent)");
				UILabel premiumNeedNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(NeedCountName)");
				UILabel goldNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(Name)");
				UILabel goldCountLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(Count)");
				UILabel goldPercentLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(DicePercent)");
				UILabel goldNeedNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(NeedCountName)");
				// Only the name, count and percent labels are null-checked; the need-name label is
				// assumed to exist whenever they do.
				if (masterNameLabel != null && masterCountLabel != null && masterPercentLabel != null)
				{
					masterNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_01");
					// Shows the master ticket balance against MMatCount. The gold panel below
					// shows only NMatCount, without comparing it to the balance.
					masterCountLabel.text = SetEnchantTicketCount(m_enchantMasterTicket, rodEnchant.MMatCount);
					masterPercentLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_02") + " " + rodEnchant.MPtg + "%";
					masterNeedNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_ticket_01");
				}
				if (premiumNameLabel != null && premiumCountLabel != null && premiumPercentLabel != null)
				{
					premiumNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_01");
					premiumCountLabel.text = SetEnchantTicketCount(m_enchantPremiumTicket, rodEnchant.PMatCount);
					premiumPercentLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_02") + " " + rodEnchant.PPtg + "%";
					premiumNeedNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_ticket_02");
				}
				if (goldNameLabel != null && goldCountLabel != null && goldPercentLabel != null)
				{
					goldNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_01");
					goldCountLabel.text = Util.GetComma(rodEnchant.NMatCount);
					goldPercentLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_02") + " " + rodEnchant.NPtg + "%";
					goldNeedNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_ticket_03");
				}
				if (nextRodEnchant != null)
				{
					if (m_uiRootStats[0] != null)
					{
						UILabel curDamageLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Cur)");
						UILabel nextDamageLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Next)");
						curDamageLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + rodEnchant.Damage;
						nextDamageLabel.text = nextRodEnchant.Damage.ToString();
						m_uiRootStats[0].SetActive(true);
					}
					if (m_uiRootStats[1] != null)
					{
						UILabel curDurabilityLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Cur)");
						UILabel nextDurabilityLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Next)");
						curDurabilityLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + rodEnchant.Durability;
						nextDurabilityLabel.text = nextRodEnchant.Durability.ToString();
						m_uiRootStats[1].SetActive(true);
					}
					// Option j goes into stat row j+2. This requires m_uiRootStats to have at
					// least option count + 2 entries and the next row's option list to be at least
					// as long as the current one. The current side shows the full explanation,
					// while the next side shows only its percent.
					for (int j = 0; j < rodEnchant.OptionExplainList.Count; j++)
					{
						List<TBRodEnchant.OptionExplain> optionExplainList = rodEnchant.OptionExplainList;
						UnityEngine.GameObject statRow = m_uiRootStats[j + 2];
						UILabel curOptionLabel = Util.GetComponentInChildren<UILabel>(statRow, "Label(Cur)");
						UILabel nextOptionLabel = Util.GetComponentInChildren<UILabel>(statRow, "Label(Next)");
						curOptionLabel.text = optionExplainList[j].ExplainFullString;
						List<TBRodEnchant.OptionExplain> nextOptionExplainList = nextRodEnchant.OptionExplainList;
						nextOptionLabel.text = nextOptionExplainList[j].percent;
						statRow.SetActive(true);
					}
				}
			}
		}
		else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
		{
			// The reel branch draws the same layout from the reel tables; its preconditions for
			// stat rows and option lists are the same as for the rod branch.
			TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(m_bagDetailData.m_idx);
			TBReelEnchant nextReelEnchant = null;
			TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
			if (reelEnchant.NextIdx > 0)
			{
				nextReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(reelEnchant.NextIdx);
			}
			if (reel != null && reelEnchant != null)
			{
				m_uiItemName.text = "+" + m_bagDetailData.m_level + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
				m_uiRare.text = Util.GetRare((int)reel.Rare);
				UILabel masterNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(Name)");
				UILabel masterCountLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(Count)");
				UILabel masterPercentLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(DicePercent)");
				UILabel masterNeedNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[0], "Label(NeedCountName)");
				UILabel premiumNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(Name)");
				UILabel premiumCountLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(Count)");
				UILabel premiumPercentLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(DicePercent)");
				UILabel premiumNeedNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[1], "Label(NeedCountName)");
				UILabel goldNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(Name)");
				UILabel goldCountLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(Count)");
				UILabel goldPercentLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(DicePercent)");
				UILabel goldNeedNameLabel = Util.GetComponentInChildren<UILabel>(m_uiRootToggleView[2], "Label(NeedCountName)");
				if (masterNameLabel != null && masterCountLabel != null && masterPercentLabel != null)
				{
					masterNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_01");
					masterCountLabel.text = SetEnchantTicketCount(m_enchantMasterTicket, reelEnchant.MMatCount);
					masterPercentLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_02") + " " + reelEnchant.MPtg + "%";
					masterNeedNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_ticket_01");
				}
				if (premiumNameLabel != null && premiumCountLabel != null && premiumPercentLabel != null)
				{
					premiumNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_01");
					premiumCountLabel.text = SetEnchantTicketCount(m_enchantPremiumTicket, reelEnchant.PMatCount);
					premiumPercentLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_02") + " " + reelEnchant.PPtg + "%";
					premiumNeedNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_ticket_02");
				}
				if (goldNameLabel != null && goldCountLabel != null && goldPercentLabel != null)
				{
					goldNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_01");
					goldCountLabel.text = Util.GetComma(reelEnchant.NMatCount);
					goldPercentLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_common_button_02") + " " + reelEnchant.NPtg + "%";
					goldNeedNameLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_strength_ticket_03");
				}
				if (nextReelEnchant != null)
				{
					if (m_uiRootStats[0] != null)
					{
						UILabel curDamageLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Cur)");
						UILabel nextDamageLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[0], "Label(Next)");
						curDamageLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_03") + " : " + reelEnchant.Damage;
						nextDamageLabel.text = nextReelEnchant.Damage.ToString();
						m_uiRootStats[0].SetActive(true);
					}
					if (m_uiRootStats[1] != null)
					{
						UILabel curDurabilityLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Cur)");
						UILabel nextDurabilityLabel = Util.GetComponentInChildren<UILabel>(m_uiRootStats[1], "Label(Next)");
						curDurabilityLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_des_02") + " : " + reelEnchant.Durability;
						nextDurabilityLabel.text = nextReelEnchant.Durability.ToString();
						m_uiRootStats[1].SetActive(true);
					}
					// Same option-row mapping as the rod branch, starting at stat row index 2.
					for (int k = 0; k < reelEnchant.OptionExplainList.Count; k++)
					{
						List<TBReelEnchant.OptionExplain> optionExplainList = reelEnchant.OptionExplainList;
						UnityEngine.GameObject statRow = m_uiRootStats[k + 2];
						UILabel curOptionLabel = Util.GetComponentInChildren<UILabel>(statRow, "Label(Cur)");
						UILabel nextOptionLabel = Util.GetComponentInChildren<UILabel>(statRow, "Label(Next)");
						curOptionLabel.text = optionExplainList[k].ExplainFullString;
						List<TBReelEnchant.OptionExplain> nextOptionExplainList = nextReelEnchant.OptionExplainList;
						nextOptionLabel.text = nextOptionExplainList[k].percent;
						statRow.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts the ticket-count request; all follow-up work happens in ToolEnchantTicketCallBack.
	/// </summary>
	private void SetUserEnChantTicketPacket()
	{
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Zenderex.Network.Packet.ToolEnchantTicket(uIdx, admitCode, base.gameObject, ToolEnchantTicketCallBack);
	}

	/// <summary>
	/// Stores the premium and master balances, then redraws the view and updates the evolution
	/// button. This callback is the only place in this class that calls UpdateView after an
	/// enchant.
	/// </summary>
	private void ToolEnchantTicketCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			m_enchantPremiumTicket = (long)json["premium"];
			m_enchantMasterTicket = (long)json["master"];
			UpdateView();
			updateEvolutionButtonEnable();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Builds NGUI coloured text such as "[FFFFFFFF]7 / 5" when the player has enough. When the
	/// balance is below the requirement, the other colour tag is used instead, for example 2 of 5
	/// gets the highlight prefix.
	/// </summary>
	private string SetEnchantTicketCount(long userTicketCount, long needTicketCount)
	{
		string countText = string.Empty;
		if (userTicketCount < needTicketCount)
		{
			countText += "[FF5F5FFF]";
		}
		else
		{
			countText += "[FFFFFFFF]";
		}
		countText += Util.GetComma(userTicketCount) + " / " + Util.GetComma(needTicketCount);
		return countText;
	}

	/// <summary>
	/// The null guard covers the case where no item has been set. Otherwise the button's state
	/// depends only on the item's current level.
	/// </summary>
	private void updateEvolutionButtonEnable()
	{
		if (null == m_bagDetailData)
		{
			return;
		}
		m_uiEvolutionButton.isEnabled = UIHelper.isEnablItemEvolution(m_bagDetailData.m_level);
	}

	/// <summary>
	/// Checks the level rule again before opening the evolution panel with the current item.
	/// Whatever that panel returns comes back through CheckEvolutionPopupCallBack.
	/// </summary>
	public void OnEvolutionClick()
	{
		if (UIHelper.isEnablItemEvolution(m_bagDetailData.m_level))
		{
			Dictionary<string, object> evolutionIntent = new Dictionary<string, object>();
			evolutionIntent.Add("detail_data", m_bagDetailData);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(MyBagEvolution)", evolutionIntent, CheckEvolutionPopupCallBack);
		}
	}

	/// <summary>
	/// Applies the popup's return data. The keys are checked in order, so when several are present,
	/// repair_data wins over evoluton_data, which wins over enchant_data. The view is redrawn only
	/// when data came back. The 3D model refresh below runs either way, provided the item has a
	/// model root and a damage label.
	/// </summary>
	private void CheckEvolutionPopupCallBack(Dictionary<string, object> dic)
	{
		if (dic != null)
		{
			if (dic.ContainsKey("check_return"))
			{
				m_isCheckCreateContents = (bool)dic["check_return"];
			}
			if (dic.ContainsKey("enchant_data"))
			{
				m_bagDetailData = (UIMyBagDetailData)dic["enchant_data"];
			}
			if (dic.ContainsKey("evoluton_data"))
			{
				m_bagDetailData = (UIMyBagDetailData)dic["evoluton_data"];
			}
			if (dic.ContainsKey("repair_data"))
			{
				m_bagDetailData = (UIMyBagDetailData)dic["repair_data"];
			}
			UpdateView();
			updateEvolutionButtonEnable();
		}
		if (m_bagDetailData.m_root3DMyBag != null && m_bagDetailData.m_uiDamageValue != null)
		{
			// A rod passes its idx as the first item id and 0 for the second; a reel does the
			// reverse. In both cases the rebuilt model is stored in m_Rod3DMyBag and the total
			// damage label is recomputed.
			if (m_bagDetailData.m_type == Global.ItemType.rod.ToString())
			{
				m_bagDetailData.m_Rod3DMyBag = Util.GetTackle3D(m_bagDetailData.m_root3DMyBag, m_bagDetailData.m_Rod3DMyBag, m_bagDetailData.m_idx, 0L, true);
				m_bagDetailData.m_uiDamageValue.text = Util.GetComma(UIHelper.GetItemTotalDamage(m_bagDetailData.m_idx, 0L, 0L));
			}
			else if (m_bagDetailData.m_type == Global.ItemType.reel.ToString())
			{
				// Same call as the rod branch, with the idx moved to the second argument position.
				UIMyBagDetailData detailData = m_bagDetailData;
				UnityEngine.GameObject root3DMyBag = m_bagDetailData.m_root3DMyBag;
				UnityEngine.GameObject rod3DMyBag = m_bagDetailData.m_Rod3DMyBag;
				long idx = m_bagDetailData.m_idx;
				detailData.m_Rod3DMyBag = Util.GetTackle3D(root3DMyBag, rod3DMyBag, 0L, idx, true);
				UILabel uiDamageValue = m_bagDetailData.m_uiDamageValue;
				idx = m_bagDetailData.m_idx;
				uiDamageValue.text = Util.GetComma(UIHelper.GetItemTotalDamage(0L, idx, 0L));
			}
		}
	}
}
