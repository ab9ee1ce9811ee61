/*
 * Caches ranking results per ranking type and per world id, and decides whether a caller gets the
 * cached data or a fresh server request. getRanking checks the cache through getRankingData.
 * requestRanking fetches the list, then requestExistReward fetches reward state, and the caller's
 * callback fires only after both replies. registRanking marks the weekly entry for refresh, and
 * getThistimeResetDate stamps a reset tick on every cached entry, which getRanking later honours.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ranking {
    
    public enum eType
    {
		Daily		= 0,
        Weekly		= 1,
		None		= 2
    }

	/// <summary>
	/// Maps world id to RankingData. getData with isAutoCreate false returns null for an unknown id
	/// instead of adding one.
	/// </summary>
	public class RankingDatas{

		public Dictionary<int, RankingData> datas = new Dictionary<int, RankingData>();

		public RankingData getData(int rankingWorldId, bool isAutoCreate = true){
			RankingData data;
			if(!datas.TryGetValue(rankingWorldId, out data)){
				if(isAutoCreate){
					data = createData(rankingWorldId);
				}
				else{
					return null;
				}
			}
			return data;

		}

		private RankingData createData(int rankingWorldId){
			RankingData newData = new RankingData();
			datas.Add(rankingWorldId, newData);
			return newData;
		}
	}

	/// <summary>
	/// Holds one type/world result. nextReqTick is the time before which getRanking reuses the
	/// cached list.
	/// </summary>
	public class RankingData
	{
		//기존에는 Ranking 자체에 이값이 있음.
		private long  m_nextReqTick = 0;

		//--
		private List<RankingServer.S2CRankingData> m_datas = null;
		public List<RankingServer.S2CRankingData> datas
		{
			get{ return m_datas;}
			set{ m_datas = value;}
		}

		private RankingServer.S2CRankingData m_myData = null;
		public RankingServer.S2CRankingData myData
		{
			get{ return m_myData;}
			set{ m_myData = value;}
		}		
		
		private bool m_existReward = false;
		public bool existReward
		{
			get{ return m_existReward; }
			set{ m_existReward = value;}
		}
		
		private int m_rewardRanking = 0;
		public int rewardRanking
		{
			get{ return m_rewardRanking; } 
			set{ m_rewardRanking = value; }
		}
		
		private bool m_needRefreshRanking = false;
		public bool needRefreshRanking{
			get{ return m_needRefreshRanking; }
			set{ m_needRefreshRanking = value; }
		}
	
		private long m_rankingResetTick = 0;
		public long rankingResetTick{
			get { return m_rankingResetTick; }
			set { m_rankingResetTick = value; }
		}

		public long nextReqTick {
			get { return m_nextReqTick;}
		}

		/// <summary>
		/// The table value goes through AddMinutes, so it counts minutes: 5 gives now plus 5
		/// minutes, which is 3,000,000,000 ticks of 100 ns. Debug builds use 0, so the cache
		/// expires at once.
		/// </summary>
		public void setNextReqTick(){
			int sec = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ranking_refresh_interval");

			if (AppSettings.Instance.IsDebug)
			{
				sec = 0;
			}

			m_nextReqTick	= System.DateTime.Now.AddMinutes(sec).Ticks;
		}
	}
    //============================================ Members ============================================
    private string m_countryCode;
	public string countryCode{
		get{ return m_countryCode;}
		set{ m_countryCode = value;}
	} 
    
	//1초에 두번 갱신하지 않도록 해줌.
	private string m_thisTimeResetDate = null;
	/// <summary>
	/// Null until the first successful server reply. Otherwise it holds a date string that
	/// getThistimeResetDate parses with DateTime.Parse.
	/// </summary>
	public string thisTimeResetDate { get { return m_thisTimeResetDate; } }
    
    private int m_timeZoneOffset;
    public int timeZoneOffset { get { return m_timeZoneOffset;} }
    //============================================ Constructor ============================================

	Dictionary<eType, RankingDatas> m_rankings = new Dictionary<eType, RankingDatas>();
    
    //============================================ Methods ============================================
    // 랭킹정보 얻기.
    public void getRanking(eType type, int rankingWorldId, GameObject caller, System.Action<int, RankingData> callback)
    {
		//기존 랭킹값을 갖고 있고 보여줄 수만 있다면 보내줌.
		RankingData data = getRankingData(type, rankingWorldId, isAutoCreate: false);
		// Checks run in order. A missing entry, an expired nextReqTick, or a set refresh flag
		// (cleared first) each trigger a request. A reset tick that has passed is cleared and
		// requested. Otherwise the cached data is returned. The cache was read without
		// auto-create, so simply asking adds no entries. The callback runs only when both callback
		// and caller are non-null.
		if(data == null){
			requestRanking(type, rankingWorldId, caller, callback);
		}
		else if(data.nextReqTick < System.DateTime.Now.Ticks){
			requestRanking(type, rankingWorldId, caller, callback);
		}
		else if(data.needRefreshRanking){
			data.needRefreshRanking = false;
			requestRanking(type, rankingWorldId, caller, callback);
		}
		else if(data.rankingResetTick > 0){
			if(data.rankingResetTick <= System.DateTime.Now.Ticks){
				data.rankingResetTick = 0;
				requestRanking(type, rankingWorldId, caller, callback);
			}
			else if(callback != null && caller != null){
				callback(rankingWorldId, data);
			}
		}
		else if(callback != null && caller != null){
			callback(rankingWorldId, data);

		}
		return;
	}



	private RankingData getRankingData(eType type, int rankingWorldId, bool isAutoCreate = true){
		// 각 랭킹 타입이 없으면 만들어 줌.
		RankingDatas rankingDatas;
		// With isAutoCreate false, an unknown type or world returns null and neither level is
		// created.
		if(!m_rankings.TryGetValue(type, out rankingDatas)){
			if(isAutoCreate){
				rankingDatas = createRankingType(type);
			}
			else{
				return null;
			}
		}
		return rankingDatas.getData(rankingWorldId, isAutoCreate);
	}

	private void requestRanking(eType type, int rankingWorldId, GameObject caller, System.Action<int, RankingData> callback){
		//요청하려는 랭킹이 데일리 타입이냐?
		//회사 전체 랭킹은 주간형만 있는 것으로 변경
		bool isDaily = checkDaily(type);
		
		//Ranking 전체 목록을 요청.
		SingletonMonoBehaviour<RankingServer.GameRankingServerManager>.Instance.reqRanking(isDaily, rankingWorldId, (RankingServer.S2C s2c) =>
		{
			if(s2c != null && s2c.isSuccess)
			{
				// Created on demand, because the first reply arrives before any entry exists.
				RankingData data = getRankingData(type, rankingWorldId, isAutoCreate: true);
				if(data.datas == null){
					data.datas = new List<RankingServer.S2CRankingData>();
				}
				else{
					data.datas.Clear();
				}

				RankingServer.S2CRanking ranking  = s2c as RankingServer.S2CRanking;
				
				foreach(RankingServer.S2CRankingData otherData in ranking.rankings)
				{
					data.datas.Add(otherData.copy());
				}

				// setNextReqTick runs only after a successful list, and the caller's callback is
				// deferred to requestExistReward. A failure in the second request therefore yields
				// null even though the list is already cached.
				data.myData = ranking.myRanking.copy();

				// 랭킹 목록이 다 오면.
				
				data.setNextReqTick();

                //리워드 정보 요청함.
				requestExistReward(type, rankingWorldId, caller, callback);
			}
			else if(callback != null && caller != null)
			{
				// On failure the cached data is left as it was.
				callback(rankingWorldId, null);
			}
		});
	}

	private void requestExistReward(eType type, int rankingWorldId, GameObject caller, System.Action<int, RankingData> callback)
	{
		bool isDaily = checkDaily(type);

		SingletonMonoBehaviour<RankingServer.GameRankingServerManager>.Instance.reqExistReward(isDaily, rankingWorldId, (RankingServer.S2C s2c) => 
		{
			if(s2c != null && s2c.isSuccess){
				RankingData data = getRankingData(type, rankingWorldId, isAutoCreate: true);

				RankingServer.S2CExistReward result		= s2c as RankingServer.S2CExistReward;
				data.existReward						= result.exist;
				data.rewardRanking						= result.ranking;

				if(callback != null && caller != null){
					callback(rankingWorldId, data);
				}
			}
			else if(callback != null && caller != null){
				callback(rankingWorldId, null);
			}
		});

	}

    //보유한 랭킹 리워드 받기.
    public void getReward(eType type, int rankingWorldId, GameObject caller, System.Action<List<int>> callback)
    {
		// A freshly created entry has existReward false, so with no earlier requestExistReward
		// this returns null at once without contacting the server.
		RankingData data = getRankingData(type, rankingWorldId, isAutoCreate: true);

		if(!data.existReward){
			if(callback != null){
				callback(null);
			}
			return;
		}

		bool isDaily = checkDaily(type);

		SingletonMonoBehaviour<RankingServer.GameRankingServerManager>.Instance.reqReward(isDaily, rankingWorldId, (RankingServer.S2C s2c) => {
					
			if ( s2c != null && s2c.isSuccess ){
				// The flag is cleared before any callback check, so it is cleared even without a
				// listener. An empty rankings list is reported as null, like the no-reward case. A
				// failed reply invokes no callback at all.
				data.existReward = false;
				
				// UI에게 보상을 받았음을 알림.
				if(callback != null && caller != null){

					RankingServer.S2CReward result = s2c as RankingServer.S2CReward;

					if(result.rankings.Count == 0){
						callback(null);
					}
					else{
						callback(result.rankings);// 순위
					}
				}
			}
		});
    }

	public void getCurrentRankingFishSize(eType type, GameObject caller, int rankingWorldId, System.Action<RankingServer.S2CCurrentRankingFishSize> callback)
	{
		//페이스북 로그인 체크
		FaceBookLoginChecker checker = new FaceBookLoginChecker();
		// Without a Facebook login the callback gets null and no request is sent.
		if(!checker.isLogin()){
			if(callback != null){
				callback(null);
			}
			
			return;
		}


		//요청하려는 랭킹이 데일리 타입이냐?
		//회사 전체 랭킹은 주간형만 있는 것으로 변경
		bool isDaily = checkDaily(type);



		//Ranking 전체 목록을 요청.
		SingletonMonoBehaviour<RankingServer.GameRankingServerManager>.Instance.reqCurrentRankingFishSize(isDaily, rankingWorldId, (RankingServer.S2C s2c) =>
		                                                                                         {
			// A failed reply invokes no callback.
			if(s2c != null && s2c.isSuccess)
			{
				if(callback != null && caller != null)
				{
					callback(s2c as RankingServer.S2CCurrentRankingFishSize);
				}
			}
		});
	}

	//랭킹 등록.
	//fishSize는 기존 달성한 최고 기록보다 높다면 서버에 보낸다.
    public void registRanking(long fishIdx, long fishSize, GameObject caller, int rankingWorldId, int mapWorldId, System.Action<bool>callback)
    {
		// fishIdx and fishSize are narrowed from long to int. In C#'s default unchecked context,
		// values outside the int range wrap.
		SingletonMonoBehaviour<RankingServer.GameRankingServerManager>.Instance.reqRegistRanking((int)fishIdx, (int)fishSize, countryCode, rankingWorldId, mapWorldId, (RankingServer.S2C s2c) =>
		{
			if(callback != null && caller != null)
			{
				if(s2c == null){
					callback(false);
					return;
				}

				if(s2c.isSuccess){
					// Only an existing weekly entry is flagged. The daily entry for this world
					// waits until its own nextReqTick.
					setActiveNeedRefreshRanking(rankingWorldId);
				}

				callback(s2c.isSuccess);
			}
		});
    }

	//주간 랭킹 갱신 설정.
	private void setActiveNeedRefreshRanking(int rankingWorldId){
		RankingData data = getRankingData(eType.Weekly, rankingWorldId, isAutoCreate: false);
		if(data != null){
			data.needRefreshRanking = true;
		}
	}

	/// <summary>
	/// Only Daily counts as daily. Weekly and None both request weekly data.
	/// </summary>
	public static bool checkDaily(eType type){
		return (type == eType.Daily);
	}

	//--Private

	private RankingDatas createRankingType(eType type){
		// Called only after a TryGetValue miss, so Add never meets a duplicate key here.
		RankingDatas data = new RankingDatas();// 새로 생성
		m_rankings.Add(type, data);
		return data;
	}

	public void getThistimeResetDate(bool isDaily, System.Action<string> callback){
		//방어코드.
		if(m_thisTimeResetDate == null){
			// Without a stored date the server is asked, and the callback fires only if that reply
			// succeeds.
			reqThisTimeResetDate(isDaily, callback);
		}
		else {
			System.DateTime resetDateTime = System.DateTime.Parse(m_thisTimeResetDate);

			// Once the stored reset time has passed, every cached entry is stamped with the
			// delayed reset tick before the date is re-requested. Example: reset at 00:00 sets the
			// tick to 01:00.
			if(resetDateTime < System.DateTime.Now){
				//갱신시간 지났으면 다시 요청.				
				setRankingResetTick(resetDateTime);
				reqThisTimeResetDate(isDaily, callback);
			}
			else if(callback != null){
				callback(m_thisTimeResetDate);
			}
		}
	}

	//랭킹 날짜 resetTick 설정.
	private void setRankingResetTick(System.DateTime resetDateTime){
		// 랭킹 리셋 시차 추가.
		long resetTick = resetDateTime.AddMinutes(Global.RANKING_RESET_MINUTE).Ticks;

		// Covers all types and worlds, daily and weekly alike, whatever isDaily is.
		foreach(var rankings in m_rankings){
			foreach(var data in rankings.Value.datas){
				data.Value.rankingResetTick = resetTick;
			}
		}
	}

	private void reqThisTimeResetDate(bool isDaily, System.Action<string> callback)
	{
		// 서버에게 요청.
		SingletonMonoBehaviour<RankingServer.GameRankingServerManager>.Instance.reqThisTimeResetDate(isDaily, (RankingServer.S2C s2c) =>
		{
			// On failure the stored date and offset stay unchanged and the callback is not
			// invoked.
			if(s2c != null && s2c.isSuccess)
			{
				RankingServer.S2CThisTimeResetDate serverData = s2c as RankingServer.S2CThisTimeResetDate;

				// The offset is only stored here and exposed through timeZoneOffset.
				m_thisTimeResetDate = serverData.resetDate;
				m_timeZoneOffset = serverData.timeZoneOffset;

				if(callback != null){
					callback(m_thisTimeResetDate);
				}
			}
		});
	}
}
