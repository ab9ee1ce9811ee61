using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using UnityEngine;

/// <summary>
/// Screen for one fishing spot: boss fish, the player's catch rate on this map, boss rewards, and
/// the button that starts a trip.
/// </summary>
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

	public int m_mapcaughtFishCount;

	public GameObject m_rootFish3D;

	private GameObject m_bossFish;

	private bool m_isCheckBossRewardResetPosition;

	private bool m_isCheckIntentReturn;

	private bool m_isCheckCreateContents = true;

	/// <summary>
	/// Expects m_uiWorldMapHoleData to be set before Start; the hole name is read from it directly.
	/// </summary>
	private void Start()
	{
		m_uiFishingHoleName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(m_uiWorldMapHoleData.m_fishingHoleName);
		m_uiFishingInfo.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_01");
		m_uiReward.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_02");
		m_uiFishingHoleEnter.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_map_enttance_03");
		m_uiBeltBoss.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("boss_text_01");
	}

	public override void CreateContents()
	{
		if (base.Intent != null && base.Intent.ContainsKey("worldmap_hole_data"))
		{
			m_uiWorldMapHoleData = (UIWorldMapHoleData)base.Intent["worldmap_hole_data"];
			// The caught count arrives boxed as int; a different boxed numeric type would make
			// this cast throw.
			m_mapcaughtFishCount = (int)base.Intent["caught_fish"];
			base.Intent = null;
		}
		// When the flag is cleared, one CreateContents call is skipped and the flag is reset so
		// the following call rebuilds normally.
		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			return;
		}
		SetFishingHole();
		SetShareInfo();
	}

	/// <summary>
	/// Releases the 3D boss model while the screen is hidden so it does not stay loaded behind
	/// other screens.
	/// </summary>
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

	private void ShareCountCallBack(IDictionary json)
	{
		long num = (long)json["code"];
		if (num == 1000)
		{
			SingletonMonoBehaviour<AppController>.Instance.RecvShareCountCallBack(json);
			return;
		}
		// On failure the share state is reset to -1 with no rewards and a zero cap, so other
		// screens do not use stale share data.
		SingletonMonoBehaviour<AppController>.Instance.ShareCount = -1L;
		SingletonMonoBehaviour<AppController>.Instance.ShareRewards.Clear();
		SingletonMonoBehaviour<AppController>.Instance.ShareCountMax = 0L;
		SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
	}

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
		// Guards against dividing by zero; e.g. 3 caught out of 40 on the map shows "7.5%". With
		// zero, the label keeps its old text.
		if (0 < m_uiWorldMapHoleData.m_mapCaught)
		{
			m_uiFishInfoCount.text = $"{100f * ((float)m_mapcaughtFishCount / (float)m_uiWorldMapHoleData.m_mapCaught):f1}%";
		}
		// Adds another UIFishBookMapData each time this runs; GetComponent then returns the first
		// one, which is the one updated here.
		m_uiFishInfoButton.gameObject.AddComponent<UIFishBookMapData>();
		UIFishBookMapData component = m_uiFishInfoButton.gameObject.GetComponent<UIFishBookMapData>();
		component.m_mapIdx = m_uiWorldMapHoleData.m_mapIdx;
		component.m_fishCount = m_mapcaughtFishCount;
		// The reward list is built once per screen instance, since the rewards do not change with
		// later CreateContents calls.
		if (!m_isCheckBossRewardResetPosition)
		{
			m_isCheckBossRewardResetPosition = true;
			SetRewardItem();
		}
	}

	private void SetRewardItem()
	{
		Util.DestroyChildAll(m_bossRewardItemGrid.transform);
		List<UIWorldMapHoleData.WorldMapReward> list = new List<UIWorldMapHoleData.WorldMapReward>();
		list = m_uiWorldMapHoleData.m_rewardList;
		for (int i = 0; i < list.Count; i++)
		{
			string worldMapRewardType = list[i].WorldMapRewardType;
			long worldMapRewardIdx = list[i].WorldMapRewardIdx;
			long worldMapRewardCount = list[i].WorldMapRewardCount;
			// Entries with no index, no count or no type are empty slots and get no row.
			if (worldMapRewardIdx == 0 || worldMapRewardCount == 0 || string.IsNullOrEmpty(worldMapRewardType))
			{
				continue;
			}
			GameObject obj = NGUITools.AddChild(m_bossRewardItemGrid.gameObject, m_bossRewardItemPrefab);
			UILabel componentInChildren = Util.GetComponentInChildren<UILabel>(obj, "Label(ItemValue)");
			UITexture componentInChildren2 = Util.GetComponentInChildren<UITexture>(obj, "Texture(ItemIcon)");
			GameObject gameObjectInChildren = Util.GetGameObjectInChildren(obj, "Tool");
			UILabel componentInChildren3 = Util.GetComponentInChildren<UILabel>(obj, "Label(ToolRare)");
			UILabel componentInChildren4 = Util.GetComponentInChildren<UILabel>(obj, "Label(ToolName)");
			GameObject gameObjectInChildren2 = Util.GetGameObjectInChildren(obj, "Item");
			UILabel componentInChildren5 = Util.GetComponentInChildren<UILabel>(obj, "Label(ItemName)");
			gameObjectInChildren.SetActive(false);
			gameObjectInChildren2.SetActive(false);
			string empty = string.Empty;
			string empty2 = string.Empty;
			string empty3 = string.Empty;
			componentInChildren.text = Util.GetComma(worldMapRewardCount);
			componentInChildren2.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(worldMapRewardType, worldMapRewardIdx);
			// Rods, reels and lines show the "Tool" block with rarity and name; baits, tickets,
			// boosts and currency show the "Item" block. Ground bait fills the name but activates
			// neither block.
			if (worldMapRewardType == Global.ItemType.rod.ToString())
			{
				gameObjectInChildren.SetActive(true);
				TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(worldMapRewardIdx);
				if (rodEnchant != null)
				{
					TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(rodEnchant.RodIdx);
					if (rod != null)
					{
						empty = "+" + rodEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode);
						empty3 = Util.GetRare((int)rod.Rare);
					}
				}
			}
			else if (worldMapRewardType == Global.ItemType.reel.ToString())
			{
				gameObjectInChildren.SetActive(true);
				TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(worldMapRewardIdx);
				if (reelEnchant != null)
				{
					TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(reelEnchant.ReelIdx);
					if (reel != null)
					{
						empty = "+" + reelEnchant.Level + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode);
						empty3 = Util.GetRare((int)reel.Rare);
					}
				}
			}
			else if (worldMapRewardType == Global.ItemType.fish_line.ToString())
			{
				gameObjectInChildren.SetActive(true);
				TBFishLine fishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(worldMapRewardIdx);
				if (fishLine != null)
				{
					empty = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishLine.NameCode);
					empty3 = Util.GetRare(fishLine.Rare);
				}
			}
			else if (worldMapRewardType == Global.ItemType.fish_bait.ToString())
			{
				gameObjectInChildren2.SetActive(true);
				TBFishBait fishBait = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(worldMapRewardIdx);
				if (fishBait != null)
				{
					empty2 = SingletonMonoBehaviour<TableManager>.Instance.GetString(fishBait.NameCode);
				}
			}
			else if (worldMapRewardType == Global.ItemType.ground_bait.ToString())
			{
				TBGroundBait groundBait = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(worldMapRewardIdx);
				if (groundBait != null)
				{
					empty2 = SingletonMonoBehaviour<TableManager>.Instance.GetString(groundBait.NameCode);
				}
			}
			else if (worldMapRewardType == Global.ItemType.ticket.ToString())
			{
				gameObjectInChildren2.SetActive(true);
				TBTicket ticket = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(worldMapRewardIdx);
				if (ticket != null)
				{
					// Type 6 tickets pass their Value into the string so the name can include it.
					if (ticket.Type == 6)
					{
						empty2 = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode, ticket.Value);
					}
					else
					{
						empty2 = SingletonMonoBehaviour<TableManager>.Instance.GetString(ticket.NameCode);
					}
				}
			}
			else if (worldMapRewardType == Global.ItemType.boost.ToString())
			{
				gameObjectInChildren2.SetActive(true);
			}
			else if (worldMapRewardType == Global.ItemType.currency.ToString())
			{
				gameObjectInChildren2.SetActive(true);
				TBCurrency currency = SingletonMonoBehaviour<TableManager>.Instance.GetCurrency(worldMapRewardIdx);
				if (currency != null)
				{
					empty2 = SingletonMonoBehaviour<TableManager>.Instance.GetString(currency.NameCode);
				}
			}
			componentInChildren3.text = empty3;
			componentInChildren4.text = empty;
			componentInChildren5.text = empty2;
		}
		m_bossRewardItemGrid.Reposition();
		m_bossRewardItemPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	public void OnFishingHoleBackClick()
	{
		// Going back reports "check_return" as false and tells the manager not to rebuild the
		// screen underneath.
		m_isCheckIntentReturn = false;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	public void OnFishingInfoClick()
	{
		UIFishBookMapData componentInParent = UIButton.current.GetComponentInParent<UIFishBookMapData>();
		if (componentInParent != null)
		{
			Dictionary<string, object> intent = new Dictionary<string, object>
			{
				{
					"fishbookmap_data",
					componentInParent
				}
			};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishBookReward)", intent);
		}
	}

	public void OnFishingStartClick()
	{
		if (m_bossFish != null)
		{
			SingletonMonoBehaviour<ResourceManager>.Instance.UnLoad(m_bossFish);
		}
		// The throw count only carries over when replaying the same map; switching maps restarts
		// it at zero.
		if (SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx != m_uiWorldMapHoleData.m_mapIdx)
		{
			SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
		}
		SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Tour;
		SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx = m_uiWorldMapHoleData.m_mapIdx;
		// The start multiplier and tide are fetched for the new PlayMapIdx, so it must be assigned
		// before these calls.
		SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
		SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
		SingletonMonoBehaviour<AppController>.Instance.IsStartPackage = true;
		SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Game");
	}
}
