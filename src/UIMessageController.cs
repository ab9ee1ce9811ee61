/*
 * Drives a two-tab mailbox screen: one tab lists claimable gifts and the other lists incoming
 * friend requests, both fetched from the game server and rebuilt as NGUI rows from prefabs. A tab
 * click sends a list request, and the callback stores the reply in m_giftDic or m_messageDic
 * before SetGiftBox or SetMessageBox turns each entry into a row with its own data component and
 * timer. Claiming a gift, claiming all gifts, or accepting or refusing a request sends a packet,
 * and a successful reply calls SetMessageToggleStates, which forces the active tab to fetch its
 * list again. A full-bag error opens a confirm box that can lead to the bag view, and
 * m_isCheckCreateContents lets the next CreateContents call be skipped once when that flow
 * returns.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Zenderex.Network;

public class UIMessageController : ViewController
{
	/// <summary>
	/// Values are never used as numbers here; SetRewardTitle compares each member's name, via
	/// ToString, with the first "|" part of a gift title. Renaming a member changes which titles it
	/// matches.
	/// </summary>
	private enum GiftStates
	{
		coupon_reward = 1,
		normal_treasure_chest_reward,
		luxury_treasure_chest_reward,
		vip_level_up_reward,
		level_up_reward,
		friend_gift,
		facebook_invitation,
		boss_fish_reward,
		vip_rotation_reward,
		fish_book_reward,
		contest_rank_reward,
		tutorial_finish_reward,
		operator_gift,
		in_app_package_item,
		level_complete_event,
		time_event,
		share_sns_reward,
		attendance_reward,
		max
	}

	/// <summary>
	/// The numeric value matches the tab index: giftbox uses m_uiRootToggle[0] and requestbox uses
	/// m_uiRootToggle[1] in SetMessageToggleStates.
	/// </summary>
	public enum MessageStates
	{
		giftbox = 0,
		requestbox,
		max
	}

	/// <summary>
	/// Data of the gift row whose Get button was last clicked, set by OnGetGiftClick;
	/// GiftReceiveCallBack reads the item name and count from it for the toast, and ResetGiftBox
	/// matches rows on its m_giftIdx.
	/// </summary>
	[SerializeField]
	private UIMessageGiftData m_uiMessageGiftData;

	/// <summary>
	/// Data of the friend-request row whose Ok or Refuse button was last clicked, set by
	/// OnFriendOkClick and OnFriendRefuseClick; ResetRequestBox matches rows on its m_messageIdx.
	/// </summary>
	[SerializeField]
	private UIMessageRequestData m_uiMessageRequestData;

	/// <summary>
	/// Current tab; each click handler and each box builder overwrites it, and
	/// SetMessageToggleStates reads it to decide which tab to refresh.
	/// </summary>
	public UIMessageController.MessageStates m_messageStates;

	/// <summary>
	/// Indexed by MessageStates value, so the list needs at least two entries in giftbox,
	/// requestbox order.
	/// </summary>
	public List<UIToggle> m_uiRootToggle = new List<UIToggle>();

	public List<GameObject> m_uiRootToggleView = new List<GameObject>();

	public UILabel m_uiTitle;

	public UILabel m_uiTap1Name;

	public UILabel m_uiTap2Name;

	public UILabel m_uiAllGet;

	public UIPanel m_giftBoxPanel;

	public UIGrid m_giftBoxGrid;

	public GameObject m_giftBoxPrefab;

	public UIButton m_uiAllGetButton;

	public UIPanel m_requestBoxPanel;

	public UIGrid m_requestBoxGrid;

	public GameObject m_messageFriendRequestPrefab;

	/// <summary>
	/// Rows built by SetGiftBox and SetMessageBox; ResetGiftBox and ResetRequestBox search these
	/// lists to find a row by its index.
	/// </summary>
	private List<GameObject> m_giftBoxGameObjectList = new List<GameObject>();

	private List<GameObject> m_requestBoxGameObjectList = new List<GameObject>();

	/// <summary>
	/// Raw server entries from the last successful list reply; each reply clears the list and
	/// refills it in server order.
	/// </summary>
	private List<IDictionary> m_giftDic = new List<IDictionary>();

	private List<IDictionary> m_messageDic = new List<IDictionary>();

	/// <summary>
	/// When true, the next OnGiftBoxClick sends a Gifts request; when false, that click only arms
	/// the other tab. OnMessageBoxClick sets it back to true, so each return to the gift tab
	/// fetches again.
	/// </summary>
	private bool m_isCheckGiftBoxButton;

	private bool m_isCheckRequestBoxButton;

	/// <summary>
	/// Start true so the first build of each box scrolls back to the top; after that, rebuilds keep
	/// the scroll position.
	/// </summary>
	private bool m_isCheckGiftBoxResetPosition = true;

	private bool m_isCheckRequestBoxResetPosition = true;

	public GameObject m_newGift;

	public GameObject m_newMessage;

	/// <summary>
	/// Sent back as check_return by DestroyContents; no method in this class assigns it.
	/// </summary>
	private bool m_isCheckIntentReturn;

	/// <summary>
	/// Cleared by a cancelled bag-full prompt or by a check_return of false; CreateContents then
	/// skips one rebuild and sets it back to true.
	/// </summary>
	private bool m_isCheckCreateContents = true;

	/// <summary>
	/// Fills the static labels from the string table.
	/// </summary>
	private void Start()
	{
		this.m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_under_message");
		this.m_uiAllGet.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_01");
		this.m_uiTap1Name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_post_01");
		this.m_uiTap2Name.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_susin_01");
		// The claim-all button starts disabled and is enabled only when GiftsCallBack receives at
		// least one gift.
		this.m_uiAllGetButton.SetState(UIButtonColor.State.Disabled, true);
		this.m_uiAllGetButton.isEnabled = false;
	}

	/// <summary>
	/// Intent callback of the bag view opened by GoBagSizeExtend. Only a check_return key changes
	/// anything; a false value makes the next CreateContents skip its refresh.
	/// </summary>
	private void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		if (dic != null && dic.ContainsKey("check_return"))
		{
			this.m_isCheckCreateContents = (bool)dic["check_return"];
		}
	}

	/// <summary>
	/// Skips exactly one refresh when the flag is false, then re-arms it, so the next call rebuilds
	/// the badges and the current tab as normal.
	/// </summary>
	public override void CreateContents()
	{
		if (!this.m_isCheckCreateContents)
		{
			this.m_isCheckCreateContents = true;
			return;
		}
		this.SetNewIcon();
		this.SetMessageToggleStates();
	}

	/// <summary>
	/// Puts check_return into IntentReturn for whichever view controller opened this one.
	/// </summary>
	public override void DestroyContents()
	{
		Dictionary<string, object> intentReturn = new Dictionary<string, object>
		{
			{
				"check_return",
				this.m_isCheckIntentReturn
			}
		};
		base.IntentReturn = intentReturn;
	}

	/// <summary>
	/// Shows a badge when the counts cached in AppController are above zero. GiftsCallBack and
	/// MessagesCallBack overwrite those counts with the size of the latest list before calling
	/// this.
	/// </summary>
	private void SetNewIcon()
	{
		long giftCount = SingletonMonoBehaviour<AppController>.Instance.GiftCount;
		long messageCount = SingletonMonoBehaviour<AppController>.Instance.MessageCount;
		if (giftCount > 0L)
		{
			this.m_newGift.SetActive(true);
		}
		else
		{
			this.m_newGift.SetActive(false);
		}
		if (messageCount > 0L)
		{
			this.m_newMessage.SetActive(true);
		}
		else
		{
			this.m_newMessage.SetActive(false);
		}
	}

	/// <summary>
	/// Forces a fresh fetch of the current tab by setting that tab's flag to true before calling
	/// its click handler. The other tab's flag is cleared so that switching tabs afterwards re-arms
	/// this one. Every successful claim, friend reply and timer callback ends here.
	/// </summary>
	private void SetMessageToggleStates()
	{
		if (this.m_messageStates == UIMessageController.MessageStates.giftbox)
		{
			this.m_uiRootToggle[0].value = true;
			this.m_isCheckGiftBoxButton = true;
			this.m_isCheckRequestBoxButton = false;
			this.OnGiftBoxClick();
		}
		else if (this.m_messageStates == UIMessageController.MessageStates.requestbox)
		{
			this.m_uiRootToggle[1].value = true;
			this.m_isCheckGiftBoxButton = false;
			this.m_isCheckRequestBoxButton = true;
			this.OnMessageBoxClick();
		}
	}

	/// <summary>
	/// The flags alternate: with the gift flag true, the handler sends the request and clears the
	/// flag; with it false, it only sets the request flag, so a second gift-tab click does not
	/// fetch again.
	/// </summary>
	public void OnGiftBoxClick()
	{
		this.m_messageStates = UIMessageController.MessageStates.giftbox;
		if (!this.m_isCheckGiftBoxButton)
		{
			this.m_isCheckRequestBoxButton = true;
		}
		else
		{
			this.m_isCheckGiftBoxButton = false;
			this.m_isCheckRequestBoxButton = true;
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			Packet.Gifts(uIdx, admitCode, base.gameObject, new GameServer.OnRecvCallBack(this.GiftsCallBack));
		}
	}

	/// <summary>
	/// The code is cast to long, so the reply parser is expected to hand integers back as long. A
	/// failure code goes to the shared error handler, and the list and rows stay as they were.
	/// </summary>
	private void GiftsCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			IList gifts = (IList)json["gifts"];
			// The gift badge count comes from the number of entries in this reply, not from a
			// separate counter.
			SingletonMonoBehaviour<AppController>.Instance.GiftCount = (long)gifts.Count;
			this.SetNewIcon();
			this.m_giftDic.Clear();
			// With no gifts, the claim-all button is disabled and the grid rebuild in SetGiftBox
			// destroys every old row, which leaves the tab empty.
			if (gifts.Count > 0)
			{
				this.m_uiAllGetButton.SetState(UIButtonColor.State.Normal, true);
				this.m_uiAllGetButton.isEnabled = true;
				for (int i = 0; i < gifts.Count; i++)
				{
					IDictionary gift = (IDictionary)gifts[i];
					this.m_giftDic.Add(gift);
				}
			}
			else
			{
				this.m_giftBoxGameObjectList.Clear();
				this.m_uiAllGetButton.SetState(UIButtonColor.State.Disabled, true);
				this.m_uiAllGetButton.isEnabled = false;
			}
			this.m_giftBoxGameObjectList.Clear();
			this.SetGiftBox();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Builds one row per entry in m_giftDic and ends by repositioning the grid. The ResetGiftBox
	/// branch removes a single row instead of rebuilding.
	/// </summary>
	private void SetGiftBox()
	{
		this.m_messageStates = UIMessageController.MessageStates.giftbox;
		// GiftsCallBack clears m_giftBoxGameObjectList before this call, so each refresh rebuilds
		// the list from the server reply.
		if (this.m_giftBoxGameObjectList.Count > 0)
		{
			this.ResetGiftBox();
		}
		else
		{
			this.m_giftBoxGameObjectList.Clear();
			// Old rows are destroyed before the loop, so rows from earlier replies never stay
			// behind.
			Util.DestroyChildAll(this.m_giftBoxGrid.transform);
			for (int i = 0; i < this.m_giftDic.Count; i++)
			{
				IDictionary gift = this.m_giftDic[i];
				long idx = (long)gift["idx"];
				string senderName = (string)gift["sender_name"];
				string title = (string)gift["title"];
				string itemType = (string)gift["item_type"];
				long itemIdx = (long)gift["item_idx"];
				long itemCount = (long)gift["item_count"];
				long diffTime = (long)gift["diff_time"];
				// Each entry must hold every key read above with the expected type, or the cast
				// throws and the remaining rows are not built.
				GameObject row = NGUITools.AddChild(this.m_giftBoxGrid.gameObject, this.m_giftBoxPrefab);
				UILabel titleLabel = Util.GetComponentInChildren<UILabel>(row, "Label(GiftTitle)");
				UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>(row, "Label(ItemName)");
				UIButton getButton = Util.GetComponentInChildren<UIButton>(row, "Sprite(GetButton)");
				UILabel getLabel = Util.GetComponentInChildren<UILabel>(row, "Label(Get)");
				UITexture icon = Util.GetComponentInChildren<UITexture>(row, "Texture(Icon)");
				UILabel itemCountLabel = Util.GetComponentInChildren<UILabel>(row, "Label(ItemCount)");
				UILabel timeCountLabel = Util.GetComponentInChildren<UILabel>(row, "Label(TimeCount)");
				UILabel timeNameLabel = Util.GetComponentInChildren<UILabel>(row, "Label(TimeName)");
				getLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_02");
				Texture2D mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(itemType, itemIdx);
				icon.mainTexture = mainTexture;
				itemCountLabel.text = "x  " + Util.GetComma(itemCount);
				itemNameLabel.text = Util.GetItemName(itemType, itemIdx);
				titleLabel.text = this.SetRewardTitle(title, senderName);
				// Elapsed time display: a positive diff_time is divided by 3600 into whole hours,
				// and a diff_time of zero or less leaves hours at 0.
				long hours = 0L;
				string timeCount = string.Empty;
				string timeUnit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
				if (diffTime > 0L)
				{
					hours = diffTime / 3600L;
				}
				// Example: diff_time 90000 gives 25 hours, so the row shows 25 / 24 = 1 with the
				// ingame_ui_message_06 unit. Exactly 24 hours is not above 24, so it shows 24 with
				// the _07 unit.
				if (hours > 24L)
				{
					timeCount = (hours / 24L).ToString();
					timeUnit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
				}
				else
				{
					if (hours > 0L)
					{
						timeCount = hours.ToString();
					}
					else
					{
						// Under one hour, including zero or negative diff_time, the row shows 1
						// rather than 0.
						timeCount = "1";
					}
					timeUnit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_07");
				}
				timeCountLabel.text = timeCount;
				timeNameLabel.text = timeUnit;
				// The Get button of each row shares one handler, which finds its row through
				// UIButton.current.
				EventDelegate.Add(getButton.onClick, new EventDelegate.Callback(this.OnGetGiftClick));
				row.AddComponent<UIMessageGiftData>();
				UIMessageGiftData giftData = row.GetComponent<UIMessageGiftData>();
				giftData.m_giftIdx = idx;
				giftData.m_itemName = Util.GetItemName(itemType, itemIdx);
				giftData.m_itemCount = itemCount;
				giftData.m_itemType = itemType;
				giftData.m_itemIdx = itemIdx;
				// The row prefab must already carry a UIMessageTimeController; only the gift data
				// component is added here. The timer calls MessageTimeCallBack, which fetches the
				// current tab again.
				UIMessageTimeController timeController = row.GetComponent<UIMessageTimeController>();
				timeController.m_hour = hours;
				timeController.m_diffTime = diffTime;
				timeController.m_isCheckTimeUpdate = true;
				timeController.UpdateMessageTimeCallBack = new UIMessageTimeController.UpdateMessageGift(this.MessageTimeCallBack);
				this.m_giftBoxGameObjectList.Add(row);
			}
			this.m_giftBoxGrid.Reposition();
			// The scroll view is reset only on the first build, so later refreshes keep the user's
			// scroll place.
			if (this.m_isCheckGiftBoxResetPosition)
			{
				this.m_isCheckGiftBoxResetPosition = false;
				this.m_giftBoxPanel.GetComponent<UIScrollView>().ResetPosition();
			}
		}
	}

	/// <summary>
	/// Turns a gift title into display text. The part before the first "|" is a string-table key,
	/// and for some keys the part after it is an argument. Any key not listed keeps the default
	/// text from the first line.
	/// </summary>
	private string SetRewardTitle(string title, string senderName = "")
	{
		string result = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_02");
		try
		{
			// Example: "fish_book_reward|12" splits into ["fish_book_reward", "12"]. A title
			// without "|" yields a single element holding the whole title.
			string[] parts = title.Split(new char[]
			{
				'|'
			});
			title = parts[0];
			if (title == UIMessageController.GiftStates.coupon_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.normal_treasure_chest_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.luxury_treasure_chest_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.vip_level_up_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.level_up_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.facebook_invitation.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.boss_fish_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.tutorial_finish_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.friend_gift.ToString())
			{
				// The friend gift string gets the sender name as its format argument; the other
				// plain keys take no arguments.
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title, new object[]
				{
					senderName
				});
			}
			else if (title == UIMessageController.GiftStates.operator_gift.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.in_app_package_item.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.level_complete_event.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.time_event.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.share_sns_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.attendance_reward.ToString())
			{
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title);
			}
			else if (title == UIMessageController.GiftStates.vip_rotation_reward.ToString())
			{
				// Filled with the player's current VIP level from AppController, not a level
				// carried in the gift title.
				long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;
				result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title, new object[]
				{
					vipLevel
				});
			}
			else if (title == UIMessageController.GiftStates.fish_book_reward.ToString())
			{
				// A fish_book_reward title with no "|" part makes parts[1] throw; the catch below
				// logs it and the default title is returned.
				if (!string.IsNullOrEmpty(parts[1]))
				{
					// A non-numeric second part makes Convert.ToInt64 throw, and the catch returns
					// the default title. An index with no fish book entry also keeps the default.
					long idx = Convert.ToInt64(parts[1]);
					TBFishBook fishBook = SingletonMonoBehaviour<TableManager>.Instance.GetFishBook(idx);
					if (fishBook != null)
					{
						result = SingletonMonoBehaviour<TableManager>.Instance.GetString(title, new object[]
						{
							SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBook.NameCode)
						});
					}
				}
			}
			else if (title == UIMessageController.GiftStates.contest_rank_reward.ToString() && !string.IsNullOrEmpty(parts[1]))
			{
			}
		}
		catch (Exception ex)
		{
			// Any exception in parsing, such as a null title, is logged, and the default title
			// from the first line is still returned.
			UnityEngine.Debug.LogError("Split Exception :" + ex);
		}
		return result;
	}

	/// <summary>
	/// Removes the one row whose gift index matches the last clicked gift, destroying it at once
	/// and repositioning the grid. It stops at the first match, so duplicate indexes leave the
	/// later rows in place.
	/// </summary>
	private void ResetGiftBox()
	{
		if (this.m_uiMessageGiftData != null)
		{
			long giftIdx = this.m_uiMessageGiftData.m_giftIdx;
			for (int i = 0; i < this.m_giftBoxGameObjectList.Count; i++)
			{
				UIMessageGiftData giftData = this.m_giftBoxGameObjectList[i].GetComponent<UIMessageGiftData>();
				if (giftData != null && giftData.m_giftIdx == giftIdx)
				{
					UnityEngine.Object.DestroyImmediate(this.m_giftBoxGameObjectList[i]);
					this.m_giftBoxGameObjectList.RemoveAt(i);
					this.m_giftBoxGrid.Reposition();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Claims every gift in one request; the reply is handled in GiftReceiveAllCallBack.
	/// </summary>
	public void OnAllGetGiftClick()
	{
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Packet.GiftReceiveAll(uIdx, admitCode, base.gameObject, new GameServer.OnRecvCallBack(this.GiftReceiveAllCallBack));
	}

	private void GiftReceiveAllCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("item_get");
			string toast = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_05");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(toast, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
			// AppController applies the received items from the reply, then the cash display is
			// refreshed and the gift list is fetched again.
			SingletonMonoBehaviour<AppController>.Instance.RecvGiftReceiveAll(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			this.SetMessageToggleStates();
		}
		else if (code == (long)eServerError.ERR_NOT_ENOUGH_BAG_SIZE)
		{
			// A full bag gets its own prompt instead of the generic error handler.
			this.GoBagSizeExtend();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// NGUI sets UIButton.current to the button being clicked. The search starts at the button's
	/// parent and walks upward to the UIMessageGiftData added to the row in SetGiftBox. No request
	/// is sent if none is found.
	/// </summary>
	public void OnGetGiftClick()
	{
		Transform buttonTransform = UIButton.current.transform;
		UIMessageGiftData giftData = buttonTransform.parent.GetComponentInParent<UIMessageGiftData>();
		this.m_uiMessageGiftData = giftData;
		if (this.m_uiMessageGiftData != null)
		{
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long giftIdx = this.m_uiMessageGiftData.m_giftIdx;
			Packet.GiftReceive(uIdx, admitCode, giftIdx, base.gameObject, new GameServer.OnRecvCallBack(this.GiftReceiveCallBack));
		}
	}

	/// <summary>
	/// Same flow as GiftReceiveAllCallBack, except that the toast names the item and shows its
	/// count with thousands separators, using values from the row stored in m_uiMessageGiftData.
	/// </summary>
	private void GiftReceiveCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			long itemCount = this.m_uiMessageGiftData.m_itemCount;
			string itemName = this.m_uiMessageGiftData.m_itemName;
			string toast = SingletonMonoBehaviour<TableManager>.Instance.GetString("bomulbox_ui_text_05", new object[]
			{
				itemName,
				Util.GetComma(itemCount)
			});
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(toast, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
			SingletonMonoBehaviour<AppController>.Instance.RecvGiftReceiveAll(json);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			this.SetMessageToggleStates();
			SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("item_get");
		}
		else if (code == (long)eServerError.ERR_NOT_ENOUGH_BAG_SIZE)
		{
			this.GoBagSizeExtend();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Mirror of OnGiftBoxClick: with the request flag true it fetches the message list and clears
	/// the flag. The gift flag is set to true in both branches, so the gift tab fetches on its next
	/// click.
	/// </summary>
	public void OnMessageBoxClick()
	{
		this.m_messageStates = UIMessageController.MessageStates.requestbox;
		if (!this.m_isCheckRequestBoxButton)
		{
			this.m_isCheckGiftBoxButton = true;
		}
		else
		{
			this.m_isCheckGiftBoxButton = true;
			this.m_isCheckRequestBoxButton = false;
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			Packet.Messages(uIdx, admitCode, base.gameObject, new GameServer.OnRecvCallBack(this.MessagesCallBack));
		}
	}

	/// <summary>
	/// Like GiftsCallBack, but without the claim-all button. The list always replaces m_messageDic,
	/// even when it is empty.
	/// </summary>
	private void MessagesCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			IList messages = (IList)json["messages"];
			// The badge counts every message in the reply, including ones that SetMessageBox does
			// not show.
			SingletonMonoBehaviour<AppController>.Instance.MessageCount = (long)messages.Count;
			this.SetNewIcon();
			this.m_messageDic.Clear();
			if (messages.Count > 0)
			{
				for (int i = 0; i < messages.Count; i++)
				{
					IDictionary message = (IDictionary)messages[i];
					this.m_messageDic.Add(message);
				}
			}
			else
			{
				this.m_requestBoxGameObjectList.Clear();
			}
			this.m_requestBoxGameObjectList.Clear();
			this.SetMessageBox();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Only messages whose title is exactly FRIEND_REQUEST get a row. Any other title is skipped
	/// but stays counted in MessageCount.
	/// </summary>
	private void SetMessageBox()
	{
		this.m_messageStates = UIMessageController.MessageStates.requestbox;
		// Same rule as SetGiftBox: MessagesCallBack clears the tracked list first, so each refresh
		// rebuilds the rows.
		if (this.m_requestBoxGameObjectList.Count > 0)
		{
			this.ResetRequestBox();
		}
		else
		{
			this.m_requestBoxGameObjectList.Clear();
			Util.DestroyChildAll(this.m_requestBoxGrid.transform);
			for (int i = 0; i < this.m_messageDic.Count; i++)
			{
				IDictionary messageInfo = this.m_messageDic[i];
				long idx = (long)messageInfo["message_idx"];
				long sender_idx = (long)messageInfo["sender_idx"];
				string senderName = (string)messageInfo["sender_name"];
				string profile = (string)messageInfo["sender_img"];
				string title = (string)messageInfo["title"];
				string message = (string)messageInfo["message"];
				string read = (string)messageInfo["read"];
				long diffTime = (long)messageInfo["diff_time"];
				if (title == "FRIEND_REQUEST")
				{
					GameObject row = NGUITools.AddChild(this.m_requestBoxGrid.gameObject, this.m_messageFriendRequestPrefab);
					UILabel nameMessageLabel = Util.GetComponentInChildren<UILabel>(row, "Label(NameMessage)");
					UILabel messageLabel = Util.GetComponentInChildren<UILabel>(row, "Label(Message)");
					UILabel timeCountLabel = Util.GetComponentInChildren<UILabel>(row, "Label(TimeCount)");
					UILabel timeNameLabel = Util.GetComponentInChildren<UILabel>(row, "Label(TimeName)");
					UIButton okButton = Util.GetComponentInChildren<UIButton>(row, "Sprite(OkButton)");
					UILabel okLabel = Util.GetComponentInChildren<UILabel>(row, "Label(Ok)");
					UIButton refuseButton = Util.GetComponentInChildren<UIButton>(row, "Sprite(RefuseButton)");
					UILabel refuseLabel = Util.GetComponentInChildren<UILabel>(row, "Label(Refuse)");
					// NGUI color markup draws the sender name in yellow, and [-] restores the
					// previous color before the table text.
					nameMessageLabel.text = "[ffff00]" + senderName + "[-]  " + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_susin_04");
					messageLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_susin_05");
					okLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_susin_06");
					refuseLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_susin_07");
					// Same elapsed-time rule as the gift rows: over 24 hours shows whole days with
					// the _06 unit, otherwise shows hours with a minimum of 1 and the _07 unit.
					long hours = 0L;
					string timeCount = string.Empty;
					string timeUnit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
					if (diffTime > 0L)
					{
						hours = diffTime / 3600L;
					}
					if (hours > 24L)
					{
						timeCount = (hours / 24L).ToString();
						timeUnit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
					}
					else
					{
						if (hours > 0L)
						{
							timeCount = hours.ToString();
						}
						else
						{
							timeCount = "1";
						}
						timeUnit = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_07");
					}
					timeCountLabel.text = timeCount;
					timeNameLabel.text = timeUnit;
					EventDelegate.Add(okButton.onClick, new EventDelegate.Callback(this.OnFriendOkClick));
					EventDelegate.Add(refuseButton.onClick, new EventDelegate.Callback(this.OnFriendRefuseClick));
					// The row keeps the whole message record, so the accept and refuse handlers
					// can read the sender and message indexes without the dictionary.
					row.AddComponent<UIMessageRequestData>();
					UIMessageRequestData requestData = row.GetComponent<UIMessageRequestData>();
					requestData.m_messageIdx = idx;
					requestData.m_senderIdx = sender_idx;
					requestData.m_senderName = senderName;
					requestData.m_senderImg = profile;
					requestData.m_title = title;
					requestData.m_message = message;
					requestData.m_read = read;
					requestData.m_diffTime = diffTime;
					UIMessageTimeController timeController = row.GetComponent<UIMessageTimeController>();
					timeController.m_hour = hours;
					timeController.m_diffTime = diffTime;
					timeController.m_isCheckTimeUpdate = true;
					timeController.UpdateMessageTimeCallBack = new UIMessageTimeController.UpdateMessageGift(this.MessageTimeCallBack);
					this.m_requestBoxGameObjectList.Add(row);
				}
			}
			this.m_requestBoxGrid.Reposition();
			if (this.m_isCheckRequestBoxResetPosition)
			{
				this.m_isCheckRequestBoxResetPosition = false;
				this.m_requestBoxPanel.GetComponent<UIScrollView>().ResetPosition();
			}
		}
	}

	/// <summary>
	/// Removes the one request row whose message index matches the last clicked request, then
	/// repositions the grid; it stops at the first match.
	/// </summary>
	private void ResetRequestBox()
	{
		if (this.m_uiMessageRequestData != null)
		{
			long messageIdx = this.m_uiMessageRequestData.m_messageIdx;
			for (int i = 0; i < this.m_requestBoxGameObjectList.Count; i++)
			{
				UIMessageRequestData requestData = this.m_requestBoxGameObjectList[i].GetComponent<UIMessageRequestData>();
				if (requestData != null && requestData.m_messageIdx == messageIdx)
				{
					UnityEngine.Object.DestroyImmediate(this.m_requestBoxGameObjectList[i]);
					this.m_requestBoxGameObjectList.RemoveAt(i);
					this.m_requestBoxGrid.Reposition();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Finds the request row from the clicked button in the same way as OnGetGiftClick, then asks
	/// the server to accept the sender using both the sender index and the message index.
	/// </summary>
	public void OnFriendOkClick()
	{
		Transform buttonTransform = UIButton.current.transform;
		UIMessageRequestData requestData = buttonTransform.parent.GetComponentInParent<UIMessageRequestData>();
		this.m_uiMessageRequestData = requestData;
		if (this.m_uiMessageRequestData != null)
		{
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long senderIdx = this.m_uiMessageRequestData.m_senderIdx;
			long messageIdx = this.m_uiMessageRequestData.m_messageIdx;
			Packet.FriendAllow(uIdx, admitCode, senderIdx, messageIdx, base.gameObject, new GameServer.OnRecvCallBack(this.FriendAllowCallBack));
		}
	}

	/// <summary>
	/// On success it shows a toast and fetches the message list again, which drops the handled
	/// request if the server no longer lists it.
	/// </summary>
	private void FriendAllowCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			string toast = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_pop_01");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(toast, Global.ToastType.toast_default, 1f, 0f, null, true, 0.1f, true, string.Empty);
			this.SetMessageToggleStates();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Same row lookup as OnFriendOkClick, but sends FriendDeny.
	/// </summary>
	public void OnFriendRefuseClick()
	{
		Transform buttonTransform = UIButton.current.transform;
		UIMessageRequestData requestData = buttonTransform.parent.GetComponentInParent<UIMessageRequestData>();
		this.m_uiMessageRequestData = requestData;
		if (this.m_uiMessageRequestData != null)
		{
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long senderIdx = this.m_uiMessageRequestData.m_senderIdx;
			long messageIdx = this.m_uiMessageRequestData.m_messageIdx;
			Packet.FriendDeny(uIdx, admitCode, senderIdx, messageIdx, base.gameObject, new GameServer.OnRecvCallBack(this.FriendDenyCallBack));
		}
	}

	/// <summary>
	/// A successful refusal shows no toast; it only fetches the current tab again.
	/// </summary>
	private void FriendDenyCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			this.SetMessageToggleStates();
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	/// <summary>
	/// Asks whether to go to the bag view. Both choices affect whether this screen rebuilds when it
	/// comes back into view.
	/// </summary>
	private void GoBagSizeExtend()
	{
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
		string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("store_button_01_popup_06");
		UIMessageBoxController.DelegateOk ok = delegate()
		{
			// Raises the manager flag before the bag view is created; CheckPopupCallBack receives
			// that view's returned intent.
			SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			Dictionary<string, object> intent = new Dictionary<string, object>();
			intent.Add("message_check_extend", true);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMyBag)", intent, new ViewController.OnIntentCallBack(this.CheckPopupCallBack));
		};
		UIMessageBoxController.DelegateCancel cancel = delegate()
		{
			// Declining makes the next CreateContents call skip its refresh once.
			this.m_isCheckCreateContents = false;
		};
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, ok, cancel, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
	}

	/// <summary>
	/// Timer callback from each row; it fetches the active tab again so the elapsed times are
	/// rebuilt from the server.
	/// </summary>
	private void MessageTimeCallBack()
	{
		this.SetMessageToggleStates();
	}
}
