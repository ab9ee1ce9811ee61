/*
 * Lists the maps where a given material can be found and lets the player fish on any map their
 * level allows. CreateContents takes the MaterialLinkData from the Intent. SetMapList turns the
 * material's fish-rare entries into a deduplicated list of map indices, and SetMaterialLink builds
 * one row per map. A Go click sends a FishingGround request and opens the fishing-hole entry
 * popup. That popup's returned "check_return" flag decides whether the next CreateContents
 * rebuilds the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Global;

public class UIMyBagMaterialLinkPopupController : ViewController 
{
	public UILabel m_title;
	public UILabel m_close;
	
	public GameObject m_materialLinkPrefab;
	public UIPanel m_uiMaterialLinkPanel;
	public UIGrid m_uiMaterialLinkGrid;

	/// <summary>
	/// Set from the Intent. SetMaterialLink reads its m_materialIdx, so it must be present before
	/// the first rebuild.
	/// </summary>
	MaterialLinkData m_materialLinkData;

	/// <summary>
	/// Hole data of the last clicked row, which FishingGroundCallBack passes to the entry popup.
	/// </summary>
	UIWorldMapHoleData m_uiWorldMapHoleData;

	/// <summary>
	/// When false, the next CreateContents skips one rebuild and then resets this flag to true.
	/// </summary>
	public bool m_isCheckCreateContents = true;

	/// <summary>
	/// Return callback of the fishing-hole entry popup; a null dictionary or a missing key leaves
	/// the flag unchanged.
	/// </summary>
	void CheckPopupCallBack(Dictionary<string, object> dic)
	{
		if(dic != null)
		{
			if(dic.ContainsKey("check_return"))
			{
				m_isCheckCreateContents = (bool)dic["check_return"];
			}
		}
	}
	
	void Start () 
	{		
		m_title.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("qucik_going_map_01");
		m_close.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");
	}	

	public override void CreateContents() 
	{
		if(Intent != null)
		{
			if(Intent.ContainsKey("material_link_datas"))
			{
				m_materialLinkData = (MaterialLinkData)Intent["material_link_datas"];
				this.Intent = null; 
			}
		}
		
		if(!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true; 
			return;
		}
		SetMaterialLink();
	}	

	public override void DestroyContents() 
	{
		// Resets the manager-wide IsCheckDontCreateContents flag when this popup closes; the
		// repair popup and the cloud load set that flag to true.
		SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = false;
	}

	public void OnCloseMaterialLinkClick ()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	public void OnGoMaterialLinkClick()
	{
		// The button is a child sprite of the row, while the hole data sits on the row root, so it
		// is found through the parents. Locked rows never get this handler.
		UIWorldMapHoleData mapData = UIButton.current.GetComponentInParent<UIWorldMapHoleData>();
		m_uiWorldMapHoleData = mapData;

		if(m_uiWorldMapHoleData != null)
		{
			long mapIdx = m_uiWorldMapHoleData.m_mapIdx;
			Zenderex.Network.Packet.FishingGround(SingletonMonoBehaviour<AppController>.Instance.UIdx,
			                                     SingletonMonoBehaviour<AppController>.Instance.AdmitCode,
			                                     mapIdx, 
			                                     gameObject, new GameServer.OnRecvCallBack(FishingGroundCallBack));	
		}											 
	}

	void FishingGroundCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if(code == (long)NetTable.ResultInfo.success)
		{
			SingletonMonoBehaviour<AppController>.Instance.RecvFishingGround(json);
			// caught_fish arrives as a long and is narrowed to int for the entry popup.
			long caught_fish = (long)json["caught_fish"];

			Dictionary<string, object> intent = new Dictionary<string, object>();	
			intent.Add("worldmap_hole_data", m_uiWorldMapHoleData);
			intent.Add("caught_fish", (int)caught_fish);
			ViewController popup = SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFishingHoleEnter)", intent, new ViewController.OnIntentCallBack(CheckPopupCallBack));	
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);	
		}
	}

	/// <summary>
	/// Maps each fish-rare index to its map and keeps first-seen order. It drops duplicates and any
	/// map index above GetMapCnt(), and skips entries with no table row. For MapIdx values 3, 3 and
	/// 7 with a map count of 5, the result is [3].
	/// </summary>
	List<long> SetMapList(List<long> fishRareList)
	{
		List<long> linkList = new List<long>();
		int mapCount = SingletonMonoBehaviour<TableManager>.Instance.GetMapCnt();

		if(fishRareList.Count > 0)
		{
			for(int i=0; i < fishRareList.Count; i++)
			{
				TBMapFishRare mapFish = SingletonMonoBehaviour<TableManager>.Instance.GetMapFishRare(fishRareList[i]);

				if(mapFish != null)
				{
					if(linkList.Count > 0)
					{
						bool isCheck = true;
						// isCheck ends false if any existing entry matches; the scan does not stop
						// early.
						for(int j=0; j < linkList.Count; j++)
						{
							long link = linkList[j];
							if(link == mapFish.MapIdx)
							{
								isCheck = false;
							}
						}

						if(isCheck && mapFish.MapIdx <= mapCount)
						{
							linkList.Add(mapFish.MapIdx);
						}
					}
					else
					{
						if(mapFish.MapIdx <= mapCount)
						{
							linkList.Add(mapFish.MapIdx);
						}
					}
				}
			}
		}

		return linkList;
	}

	void SetMaterialLink()
	{
		// Old rows are destroyed first so a rebuild does not duplicate them.
		Util.DestroyChildAll(m_uiMaterialLinkGrid.transform);

		List<long> fishRareList = SingletonMonoBehaviour<TableManager>.Instance.GetFishRareList(m_materialLinkData.m_materialIdx);
		List<long> linkList = SetMapList(fishRareList);

		if(linkList.Count > 0)
		{
			for(int i=0; i < linkList.Count; i++)
			{				
				long mapIdx = linkList[i];
				
				GameObject materialLinkMap = NGUITools.AddChild(m_uiMaterialLinkGrid.gameObject, m_materialLinkPrefab);
				UITexture worldMapTexture = Util.GetComponentInChildren<UITexture>(materialLinkMap, "Texture(WorldMap)");
				UILabel worldMapName = Util.GetComponentInChildren<UILabel>(materialLinkMap, "Label(WorldMap)");
				UILabel worldMapLevel = Util.GetComponentInChildren<UILabel>(materialLinkMap, "Label(LimitLevel)");
				UIButton goMaterialMap = Util.GetComponentInChildren<UIButton>(materialLinkMap, "Sprite(GoButton)");
				UILabel goMaterialText = Util.GetComponentInChildren<UILabel>(materialLinkMap, "Label(Go)");
				
				TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(mapIdx);
				Texture2D worldMap = SingletonMonoBehaviour<ResourceManager>.Instance.LoadWorldMap(mapIdx);
				
				worldMapTexture.mainTexture = worldMap;
				// Go starts disabled and is enabled only when the map row exists and the player's
				// level is at least LimitLevel; level 10 against LimitLevel 10 passes.
				goMaterialMap.isEnabled = false;
				goMaterialText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");
				
				string worldMapTextName = string.Empty;
				string worldMapLimitLevel = string.Empty;
				
				// Without a map row, the name and level labels stay empty, but the texture and Go
				// text are still set.
				if(map != null)
				{
					worldMapTextName = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode);
					worldMapLimitLevel = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + map.LimitLevel.ToString();
					
					if(SingletonMonoBehaviour<AppController>.Instance.Level >= map.LimitLevel)
					{
						goMaterialMap.isEnabled = true;

						// Insert Data and OnClick()
						EventDelegate.Add(goMaterialMap.onClick, OnGoMaterialLinkClick);
						
						// The click handler reads m_mapIdx from this component, and
						// FishingGroundCallBack passes the whole object, rewards included, to the
						// entry popup.
						materialLinkMap.AddComponent<UIWorldMapHoleData>();
						UIWorldMapHoleData mapData = materialLinkMap.GetComponent<UIWorldMapHoleData>();
						mapData.m_fishingHoleName = map.NameCode;
						mapData.m_bossFishIdx = map.BossFish;
						mapData.m_levelLimit = map.LimitLevel;						
						mapData.m_mapIdx = map.Idx;
						mapData.m_mapCaught = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(map.Idx);

						for(int j=0; j < map.Rewards.Count; j++)
						{
							UIWorldMapHoleData.WorldMapReward reward = new UIWorldMapHoleData.WorldMapReward();
	    					reward.WorldMapRewardType = map.Rewards[j].RewardType;
	    					reward.WorldMapRewardCount = map.Rewards[j].RewardCount;
	    					reward.WorldMapRewardIdx = map.Rewards[j].RewardIdx;
							mapData.m_rewardList.Add(reward);
						}						
					}
				}

				worldMapName.text = worldMapTextName;
				worldMapLevel.text = worldMapLimitLevel;
			}
		}
		
		// Unlike the material grid, layout and scroll reset run here even when the list is empty.
		m_uiMaterialLinkGrid.Reposition();
		m_uiMaterialLinkPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	public void OnBuyMaterialClick()
	{
		UIItemShopController popup = SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIShop)", null, null) as UIItemShopController;		
		popup.OnShopTicketItemClick();	
	}
}
