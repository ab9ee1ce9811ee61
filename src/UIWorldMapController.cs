/*
 * Drives the world map screen, which pages through maps five at a time and shows each fishing
 * hole's lock state and catch progress. CreateContents starts a chain of requests: FishingGo fixes
 * the page, FishBook loads book counts, CaughtFish loads per-map catches, and SetWorldMap then
 * rebuilds the hole buttons. Prev/Next change m_showPageCount and rerun only the CaughtFish
 * request and rebuild. Clicking an open hole requests FishingGround and opens the enter panel with
 * that hole's data, whose close result can make the next SetMapPage keep the current page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Zenderex.Network;

public class UIWorldMapController : ViewController {
    public GameObject m_worldMapHolePrefab;
    public UILabel m_uiWorldTitleName;
    public UIButton m_uiPrevButton;
    public UIButton m_uiNextButton;

    /// <summary>
    /// Highest zero-based page, e.g. 20 maps / 5 - 1 = 3, so the pages are 0 to 3.
    /// </summary>
    private int                 m_maxPage;
    /// <summary>
    /// Highest map index the player may enter, taken from canEnterMapIdx; a hole with Idx at or
    /// below this is open.
    /// </summary>
    private int                 m_openMapCount;			
    private int                 m_enteredMapIdx;		
    /// <summary>
    /// Zero-based index of the page on screen; it picks maps page*5+1 to page*5+5 and world page+1.
    /// </summary>
    private int                 m_showPageCount;        
    /// <summary>
    /// Hole whose FishingGround request is in flight; FishingGroundCallBack passes it on to the
    /// enter panel.
    /// </summary>
    private UIWorldMapHoleData  m_uiWorldMapHoleData;   
    private GameObject[]        m_worldmapPagaList;

    public GameObject m_mapHoles;
    public UITexture m_mapBg;

    /// <summary>
    /// Set from the intent in FishingGOCallBack and consumed once by SetWorldMap after the holes
    /// exist.
    /// </summary>
    private bool m_isAutoOpenHoleEnter = false;

    /// <summary>
    /// Maps shown per page; all page arithmetic divides or multiplies by this.
    /// </summary>
    int m_mapCompareCount = 5;

    Dictionary<long, long>  m_fishCounts    = new Dictionary<long, long>();
    /// <summary>
    /// Rebuilt on every SetWorldMap, so it only holds the holes of the page on screen.
    /// </summary>
    Dictionary<long, UIWorldMapHoleData> m_holeDatas = new Dictionary<long, UIWorldMapHoleData>();
    /// <summary>
    /// When false, the next SetMapPage stores the map counts but keeps the current page, and then
    /// sets this back to true.
    /// </summary>
    private bool m_isCheckCreateContents = true;

    /// <summary>
    /// 팝업 콜 백
    /// </summary>
    /// <param name="dic"></param>
    private void OpenPopupCallBack(Dictionary<string, object> dic)
    {
        if (dic == null)
        {
            return;
        }

        if (dic.ContainsKey("check_return"))
        {
            // The enter panel can return check_return to decide whether the next SetMapPage
            // recomputes the page.
            m_isCheckCreateContents = (bool)dic["check_return"];
        }
    }
    
    public override void CreateContents()
    {
		SoundManager.Instance.PlayBGM("bgm_lobby_worldmap");

		Packet.FishingGo(AppController.Instance.UIdx, AppController.Instance.AdmitCode, gameObject, FishingGOCallBack);
        // With integer division, any maps past the last multiple of five are left out of the page
        // range.
        m_maxPage = TableManager.Instance.GetMapCnt() / m_mapCompareCount - 1;
	}

    /// <summary>
    /// 낚시 가지
    /// </summary>
    /// <param name="json"></param>
	void FishingGOCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code != (long)NetTable.ResultInfo.success)
		{
			AppController.Instance.DefaultErrorHandler(json);
			return;
		}
		
		
		// Reset first so that a flag left over from an earlier response cannot auto-enter a hole.
		m_isAutoOpenHoleEnter = false;

		long canEnterMapIdx		= (long)json["canEnterMapIdx"];
		long enteredMapIdx		= (long)json["enteredMapIdx"];

		AppController.Instance.RecvFishingGo(json);
        if (Intent != null)
        {
            if (Intent.ContainsKey("worldmap_hole_data"))
            {
                m_uiWorldMapHoleData = (UIWorldMapHoleData)Intent["worldmap_hole_data"];
                // A hole passed in the intent wins over the entered map when choosing the page,
                // and that hole is entered at once through GoFishingHole.
                SetMapPage((int)canEnterMapIdx, (int)enteredMapIdx, (int)m_uiWorldMapHoleData.m_mapIdx);
                requestFishBook();
                GoFishingHole();

                // Clearing the intent keeps a later FishingGo response from entering the same hole
                // again.
                Intent = null;
                return;
            }

            if (Intent.ContainsKey("auto_open_enter"))
            {
                m_isAutoOpenHoleEnter = true;
                // The key is removed so the auto-enter request is used only once.
                Intent.Remove("auto_open_enter");
            }
        }

		SetMapPage((int)canEnterMapIdx, (int)enteredMapIdx);	// 위치 셋틴 하고
        requestFishBook();
	}

    /// <summary>
    /// 도감 정보 요청
    /// </summary>
    private void requestFishBook() {
        Packet.FishBook(AppController.Instance.UIdx, AppController.Instance.AdmitCode, gameObject, FishBookCallBack);
    }

    /// <summary>
    /// 낚인 물고기 정보 요청
    /// </summary>
    /// <param name="json"></param>
    private void FishBookCallBack(IDictionary json) {
        long code = (long)json["code"];
        if (code != (long)NetTable.ResultInfo.success) {
            AppController.Instance.DefaultErrorHandler(json);
            return;
        }

        SetFishBookData(json);

        // 잡은 물고기 숫자
        reqCaughtFish();
    }

    /// <summary>
    /// 도감 정보 설정
    /// </summary>
    /// <param name="dic"></param>
    private void SetFishBookData(IDictionary dic)
    {
        // 잡은 물고기 수
        IList fishBook_fishCount = (IList)dic["fish_count"];
        // An empty list leaves the earlier counts in place; a repeated map_idx makes Add throw.
        if (fishBook_fishCount.Count > 0)
        {
            m_fishCounts.Clear();
            for (int i = 0; i < fishBook_fishCount.Count; ++i)
            {
                IDictionary jsonFishBookFishCount = (IDictionary)fishBook_fishCount[i];
                // 맵 인덱스
                long mapIdx = (long)jsonFishBookFishCount["map_idx"];
                long fishCount = (long)jsonFishBookFishCount["fish_count"];

                m_fishCounts.Add(mapIdx, fishCount);
            }
        }
    }

    /// <summary>
    /// 페이지 세팅
    /// </summary>
    /// <param name="canEnterMapIdx"></param>
    /// <param name="enteredMapIdx"></param>
    /// <param name="directMapIdx"></param>
    private void SetMapPage(int canEnterMapIdx, int enteredMapIdx, int directMapIdx = 0)
	{
        // Stored before the skip check below so that lock state stays current even when the page
        // is kept.
        m_openMapCount = canEnterMapIdx;
        m_enteredMapIdx = enteredMapIdx;

        if (!m_isCheckCreateContents)
        {
            m_isCheckCreateContents = true;
            return;
        }

        int pageIndex = 0;
        if (directMapIdx > 0)
        {
            // Maps the 1-based index to a zero-based page: 7 gives remainder 2 and page 1 (maps
            // 6-10), while 10 gives remainder 0 and page 2, which the decrement below turns into
            // 1.
            pageIndex = directMapIdx % m_mapCompareCount;
            m_showPageCount = directMapIdx / m_mapCompareCount;
        }else
        {
            pageIndex = enteredMapIdx % m_mapCompareCount;
            m_showPageCount = enteredMapIdx / m_mapCompareCount;
        }

        if (pageIndex <= 0)
        {
            --m_showPageCount;
        }
    }

    /// <summary>
    /// 요청 잡은 물고기
    /// </summary>
    void reqCaughtFish()
    {
        List<long> mapIndexes = new List<long>();
        // For page 1 this asks for maps 6, 7, 8, 9 and 10.
        int page = (int)(m_showPageCount * m_mapCompareCount);
        int beginMap = page + 1;

        for (int i = 0; i < m_mapCompareCount; ++i)
        {
            mapIndexes.Add(beginMap++);
        }

        long uid = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;

        Packet.CaughtFish(uid, admitCode, mapIndexes, gameObject, (IDictionary json) => 
        {
            // A map index that appears twice in the response makes Add throw; maps missing from it
            // default to 0 caught in SetWorldMap.
            Dictionary<long, int> caughtFishes = new Dictionary<long, int>();
            long code = (long)json["code"];
            if (code == (long)NetTable.ResultInfo.success)
            {
                // 잡은 물고기 수
                IList json_caughtFish = (IList)json["caughtFish"];
                for (int i = 0; i < json_caughtFish.Count; ++i)
                {
                    IDictionary jsonMapInfo = (IDictionary)json_caughtFish[i];
                    // 맵 인덱스
                    long mapIdx			= (long)jsonMapInfo["mapIdx"];
                    int caughtCount		= Convert.ToInt32(jsonMapInfo["caughtCount"]);

                    caughtFishes.Add(mapIdx, caughtCount);
                }
                
                SetWorldMap(caughtFishes);
            }
            else
            {
                AppController.Instance.DefaultErrorHandler(json);
            }
        });
    }

    /// <summary>
    /// 월드 맵 세팅
    /// </summary>
    /// <param name="fishCaughtCounts"></param>
    private void SetWorldMap(Dictionary<long, int> fishCaughtCounts)
    {
        // Cleared before the rebuild so auto-enter can only find holes on the new page.
        m_holeDatas.Clear();
        // 월드 정보를 얻어온다.
        TBWorld worldTable = TableManager.Instance.GetWorld(m_showPageCount+1);
        if (worldTable != null)
        {
            m_uiWorldTitleName.text = TableManager.Instance.GetString(worldTable.NameCode);
        }

        // 월드 배경 설정
        m_mapBg.mainTexture = ResourceManager.Instance.LoadWorldMapBg(worldTable.WorldMapBg);

        SetWorldMapTopButton();

        // Removes the buttons of the previous page before five new ones are added.
        Util.DestroyChildAll(m_mapHoles.transform);	// 일단 자식들 다 시리고

        // 페이지에 맞는 사이즈를 만들어준다.
        int beginMap = (int)(m_showPageCount * m_mapCompareCount + 1);

        for (int i = 0; i < m_mapCompareCount; ++i)
        {
            GameObject holeButtonObj = NGUITools.AddChild(m_mapHoles, m_worldMapHolePrefab);
            UILabel levelLockLabel = Util.GetComponentInChildren<UILabel>(holeButtonObj, "Label(LevelLock)");
            UILabel fishingHoleNameLabel = Util.GetComponentInChildren<UILabel>(holeButtonObj, "Label(FishingHoleName)");
            UISprite iconLockSprite = Util.GetComponentInChildren<UISprite>(holeButtonObj, "Sprite(IconLock)");
            UIButton worldMapHoleButton = Util.GetComponentInChildren<UIButton>(holeButtonObj, "WorldMapHoleButton");
            UILabel indexLabel = Util.GetComponentInChildren<UILabel>(holeButtonObj, "Label(Index)");
            UISprite fishCaughtGauge = Util.GetComponentInChildren<UISprite>(holeButtonObj, "Sprite(FishCaughtGauge)");
            UILabel holePercent = Util.GetComponentInChildren<UILabel>(holeButtonObj, "Label(FishCaughtPercent)");

            // 현재 맵에 대해 잡은 마리 수를 얻는다
            int mapCaughtCounts = 0;
            // TryGetValue leaves 0 for a map the response did not include.
            fishCaughtCounts.TryGetValue(beginMap, out mapCaughtCounts);

            // 해당 인덱스에 맞는 맵 정보를 가져온다.
            TBMap mapUdb = TableManager.Instance.GetMap(beginMap);
            holeButtonObj.transform.localPosition = new Vector3(mapUdb.HolePosX, mapUdb.HolePosY);
            ++beginMap;
            if (mapUdb != null)
            {
                fishingHoleNameLabel.text = TableManager.Instance.GetString(mapUdb.NameCode);
                levelLockLabel.text = TableManager.Instance.GetString("common_level_text") + mapUdb.LimitLevel.ToString();
                // 준비가 되었으면 아이콘 제거
                if (mapUdb.Idx <= m_openMapCount)
                {
					iconLockSprite.gameObject.SetActive(false);

                    // Open holes get the enter handler and locked holes get the lock message,
                    // chosen by comparing Idx against m_openMapCount.
                    EventDelegate.Add(worldMapHoleButton.onClick, OnWorldMapHoleClick);
                    // 레벨 lock 제거
					levelLockLabel.gameObject.SetActive(false);
                    fishingHoleNameLabel.transform.localPosition = Vector3.zero;
                }
                else
                {
					iconLockSprite.gameObject.SetActive(true);

                    EventDelegate.Add(worldMapHoleButton.onClick, OnWorldMapLockClick);
					levelLockLabel.gameObject.SetActive(true);
                }

                // UIWorldMapHoleData에 데이터 값 넣고
                UIWorldMapHoleData uiWorldMapHoleData = worldMapHoleButton.gameObject.GetComponent<UIWorldMapHoleData>();
                // The data is stored on the button object itself because OnWorldMapHoleClick reads
                // it back from UIButton.current.
                uiWorldMapHoleData.m_fishingHoleName = mapUdb.NameCode;
                uiWorldMapHoleData.m_bossFishIdx = mapUdb.BossFish;
                uiWorldMapHoleData.m_levelLimit = mapUdb.LimitLevel;
                uiWorldMapHoleData.m_mapIdx = mapUdb.Idx;
                // 도감에 등록된 물고기의 종 가져와서 넣고
                uiWorldMapHoleData.m_mapCaught = TableManager.Instance.GetFishBookListCount(mapUdb.Idx);

                for (int rewardCnt = 0; rewardCnt < mapUdb.Rewards.Count; ++rewardCnt)
                {
                    UIWorldMapHoleData.WorldMapReward reward = new UIWorldMapHoleData.WorldMapReward();
                    reward.WorldMapRewardType = mapUdb.Rewards[rewardCnt].RewardType;
                    reward.WorldMapRewardCount = mapUdb.Rewards[rewardCnt].RewardCount;
                    reward.WorldMapRewardIdx = mapUdb.Rewards[rewardCnt].RewardIdx;
                    uiWorldMapHoleData.m_rewardList.Add(reward);
                }
                indexLabel.text = string.Format("{0}", mapUdb.Idx);

                // Keyed by map index so that onWorldMapHoleClick can find a hole from
                // m_enteredMapIdx.
                m_holeDatas.Add(mapUdb.Idx, uiWorldMapHoleData);

                // 물고기 잡힌 퍼센테이지
                setFishCaughtGauge(mapUdb.Idx, fishCaughtGauge, holePercent, mapCaughtCounts, uiWorldMapHoleData.m_mapCaught);
            }
        }

        if (m_isAutoOpenHoleEnter)
        {
            m_isAutoOpenHoleEnter = false;
            // Runs after every hole is built; if the entered map is not on this page, the lookup
            // fails and nothing opens.
            onWorldMapHoleClick(m_enteredMapIdx);
        }
    }

    /// <summary>
    /// 물고기 잡힌 퍼센테이지를 셋팅한다.
    /// </summary>
    /// <param name="mapIdx"></param>
    /// <param name="guage"></param>
    /// <param name="percent"></param>
    /// <param name="caughtCount"></param>
    /// <param name="mapCaught"></param>
    void setFishCaughtGauge(long mapIdx, UISprite guage, UILabel percent, int caughtCount, long mapCaught)
    {
        // A locked map hides its gauge completely instead of showing 0%.
        if (mapIdx <= m_openMapCount)
        {
            guage.gameObject.SetActive(true);
            // 일단 오픈이 되어 있다.
            if (caughtCount >= mapCaught)
            {
                // 이미 다잡았다.
                guage.fillAmount = 1.0f;
                // Reached when the catch reaches the book total; when mapCaught is 0 this branch
                // is taken and no division by zero happens.
                percent.text = TableManager.Instance.GetString("map_fish_caught_finished");
                percent.color = Color.red;
            }
            else
            {
                // E.g. 3 caught of 8 gives 0.375, so the gauge is 37.5% full and the label reads
                // "37.5%".
                float fillAmount = (float)caughtCount/(float)mapCaught;
                guage.fillAmount = fillAmount;
                percent.text = string.Format("{0:f1}%", fillAmount * 100.0f);
            }
        }else
        {
            // 잠겨 있다.
            guage.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 최 상단 버튼 한테 레벨을 내려준다
    /// </summary>
    private void SetWorldMapTopButton()
    {
        // The page 0 check runs first, so on page 0 Next stays enabled even when m_maxPage is also
        // 0.
        if (m_showPageCount == 0)
        {
            m_uiPrevButton.isEnabled = false;
            m_uiNextButton.isEnabled = true;
            return;
        }

        if (m_showPageCount == m_maxPage)
        {
            m_uiPrevButton.isEnabled = true;
            m_uiNextButton.isEnabled = false;
            return;
        }

        m_uiPrevButton.isEnabled = true;
        m_uiNextButton.isEnabled = true;
    }

    /// <summary>
    /// 이전 버튼 클릭
    /// </summary>
    public void OnWorldMapPrevClick()
    {
        // Clamped at 0, so extra presses on the first page only redraw the same page.
        --m_showPageCount;
        if (m_showPageCount < 0)
        {
            m_showPageCount = 0;
        }

        SetWorldMapTopButton();
		reqCaughtFish();
    }

    /// <summary>
    /// 다음 버튼 클릭
    /// </summary>
    public void OnWorldMapNextClick()
    {
        // Clamped at m_maxPage in the same way as Prev is clamped at 0.
        ++m_showPageCount;
        if (m_showPageCount > m_maxPage)
        {
            m_showPageCount = m_maxPage;
        }

        SetWorldMapTopButton();
		reqCaughtFish();
    }

    /// <summary>
    /// 낚시터 구경하기 클릭 버튼
    /// </summary>
    public void OnWorldMapHoleClick()
    {
        // UIButton.current is the NGUI button whose onClick is firing, i.e. the hole button built
        // in SetWorldMap.
        Transform button = UIButton.current.transform;

        UIWorldMapHoleData uiWorldMapHoleData = button.GetComponent<UIWorldMapHoleData>();

        reqFishingGround(uiWorldMapHoleData);
    }

    private void onWorldMapHoleClick(int mapIdx) {
        UIWorldMapHoleData uiWorldMapHoleData;
        // A map that is not on the current page is ignored.
        if (!m_holeDatas.TryGetValue(mapIdx, out uiWorldMapHoleData)) {
            return;
        }

        reqFishingGround(uiWorldMapHoleData);
    }

    private void reqFishingGround(UIWorldMapHoleData holeData) {
        // Stored before the request so the callback can hand this hole to the enter panel.
        m_uiWorldMapHoleData = holeData;
        // 여기 들어오는 값이 널 값인지 체크해줍니다.
        if (m_uiWorldMapHoleData != null)
        {
            Packet.FishingGround(AppController.Instance.UIdx, AppController.Instance.AdmitCode, holeData.m_mapIdx, gameObject, FishingGroundCallBack);
        }
    }

    /// <summary>
    /// 낚시하러 이동
    /// </summary>
    private void GoFishingHole()
    {
        if (m_uiWorldMapHoleData != null)
        {
            long mapIdx = m_uiWorldMapHoleData.m_mapIdx;
            Packet.FishingGround(AppController.Instance.UIdx, AppController.Instance.AdmitCode, mapIdx, gameObject, FishingGroundCallBack);
        }
    }

    /// <summary>
    /// 낚시터 정보 콜벡
    /// </summary>
    /// <param name="json"></param>
    void FishingGroundCallBack(IDictionary json)
    {
        long code = (long)json["code"];
        if (code != (long)NetTable.ResultInfo.success)
        {
            AppController.Instance.DefaultErrorHandler(json);
            return;
        }

        AppController.Instance.RecvFishingGround(json);
        long caughtFishCount = (long)json["caught_fish"];

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("worldmap_hole_data", m_uiWorldMapHoleData);
        dic.Add("caught_fish", (int)caughtFishCount);
        // OpenPopupCallBack receives the panel's result, which can set m_isCheckCreateContents.
        ViewControllerManager.Instance.CreateViewController("Panel(UIFishingHoleEnter)", dic, OpenPopupCallBack);
    }

    /// <summary>
    /// 월드맵 버튼 lock 클릭
    /// </summary>
    public void OnWorldMapLockClick()
    {
        UIMessageBoxController.DelegateOk okMethod = delegate ()
        {
            // Confirming the lock message makes the next SetMapPage keep the current page.
            m_isCheckCreateContents = false;
        };

        string okText = TableManager.Instance.GetString("ingame_ui_ready_05");
        string contentsText = TableManager.Instance.GetString("lobby_menu_tide_04");

        ViewControllerManager.Instance.ShowMessageBox(okText, contentsText, this.gameObject, okMethod, null, Global.MessageBoxType.message_default);
    }

	public void OnClickWeeklyFishes() {
		// Opens the weekly fishes panel with no intent data and no result callback.
		ViewControllerManager.Instance.CreateViewController("Panel(UIWeeklyFishes)", null, null);
	}
}
