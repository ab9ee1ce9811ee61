/*
 * Loads the game's data tables into in-memory containers and answers lookups against them for the
 * rest of the game. Load calls one private loader per table. Each loader gets decrypted
 * tab-separated text from LoadTable, parses it with ExcelTabText.Serialize, builds one row object
 * per line and stores it, mostly in a dictionary keyed by a column value. LoadTable reads built-in
 * Resources assets or, after LoadPatchFile has set m_isPatch and m_PatchDataPath, files in that
 * folder. UnLoad swaps every container for an empty one and clears m_load; Load does nothing while
 * m_load is true, so UnLoad must come first to reload. Several lookups walk keys 1 to Count and so
 * depend on tables whose keys run from 1 without gaps.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Holds every table in a private field below; callers reach the data only through the public
/// getters, which return single rows, new lists or dictionary enumerators.
/// </summary>
public class TableManager : SingletonMonoBehaviour<TableManager>
{   
    /// <summary>
    /// 로드 여부
    /// </summary>
	private bool m_load = false;

    /// <summary>
    /// Chooses the source that LoadTable reads. False means encrypted TextAssets under
    /// Resources/Table; true means files under m_PatchDataPath. LoadPatchFile sets it to true, and
    /// only its catch block sets it back to false.
    /// </summary>
    private bool m_isPatch = false;

    #region Table DataSet Container

    /// <summary>
    /// tb_map
    /// </summary>
    private Dictionary<long, TBMap> m_tbMapDic = new Dictionary<long, TBMap>();

    /// <summary>
    /// tb_fish
    /// </summary>
    private Dictionary<long, TBFish> m_tbFishDic = new Dictionary<long, TBFish>();

    /// <summary>
    /// tb_event_jump_fish
    /// </summary>
    private Dictionary<long, TBEventJumpFish> m_tbEventJumpFishDic = new Dictionary<long, TBEventJumpFish>();

    /// <summary>
    /// tb_fish_grade
    /// </summary>
    private Dictionary<long, TBFishGrade> m_tbFishGradeDic = new Dictionary<long, TBFishGrade>();

    /// <summary>
    /// tb_rod
    /// </summary>
    private Dictionary<long, TBRod> m_tbRodDic = new Dictionary<long, TBRod>();

    /// <summary>
    /// tb_rod_enchant
    /// </summary>
    private Dictionary<long, TBRodEnchant> m_tbRodEnchantDic = new Dictionary<long, TBRodEnchant>();

    /// <summary>
    /// tb_reel
    /// </summary>
    private Dictionary<long, TBReel> m_tbReelDic = new Dictionary<long, TBReel>();

    /// <summary>
    /// tb_reel_enchant
    /// </summary>
    private Dictionary<long, TBReelEnchant> m_tbReelEnchantDic = new Dictionary<long, TBReelEnchant>();

    /// <summary>
    /// tb_fish_line
    /// </summary>
    private Dictionary<long, TBFishLine> m_tbFishLineDic = new Dictionary<long, TBFishLine>();

    /// <summary>
    /// tb_fish_bait
    /// </summary>
    private Dictionary<long, TBFishBait> m_tbFishBaitDic = new Dictionary<long, TBFishBait>();

    /// <summary>
    /// tb_ground_bait
    /// </summary>
    private Dictionary<long, TBGroundBait> m_tbGroundBaitDic = new Dictionary<long, TBGroundBait>();

    /// <summary>
    /// tb_ticket
    /// </summary>
    private Dictionary<long, TBTicket> m_tbTicketDic = new Dictionary<long, TBTicket>();

    /// <summary>
    /// tb_water_scale
    /// </summary>
    private Dictionary<long, TBWaterScale> m_tbWaterScaleDic = new Dictionary<long, TBWaterScale>();

    /// <summary>
    /// tb_fish_book
    /// </summary>
    private Dictionary<long, TBFishBook> m_tbFishBookDic = new Dictionary<long, TBFishBook>();

    /// <summary>
    /// tb_string
    /// </summary>
    private Dictionary<string, TBString> m_tbStringDic = new Dictionary<string, TBString>();

    /// <summary>
    /// tb_currency
    /// </summary>
    private Dictionary<long, TBCurrency> m_tbCurrencyDic = new Dictionary<long, TBCurrency>();

    /// <summary>
    /// tb_evolution_material
    /// </summary>
    private Dictionary<long, TBEvolutionMaterial> m_tbEvolutionMaterialDic = new Dictionary<long, TBEvolutionMaterial>();

    /// <summary>
    /// tb_world
    /// </summary>
    private Dictionary<long, TBWorld> m_tbWorldDic = new Dictionary<long, TBWorld>();

    /// <summary>
    /// tb_fish_activity
    /// </summary>
    private Dictionary<long, TBFishActivity> m_tbFishActivityDic = new Dictionary<long, TBFishActivity>();

    /// <summary>
    /// tb_treasure_chest
    /// </summary>
    private Dictionary<long, TBTreasureChest> m_tbTreasureChestDic = new Dictionary<long, TBTreasureChest>();

    /// <summary>
    /// tb_common_env
    /// </summary>
    private Dictionary<string, TBCommonEnv> m_tbCommonEnvDic = new Dictionary<string, TBCommonEnv>();

    /// <summary>
    /// tb_aquarium
    /// </summary>
    private Dictionary<long, TBAquarium> m_tbAquariumDic = new Dictionary<long, TBAquarium>();

    /// <summary>
    /// tb_fish_state_tension
    /// </summary>
    private Dictionary<long, List<FishRandomState>> m_tbFishNextStateDic = new Dictionary<long, List<FishRandomState>>();

    /// <summary>
    /// tb_facebook_reward
    /// </summary>
    private Dictionary<long, TBFaceBookReward> m_tbFaceBookRewardDic = new Dictionary<long, TBFaceBookReward>();

    /// <summary>
    /// tb_game_level
    /// </summary>
    private Dictionary<long, TBGameLevel> m_tbGameLevelDic = new Dictionary<long, TBGameLevel>();

    /// <summary>
    /// tb_store
    /// </summary>
    private Dictionary<long, TBStore> m_tbStoreDic = new Dictionary<long, TBStore>();

    /// <summary>
    /// tb_packageItem
    /// </summary>
    private Dictionary<long, TBPackageItem> m_tbPackageItemDic = new Dictionary<long, TBPackageItem>();

    /// <summary>
    /// tb_package
    /// </summary>
    private Dictionary<long, TBPackage> m_tbPackageDic = new Dictionary<long, TBPackage>();

    /// <summary>
    /// tb_map_fish_rare
    /// </summary>
    private Dictionary<long, TBMapFishRare> m_tbMapFishRareDic = new Dictionary<long, TBMapFishRare>();

    /// <summary>
    /// tb_fish_rare
    /// </summary>
    private Dictionary<long, TBFishRare> m_tbFishRareDic = new Dictionary<long, TBFishRare>();

    /// <summary>
    /// tb_fish_probability
    /// </summary>
    private Dictionary<long, TBFishProbability> m_tbFishProbabilityDic = new Dictionary<long, TBFishProbability>();

    /// <summary>
    /// tb_fish_grade_probability
    /// </summary>
    private Dictionary<long, TBFishGradeProbability> m_tbFishGradeProbabilityDic = new Dictionary<long, TBFishGradeProbability>();

    /// <summary>
    /// tb_ads_reward
    /// </summary>
    private Dictionary<long, TBAdsReward> m_tbAdsRewardDic = new Dictionary<long, TBAdsReward>();

    /// <summary>
    /// tb_item_shop
    /// </summary>
    private Dictionary<long, TBShop> m_tbShopDic = new Dictionary<long, TBShop>();

    /// <summary>
    /// tb_coupon
    /// </summary>
    private Dictionary<string, TBCoupon> m_tbCouponDic = new Dictionary<string, TBCoupon>();

    /// <summary>
    /// tb_more_games
    /// </summary>
    private Dictionary<long, TBMoreGames> m_tbMoreGamesDic = new Dictionary<long, TBMoreGames>();

    /// <summary>
    /// tb_more_games_reward
    /// </summary>
    private Dictionary<long, TBMoreGamesReward> m_tbMoreGamesRewardDic = new Dictionary<long, TBMoreGamesReward>();

    /// <summary>
    /// tb_roulette
    /// </summary>
    private Dictionary<long, TBRoulette> m_tbRouletteDic = new Dictionary<long, TBRoulette>();

    /// <summary>
    /// tb_roulette ids
    /// </summary>
    private List<int> m_tbRouletteIds = new List<int>();

    /// <summary>
    /// 일대 랭킹 보상
    /// </summary>
    private Dictionary<long, TBDailyRankingReward> m_tbDailyRankingRewardDic = new Dictionary<long, TBDailyRankingReward>();

    /// <summary>
    /// 월드 주간 랭킹 보상
    /// </summary>
    private Dictionary<long, TBWeeklyRankingReward> m_tbWeeklyRankingRewardDic = new Dictionary<long, TBWeeklyRankingReward>();

    /// <summary>
    /// 국기
    /// </summary>
    private Dictionary<string, TBCountryFlag> m_tbCountryFlagDic = new Dictionary<string, TBCountryFlag>();

    /// <summary>
    /// tb_attendance_reward
    /// </summary>
    private List<TBAttendanceReward> m_tbAttendanceRewards = new List<TBAttendanceReward>();

    /// <summary>
    /// tb_default_inventory_item
    /// </summary>
    private Dictionary<long, TBDefaultItem> m_tbDefaultInventoryItemDic = new Dictionary<long, TBDefaultItem>();

    /// <summary>
    /// 7성 물고기
    /// </summary>
    private HashSet<long> m_sevenGradeFishHashSet = new HashSet<long>();

    /// <summary>
    /// 7성 물고기 리스트
    /// </summary>
    private List<long> m_sevenGradeFishList = new List<long>();

    #endregion

    #region Patch

    /// <summary>
    /// Folder read by LoadTable in patch mode; each table name is appended after a '/' with no
    /// extension. It is used only while m_isPatch is true.
    /// </summary>
    string m_PatchDataPath = string.Empty;

    #endregion

    #region Properties
    /// <summary>
    /// 로드 여부
    /// </summary>
    public bool IsLoaded
	{
		get { return m_load; }
		// Writing this skips all loading and unloading work. Setting it to true makes the next
		// Load return at once; setting it to false makes the next UnLoad do nothing.
		set { m_load = value; }
	}
	#endregion

	/// <summary>
	/// Loads the tables when the component wakes. m_isPatch starts false, so this first load always
	/// uses the built-in Resources tables.
	/// </summary>
	void Awake()
	{
        Load();
    }

    #region System

	/// <summary>
	/// Runs every loader once. Loaders add to the current containers, so running them a second time
	/// without UnLoad would repeat keys in Dictionary.Add and throw ArgumentException.
	/// </summary>
	public void Load()
	{
		if (!m_load)
		{
            LoadMap();

            LoadString();
            
            LoadRod();

            LoadRodEnchant();

            LoadReel();

            LoadReelEnchant();

            LoadFishLine();

            LoadFishBait();

            LoadGroundBait();

            LoadTicket();

            LoadFish();

            LoadEventJumpFish();

            // Must run before LoadFishRare further down, because it fills the grade-7 set that
            // LoadFishRare reads and then clears.
            LoadFishGrade();

            LoadWaterScale();

            LoadFishBook();

            LoadTreasureChest();

            LoadCurrency();

            LoadEvolutionMaterial();
                       
            LoadWorld();

            LoadFishActivity();
            
            LoadCommonEnv();

            LoadAquarium();            

            // Fills m_tbFishNextStateDic from TB_FISH_STATE. GetFishState and
            // GetFishFeverRandomState read only this container.
            LoadFishStateTension();            

            LoadFaceBookReward();

            LoadGameLevel();

            LoadStore();

            LoadPackageItem();

            LoadPackage();            

            // Builds m_sevenGradeFishList from the set left by LoadFishGrade. If it ran earlier,
            // that list would stay empty and getWeeklyFishes would have nothing to draw from.
            LoadFishRare();

            LoadMapFishRare();
            
            LoadFishProbability();

            LoadFishGradeProbability();

            LoadAdsReward();

            LoadShop();

            LoadCoupon();

            LoadMoreGames();

            LoadMoreGamesReward();

            // Also fills m_tbRouletteIds in the same pass, in file order.
            LoadRoulette();

            LoadDailyRankingReward();

            LoadWeeklyRankingReward();

            LoadCountryFlag();

            LoadAttendanceReward();

            LoadDefaultInventoryItem();
            
            // Set only after every loader has returned. If a loader throws, m_load stays false
            // while earlier tables already hold rows, so a plain UnLoad would skip them.
            // LoadPatchFile's catch block handles this case.
            m_load = true;
		}
	}
    
    /// <summary>
    /// 패치 파일 로드
    /// </summary>
    /// <param name="filePath"></param>
    /// <returns></returns>
    public bool LoadPatchFile(string filePath)
    {
        // Patch mode and path must be set before Load runs. Every loader gets its text through
        // LoadTable, which checks m_isPatch at the moment it is called.
        m_isPatch = true;
        m_PatchDataPath = filePath;
        try
        {            
            // Loaded tables are emptied first. Load on its own would return immediately because
            // m_load is still true.
            if (m_load)
            {
                UnLoad();            
                Load();
            }
            else
            {
                Load();
            }

            // True means every table was read and parsed from the patch folder without an
            // exception.
            return true;
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
            // A failed Load leaves m_load false and some tables partly filled. Forcing it to true
            // makes the following UnLoad replace every container instead of skipping the work.
            m_load = true;
            UnLoad();
            // Leaves patch mode so the reload below reads the built-in Resources tables again; the
            // method then returns false. An exception thrown by this second Load is not caught
            // here and reaches the caller.
            m_isPatch = false;            
            Load();
        }

        return false;
    }

    /// <summary>
    /// Assigns new containers instead of calling Clear on the old ones. Lists, rows and enumerators
    /// that callers got earlier keep referring to the previous data and are not invalidated.
    /// </summary>
    public void UnLoad()
    {
        if (m_load)
        {                   
            m_tbMapDic = new Dictionary<long, TBMap>();

            m_tbFishDic = new Dictionary<long, TBFish>();

            m_tbEventJumpFishDic = new Dictionary<long, TBEventJumpFish>();

            m_tbFishGradeDic = new Dictionary<long, TBFishGrade>();
            
            m_tbRodDic = new Dictionary<long, TBRod>();

            m_tbRodEnchantDic = new Dictionary<long, TBRodEnchant>();

            m_tbReelDic = new Dictionary<long, TBReel>();

            m_tbReelEnchantDic = new Dictionary<long, TBReelEnchant>();

            m_tbFishLineDic = new Dictionary<long, TBFishLine>();

            m_tbFishBaitDic = new Dictionary<long, TBFishBait>();

            m_tbGroundBaitDic = new Dictionary<long, TBGroundBait>();

            m_tbTicketDic = new Dictionary<long, TBTicket>();

            m_tbWaterScaleDic = new Dictionary<long, TBWaterScale>();

            m_tbFishBookDic = new Dictionary<long, TBFishBook>();

            m_tbStringDic = new Dictionary<string, TBString>();

            m_tbCurrencyDic = new Dictionary<long, TBCurrency>();

            m_tbEvolutionMaterialDic = new Dictionary<long, TBEvolutionMaterial>();
            
            m_tbWorldDic = new Dictionary<long, TBWorld>();

            m_tbFishActivityDic = new Dictionary<long, TBFishActivity>();

            m_tbTreasureChestDic = new Dictionary<long, TBTreasureChest>();

            m_tbCommonEnvDic = new Dictionary<string, TBCommonEnv>();

            m_tbAquariumDic = new Dictionary<long, TBAquarium>();

            m_tbFishNextStateDic = new Dictionary<long, List<FishRandomState>>();

            m_tbFaceBookRewardDic = new Dictionary<long, TBFaceBookReward>();

            m_tbGameLevelDic = new Dictionary<long, TBGameLevel>();

            m_tbStoreDic = new Dictionary<long, TBStore>();

            m_tbPackageItemDic = new Dictionary<long, TBPackageItem>();

            m_tbPackageDic = new Dictionary<long, TBPackage>();

            m_tbMapFishRareDic = new Dictionary<long, TBMapFishRare>();

            m_tbFishRareDic = new Dictionary<long, TBFishRare>();

            m_tbFishProbabilityDic = new Dictionary<long, TBFishProbability>();

            m_tbFishGradeProbabilityDic = new Dictionary<long, TBFishGradeProbability>();

            m_tbAdsRewardDic = new Dictionary<long, TBAdsReward>();

            m_tbShopDic = new Dictionary<long, TBShop>();

            m_tbCouponDic = new Dictionary<string, TBCoupon>();

            m_tbMoreGamesDic = new Dictionary<long, TBMoreGames>();

            m_tbMoreGamesRewardDic = new Dictionary<long, TBMoreGamesReward>();

            m_tbRouletteDic = new Dictionary<long, TBRoulette>();
            // The id list is rebuilt together with the roulette dictionary, so after the next Load
            // both describe the same rows.
            m_tbRouletteIds = new List<int>();

            m_tbDailyRankingRewardDic = new Dictionary<long, TBDailyRankingReward>();

            m_tbWeeklyRankingRewardDic = new Dictionary<long, TBWeeklyRankingReward>();

            m_tbCountryFlagDic = new Dictionary<string, TBCountryFlag>();

            m_tbAttendanceRewards = new List<TBAttendanceReward>();

            m_tbDefaultInventoryItemDic = new Dictionary<long, TBDefaultItem>();

            // Both grade-7 containers are reset. Otherwise a reload would append the same fish
            // indices to m_sevenGradeFishList a second time.
            m_sevenGradeFishHashSet = new HashSet<long>();

            m_sevenGradeFishList = new List<long>();

            // Clearing the flag is what allows the next Load call to refill the tables.
            m_load = false;
		}
	}
	#endregion

	#region tb_map
	/// <summary>
	/// tb_map
	/// </summary>
	private void LoadMap()
	{
        // Every loader follows this pattern: fetch the text by table name, split it into rows
        // addressed by column header, copy columns onto a row object, and store it. An empty
        // string from LoadTable is passed to Serialize unchanged.
        string text = LoadTable("TB_MAP");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBMap table = new TBMap();
            table.Idx = tanbleList[i].GetLong("idx");
            table.WorldIdx = tanbleList[i].GetLong("world_idx");
            table.FishBaitIdx = tanbleList[i].GetLong("fish_bait_idx");
            table.BossFish = tanbleList[i].GetLong("boss_fish");
            table.LimitLevel = tanbleList[i].GetLong("limit_level");
            table.Rewards = new List<TBMap.Reward>();

            // Reads four reward slots from columns reward_type_1 to reward_type_4, because j runs
            // from 1 while it is below 5. Each slot is added even when its cells are empty, so
            // Rewards always holds exactly four entries.
            for (int j = 1; j < 5; j++)
            {
                TBMap.Reward reward = new TBMap.Reward();
                reward.RewardType = tanbleList[i].GetString("reward_type_" + j);
                reward.RewardIdx = tanbleList[i].GetLong("reward_idx_" + j);
                reward.RewardCount = tanbleList[i].GetLong("reward_count_" + j);

                table.Rewards.Add(reward);
            }
            table.NameCode = tanbleList[i].GetString("name_code");
            table.UnityWorldFile = tanbleList[i].GetString("unity_world_file");
            table.MapFaraway = tanbleList[i].GetString("map_faraway");
            table.MapLand = tanbleList[i].GetString("map_land");
            table.InfoCode = tanbleList[i].GetString("info_code");
            table.HolePosX = tanbleList[i].GetLong("hole_pos_x");
            table.HolePosY = tanbleList[i].GetLong("hole_pos_y");
            table.SkyBoxImg = tanbleList[i].GetString("skybox_img");
            table.OceanWaterColor = tanbleList[i].GetString("ocean_water_color");
            table.OceanSurfaceColor = tanbleList[i].GetString("ocean_surface_color");

            // A repeated idx makes Dictionary.Add throw ArgumentException, which aborts the rest
            // of Load.
            m_tbMapDic.Add(table.Idx, table);
        }

    }

	/// <summary>
	/// tb_map
	/// </summary>
	/// <param name="id">index</param>
	public TBMap GetMap(long id)
	{
        // A missing idx logs an error and returns null, so callers need a null check.
        if (m_tbMapDic.ContainsKey(id) == true)
        {
            return m_tbMapDic[id];
        }

        Debug.LogError("tb_map: not exist key");
        return null;
	}

    public int GetMapCnt()
    {
        return m_tbMapDic.Count;
    }

    public List<long> GetMapIdxList()
    {
        List<long> mapIdxList = new List<long>();
        // Walks keys 1 to GetMapCnt() and reads each row's Idx. Rows are stored under their own
        // Idx, so with maps 1, 2 and 3 loaded this returns [1, 2, 3]. This depends on map keys
        // running 1 to N without gaps, because the indexer throws KeyNotFoundException for a
        // missing key.
        for (int i=1; i<= GetMapCnt(); i++)
        {
            long idx = m_tbMapDic[i].Idx;
            mapIdxList.Add(idx);
        }

        return mapIdxList;
    }

    #endregion

    #region tb_string
    /// <summary>
    /// tb_string
    /// </summary>
    private void LoadString()
    {
        string text = LoadTable("TB_STRING");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBString table = new TBString();
            table.Code = tanbleList[i].GetString("code");

            var languageTable = new Dictionary<string, string>();
            // Reads one column for each of the first 14 SupportLanguage values, obtained by
            // casting 0 to 13. The column header and the inner key are both the lowercased enum
            // name, which is the same key GetString later builds from
            // AppSettings.Instance.Language.
            for (var iter = 0; iter < 14; iter++)
            {
                var language = (SupportLanguage)iter;

                languageTable.Add(language.ToString().ToLower(), tanbleList[i].GetString(language.ToString().ToLower()));
            }

            table.Text = languageTable;

            // Unlike the other loaders, a repeated code is logged and skipped rather than thrown;
            // the first row with that code is kept.
            if (m_tbStringDic.ContainsKey(table.Code) == false)
            {
                m_tbStringDic.Add(table.Code, table);
            }
            else
            {
                Debug.LogError("tb_string: exist key:" + table.Code);
            }
        }
    }

    /// <summary>
    /// GetString
    /// </summary>
    /// <param name="code">코드</param>
    /// <returns></returns>
    public string GetString(string code)
    {
        if (m_tbStringDic.ContainsKey(code))
        {
            TBString tb = m_tbStringDic[code];

            // The lookup key is the current app language's enum name in lower case, matching the
            // keys built in LoadString.
            if (tb.Text.ContainsKey(AppSettings.Instance.Language.ToString().ToLower()))
            {
                var rtnTxt = tb.Text[AppSettings.Instance.Language.ToString().ToLower()];
                // An empty translation falls back to the kr column, prefixed with the current
                // language name in square brackets, so the fallback shows which language was
                // requested. If the kr key is absent, the indexer throws KeyNotFoundException.
                if (string.IsNullOrEmpty(rtnTxt))
                    return string.Format("[{0}]{1}", AppSettings.Instance.Language.ToString().ToLower(), tb.Text[SupportLanguage.kr.ToString().ToLower()]);
                return rtnTxt;
            }
        }

        // An unknown code, or a language with no key, is logged together with the language, and an
        // empty string is returned rather than null.
        Debug.LogError("tb_string: not exist key:" + code + "_" + AppSettings.Instance.Language.ToString());
        return string.Empty;
    }

    //언어별로 뽑지 않고 한국어만 뽑음
    public string GetDefaultOrString(string code)
    {
        // Uses the same lookup and the same kr fallback as GetString(code). The difference is that
        // an unknown code is returned unchanged and nothing is logged, so the result is never
        // empty for a missing code.
        if (m_tbStringDic.ContainsKey(code))
        {
            TBString tb = m_tbStringDic[code];

            if (tb.Text.ContainsKey(AppSettings.Instance.Language.ToString().ToLower()))
            {
                var rtnTxt = tb.Text[AppSettings.Instance.Language.ToString().ToLower()];
                if (string.IsNullOrEmpty(rtnTxt))
                    return string.Format("[{0}]{1}", AppSettings.Instance.Language.ToString().ToLower(), tb.Text[SupportLanguage.kr.ToString().ToLower()]);
                return rtnTxt;
            }
        }
        // Also reached when the code exists but the current language has no key in its Text
        // dictionary.
        return code;
    }

    public bool ExistString(string code)
    {
        return m_tbStringDic.ContainsKey(code);
    }

    /// <summary>
    /// GetString
    /// </summary>
    /// <param name="code">코드</param>
    /// <param name="supportLanguage">언어</param>
    /// <returns></returns>
    public string GetString(string code, SupportLanguage supportLanguage)
    {
        if (m_tbStringDic.ContainsKey(code))
        {
            TBString tb = m_tbStringDic[code];

            // This overload has no kr fallback: an empty cell for the requested language comes
            // back as an empty string.
            if (tb.Text.ContainsKey(supportLanguage.ToString().ToLower()))
            {
                return tb.Text[supportLanguage.ToString().ToLower()];
            }
        }

        Debug.LogError("tb_string: not exist key:" + code + "_" + supportLanguage.ToString().ToLower());
        return string.Empty;
    }

    /// <summary>
    /// A call whose second argument is a SupportLanguage binds to the overload above, not to this
    /// params version, because the exact-type parameter is the better match in C# overload
    /// resolution.
    /// </summary>
    public string GetString(string code, params object[] list)
    {

        try
        {
            string tempText = GetString(code);
            // The table text is used as a composite format string. For example, text "{0} gold"
            // with argument 5 gives "5 gold". A placeholder index beyond the supplied arguments
            // throws FormatException, which the catch block turns into an empty string.
            string rtn = string.Format(tempText, list);

            return rtn;
        }
        catch(Exception e)
        {
            Debug.Log(e.Message);
            return string.Empty;
        }
    }
     
    #endregion

    #region tb_fish
    /// <summary>
    /// tb_fish
    /// </summary>
    private void LoadFish()
    {
        string text = LoadTable("TB_FISH");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFish table = new TBFish();
            table.Idx = tanbleList[i].GetLong("idx");
            table.FishType = tanbleList[i].GetString("fish_type");
            table.Rare = tanbleList[i].GetLong("rare");
            table.UnityFile = tanbleList[i].GetString("unity_file");
            table.IconFile = tanbleList[i].GetString("icon_file");
            table.UnityScale = tanbleList[i].GetLong("scale");
            table.NameCode = tanbleList[i].GetString("name_code");

            // A repeated idx throws here and stops Load, just as in LoadMap.
            m_tbFishDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_fish
    /// </summary>
    /// <param name="id">index</param>
    public TBFish GetFish(long idx)
    {
        if (m_tbFishDic.ContainsKey(idx) == true)
        {
            return m_tbFishDic[idx];
        }

        // Logs through CDebug instead of Debug, but behaves like the other getters: null on a
        // miss.
        CDebug.error("tb_fish: not exist key:" + idx);
        return null;
    }

#endregion

#region tb_event_jump_fish
    private void LoadEventJumpFish()
    {
        string text = LoadTable("TB_EVENT_JUMP_FISH");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBEventJumpFish table = new TBEventJumpFish();
            table.Idx = tanbleList[i].GetLong("idx");
            table.FishIdx = tanbleList[i].GetLong("fish_idx");
            table.ActiveNormalizedTime = tanbleList[i].GetFloat("active_normalized_time");
            table.InactiveNormalizedTime = tanbleList[i].GetFloat("inactive_normalized_time");

            m_tbEventJumpFishDic.Add(table.Idx, table);
        }
    }

    /// <summary>
    /// Integer Random.Range excludes its upper bound, so the draw is 1 to Count; with 4 rows it
    /// picks 1, 2, 3 or 4. Keys are treated as row numbers starting at 1, so a table whose idx
    /// values skip numbers can make the lookup return null.
    /// </summary>
    public TBEventJumpFish getRandEventJumpFish()
    {
        // 1부터 시작.
        int rowId = UnityEngine.Random.Range(1, m_tbEventJumpFishDic.Count + 1);

        return getEventJumpFish(rowId);
    }

    public TBEventJumpFish getEventJumpFish(int eventJumpFishRowId)
    {
        // The log always names getRandEventJumpFish, even when this method is called directly with
        // a chosen row.
        CDebug.logFormat("getRandEventJumpFish rowId {0}", eventJumpFishRowId);
        TBEventJumpFish tBEventJumpFish;
        // A missing row returns null without an error log, unlike most getters in this class.
        if (!m_tbEventJumpFishDic.TryGetValue(eventJumpFishRowId, out tBEventJumpFish))
        {
            return null;
        }
        return tBEventJumpFish;
    }
#endregion

    /// <summary>
    /// 재료만 반환함
    /// </summary>
    /// <returns></returns>
    public List<TBFish> GetMaterialList()
    {
        List<TBFish> materialList = new List<TBFish>();

        if(m_tbFishDic.Count > 0)
        {
            foreach (KeyValuePair<long, TBFish> item in m_tbFishDic)
            {
                // A material fish is one whose fish_type cell is exactly "m", compared
                // case-sensitively. The result is a new list, empty when no fish are loaded or
                // none match.
                if(item.Value.FishType == "m")
                {
                    materialList.Add(item.Value);
                }
            }
        }

        return materialList;
    }

#region tb_fish_grade
    private void LoadFishGrade()
    {
        string text = LoadTable("TB_FISH_GRADE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishGrade table = new TBFishGrade();
            table.Idx = tanbleList[i].GetLong("idx");
            table.FishIdx = tanbleList[i].GetLong("fish_idx");
            table.Grade = tanbleList[i].GetLong("grade");
            table.Provocation = tanbleList[i].GetLong("provocation");
            table.Hp = tanbleList[i].GetLong("hp");
            table.Exp = tanbleList[i].GetLong("exp");
            table.MinSize = tanbleList[i].GetLong("min_size");
            table.MaxSize = tanbleList[i].GetLong("max_size");
            table.Gold = tanbleList[i].GetLong("gold");
            table.GrowthValue = tanbleList[i].GetLong("growth_value");
            table.GrowTime = tanbleList[i].GetLong("grow_time");
            table.MaxRewardType = tanbleList[i].GetString("max_reward_type");
            table.MaxRewardAmount = tanbleList[i].GetLong("max_reward_amount");
            table.SpawnMin = tanbleList[i].GetLong("spawn_min");
            table.SpawnMax = tanbleList[i].GetLong("spawn_max");
            table.FishStateGroupIdx = tanbleList[i].GetLong("fish_state_group_idx");
            // Records grade-7 rows by their fish idx. LoadFishRare later matches these
            // values against its fish_idx columns and then clears the set.
            if(table.Grade == 7L)
            {
                m_sevenGradeFishHashSet.Add(table.FishIdx);
            }

            // Keyed by the grade row's own idx. The fish idx and grade are looked up later by
            // scanning, not by key.
            m_tbFishGradeDic.Add(table.Idx, table);
        }

    }

	/// <summary>
	/// 물고기 성장단계 리스트 반환
	/// </summary>
	/// <param name="idx">겉모습?물고기 인덱스</param>
	public TBFishGrade GetFishGrade(long idx)
    {
        // The key is the tb_fish_grade row idx. To search by fish and grade, use the two-argument
        // overload.
        if (m_tbFishGradeDic.ContainsKey(idx) == true)
        {
            return m_tbFishGradeDic[idx];
        }

        CDebug.error("tb_fish_grade: not exist fishidx:" + idx);
        return null;
    }

    /// <summary>
    /// 물고기 성장단계 리스트 반환
    /// </summary>
    /// <param name="idx">겉모습?물고기 인덱스</param>
    public TBFishGrade GetFishGrade(long fishIdx, long grade)
    {
        // Linear scan in dictionary enumeration order. If several rows share the same fishIdx and
        // grade, only the first one found is returned.
        foreach (KeyValuePair<long, TBFishGrade> keyValue in m_tbFishGradeDic)
        {
            if (keyValue.Value.FishIdx == fishIdx && keyValue.Value.Grade == grade)
            {
                return keyValue.Value;
            }
        }

        CDebug.error("tb_fish_grade: not exist fishidx:" + fishIdx + " grade:" + grade);
        return null;
    }

    /// <summary>
    /// 물고기 성장단계 리스트 반환
    /// </summary>
    /// <param name="idx">겉모습?물고기 인덱스</param>
    /// <returns></returns>
    public List<TBFishGrade> GetFishGradesByFishIdx(long fishIdx)
    {
        // Collects every grade row of one fish in dictionary enumeration order, which is not
        // sorted by Grade. An unknown fish gives an empty list, never null.
        List<TBFishGrade> gradeList = new List<TBFishGrade>();

        foreach (KeyValuePair<long, TBFishGrade> keyValue in m_tbFishGradeDic)
        {
            if (keyValue.Value.FishIdx == fishIdx)
            {                
                gradeList.Add(keyValue.Value);
            }
        }

        return gradeList;
    }

    #endregion

    #region tb_rod
    /// <summary>
    /// tb_rod
    /// </summary>
    private void LoadRod()
    {
        string text = LoadTable("TB_ROD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBRod table = new TBRod();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Rare = tanbleList[i].GetLong("rare");
            table.MaxLevel = tanbleList[i].GetLong("max_level");
            table.UnityFileRod = tanbleList[i].GetString("unity_file_rod");
            table.UnityTextureRod = tanbleList[i].GetString("unity_texture_rod");
            table.UnityFileGrip = tanbleList[i].GetString("unity_file_grip");
            table.UnityTextureGrip = tanbleList[i].GetString("unity_texture_grip");
            table.NameCode = tanbleList[i].GetString("name_code");
            // NextIdx links this rod row to another rod row. It is stored exactly as read and not
            // checked against the table.
            table.NextIdx = tanbleList[i].GetLong("next_idx");                       

            m_tbRodDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_rod
    /// </summary>
    /// <param name="id">index</param>
    public TBRod GetRod(long idx)
    {
        if (m_tbRodDic.ContainsKey(idx) == true)
        {
            return m_tbRodDic[idx];
        }

        Debug.LogError("tb_rod: not exist key:" + idx);
        return null;
    }
    #endregion

    #region tb_rod_enchant
    /// <summary>
    /// tb_rod_enchant
    /// </summary>
    private void LoadRodEnchant()
    {
        string text = LoadTable("TB_ROD_ENCHANT");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBRodEnchant table = new TBRodEnchant();
            table.Idx = tanbleList[i].GetLong("idx");
            table.RodIdx = tanbleList[i].GetLong("rod_idx");
            table.Level = tanbleList[i].GetLong("level");
            table.Durability = tanbleList[i].GetLong("durability");
            table.Damage = tanbleList[i].GetLong("damage");
            table.SellPrice = tanbleList[i].GetLong("sell_price");
            table.RepairPrice = tanbleList[i].GetLong("repair_price");
            // Each enchant row carries three material options read from the n_, p_ and m_ column
            // groups. Each option is a ptg value, a material idx and a material count.
            table.NPtg = tanbleList[i].GetLong("n_ptg");
            table.NMatIdx = tanbleList[i].GetLong("n_mat_idx");
            table.NMatCount = tanbleList[i].GetLong("n_mat_count");
            table.PPtg = tanbleList[i].GetLong("p_ptg");
            table.PMatIdx = tanbleList[i].GetLong("p_mat_idx");
            table.PMatCount = tanbleList[i].GetLong("p_mat_count");
            table.MPtg = tanbleList[i].GetLong("m_ptg");
            table.MMatIdx = tanbleList[i].GetLong("m_mat_idx");
            table.MMatCount = tanbleList[i].GetLong("m_mat_count");
            table.OptionGrade = tanbleList[i].GetString("option_grade");
            table.OptionRare = tanbleList[i].GetString("option_rare");
            table.OptionPowerSkill = tanbleList[i].GetLong("option_power_skill");
            table.NextIdx = tanbleList[i].GetLong("next_idx");                            

            m_tbRodEnchantDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_rod_enchant
    /// </summary>
    /// <param name="rodIdx">tb_rod idx</param>
    /// <param name="id">강화 level</param>
    public TBRodEnchant GetRodEnchant(long idx)
    {
        // Keyed by the enchant row idx, not by rod idx; the rod-and-level overload below searches
        // by those two columns.
        if (m_tbRodEnchantDic.ContainsKey(idx) == true)
        {
            return m_tbRodEnchantDic[idx];
        }

        Debug.LogError("tb_rod_enchant: not exist rod:" + idx);
        return null;
    }

    public bool GetEnableRodEnchant(long idx)
    {
        bool chk = false;

        TBRodEnchant prodRodEnchant = GetRodEnchant(idx);
        // A positive NextIdx means another enchant row follows this one. Zero or a negative value
        // gives false.
        if (prodRodEnchant.NextIdx > 0)
        {
            chk = true;
        }

        return chk;
    }

    /// <summary>
    /// tb_rod_enchant
    /// </summary>
    /// <param name="rodIdx">tb_rod idx</param>
    /// <param name="id">강화 level</param>
    public TBRodEnchant GetRodEnchant(long rodIdx , long level)
    {
        // Scans keys 1 to Count for the row that matches both rod and level; the first match wins.
        // This depends on enchant keys running 1 to N, because the indexer throws
        // KeyNotFoundException for a missing key.
        for (long i = 1; i <= m_tbRodEnchantDic.Count; i++)
        {
            if (m_tbRodEnchantDic[i].RodIdx == rodIdx && m_tbRodEnchantDic[i].Level == level)
            {
                return m_tbRodEnchantDic[i];
            }
        }

        Debug.LogError("tb_rod_strengthen: not exist rod:" + rodIdx);
        return null;
    }

    #endregion

    #region tb_fish_line
    /// <summary>
    /// tb_fish_line
    /// </summary>
    private void LoadFishLine()
    {
        string text = LoadTable("TB_FISH_LINE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishLine table = new TBFishLine();
            table.Idx = tanbleList[i].GetLong("idx");
            // These numeric columns are read with GetInt, while most other tables read numbers
            // with GetLong.
            table.Rare = tanbleList[i].GetInt("rare");
            table.Damage = tanbleList[i].GetInt("damage");
            table.Length = tanbleList[i].GetInt("length");
            table.Durability = tanbleList[i].GetInt("durability");
            table.SellPrice = tanbleList[i].GetInt("sell_price");
            table.UnityFile = tanbleList[i].GetString("unity_file");
            table.NameCode = tanbleList[i].GetString("name_code");

            m_tbFishLineDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_fish_line
    /// </summary>
    /// <param name="id">index</param>
    public TBFishLine GetFishLine(long idx)
    {
        if (m_tbFishLineDic.ContainsKey(idx) == true)
        {
            return m_tbFishLineDic[idx];
        }

        Debug.LogError("tb_fish_line: not exist key:" + idx);
        return null;
    }

    #endregion


    #region tb_reel
    /// <summary>
    /// tb_reel
    /// </summary>
    private void LoadReel()
    {
        string text = LoadTable("TB_REEL");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBReel table = new TBReel();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Rare = tanbleList[i].GetLong("rare");
            table.ReelType = tanbleList[i].GetString("reel_type");
            table.MaxLevel = tanbleList[i].GetLong("max_level");
            table.UnityFileReel = tanbleList[i].GetString("unity_file_reel");
            table.UnityTextureReelBody = tanbleList[i].GetString("unity_texture_reel_body");
            table.UnityTextureReelHandle = tanbleList[i].GetString("unity_texture_reel_handle");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.NextIdx = tanbleList[i].GetLong("next_idx");

            m_tbReelDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_reel
    /// </summary>
    /// <param name="id">index</param>
    public TBReel GetReel(long idx)
    {
        if (m_tbReelDic.ContainsKey(idx) == true)
        {
            return m_tbReelDic[idx];
        }

        Debug.LogError("tb_reel: not exist key:" + idx);
        return null;
    }
    #endregion

    #region tb_reel_enchant

    private void LoadReelEnchant()
    {
        string text = LoadTable("TB_REEL_ENCHANT");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBReelEnchant table = new TBReelEnchant();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ReelIdx = tanbleList[i].GetLong("reel_idx");
            table.Level = tanbleList[i].GetLong("level");
            table.Durability = tanbleList[i].GetLong("durability");
            table.Damage = tanbleList[i].GetLong("damage");
            table.LineLength = tanbleList[i].GetLong("line_length");
            table.SellPrice = tanbleList[i].GetLong("sell_price");
            table.RepairPrice = tanbleList[i].GetLong("repair_price");
            table.NPtg = tanbleList[i].GetLong("n_ptg");
            table.NMatIdx = tanbleList[i].GetLong("n_mat_idx");
            table.NMatCount = tanbleList[i].GetLong("n_mat_count");
            table.PPtg = tanbleList[i].GetLong("p_ptg");
            table.PMatIdx = tanbleList[i].GetLong("p_mat_idx");
            table.PMatCount = tanbleList[i].GetLong("p_mat_count");
            table.MPtg = tanbleList[i].GetLong("m_ptg");
            table.MMatIdx = tanbleList[i].GetLong("m_mat_idx");
            table.MMatCount = tanbleList[i].GetLong("m_mat_count");
            table.OptionGold = tanbleList[i].GetLong("option_gold");
            table.OptionExp = tanbleList[i].GetLong("option_exp");
            table.OptionFeverSkill = tanbleList[i].GetLong("option_fever_skill");
            table.NextIdx = tanbleList[i].GetLong("next_idx");

            m_tbReelEnchantDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_reel_enchant
    /// </summary>
    /// <param name="reelIdx">tb_reel idx</param>
    /// <param name="id">강화 level</param>
    public TBReelEnchant GetReelEnchant(long idx)
    {
        if (m_tbReelEnchantDic.ContainsKey(idx) == true)
        {
            return m_tbReelEnchantDic[idx];
        }

        Debug.LogError("tb_reel_enchant: not exist reel:" + idx);
        return null;
    }

    public bool GetEnableReelEnchant(long reelIdx)
    {
        bool chk = false;
        
        TBReelEnchant pReelEnchant = GetReelEnchant(reelIdx);
        // Same rule as GetEnableRodEnchant: true only when the row's NextIdx is greater than zero.
        if (pReelEnchant.NextIdx > 0)
        {
            chk = true;
        }

        return chk;
    }

    /// <summary>
    /// tb_reel_enchant
    /// </summary>
    /// <param name="reelIdx">tb_reel idx</param>
    /// <param name="id">강화 level</param>
    public TBReelEnchant GetReelEnchant(long reelIdx, long level)
    {
        // Same key-walking search as the rod version: keys 1 to Count, match on reel and level,
        // first match returned.
        for (long i = 1; i <= m_tbReelEnchantDic.Count; i++)
        {
            if (m_tbReelEnchantDic[i].ReelIdx == reelIdx && m_tbReelEnchantDic[i].Level == level)
            {
                return m_tbReelEnchantDic[i];
            }
        }

        Debug.LogError("tb_reel_strengthen: not exist reel:" + reelIdx);
        return null;
    }

    #endregion

    #region tb_fish_bait
    /// <summary>
    /// tb_fish_bait
    /// </summary>
    private void LoadFishBait()
    {
        string text = LoadTable("TB_FISH_BAIT");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishBait table = new TBFishBait();
            table.Idx = tanbleList[i].GetLong("idx");
            table.SellPrice = tanbleList[i].GetLong("sell_price");
            table.UnityFile = tanbleList[i].GetString("unity_file");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.OptionGrade = tanbleList[i].GetString("option_grade");
            table.OptionRare = tanbleList[i].GetString("option_rare");

            m_tbFishBaitDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_fish_bait
    /// </summary>
    /// <param name="id">index</param>
    public TBFishBait GetFishBait(long idx)
    {
        if (m_tbFishBaitDic.ContainsKey(idx) == true)
        {
            return m_tbFishBaitDic[idx];
        }

        Debug.LogError("tb_fish_bait: not exist key:" + idx);
        return null;
    }

    #endregion
    #region tb_ground_bait
    /// <summary>
    /// tb_ground_bait
    /// </summary>
    private void LoadGroundBait()
    {
        string text = LoadTable("TB_GROUND_BAIT");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBGroundBait table = new TBGroundBait();
            table.Idx = tanbleList[i].GetLong("idx");
            // grade_up and unique_up are stored as read; nothing in this class applies them.
            table.GradeUp = tanbleList[i].GetLong("grade_up");
            table.UniqueUp = tanbleList[i].GetLong("unique_up");
            table.SellPrice = tanbleList[i].GetLong("sell_price");
            table.UnityFile = tanbleList[i].GetString("unity_file");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.OptionGrade = tanbleList[i].GetString("option_grade");
            table.OptionRare = tanbleList[i].GetString("option_rare");

            m_tbGroundBaitDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_ground_bait
    /// </summary>
    /// <param name="id">index</param>
    public TBGroundBait GetGroundBait(long idx)
    {
        if (m_tbGroundBaitDic.ContainsKey(idx) == true)
        {
            return m_tbGroundBaitDic[idx];
        }

        Debug.LogError("tb_ground_bait: not exist key:" + idx);
        return null;
    }

    #endregion
    #region tb_ticket
    /// <summary>
    /// tb_ticket
    /// </summary>
    private void LoadTicket()
    {
        string text = LoadTable("TB_TICKET");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBTicket table = new TBTicket();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Type = tanbleList[i].GetLong("type");
            table.Value = tanbleList[i].GetLong("value");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.InfoCode = tanbleList[i].GetString("info_code");
            table.UnityFile = tanbleList[i].GetString("unity_file");

            m_tbTicketDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_ticket
    /// </summary>
    /// <param name="id">index</param>
    public TBTicket GetTicket(long idx)
    {
        if (m_tbTicketDic.ContainsKey(idx) == true)
        {
            return m_tbTicketDic[idx];
        }

        Debug.LogError("tb_ticket: not exist key:" + idx);
        return null;
    }
    /// <summary>
    /// 타입으로 tb_ticket을 불러옴
    /// </summary>
    /// <param name="type">type</param>
    /// <returns></returns>
    public List<TBTicket> GetTicketType(long type)
    {
        List<TBTicket> tickettype = new List<TBTicket>();

        // Returns every ticket whose type equals the argument, in dictionary order. An empty table
        // or no match gives an empty list, never null.
        if (m_tbTicketDic.Count > 0)
        {
            foreach (KeyValuePair<long, TBTicket> item in m_tbTicketDic)
            {
                if (item.Value.Type == type)
                {
                    tickettype.Add(item.Value);
                }
            }
        }

        return tickettype;
    }

    #endregion


    #region tb_water_scale
    /// <summary>
    /// tb_water_scale
    /// </summary>
    private void LoadWaterScale()
    {
        string text = LoadTable("TB_WATER_SCALE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBWaterScale table = new TBWaterScale();
            table.Idx = tanbleList[i].GetLong("idx");
            table.StartMul = tanbleList[i].GetLong("start_mul");
            table.StartTides = tanbleList[i].GetLong("start_tides");
            table.MinBitTime = tanbleList[i].GetLong("min_bit_time");
            table.MaxBitTime = tanbleList[i].GetLong("max_bit_time");
            // standard_time is kept as text; nothing here parses it.
            table.StandardTime = tanbleList[i].GetString("standard_time");

            m_tbWaterScaleDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_water_scale
    /// </summary>
    /// <param name="id">index</param>
    public TBWaterScale GetWaterScale(long idx)
    {
        if (m_tbWaterScaleDic.ContainsKey(idx) == true)
        {
            return m_tbWaterScaleDic[idx];
        }

        Debug.LogError("tb_water_scale: not exist key:" + idx);
        return null;
    }

    #endregion

    #region tb_fish_book
    /// <summary>
    /// tb_fish_book
    /// </summary>
    private void LoadFishBook()
    {
        string text = LoadTable("TB_FISH_BOOK");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishBook table = new TBFishBook();
            table.Idx = tanbleList[i].GetLong("idx");
            table.MapIdx = tanbleList[i].GetLong("map_idx");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.FishIdxs = new List<long>();

            // Fish columns are numbered from 0 (fish_idx_0 to fish_idx_2), while reward columns
            // start at 1. All three fish slots are stored, zeros included; GetFishBookListCount
            // later skips the zeros.
            for (int j = 0; j < 3; j++) //최대 3 마리 까지
            {
                table.FishIdxs.Add(tanbleList[i].GetLong("fish_idx_" + j));
            }

            table.Rewards = new List<TBFishBook.Reward>();

            // Seven reward slots, reward_type_1 to reward_type_7, are always stored, even when
            // their cells are empty.
            for (int j = 1; j <= 7; j++) //최대 7 별점 까지
            {
                TBFishBook.Reward reward = new TBFishBook.Reward();
                reward.RewardType = tanbleList[i].GetString("reward_type_" + j);
                reward.RewardIdx = tanbleList[i].GetLong("reward_idx_" + j);
                reward.RewardCount = tanbleList[i].GetLong("reward_count_" + j);

                table.Rewards.Add(reward);
            }

            m_tbFishBookDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_fish_book
    /// </summary>
    /// <param name="id">index</param>
    public TBFishBook GetFishBook(long idx)
    {
        if (m_tbFishBookDic.ContainsKey(idx) == true)
        {
            return m_tbFishBookDic[idx];
        }

        Debug.LogError("tb_fish_book: not exist key:" + idx);
        return null;
    }



    /// <summary>
    /// Returns the first book on the map whose fish list contains fishIdx, or null with no log. The
    /// int mapIdx is widened to long for the comparison.
    /// </summary>
    public TBFishBook GetFishBook(int mapIdx, long fishIdx)
    {
        
        foreach (KeyValuePair<long, TBFishBook> kv in m_tbFishBookDic)
        {
            TBFishBook table =  kv.Value;

            if (table.MapIdx == mapIdx)
            {
                if (table.FishIdxs.Exists(x => x == fishIdx))
                {
                    return table;
                }            
            }
        }

        return null;
    }

    public List<TBFishBook> GetFishBookList(long mapIdx)
    {
        List<TBFishBook> bookList = new List<TBFishBook>();

        foreach (KeyValuePair<long, TBFishBook> kv in m_tbFishBookDic)
        {
            TBFishBook table = kv.Value;

            if (table.MapIdx == mapIdx)
            {
                bookList.Add(table);
            }
        }

        return bookList;
    }

    public int GetFishBookListCount(long mapIdx)
    {
        List<TBFishBook> bookList = GetFishBookList(mapIdx);

        // Counts nonzero fish slots across all books of the map. For example, books holding [5, 0,
        // 0] and [7, 8, 0] give 3. An unknown map gives 0.
        int bookCount = 0;
        for(int i=0; i< bookList.Count; i++)
        {
            List<long> fishIdxs = bookList[i].FishIdxs;

            for (int j=0; j< fishIdxs.Count; j++)
            {
                long fishIdx = fishIdxs[j];
                if(fishIdx != 0)
                { 
                    bookCount += 1;
                }
            }
        }

        return bookCount;
    }

    #endregion

    #region tb_currency
    /// <summary>
    /// tb_currency
    /// </summary>
    private void LoadCurrency()
    {
        string text = LoadTable("TB_CURRENCY");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBCurrency table = new TBCurrency();
            table.Idx = tanbleList[i].GetLong("idx");
            table.UnityFile = tanbleList[i].GetString("unity_file");
            table.NameCode = tanbleList[i].GetString("name_code");

            m_tbCurrencyDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_currency
    /// </summary>
    /// <param name="id">index</param>
    public TBCurrency GetCurrency(long idx)
    {
        if (m_tbCurrencyDic.ContainsKey(idx) == true)
        {
            return m_tbCurrencyDic[idx];
        }

        Debug.LogError("tb_currency: not exist key:" + idx);
        return null;
    }

    #endregion
    #region tb_evolution_material
    /// <summary>
    /// tb_evolution_material
    /// </summary>
    private void LoadEvolutionMaterial()
    {
        string text = LoadTable("TB_EVOLUTION_MATERIAL");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBEvolutionMaterial table = new TBEvolutionMaterial();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemIdx = tanbleList[i].GetLong("item_idx");
            table.NextIdx = tanbleList[i].GetLong("next_idx");
            table.MaterialList = new List<TBEvolutionMaterial.Material>();

            // Four material slots, material_idx_1 to material_idx_4, are always added, even when
            // their cells are empty.
            for (int j = 1; j < 5; j++)
            {
                TBEvolutionMaterial.Material material = new TBEvolutionMaterial.Material();
                material.MaterialIdx = tanbleList[i].GetLong("material_idx_" + j);
                material.MaterialCount = tanbleList[i].GetLong("material_count_" + j);

                table.MaterialList.Add(material);
            }

            //둘중 하나만...
            TBEvolutionMaterial.MaterialItem materialItem = new TBEvolutionMaterial.MaterialItem();
            // Besides the four materials, each row carries a single extra item requirement with
            // its own type, idx and count.
            materialItem.MaterialItemType = tanbleList[i].GetString("material_item_type");
            materialItem.MaterialItemIdx = tanbleList[i].GetLong("material_item_idx");
            materialItem.MaterialItemCount = tanbleList[i].GetLong("material_item_count");

            table.MaterialItemList = materialItem;

            m_tbEvolutionMaterialDic.Add(table.Idx, table);
        }

    }

    public TBEvolutionMaterial GetEvolutionMaterial(string itemType, long itemIdx)
    {
        // Scans keys 1 to Count and matches on item type and item idx; the first match is
        // returned. This depends on keys running without gaps, because the indexer throws for a
        // missing key.
        for (long i = 1; i <= m_tbEvolutionMaterialDic.Count; i++)
        {
            if (m_tbEvolutionMaterialDic[i].ItemType == itemType 
                && m_tbEvolutionMaterialDic[i].ItemIdx == itemIdx)
            {
                return m_tbEvolutionMaterialDic[i];
            }
        }

        Debug.LogError("tb_evolution_material: not exist material:" + itemType + itemIdx);
        return null;
    }

    /// <summary>
    /// Returns the struct enumerator of the dictionary that is current at the time of the call.
    /// After UnLoad it keeps walking the old, replaced instance.
    /// </summary>
    public Dictionary<long, TBEvolutionMaterial>.Enumerator GetEvolutionMaterialEnumerator()
    {
        return m_tbEvolutionMaterialDic.GetEnumerator();
    }

    #endregion

    #region tb_world
    /// <summary>
    /// tb_world
    /// </summary>
    private void LoadWorld()
    {
        string text = LoadTable("TB_WORLD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBWorld table = new TBWorld();
            table.Idx = tanbleList[i].GetLong("idx");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.WorldMapBg = tanbleList[i].GetString("worldmap_bg");
            // rankingId groups several worlds under one ranking; getRankingWorldNames filters on
            // this value.
            table.rankingId = tanbleList[i].GetLong("ranking_id");

            m_tbWorldDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_world
    /// </summary>
    /// <param name="id">index</param>
    public TBWorld GetWorld(long idx)
    {
        if (m_tbWorldDic.ContainsKey(idx) == true)
        {
            return m_tbWorldDic[idx];
        }

        Debug.LogError("tb_world: not exist key:" + idx);
        return null;
    }

    #endregion
    #region tb_fish_activity
    /// <summary>
    /// tb_fish_activity
    /// </summary>
    private void LoadFishActivity()
    {
        string text = LoadTable("TB_FISH_ACTIVITY");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishActivity table = new TBFishActivity();
            table.Idx = tanbleList[i].GetLong("idx");
            table.MapIdx = tanbleList[i].GetLong("map_idx");
            table.Mul = tanbleList[i].GetLong("mul");
            table.Activity = tanbleList[i].GetLong("activity");

            m_tbFishActivityDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_fish_activity
    /// </summary>
    /// <param name="id">index</param>
    public TBFishActivity GetFishActivity(long mapIdx, long mul)
    {

        // Scans keys 1 to Count for the first row that matches both map and mul. This depends on
        // keys without gaps, and the log reports only mapIdx.
        for (long i = 1; i <= m_tbFishActivityDic.Count; i++)
        {
            if (m_tbFishActivityDic[i].MapIdx == mapIdx && m_tbFishActivityDic[i].Mul == mul)
            {
                return m_tbFishActivityDic[i];
            }
        }

        Debug.LogError("tb_fish_activity: not exist activity:" + mapIdx);
        return null;
    }
    #endregion

    #region tb_treasure_chest
    /// <summary>
    /// tb_treasure_chest
    /// </summary>
    private void LoadTreasureChest()
    {
        string text = LoadTable("TB_TREASURE_CHEST");
        List<ExcelTabText.TableRow> tableList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tableList.Count; i++)
        {
            TBTreasureChest table = new TBTreasureChest();
            table.Idx = tableList[i].GetLong("idx");
            table.ChestType = tableList[i].GetString("chest_type");
            table.ItemType = tableList[i].GetString("item_type");
            table.ItemIdx = tableList[i].GetLong("item_idx");
            table.ItemCount = tableList[i].GetLong("item_count");
            // ptg is stored as read; no totals or normalisation are computed here.
            table.Ptg = tableList[i].GetLong("ptg");

            m_tbTreasureChestDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// 상자 타입 별에 따른 List
    /// </summary>
    /// <param name="id">index</param>
    public List<TBTreasureChest> GetTreasureChestList(string chestType)
    {
        List<TBTreasureChest> tbTreasureChestList = new List<TBTreasureChest>();

        foreach (KeyValuePair<long, TBTreasureChest> keyValue in m_tbTreasureChestDic)
        {
            if (keyValue.Value.ChestType == chestType)
            {
                tbTreasureChestList.Add(keyValue.Value);
            }
        }

        return tbTreasureChestList;
    }

    #endregion

    #region tb_common_env
    /// <summary>
    /// tb_common_env
    /// </summary>
    private void LoadCommonEnv()
    {
        string text = LoadTable("TB_COMMON_ENV");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBCommonEnv table = new TBCommonEnv();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Code = tanbleList[i].GetString("code");
            table.Value = tanbleList[i].GetString("value");
            // Keyed by code; idx is stored but not used as the key. A repeated code throws on Add.
            m_tbCommonEnvDic.Add(table.Code, table);
        }

    }

    /// <summary>
    /// tb_common_env
    /// </summary>
    /// <param name="code">코드</param>
    public int GetGlobalInt(string code)
    {
        if (m_tbCommonEnvDic.ContainsKey(code) == true)
        {
            // Convert.ToInt32 throws FormatException for a value that is not an integer; a null
            // value gives 0.
            return Convert .ToInt32(m_tbCommonEnvDic[code].Value);
        }

        // A missing code logs and returns 0, which the caller cannot tell apart from a stored 0.
        Debug.LogError("tb_common_env: not exist key:" + code);
        return 0;
    }

    public string GetGlobalStr(string code)
    {
        if (m_tbCommonEnvDic.ContainsKey(code) == true)
        {
            return m_tbCommonEnvDic[code].Value;
        }

        Debug.LogError("tb_common_env: not exist key:" + code);
        return string.Empty;
    }
    
    public int GetGlobalRange(string code)
    {
        string globalStr = GetGlobalStr(code);
        string[] vals = globalStr.Split(new char[] { '|'});

        // Expects a value such as "3|5", whose two parts are inclusive bounds. The +1 offsets
        // Random.Range's exclusive integer maximum, so "3|5" yields 3, 4 or 5. A value without a
        // '|' has no vals[1], and reading it throws IndexOutOfRangeException.
        int randVal = UnityEngine.Random.Range(Convert .ToInt32(vals[0]), Convert.ToInt32(vals[1]) + 1);

        return randVal;
    }

    #endregion

    #region tb_aquarium
    /// <summary>
    /// tb_aquarium
    /// </summary>
    private void LoadAquarium()
    {
        string text = LoadTable("TB_AQUARIUM");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBAquarium table = new TBAquarium();
            table.Idx = tanbleList[i].GetLong("idx");
            table.DefaultScale = tanbleList[i].GetLong("default_scale");
            table.MaxScale = tanbleList[i].GetLong("max_scale");
            table.PriceType = tanbleList[i].GetString("price_type");
            table.Price = tanbleList[i].GetLong("price");
            table.AddPriceType = tanbleList[i].GetString("add_price_type");
            table.AddPrice = tanbleList[i].GetLong("add_price");
            table.NameCode = tanbleList[i].GetString("name_code");

            m_tbAquariumDic.Add(table.Idx, table);
        }

    }

    /// <summary>
    /// tb_aquarium
    /// </summary>
    /// <param name="id">index</param>
    public TBAquarium GetAquarium(long idx)
    {
        if (m_tbAquariumDic.ContainsKey(idx) == true)
        {
            return m_tbAquariumDic[idx];
        }

        Debug.LogError("tb_aquarium: not exist key:" + idx);
        return null;
    }

    public List<long> GetAquariumIdxList()
    {
        List<long> aquariumIdxList = new List<long>();
        for (int i = 1; i <= m_tbAquariumDic.Count; i++)
        {
            long idx = m_tbAquariumDic[i].Idx;
            aquariumIdxList.Add(idx);
        }

        return aquariumIdxList;
    }

    public int GetAquariumCnt()
    {
        return m_tbAquariumDic.Count;
    }

    #endregion

    #region load table
    /// <summary>
    /// load
    /// </summary>
    /// <param name="fileName">파일 이름</param>
    /// <returns></returns>
    private string LoadTable(string fileName)
	{
        string data = string.Empty;

        if (!m_isPatch)
        {
            string path = "Table/" + fileName;
            // Resources.Load returns null for a missing asset, so a wrong table name fails at
            // ta.text with NullReferenceException instead of reaching the empty-data log below.
            TextAsset ta = (TextAsset)Resources.Load(path, typeof(TextAsset));

            // Built-in tables are always decrypted with the IV and key from AppSettings. Only
            // patch files honour the IsEncrypt setting.
            data = AES.Decode(ta.text, AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey);
        }
        else
        {
            // The path is the patch folder plus the bare table name. File.ReadAllText throws if
            // the file is missing, and that exception reaches the catch block in LoadPatchFile.
            string pString = System.IO.File.ReadAllText(m_PatchDataPath + "/" + fileName);
            if (AppSettings.Instance.IsEncrypt)
            {
                data = AES.Decode(pString, AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey);
            }
            else
            {
                data = pString;
            }
        }

        // An empty result is logged and returned as an empty string. The calling loader still
        // passes it to Serialize.
        if (!string.IsNullOrEmpty(data))
        {
            return data;
        }

        Debug.LogError("not exist file:" + fileName);
        return string.Empty;
	}
    #endregion

    #region fish_probability_decide
    private void LoadFishStateTension()
    {
        string text = LoadTable("TB_FISH_STATE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        // Rows must be grouped by group_idx. Rows are gathered into one list until group_idx
        // changes, and that list is then stored under the previous group. A group that reappears
        // later in the file is added a second time, and Dictionary.Add throws.
        long oldGroupIdx = 1;
        List<FishRandomState> fishNextStateList = new List<FishRandomState>(); ;

        for (int i = 0; i < tanbleList.Count; i++)
        {
            long groupIdx = tanbleList[i].GetLong("group_idx");
            // The first row seeds oldGroupIdx, so no empty list is flushed before the first group
            // begins.
            if(i==0)
            {
                oldGroupIdx = groupIdx; 
            }

            if (oldGroupIdx != groupIdx)
            {
                // The finished list is stored, and a new list is started for the current row's
                // group.
                m_tbFishNextStateDic.Add(oldGroupIdx, fishNextStateList);

                fishNextStateList = new List<FishRandomState>();
                oldGroupIdx = groupIdx;
            }
         
            long hp_type = tanbleList[i].GetLong("hp_type");
            long at_count = tanbleList[i].GetLong("at_count");

            List<FishRandom> randomList = new List<FishRandom>();

            for (int j = 0; j < 5; j++) // 5개
            {
                 
                string key = "state" + (j + 1);
                string key_percent = key + "_percent";
                // Reads up to five state/percent pairs. A pair is kept only when both cells are
                // non-empty, so a row may offer fewer than five choices.
                if (!tanbleList[i].IsNullOrEmptyValue(key) && !tanbleList[i].IsNullOrEmptyValue(key_percent))
                {
                    long state = tanbleList[i].GetLong(key);
                    long percent = tanbleList[i].GetLong(key_percent);

                    // The state number is cast to FishController.States, and the percent is
                    // narrowed to an int weight for FishRandom.
                    FishRandom fishRandomState = new FishRandom((FishController.States)(int)state, (int)percent);

                    randomList.Add(fishRandomState);
                }
            }

            // hp_type 1 to 4 selects one of four consecutive hp bands bounded by 1.0, 0.7, 0.5,
            // 0.3 and 0.0. at_count is stored as the damage count the entry belongs to. Rows with
            // any other hp_type are dropped, together with their state choices.
            if (hp_type == 1)
            {
                fishNextStateList.Add(new FishRandomState(1.0f, 0.7f, at_count, randomList.ToArray())); // lv1
            }
            else if(hp_type == 2 )
            {
                fishNextStateList.Add(new FishRandomState(0.7f, 0.5f, at_count, randomList.ToArray())); // lv2
            }
            else if(hp_type == 3)
            {
                fishNextStateList.Add(new FishRandomState(0.5f, 0.3f, at_count, randomList.ToArray())); // lv3
            }
            else if(hp_type == 4)
            {
                fishNextStateList.Add(new FishRandomState(0.3f, 0.0f, at_count, randomList.ToArray())); // lv4
            }

        }

        // Stores the last group, which the loop never flushes. With an empty table this still adds
        // key 1 with an empty list, because oldGroupIdx starts at 1.
        m_tbFishNextStateDic.Add(oldGroupIdx, fishNextStateList);
    }

    /// <summary>
    /// 물고기 다음 스테이트 반환해주는 함수
    /// </summary>
    /// <param name="fishStateGroupIdx"></param>
    /// <param name="curState"></param>
    /// <param name="normalizedHp"></param>
    /// <param name="damageCount"></param>
    /// <returns></returns>
    public FishStateChangeRet GetFishState(long fishStateGroupIdx, FishController.States curState, float normalizedHp , long damageCount)
    {
        // The values returned when nothing matches are the current state unchanged and a
        // maxCheckHp of 1.
        FishController.States nextState = curState;
        float maxCheckHp = 1f;

        if (!m_tbFishNextStateDic.ContainsKey(fishStateGroupIdx))
        {
            Debug.Log("not exist group idx");
            return new FishStateChangeRet(nextState, maxCheckHp);
        }

        List<FishRandomState> fishNextStateList = m_tbFishNextStateDic[fishStateGroupIdx];
        if (fishNextStateList != null )
        {
            for (int i = 0; i < fishNextStateList.Count; i++)
            {
                // An entry matches when m_minCheckHp <= normalizedHp < m_maxCheckHp and
                // damageCount equals its m_damageCount exactly. For example, hp 0.6 with damage
                // count 2 matches an entry for the 0.5 to 0.7 band with count 2. The upper bound
                // is exclusive, so a normalizedHp of exactly 1.0 matches no entry. Entries are
                // tried in file order, and the first match decides.
                if (normalizedHp < fishNextStateList[i].m_maxCheckHp)
                {
                    if (normalizedHp >= fishNextStateList[i].m_minCheckHp)
                    {
                        if (damageCount == fishNextStateList[i].m_damageCount)
                        {
                            nextState = fishNextStateList[i].RandomNextState();
                            maxCheckHp = fishNextStateList[i].m_maxCheckHp;

                            if (AppSettings.Instance.IsDebug)
                            {
                                string str = "normalized_hp:" + normalizedHp + " damage_count:" + damageCount +" normal" + "\n";

                                for (int j = 0; j < fishNextStateList[i].m_randomParams.Length; j++)
                                {
                                    str += "state:" + fishNextStateList[i].m_randomParams[j].m_state + " " + fishNextStateList[i].m_randomParams[j].m_percent + " ";
                                }
                                CDebug.log(str);
                                CDebug.log("next state:" + nextState);
                            }
                            // The returned maxCheckHp is the upper hp bound of the entry that
                            // matched.
                            return new FishStateChangeRet(nextState, maxCheckHp); // 랜덤으로 다음 피쉬의 상태를 돌림
                        }
                    }
                }
            }

            if (AppSettings.Instance.IsDebug)
            {
                string str = "normalized_hp:" + normalizedHp + " damage_count:" + damageCount + " not exist";
                CDebug.log(str);
            }
        }


        



        return new FishStateChangeRet(nextState, maxCheckHp);
    }

    /// <summary>
    /// 피버발동시 상태 변경객체ㄹㄹ 반환해주는 함수
    /// </summary>
    /// <param name="fishStateGroupIdx"></param>
    /// <param name="curState"></param>
    /// <param name="normalizedHp"></param>
    /// <param name="damageCount"></param>
    /// <param name="nextDamageCount"></param>
    /// <returns></returns>
    public FishStateChangeRet GetFishFeverRandomState(long fishStateGroupIdx, FishController.States curState, float normalizedHp, long damageCount,  out long nextDamageCount)
    {
        FishController.States nextState = curState;
        // nextDamageCount starts as the given count, so every early return still leaves the out
        // value set.
        nextDamageCount = damageCount;

        float maxCheckHp = 1f;

        if (!m_tbFishNextStateDic.ContainsKey(fishStateGroupIdx))
        {
            Debug.Log("not exist group idx");
            return new FishStateChangeRet(nextState, maxCheckHp);
        }

        List<FishRandomState> fishNextStateList = m_tbFishNextStateDic[fishStateGroupIdx];
        if (fishNextStateList != null)
        {
            for (int i = 0; i < fishNextStateList.Count; i++)
            {
                if (normalizedHp < fishNextStateList[i].m_maxCheckHp)
                {
                    if (normalizedHp >= fishNextStateList[i].m_minCheckHp)
                    {
                        // Unlike GetFishState, an entry matches when damageCount is below its
                        // m_damageCount, and that count is returned through nextDamageCount. For
                        // example, a count of 1 against an entry with 3 returns 3.
                        if (damageCount < fishNextStateList[i].m_damageCount)
                        {
                            nextState = fishNextStateList[i].RandomNextState();
                            maxCheckHp = fishNextStateList[i].m_maxCheckHp;
                            nextDamageCount = fishNextStateList[i].m_damageCount;

                            if (AppSettings.Instance.IsDebug)
                            {
                                string str = "normalized_hp:" + normalizedHp + " fever \n";

                                for (int j = 0; j < fishNextStateList[i].m_randomParams.Length; j++)
                                {
                                    str += "state:" + fishNextStateList[i].m_randomParams[j].m_state + " " + fishNextStateList[i].m_randomParams[j].m_percent + " ";
                                }
                                Debug.Log(str);
                                Debug.Log("next state:" + nextState);
                            }
                            return new FishStateChangeRet(nextState, maxCheckHp); // 랜덤으로 다음 피쉬의 상태를 돌림
                        }
                    }
                }
            }


            // When no band fits, the group's first entry is used regardless of hp, so fever still
            // produces a drawn state. Only an empty group falls through to returning the current
            // state unchanged.
            if (fishNextStateList.Count > 0)
            {
                nextState = fishNextStateList[0].RandomNextState();
                maxCheckHp = fishNextStateList[0].m_maxCheckHp;
                nextDamageCount = fishNextStateList[0].m_damageCount;

                if (AppSettings.Instance.IsDebug)
                {
                    string str = "normalized_hp:" + normalizedHp + " fever \n";
                    for (int j = 0; j < fishNextStateList[0].m_randomParams.Length; j++)
                    {
                        str += "state:" + fishNextStateList[0].m_randomParams[j].m_state + " " + fishNextStateList[0].m_randomParams[j].m_percent + " ";
                    }
                    Debug.Log(str);
                    Debug.Log("next state:" + nextState);
                }
                
                return new FishStateChangeRet(nextState, maxCheckHp);
            }
        }

        return new FishStateChangeRet(nextState, maxCheckHp);
    }
    #endregion

    #region tb_facebook_reward
    /// <summary>
    /// tb_facebook_reward
    /// </summary>
    private void LoadFaceBookReward()
    {
        string text = LoadTable("TB_FACEBOOK_REWARD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFaceBookReward table = new TBFaceBookReward();
            table.Idx = tanbleList[i].GetLong("idx");
            table.FriendCount = tanbleList[i].GetLong("friend_count");
            table.RewardType = tanbleList[i].GetString("reward_type");
            table.RewardIdx = tanbleList[i].GetLong("reward_idx");
            table.RewardCount = tanbleList[i].GetLong("reward_count");

            m_tbFaceBookRewardDic.Add(table.Idx, table);
        }
    }

    public TBFaceBookReward GetFaceBookReward(long idx)
    {
        if (m_tbFaceBookRewardDic.ContainsKey(idx) == true)
        {
            return m_tbFaceBookRewardDic[idx];
        }

        Debug.LogError("tb_facebook_reward: not exist key");
        return null;
    }

    #endregion

    #region tb_game_level
    /// <summary>
    /// tb_game_level
    /// </summary>
    private void LoadGameLevel()
    {
        string text = LoadTable("TB_GAME_LEVEL");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBGameLevel table = new TBGameLevel();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Lv = tanbleList[i].GetLong("lv");
            table.NeedExp = tanbleList[i].GetLong("need_exp");
            table.VipExp = tanbleList[i].GetLong("vip_exp");
            table.LevelUpRewardList = new List<TBGameLevel.LevelUpReward>();
            // Three reward slots per level, reward_type_1 to reward_type_3, are always stored.
            for (int j=1;j< 4; j++)
            {
                TBGameLevel.LevelUpReward levelUpReward = new TBGameLevel.LevelUpReward();

                levelUpReward.RewardType  = tanbleList[i].GetString("reward_type_" + j);
                levelUpReward.RewardIdx = tanbleList[i].GetLong("reward_idx_" + j);
                levelUpReward.RewardCount = tanbleList[i].GetLong("reward_count_" + j);

                table.LevelUpRewardList.Add(levelUpReward);
                
            }

            m_tbGameLevelDic.Add(table.Idx, table);
        }

    }

    public TBGameLevel GetGameLevel(long lv)
    {
        // Searches by the Lv column, not by key, over keys 1 to Count. This depends on keys
        // without gaps, because the indexer throws for a missing one.
        for (long i = 1; i <= (long)m_tbGameLevelDic.Count; i++)
        {
            if (m_tbGameLevelDic[i].Lv == lv)
            {
                return m_tbGameLevelDic[i];
            }
        }

        Debug.LogError("tb_game_level : not exist key = " + lv);
        return null;
    }

    public bool ExistGameLevel(long lv)
    {
        // Same search as GetGameLevel, but returns false without logging.
        for (long i = 1; i <= (long)m_tbGameLevelDic.Count; i++)
        {
            if (m_tbGameLevelDic[i].Lv == lv)
            {
                return true;
            }
        }

        return false;
    }

    public int GetGameLevelMax()
    {
        // Returns the number of level rows. This equals the highest Lv only when levels are
        // numbered 1 to N.
        return m_tbGameLevelDic.Count;
    }

    #endregion

    #region tb_store
    /// <summary>
    /// tb_store
    /// </summary>
    private void LoadStore()
    {
        string text = LoadTable("TB_STORE");

        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBStore table = new TBStore();
            table.Idx = tanbleList[i].GetLong("idx");
            table.NameCode = tanbleList[i].GetString("name_code");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemCount = tanbleList[i].GetLong("item_count");
            table.Bonus = tanbleList[i].GetLong("bonus");
            table.PackageType = tanbleList[i].GetString("package_type");
            table.PackageIdx = tanbleList[i].GetLong("package_idx");
            table.GoogleProductId = tanbleList[i].GetString("google_product_id");
            // The apple_product_id column fills IosProductId.
            table.IosProductId = tanbleList[i].GetString("apple_product_id");
            table.LimitLevel = tanbleList[i].GetLong("limit_level");
            table.MaxBuyCount = tanbleList[i].GetLong("max_buy_count");
            table.StorePrice = tanbleList[i].GetLong("store_price");
            table.OnlyOnce = tanbleList[i].GetLong("only_once");
            table.RemoveAds = tanbleList[i].GetLong("remove_ads");
            table.InfoCode = tanbleList[i].GetString("info_code");

            m_tbStoreDic.Add(table.Idx, table);
        }
    }

    public TBStore GetStore(long idx)
    {
        if (m_tbStoreDic.ContainsKey(idx) == true)
        {
            return m_tbStoreDic[idx];
        }

        Debug.LogError("tb_store: not exist key:" + idx);
        return null;

    }

    public List<TBStore> GetStores(string itemType)
    {
        List<TBStore> tbStoreList = new List<TBStore>();

        foreach (KeyValuePair<long, TBStore> keyValue in m_tbStoreDic)
        {
            // Exact, case-sensitive match on item type; returns a new list, empty when nothing
            // matches.
            if (keyValue.Value.ItemType.Equals(itemType))
            {
                tbStoreList.Add(keyValue.Value);
            }
        }

        return tbStoreList;
    }

    public List<string> GetStoreProducts(string store)
    {
        List<string> productList = new List<string>();
        // The store name must be exactly "google" or "ios"; anything else returns an empty list.
        // Every store row contributes one id, empty ones included.
        if (store == "google")
        {
            foreach (KeyValuePair<long, TBStore> keyValue in m_tbStoreDic)
            {
                productList.Add(keyValue.Value.GoogleProductId);
            }
        }
        else if (store == "ios")
        {
            foreach (KeyValuePair<long, TBStore> keyValue in m_tbStoreDic)
            {
                productList.Add(keyValue.Value.IosProductId);
            }
        }

        return productList;
    }

    #endregion

    #region tb_packageItem
    /// <summary>
    /// tb_packageItem
    /// </summary>
    private void LoadPackageItem()
    {
        string text = LoadTable("TB_PACKAGE_ITEM");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBPackageItem table = new TBPackageItem();
            table.Idx = tanbleList[i].GetLong("idx");
            table.PackageIdx = tanbleList[i].GetLong("package_idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemIdx = tanbleList[i].GetLong("item_idx");
            table.ItemCount = tanbleList[i].GetLong("item_count");

            m_tbPackageItemDic.Add(table.Idx, table);
        }
    }

    public List<TBPackageItem> GetPackageItemList(long packageIdx)
    {
        List<TBPackageItem> packageItemList = new List<TBPackageItem>();

        foreach (KeyValuePair<long, TBPackageItem> keyValue in m_tbPackageItemDic)
        {
            if (keyValue.Value.PackageIdx == packageIdx)
            {
                packageItemList.Add(keyValue.Value);
            }
        }

        return packageItemList;
    }

    #endregion

    #region tb_package
    /// <summary>
    /// tb_package
    /// </summary>
    private void LoadPackage()
    {
        string text = LoadTable("TB_PACKAGE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBPackage table = new TBPackage();
            table.Idx = tanbleList[i].GetLong("idx");
            table.packageIdx = tanbleList[i].GetLong("package_idx");
            table.nameCode = tanbleList[i].GetString("name_code");
            table.spriteName = tanbleList[i].GetString("sprite_name");
            table.coolTime = tanbleList[i].GetLong("cooltime");
            table.reactiveCount = tanbleList[i].GetLong("reactive_count");
            table.minLevel = tanbleList[i].GetLong("min_level");
            table.maxLevel = tanbleList[i].GetLong("max_level");
            table.storeIdx = tanbleList[i].GetLong("store_idx");

            // Keyed by package_idx, not by idx, so two rows with the same package_idx throw on
            // Add.
            m_tbPackageDic.Add(table.packageIdx, table);
        }
    }

    public TBPackage getPackage(int packageIdx)
    {
        TBPackage table = null;
        // The int argument is widened to long for the lookup. A missing package returns null with
        // no log.
        if (m_tbPackageDic.TryGetValue(packageIdx, out table))
        {
            return table;
        }

        return null;
    }

    public Dictionary<long, TBPackage>.Enumerator getPackageEnumerator()
    {
        return m_tbPackageDic.GetEnumerator();
    }

    #endregion

    #region tb_map_fish_rare
    /// <summary>
    /// tb_map_fish_rare
    /// </summary>
    private void LoadMapFishRare()
    {
        string text = LoadTable("TB_MAP_FISH_RARE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBMapFishRare table = new TBMapFishRare();
            table.FishRareIdx = tanbleList[i].GetLong("fish_rare_idx");
            table.MapIdx = tanbleList[i].GetLong("map_idx");
            table.GroupLevel = tanbleList[i].GetString("group_level");

            // Keyed by fish_rare_idx, so each rare group appears in at most one row here, tied to
            // a single map.
            m_tbMapFishRareDic.Add(table.FishRareIdx, table);
        }
    }

    public TBMapFishRare GetMapFishRare(long fishRareIdx)
    {
        if (m_tbMapFishRareDic.ContainsKey(fishRareIdx) == true)
        {
            return m_tbMapFishRareDic[fishRareIdx];
        }

        Debug.LogError("tb_map_fish_rare: not exist key");
        return null;
    }

    public long GetMapFishRareIndex(long mapIdx, string groupLevel)
    {
        foreach (KeyValuePair<long, TBMapFishRare> keyValue in m_tbMapFishRareDic)
        {
            if (keyValue.Value.MapIdx == mapIdx && keyValue.Value.GroupLevel.Equals(groupLevel))
            {
                return keyValue.Value.FishRareIdx;
            }
        }

        // 0 is the result when no row matches both map and group level.
        return 0;
    }
    #endregion

    #region tb_fish_rare
    /// <summary>
    /// tb_fish_rare
    /// </summary>
    private void LoadFishRare()
    {
        string text = LoadTable("TB_FISH_RARE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishRare table = new TBFishRare();
            table.Idx = tanbleList[i].GetLong("idx");
            table.FishIdxList = new List<long>();
            // Reads ten columns, fish_idx_0 to fish_idx_9, and keeps only positive values, so
            // empty or zero slots are left out of FishIdxList.
            for (int j = 0; j <= 9; j++)
            {
                long fishIdx = tanbleList[i].GetLong("fish_idx_" + j);
                if (0L < fishIdx)
                {
                    table.FishIdxList.Add(fishIdx);
                    
                    // A grade-7 fish that appears in several rare groups is appended once per
                    // group, so m_sevenGradeFishList can hold duplicates; getWeeklyFishes filters
                    // them when drawing.
                    if(m_sevenGradeFishHashSet.Contains(fishIdx))
                    {
                        m_sevenGradeFishList.Add(fishIdx); 
                    }
                }
            }

            m_tbFishRareDic.Add(table.Idx, table);
        }

        // After this point m_sevenGradeFishList is the only record of grade-7 fish.
        m_sevenGradeFishHashSet.Clear();
    }

    public TBFishRare GetFishRare(long id)
    {
        if (m_tbFishRareDic.ContainsKey(id) == true)
        {
            return m_tbFishRareDic[id];
        }

        Debug.LogError("tb_fish_rare: not exist key");
        return null;
    }

    #endregion

    #region tb_fish_probability
    /// <summary>
    /// tb_fish_probability
    /// </summary>
    private void LoadFishProbability()
    {
        string text = LoadTable("TB_FISH_PROBABILITY");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishProbability table = new TBFishProbability();
            table.Idx = tanbleList[i].GetLong("idx");
            table.MapIdx = tanbleList[i].GetInt("map_idx");
            table.Mul = tanbleList[i].GetInt("mul");
            table.Tide = tanbleList[i].GetInt("tide");
            table.Material = tanbleList[i].GetInt("material");
            // Columns star_1 to star_5 fill Rare_1 to Rare_5.
            table.Rare_1 = tanbleList[i].GetInt("star_1");
            table.Rare_2 = tanbleList[i].GetInt("star_2");
            table.Rare_3 = tanbleList[i].GetInt("star_3");
            table.Rare_4 = tanbleList[i].GetInt("star_4");
            table.Rare_5 = tanbleList[i].GetInt("star_5");

            m_tbFishProbabilityDic.Add(table.Idx, table);
        }
    }

    public TBFishProbability GetFishProbability(long id)
    {
        if (m_tbFishProbabilityDic.ContainsKey(id) == true)
        {
            return m_tbFishProbabilityDic[id];
        }

        Debug.LogError("tb_fish_probability: not exist key");
        return null;
    }


    public TBFishProbability GetFishProbability(int mapIdx, int mul, int tide)
    {
        foreach (KeyValuePair<long, TBFishProbability> keyValue in m_tbFishProbabilityDic)
        {
            TBFishProbability table = keyValue.Value;

            // The first row matching map, mul and tide, in dictionary order, is returned.
            if (table.MapIdx == mapIdx && table.Mul == mul && table.Tide == tide)
            {
                return table;
            } 
        }

        Debug.LogError("tb_fish_probability: not exist key");
        return null;
    }

    #endregion

    #region tb_fish_grade_probability
    /// <summary>
    /// tb_fish_grade_probability
    /// </summary>
    private void LoadFishGradeProbability()
    {
        string text = LoadTable("TB_FISH_GRADE_PROBABILITY");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBFishGradeProbability table = new TBFishGradeProbability();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Mul = tanbleList[i].GetInt("mul");
            table.Tide = tanbleList[i].GetInt("tide");
            table.Grade_d = tanbleList[i].GetInt("grade_d");
            table.Grade_c = tanbleList[i].GetInt("grade_c");
            table.Grade_b = tanbleList[i].GetInt("grade_b");
            table.Grade_a = tanbleList[i].GetInt("grade_a");
            table.Grade_s = tanbleList[i].GetInt("grade_s");
            table.Grade_ss = tanbleList[i].GetInt("grade_ss");
            table.Grade_sss = tanbleList[i].GetInt("grade_sss");

            m_tbFishGradeProbabilityDic.Add(table.Idx, table);
        }
    }

    public TBFishGradeProbability GetFishGradeProbability(long id)
    {
        if (m_tbFishGradeProbabilityDic.ContainsKey(id) == true)
        {
            return m_tbFishGradeProbabilityDic[id];
        }

        Debug.LogError("tb_fish_grade_probability: not exist key");
        return null;
    }

    public TBFishGradeProbability GetFishGradeProbability(int mul, int tide)
    {
        foreach (KeyValuePair<long, TBFishGradeProbability> keyValue in m_tbFishGradeProbabilityDic)
        {
            TBFishGradeProbability table = keyValue.Value;

            // The first row matching mul and tide is returned; map plays no part in this table.
            if (table.Mul == mul && table.Tide == tide)
            {
                return table;
            }
        }

        Debug.LogError("tb_fish_grade_probability: not exist key");
        return null;
    }
    #endregion

    #region Query
    public List<long> GetFishRareList(long materialIdx)
    {
        List<long> rareList = new List<long>();

        // The loop bound is the row count of m_tbMapFishRareDic, while rows are read from
        // m_tbFishRareDic by keys 1 to that count. Each rare group that contains materialIdx
        // contributes its Idx once, because the inner loop breaks after the match.
        int rareCount = m_tbMapFishRareDic.Count;

        for (int i = 1; i <= rareCount; i++)
        {
            List<long> fishIdxList = m_tbFishRareDic[i].FishIdxList;

            for (int j = 0; j < fishIdxList.Count; j++)
            {
                long fishIdx = fishIdxList[j];

                if (fishIdx == materialIdx)
                {
                    rareList.Add(m_tbFishRareDic[i].Idx);
                    break;
                }
            }

        }

        return rareList;
    }
    #endregion

    #region tb_attendance_reward
    /// <summary>
    /// tb_attendance_reward
    /// </summary>
    private void LoadAttendanceReward()
    {
        string text = LoadTable("TB_ATTENDANCE_REWARD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBAttendanceReward table = new TBAttendanceReward();
            table.Idx = tanbleList[i].GetLong("idx");
            table.LoginCount = tanbleList[i].GetInt("login_count");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemIdx = tanbleList[i].GetInt("item_idx");
            table.ItemCount = tanbleList[i].GetInt("item_count");

            // Kept in a list in file order rather than a dictionary, so repeated idx values do not
            // throw.
            m_tbAttendanceRewards.Add(table);
        }
    }

    public List<TBAttendanceReward>.Enumerator getAttendanceRewardEnumerator()
    {
        return m_tbAttendanceRewards.GetEnumerator();
    }

    public TBAttendanceReward getAttendanceReward(int loginCount)
    {
        // Returns the first reward whose LoginCount equals the argument, or null when there is
        // none, because FirstOrDefault returns the default of a reference type.
        TBAttendanceReward table = m_tbAttendanceRewards.Where(a => a.LoginCount == loginCount).FirstOrDefault();
        return table;
    }
    #endregion

    #region tb_default_inventory_item
    /// <summary>
    /// tb_default_inventory_item
    /// </summary>
    private void LoadDefaultInventoryItem()
    {
        string text = LoadTable("TB_DEFAULT_INVENTORY_ITEM");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBDefaultItem table = new TBDefaultItem();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemIdx = tanbleList[i].GetInt("item_idx");
            table.ItemCount = tanbleList[i].GetInt("item_count");
            table.Equipped = tanbleList[i].GetString("equipped");

            m_tbDefaultInventoryItemDic.Add(table.Idx, table);
        }
    }

    public List<TBDefaultItem> getDefaultInventoryItems()
    {
        List<TBDefaultItem> itemList = new List<TBDefaultItem>();

        // Returns every default item except reels and rods, compared by the names of the
        // Global.ItemType values. getDefaultInventoryTools returns exactly the remaining rows, so
        // together the two lists cover the table.
        foreach (KeyValuePair<long, TBDefaultItem> keyValue in m_tbDefaultInventoryItemDic)
        {
            TBDefaultItem tableItem = keyValue.Value;

            // 릴은 장비로 넘어가며.
            if (Global.ItemType.reel.ToString() == tableItem.ItemType)
            {
                continue;
            }

            // 낚시대는 장비로 넘어감.
            if (Global.ItemType.rod.ToString() == tableItem.ItemType)
            {
                continue;
            }

            itemList.Add(tableItem);
        }

        return itemList;
    }

    public List<TBDefaultItem> getDefaultInventoryTools()
    {
        List<TBDefaultItem> itemList = new List<TBDefaultItem>();

        foreach (KeyValuePair<long, TBDefaultItem> keyValue in m_tbDefaultInventoryItemDic)
        {
            TBDefaultItem tableItem = keyValue.Value;


            // (장비)
            // 릴은 장비로 넘어가며.
            if (Global.ItemType.reel.ToString() != tableItem.ItemType)
            {
                // 낚시대는 장비로 넘어감.
                if (Global.ItemType.rod.ToString() != tableItem.ItemType)
                {
                    // A row is skipped only when it is neither a reel nor a rod.
                    continue;
                }
            }

            itemList.Add(tableItem);
        }

        return itemList;
    }
    #endregion

    #region tb_ads_reward
    private void LoadAdsReward()
    {
        string text = LoadTable("TB_ADS_REWARD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBAdsReward table = new TBAdsReward();
            table.Idx = tanbleList[i].GetLong("idx");
            table.RewardType = tanbleList[i].GetString("reward_type");
            table.SubRewardType = tanbleList[i].GetString("sub_reward_type");
            table.RewardCount = tanbleList[i].GetInt("reward_count");
            table.Ptg = tanbleList[i].GetLong("ptg");

            m_tbAdsRewardDic.Add(table.Idx, table);
        }
    }

    public List<TBAdsReward> GetAdsReward(string rewardType)
    {
        List<TBAdsReward> tbAdsRewardList = new List<TBAdsReward>();

        foreach (KeyValuePair<long, TBAdsReward> keyValue in m_tbAdsRewardDic)
        {
            if (keyValue.Value.RewardType.Equals(rewardType))
            {
                tbAdsRewardList.Add(keyValue.Value);
            }
        }

        return tbAdsRewardList;
    }

    public void GetAdsRewardCount(string rewardType, out int min, out int max)
    {
        List<TBAdsReward> lists = GetAdsReward(rewardType);

        // Takes the RewardCount of every row of the given type and lets Util.getMinMax fill the
        // two out parameters from that list.
        var list = lists.Select(l => l.RewardCount).ToList();
        
        Util.getMinMax(list, out min, out max);
    }
    #endregion

    #region tb_shop
    private void LoadShop()
    {
        string text = LoadTable("TB_ITEM_SHOP");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBShop table = new TBShop();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemIdx = tanbleList[i].GetLong("item_idx");
            table.ItemCount = tanbleList[i].GetInt("item_count");
            table.PriceType = tanbleList[i].GetString("price_type");
            table.Price = tanbleList[i].GetInt("price");
            // is_sell is read through GetStringToLower. The sell checks further down compare it
            // with a lowercase "y".
            table.IsSell = tanbleList[i].GetStringToLower("is_sell");
            table.LimitLevel = tanbleList[i].GetInt("limit_level");           

            m_tbShopDic.Add(table.Idx, table);
        }
    }
    #endregion

    #region tb_coupon
    private void LoadCoupon()
    {
        string text = LoadTable("TB_COUPON");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBCoupon table = new TBCoupon();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Code = tanbleList[i].GetString("code");
            table.ItemType1 = tanbleList[i].GetString("item_type1");
            table.ItemIdx1 = tanbleList[i].GetLong("item_idx1");
            table.ItemCount1 = tanbleList[i].GetLong("item_count1");
            table.ItemType2 = tanbleList[i].GetString("item_type2");
            table.ItemIdx2 = tanbleList[i].GetLong("item_idx2");
            table.ItemCount2 = tanbleList[i].GetLong("item_count2");

            // Keyed by the coupon code. idx is stored but not used as the key, and a repeated code
            // throws on Add.
            m_tbCouponDic.Add(table.Code, table);
        }
    }
    #endregion

    #region tb_more_games
    private void LoadMoreGames()
    {
        string text = LoadTable("TB_MORE_GAMES");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBMoreGames table = new TBMoreGames();
            table.Idx = tanbleList[i].GetLong("idx");
            table.Type = tanbleList[i].GetLong("type");
            table.IsReward = tanbleList[i].GetLong("isreward");
            table.CoolTime = tanbleList[i].GetLong("cooltime");
            table.SpriteName = tanbleList[i].GetString("spritename");
            table.GoogleUrl = tanbleList[i].GetString("googleurl");
            table.AppleUrl = tanbleList[i].GetString("appleurl");

            m_tbMoreGamesDic.Add(table.Idx, table);
        }
    }
    #endregion

    #region tb_more_games_reward
    private void LoadMoreGamesReward()
    {
        string text = LoadTable("TB_MORE_GAMES_REWARD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBMoreGamesReward table = new TBMoreGamesReward();
            table.Idx = tanbleList[i].GetLong("idx");
            table.RewardType = tanbleList[i].GetString("reward_type");
            table.RewardCount = tanbleList[i].GetLong("reward_count");
            table.Ptg = tanbleList[i].GetLong("ptg");

            m_tbMoreGamesRewardDic.Add(table.Idx, table);
        }
    }
    #endregion

    #region tb_roulette
    private void LoadRoulette()
    {
        string text = LoadTable("TB_ROULETTE");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBRoulette table = new TBRoulette();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemCount = tanbleList[i].GetLong("item_count");
            table.Ptg = tanbleList[i].GetLong("ptg");

            m_tbRouletteDic.Add(table.Idx, table);
            // Ids are recorded in file order next to the dictionary entry; idx is narrowed to int.
            m_tbRouletteIds.Add((int)table.Idx);
        }
    }

    public List<int> GetRouletteIds()
    {
        // Returns a new list, so changes made by the caller leave m_tbRouletteIds untouched.
        var copy = new List<int>(m_tbRouletteIds);
        return copy;
    }

    public TBRoulette GetRoulette(long idx)
    {
        if (m_tbRouletteDic.ContainsKey(idx) == true)
        {
            return m_tbRouletteDic[idx];
        }

        Debug.LogError("tb_roulette: not exist key:" + idx);
        return null;
    }

    public Dictionary<long, TBRoulette>.Enumerator GetRouletteEnumerator()
    {
        return m_tbRouletteDic.GetEnumerator();
    }

    public void getRouletteItemCountMinMax(out int min, out int max)
    {
        var list = new List<int>();
        foreach (KeyValuePair<long, TBRoulette> kv in m_tbRouletteDic)
        {
            int itemCount = (int)kv.Value.ItemCount;
            // Rows with a zero or negative item count are left out before the bounds are computed;
            // counts are narrowed to int.
            if (0 < itemCount)
            {
                list.Add(itemCount);
            }
        }

        Util.getMinMax(list, out min, out max);
    }
    #endregion

    #region tb_daily_ranking_reward
    private void LoadDailyRankingReward()
    {
        string text = LoadTable("TB_DAILY_RANKING_REWARD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBDailyRankingReward table = new TBDailyRankingReward();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemCount = tanbleList[i].GetLong("item_count");

            m_tbDailyRankingRewardDic.Add(table.Idx, table);
        }
    }
    #endregion

    #region tb_weekly_ranking_reward
    private void LoadWeeklyRankingReward()
    {
        string text = LoadTable("TB_WEEKLY_RANKING_REWARD");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBWeeklyRankingReward table = new TBWeeklyRankingReward();
            table.Idx = tanbleList[i].GetLong("idx");
            table.ItemType = tanbleList[i].GetString("item_type");
            table.ItemCount = tanbleList[i].GetLong("item_count");

            m_tbWeeklyRankingRewardDic.Add(table.Idx, table);
        }
    }

    public TBDailyRankingReward GetDailyRankingReward(long idx)
    {
        if (m_tbDailyRankingRewardDic.ContainsKey(idx) == true)
        {
            return m_tbDailyRankingRewardDic[idx];
        }

        // Unlike most getters in this class, a missing row returns null without logging; the
        // weekly getter below does the same.
        return null;
    }

    public TBWeeklyRankingReward GetWeeklyRankingReward(long idx)
    {
        if (m_tbWeeklyRankingRewardDic.ContainsKey(idx) == true)
        {
            return m_tbWeeklyRankingRewardDic[idx];
        }

        return null;
    }

    public long[] GetWeeklyRankingRewardIds()
    {
        var ids = m_tbWeeklyRankingRewardDic.Keys;
        var arr = new long[ids.Count];
        ids.CopyTo(arr, 0);
        // Keys are copied and sorted in ascending order, because dictionary key order is not a
        // sort order.
        Array.Sort(arr);
        return arr;
    }
    #endregion

    #region tb_country_flag
    private void LoadCountryFlag()
    {
        string text = LoadTable("TB_COUNTRY_FLAG");
        List<ExcelTabText.TableRow> tanbleList = ExcelTabText.Serialize(text);

        for (int i = 0; i < tanbleList.Count; i++)
        {
            TBCountryFlag table = new TBCountryFlag();
            table.Idx = tanbleList[i].GetLong("idx");
            table.CountryCode = tanbleList[i].GetString("country_code");
            table.SpriteName = tanbleList[i].GetString("sprite_name");

            // Keyed by country code, so the lookup below goes directly from code to sprite name.
            m_tbCountryFlagDic.Add(table.CountryCode, table);
        }
    }

    public string getCountryFlagSpriteName(string countryCode)
    {
        // Null or empty codes return null before the lookup, because ContainsKey throws
        // ArgumentNullException on a null key.
        if (string.IsNullOrEmpty(countryCode))
        {
            return null;
        }

        if (m_tbCountryFlagDic.ContainsKey(countryCode) == true)
        {
            return m_tbCountryFlagDic[countryCode].SpriteName;
        }

        return null;
    }
    #endregion

    #region Global.
    public TBCoupon GetCoupon(string code)
    {
        TBCoupon tBCoupon = null;
        // A missing code returns null without logging.
        if (!m_tbCouponDic.TryGetValue(code, out tBCoupon))
        {
            return null;
        }

        return tBCoupon;
    }

    public List<TBShop> GetShopIsSellItems()
    {
        List<TBShop> tBShopList = new List<TBShop>();

        foreach (KeyValuePair<long, TBShop> keyValue in m_tbShopDic)
        {
            // Only rows whose IsSell is exactly "y" are listed.
            if (keyValue.Value.IsSell.Equals("y"))
            {
                tBShopList.Add(keyValue.Value);
            }
        }

        return tBShopList;
    }


    public TBShop GetShopIsSellItem(long shopItemIdx)
    {
        TBShop tBShop = null;
        if (!m_tbShopDic.TryGetValue(shopItemIdx, out tBShop))
        {
            return null;
        }

        // A row that exists but is not for sale is treated like a missing one and also returns
        // null.
        if (!tBShop.IsSell.Equals("y"))
        {
            return null;
        }

        return tBShop;
    }

    public TBShop GetShop(long shopItemIdx)
    {
        TBShop tBShop = null;
        if (!m_tbShopDic.TryGetValue(shopItemIdx, out tBShop))
        {
            return null;
        }

        // Returns the row whatever its IsSell value.
        return tBShop;
    }

    public List<TBShop> GetShops(string itemType, long itemIdx)
    {
        List<TBShop> tbShopList = new List<TBShop>();
        foreach (KeyValuePair<long, TBShop> kv in m_tbShopDic)
        {
            TBShop tBShop = kv.Value;
            if (tBShop.ItemType.Equals(itemType) && tBShop.ItemIdx == itemIdx)
            {
                tbShopList.Add(tBShop);
            }
        }

        return tbShopList;
    }
    #endregion

    #region GetMoreGamesInfo
    public TBMoreGames GetMoreGames(long idx)
    {
        if (m_tbMoreGamesDic.ContainsKey(idx) == true)
        {
            return m_tbMoreGamesDic[idx];
        }

        Debug.LogError("tb_more_game: not exist key:" + idx);
        return null;
    }
    #endregion

    #region GetMoreGamesRewardInfo
    public TBMoreGamesReward GetRandMoreGamesReward()
    {
        // Builds a weighted pool by adding each reward's idx Ptg times. With reward A (ptg 3) and
        // reward B (ptg 1), the pool is A, A, A, B, and A is drawn three times in four. Rows with
        // a Ptg of 0 or less never enter the pool.
        List<long> tbMoreGamesReards = new List<long>();
        foreach(KeyValuePair<long, TBMoreGamesReward> kv in m_tbMoreGamesRewardDic)
        {
            for (int i = 0; i < kv.Value.Ptg; i++)
            {
                tbMoreGamesReards.Add(kv.Value.Idx);
            }
        }

        // Integer Random.Range excludes its upper bound, so every pool slot can be drawn. With an
        // empty pool the draw is 0, and reading index 0 throws ArgumentOutOfRangeException.
        int rdIdx = UnityEngine.Random.Range(0, tbMoreGamesReards.Count);
        long tbMoreGamesRewardsIdx = tbMoreGamesReards[rdIdx];

        return m_tbMoreGamesRewardDic[tbMoreGamesRewardsIdx];
    }
    #endregion

    public int firstCanEnterMapOrderByDesc(int level)
    {
        int rtn = 0;
        foreach(KeyValuePair<long, TBMap> kv in m_tbMapDic)
        {
            int limitLevel = (int)kv.Value.LimitLevel;

            // Keeps the largest map Idx whose LimitLevel is at or below level. For example, maps
            // 1, 2 and 3 with limits 1, 5 and 10 and level 7 give 2. Returns 0 when no map is open
            // at that level.
            if (limitLevel <= level)
            {
                int fishIdx = (int)kv.Value.Idx;
                if(rtn == 0)
                {
                    rtn = fishIdx;
                }
                else if (rtn < fishIdx)
                {
                    rtn = fishIdx;
                }
            }
        }

        return rtn;
    }

    public string getRankingWorldNames(int rankingWorldId)
    {
        // Collects the name codes of every world with this rankingId and localises each one
        // through GetString. The results are joined with newlines, with no trailing newline; no
        // match gives an empty string.
        var list = m_tbWorldDic.Where(w => w.Value.rankingId == rankingWorldId).Select(w => w.Value.NameCode).ToList();        
        var sb = new StringBuilder();
        for (int i = 0; i < list.Count; i++)
        {
            var locale = GetString(list[i]);
            sb.Append(locale);
            if (i != list.Count - 1)
            {
                sb.Append("\n");
            }
        }
        return sb.ToString();
    }

    public List<long> getWeeklyFishes()
    {
        var notCatchedFishArr = new List<long>();

        int cnt = m_sevenGradeFishList.Count;

        // 10마리 뽑는다.
        while (notCatchedFishArr.Count < 10)
        {
            // Draws random positions from m_sevenGradeFishList and keeps each fish idx only once,
            // so duplicates in the source list never appear twice in the result. The loop ends
            // only after ten distinct indices have been found, so the list must hold at least ten
            // distinct grade-7 fish.
            int rand = UnityEngine.Random.Range(0, cnt);
            long fishIdx = m_sevenGradeFishList[rand];

            int index = notCatchedFishArr.IndexOf(fishIdx);
            if (0 > index)
            {
                notCatchedFishArr.Add(fishIdx);
            }
        }

        return notCatchedFishArr;
    }

    /// <summary>
    /// Follows fish to rare group to map. It takes the first rare group containing the fish, then
    /// the first map row that owns that group, then resolves the map through GetMap. A break
    /// anywhere in this chain returns null.
    /// </summary>
    public TBMap findMapFromFish(long fishIdx)
    {
        long fishRareIdx = -1;
        foreach (KeyValuePair<long, TBFishRare> kv in m_tbFishRareDic)
        {
            long index = kv.Value.FishIdxList.IndexOf(fishIdx);
            if (0 <= index)
            {
                fishRareIdx = kv.Key;
                break;
            }
        }

        // -1 stays in place when no rare group contains the fish; real keys in these tables are
        // compared as non-negative.
        if (0 > fishRareIdx)
        {
            return null;
        }

        long mapIdx = -1;
        foreach (KeyValuePair<long, TBMapFishRare> kv in m_tbMapFishRareDic)
        {
            if (fishRareIdx == kv.Value.FishRareIdx)
            {
                mapIdx = kv.Value.MapIdx;
                break;
            }
        }

        if (0 > mapIdx)
        {
            return null;
        }

        // GetMap logs and returns null if the map row itself is missing.
        return GetMap(mapIdx);
    }
}
