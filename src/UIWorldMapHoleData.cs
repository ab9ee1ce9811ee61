/*
 * Holds a fishing hole's name, boss fish index, level limit, map index and caught value, plus a
 * reward list. Each WorldMapReward stores a type string, an index and a count as plain
 * auto-properties, and the list starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

// 낚시터 보스 리스트 Data
public class UIWorldMapHoleData : MonoBehaviour 
{
	public string		m_fishingHoleName	= string.Empty;
	public long			m_bossFishIdx		= 0;

	public long			m_levelLimit		= 0;
	public long			m_mapIdx			= 0;
	public long			m_mapCaught			= 0;

	public List<WorldMapReward> m_rewardList = new List<WorldMapReward>();

	public class WorldMapReward
	{
		public string WorldMapRewardType {
			get;
			set;
		}
		
		public long WorldMapRewardIdx {
			get;
			set;
		}
		
		public long WorldMapRewardCount {
			get;
			set;
		}
	}
}
