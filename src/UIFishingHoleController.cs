/*
 * Shows the entry popup for one world-map fishing hole: boss fish details and 3D model, catch
 * percentage, boss rewards, and buttons to open the fish book or start fishing. CreateContents
 * reads the hole data and caught-fish count from the Intent, then builds the view and requests the
 * share count. The info button carries a UIFishBookMapData built from this hole's data.
 * OnFishingInfoClick passes it as "fishbookmap_data" when it opens the fish book reward panel.
 * Starting fishing unloads the boss model, writes the play state into AppController and loads the
 * "Game" scene.
 */
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using UnityEngine;

public class UIFishingHoleController : ViewController
{
	public UILabel m_uiFishingHoleName;

	public UILabel m_uiBossGrade;

	public UILabel m_uiBossName;

	public UILabel m_uiFishingInfo;

	public UILabel m_uiFishInfoCount;

	public UILabel m_uiFishingHoleEnter;

	public UILabel m_uiBeltBoss;

	public UIButton m_uiFishInfoButton;

	public UILabel m_uiReward;

	public GameObject m_bossRewardItemPrefab;

	public UIScrollView m_bossRewardItemPanel;

	public UIGrid m_bossRewardItemGrid;

	public UIWorldMapHoleData m_uiWorldMapHoleData;

	/// <summary>
	/// Number of fish caught on this map, taken from the Intent's "caught_fish" and used for the
	/// percentage and the fish book data.
	/// </summary>
	public int m_mapcaughtFishCount;

	public GameObject m_rootFish3D;

	/// <summary>
	/// The loaded boss model is kept here so HideContents and OnFishingStartClick can unload it.
	/// </summary>
	private GameObject m_bossFish;

	/// <summary>
	/// Becomes true after the first reward list build, so later SetFishingHole calls do not rebuild
	/// the rewards.
	/// </summary>
	private bool m_isCheckBossRewardResetPosition;

	private bool m_isCheckIntentReturn;

	private bool m_isCheckCreateContents = true;

	/// <summary>
	/// Reads m_uiWorldMapHoleData for the hole name, so the hole data must be assigned before this
	/// runs.
	/// </summary>
	private void Start()
	{
		m_uiFishingHoleName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(m_uiWorldMapHoleData.m_fishingHoleName);
		m_uiFishingInfo.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_01");
		m_uiReward.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_02");
		m_uiFishingHoleEnter.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_03");
		m_uiBeltBoss.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("boss_text_01");
	}

	/// <summary>
	/// The Intent is cleared after it is read, so later calls keep the stored hole data. If
	/// m_isCheckCreateContents is false, it is set back to true and this one call skips the rebuild
	/// and the share request.
	/// </summary>
	public override void CreateContents()
	{
		if (base.Intent != null && base.Intent.ContainsKey("worldmap_hole_data"))
		{
			m_uiWorldMapHoleData = (UIWorldMapHoleData)base.Intent["worldmap_hole_data"];
			m_mapcaughtFishCount = (int)base.Intent["caught_fish"];
			base.Intent = null;
		}
		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			return;
		}
		SetFishingHole();
		SetShareInfo();
	}

	public override void HideContents()
	{
		if (m_bossFish != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(m_bossFish);
		}
	}

	public override void DestroyContents()
	{
		Dictionary<string, object> intentReturn = new Dictionary<string, object>
		{
			{
				"check_return",
				m_isCheckIntentReturn
			}
		};
		base.IntentReturn = intentReturn;
	}

	private void SetShareInfo()
	{
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Packet.ShareCount(uIdx, admitCode, base.gameObject, ShareCountCallBack);
	}

	/// <summary>
	/// On failure, the share state in AppController is reset to ShareCount -1, an empty
	/// ShareRewards list and ShareCountMax 0 before the shared error handler runs.
	/// </summary>
	private void ShareCountCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			SingletonMonoBehaviour<AppController>.Instance.RecvShareCountCallBack(json);
			return;
		}
		SingletonMonoBehaviour<AppController>.Instance.ShareCount = -1L;
		SingletonMonoBehaviour<AppController>.Instance.ShareRewards.Clear();
		SingletonMonoBehaviour<AppController>.Instance.ShareCountMax = 0L;
		SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
	}

	/// <summary>
	/// The boss model only loads when both the fish and its grade row exist. The current m_bossFish
	/// is passed to GetFish3D along with the grade index.
	/// </summary>
	private void SetFishingHole()
	{
		TBFish fish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(m_uiWorldMapHoleData.m_bossFishIdx);
		if (fish != null)
		{
			m_uiBossGrade.text = Util.GetRare((int)fish.Rare);
			m_uiBossName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(fish.NameCode);
			TBFishGrade fishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(fish.Idx, fish.Rare);
			if (fishGrade != null)
			{
				m_bossFish = Util.GetFish3D(m_rootFish3D, m_bossFish, fishGrade.Idx);
			}
		}
		// The percentage is skipped when the map total is 0, which avoids dividing by zero. For
		// example, 12 caught of 40 shows "30.0%".
		if (0 < m_uiWorldMapHoleData.m_mapCaught)
		{
			m_uiFishInfoCount.text = $"{100f * ((float)m_mapcaughtFishCount / (float)m_uiWorldMapHoleData.m_mapCaught):f1}%";
		}
		// The button gets a UIFishBookMapData holding this map's index and caught count.
		// OnFishingInfoClick finds it through GetComponentInParent.
		m_uiFishInfoButton.gameObject.AddComponent<UIFishBookMapData>();
		UIFishBookMapData mapData = m_uiFishInfoButton.gameObject.GetComponent<UIFishBookMapData>();
		mapData.m_mapIdx = m_uiWorldMapHoleData.m_mapIdx;
		mapData.m_fishCount = m_mapcaughtFishCount;
		if (!m_isCheckBossRewardResetPosition)
		{
			m_isCheckBossRewardResetPosition = true;
			SetRewardItem();
		}
	}

	/// <summary>
	/// Builds one row per valid reward. Entries with index 0, count 0 or an empty type are skipped.
	/// Rod, reel and fish line rewards fill the tool block (rarity and name). Bait, ticket, boost
	/// and currency rewards use the item block and its name label.
	/// </summary>
	private void SetRewardItem()
	{
		Util.DestroyChildAll(m_bossRewardItemGrid.transform);
		List<UIWorldMapHoleData.WorldMapReward> rewards = new List<UIWorldMapHoleData.WorldMapReward>();
		rewards = m_uiWorldMapHoleData.m_rewardList;
		for (int i = 0; i < rewards.Count; i++)
		{
			string worldMapRewardType = rewards[i].WorldMapRewardType;
			long worldMapRewardIdx = rewards[i].WorldMapRewardIdx;
			long worldMapRewardCount = rewards[i].WorldMapRewardCount;
			if (worldMapRewardIdx == 0 || worldMapRewardCount == 0 || string.IsNullOrEmpty(worldMapRewardType))
			{
				continue;
			}
			GameObject row = NGUITools.AddChild(m_bossRewardItemGrid.gameObject, m_bossRewardItemPrefab);
			UILabel itemValueLabel = Util.GetComponentInChildren<UILabel>(row, "Label(ItemValue)");
			UITexture itemIcon = Util.GetComponentInChildren<UITexture>(row, "Texture(ItemIcon)");
			GameObject toolBlock = Util.GetGameObjectInChildren(row, "Tool");
			UILabel toolRareLabel = Util.GetComponentInChildren<UILabel>(row, "Label(ToolRare)");
			UILabel toolNameLabel = Util.GetComponentInChildren<UILabel>(row, "Label(ToolName)");
			GameObject itemBlock = Util.GetGameObjectInChildren(row, "Item");
			UILabel itemNameLabel = Util.GetComponentInChildren<UILabel>(row, "Label(ItemName)");
			toolBlock.SetActive(false);
			itemBlock.SetActive(false);
			string toolName = string.Empty;
			string itemName = string.Empty;
			string toolRare = string.Empty;
			itemValueLabel.text = Util.GetComma(worldMapRewardCount);
			itemIcon.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(worldMapRewardType, worldMapRewardIdx);
			if (worldMapRewardType == Global.ItemType.rod.ToString())
			{
				toolBlock.SetActive(true);
				TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(worldMapRewardIdx);
				if (rodEnchant != null)
				{
					TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
					if (rod != null)
					{
						// Tool names get a "+level" prefix from the enchant row; level 3 gives
						// "+3" followed by the rod name.
						toolName = "+" + rodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
						toolRare = Util.GetRare((int)rod.Rare);
					}
				}
			}
			else if (worldMapRewardType == Global.ItemType.reel.ToString())
			{
				toolBlock.SetActive(true);
				TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(worldMapRewardIdx);
				if (reelEnchant != null)
				{
					TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
					if (reel != null)
					{
						toolName = "+" + reelEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
						toolRare = Util.GetRare((int)reel.Rare);
					}
				}
			}
			else if (worldMapRewardType == Global.ItemType.fish_line.ToString())
			{
				toolBlock.SetActive(true);
				TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(worldMapRewardIdx);
				if (fishLine != null)
				{
					toolName = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLine.NameCode);
					toolRare = Util.GetRare(fishLine.Rare);
				}
			}
			else if (worldMapRewardType == Global.ItemType.fish_bait.ToString())
			{
				itemBlock.SetActive(true);
				TBFishBait fishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(worldMapRewardIdx);
				if (fishBait != null)
				{
					itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBait.NameCode);
				}
			}
			else if (worldMapRewardType == Global.ItemType.ground_bait.ToString())
			{
				TBGroundBait groundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(worldMapRewardIdx);
				if (groundBait != null)
				{
					itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBait.NameCode);
				}
			}
			else if (worldMapRewardType == Global.ItemType.ticket.ToString())
			{
				itemBlock.SetActive(true);
				TBTicket ticket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(worldMapRewardIdx);
				if (ticket != null)
				{
					// Tickets of type 6 pass their Value into the string lookup along with the
					// name code. Other tickets use the name code alone.
					if (ticket.Type == 6)
					{
						itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode, ticket.Value);
					}
					else
					{
						itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode);
					}
				}
			}
			else if (worldMapRewardType == Global.ItemType.boost.ToString())
			{
				itemBlock.SetActive(true);
			}
			else if (worldMapRewardType == Global.ItemType.currency.ToString())
			{
				itemBlock.SetActive(true);
				TBCurrency currency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(worldMapRewardIdx);
				if (currency != null)
				{
					itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString(currency.NameCode);
				}
			}
			// Labels are always written. When a table lookup fails, the name and rarity stay empty
			// strings.
			toolRareLabel.text = toolRare;
			toolNameLabel.text = toolName;
			itemNameLabel.text = itemName;
		}
		m_bossRewardItemGrid.Reposition();
		m_bossRewardItemPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Sets the return flag to false and raises the manager's IsCheckDontCreateContents before
	/// removing this view.
	/// </summary>
	public void OnFishingHoleBackClick()
	{
		m_isCheckIntentReturn = false;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	/// <summary>
	/// The data is read from the clicked button, not from a field. If the button has no
	/// UIFishBookMapData, nothing opens.
	/// </summary>
	public void OnFishingInfoClick()
	{
		UIFishBookMapData mapData = UIButton.current.GetComponentInParent<UIFishBookMapData>();
		if (mapData != null)
		{
			Dictionary<string, object> intent = new Dictionary<string, object>
			{
				{
					"fishbookmap_data",
					mapData
				}
			};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishBookReward)", intent);
		}
	}

	/// <summary>
	/// Unloads the boss model before leaving the scene. ThrowCount is reset only when this map
	/// differs from the last played map, so returning to the same map keeps the count. PlayMapIdx
	/// is set before the schedule calls, because they read it.
	/// </summary>
	public void OnFishingStartClick()
	{
		if (m_bossFish != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(m_bossFish);
		}
		if (SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx != m_uiWorldMapHoleData.m_mapIdx)
		{
			SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
		}
		SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Tour;
		SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx = m_uiWorldMapHoleData.m_mapIdx;
		SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
		SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
		SingletonMonoBehaviour<AppController>.Instance.IsStartPackage = true;
		SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Game");
	}
}
