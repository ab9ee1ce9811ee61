/*
 * Gathers the game's shared constants: nested enums for toasts, message boxes, currencies, damage,
 * units, items, PvP results, weekly-fish status, server reply codes and tickets, then string
 * constants for UI panel object names, resource folder prefixes, fish type codes and
 * stored-preference keys, plus numeric tuning values. Nothing here holds state: every member is a
 * const or an enum, read directly as Global.Name. C# copies const values into each referencing
 * assembly at compile time, so changing one takes a rebuild of all users.
 */
using UnityEngine;

public class Global
{	
	/// <summary>
	/// Values are explicit, 0 through 5, so a stored or transmitted number maps to the same member
	/// even if the members are reordered.
	/// </summary>
	public enum ToastType
	{
		toast_default			= 0,
		two_msg					= 1,
		level_up				= 2,
		reward_item				= 3,
		reward_map_boss			= 4,
		pvp_start				= 5
	}

	/// <summary>
	/// Only the first value is explicit, so the rest count up from it: message_error is 1 and
	/// message_reward_count is 9. Inserting a member shifts every later value.
	/// </summary>
	public enum MessageBoxType
	{
		message_default = 0,
		message_error,
		message_gold,
		message_cash,
		message_ads_hook,
		message_ads_gold,
		message_fail_enchant,
		message_fail_evolution,
		message_levelup,
		message_reward_count
	}

	/// <summary>
	/// Starts at 1, so gold is 1, cash 2 and hook 3. No member has value 0, so
	/// default(CurrencyType) names no member.
	/// </summary>
	public enum CurrencyType
	{
		gold = 1,
		cash,
		hook
	}

	/// <summary>
	/// Implicit values run from Normal 0 to Power 3.
	/// </summary>
	public enum DamageType
	{
		Normal	= 0,
		Critical,
		Fever,
		Power
	}
	
	
	/// <summary>
	/// Two explicit values, 0 for enchant and 1 for evolution.
	/// </summary>
	public enum ShowFailQuickPopupType
	{
		show_popup_enchant			= 0,
		show_popup_evolution		= 1
	}

	/// <summary>
	/// Implicit values meter 0, inch_yard 1 and num 2. The trailing comma after num is allowed by
	/// C# and adds no member.
	/// </summary>
	public enum eStandardUnit
	{
		meter			= 0,
		inch_yard,
		num,
	}

	/// <summary>
	/// Implicit values from rod 0 to currency 7. Any int cast to this enum depends on that order.
	/// </summary>
	public enum ItemType
	{
		rod		= 0,
		reel,
		fish_line,
		fish_bait,
		ground_bait,
		boost,
		ticket,
		currency,
	}

	/// <summary>
	/// Implicit values from win 0 to youfail 4.
	/// </summary>
	public enum PvpStateType
	{
		win = 0,
		lose,
		draw,
		youwin,
		youfail
	}
	
	public enum eWeeklyFishesStatus
	{
		none = 0, // 표시 안함
		unaccomplished, // 미달성
		accomplished, // 달성
		rewardCompleted, // 보상 받음
	}
	
	// Server reply codes the shop screens compare with json["code"].
	public enum CodeCommand
	{
		/// <summary>
		/// Each member's value equals the number in its name, so a raw code cast to CodeCommand
		/// compares equal to that member.
		/// </summary>
		Success		= 1000,
		Error_2014	= 2014,
		Error_2089	= 2089,
		Error_2091	= 2091,
		Error_2092	= 2092,
	}
	
	// TBTicket.Type values.
	public enum TicketType
	{
		/// <summary>
		/// The only member, with the explicit value 6. Casting any other type number gives an
		/// unnamed value of this enum.
		/// </summary>
		tower_strengthen	= 6,
	}
	
	// MyBag UI 화면 혹은 컨텐츠 이름
	public const string SHOP_ITEM_MAIN					= "Panel(UIShop)";
	/// <summary>
	/// Each name wraps the panel name in "Panel(...)", and lookups must match that text exactly.
	/// </summary>
	public const string WORLDMAP_MAIN					= "Panel(UIWorldMap)";
	public const string MYBAG_MAIN						= "Panel(UIMyBag)";
	public const string FISHBOOK_MAIN					= "Panel(UIFishBook)";
	public const string TREASUREBOX_MAIN				= "Panel(UITreasureBox)";
	public const string FISHBOOK_MAP_REWARD				= "Panel(UIFishBookReward)";
	public const string MESSAGE_MAIN 					= "Panel(UIMessage)";
	public const string WATERTANK_MAIN 					= "Panel(UIWaterTank)";
	public const string WATERTANK_ENTER_MAIN 			= "Panel(UIWaterTankEnter)";
	public const string FRIEND_MAIN 					= "Panel(UIFriend)";
	public const string PVP_WORLD_MAIN					= "Panel(UIPVPWorld)";
	public const string CURRENCY_GOLD_POPUP				= "Panel(UIGoldStore)";
	public const string CURRENCY_HOOK_POPUP				= "Panel(UIHookStore)";
	public const string CURRENCY_CASH_POPUP				= "Panel(UICashStore)";
	public const string SHOP_ITEMDETAIL_POPUP			= "Panel(UIShopItemDetail)";
	public const string MYBAG_ITEMDETAIL_POPUP			= "Panel(UIMyBagItemDetail)";
	public const string MYBAG_STRENGTHEN_POPUP			= "Panel(MyBagEnchant)";
	public const string MYBAG_EVOLUTION_POPUP			= "Panel(MyBagEvolution)";
	public const string MYBAG_MATERIAL_POPUP			= "Panel(UIMyBagMaterial)";
	
	// PVPWorld UI 관련
	// 대회장
	public const string CONTEST_MAIN_POPUP				= "Panel(UIContest)";
	/// <summary>
	/// Contest popups share the Panel(UIContest...) naming.
	/// </summary>
	public const string CONTEST_ENTER_POPUP				= "Panel(UIContestEnter)";
	public const string CONTEST_RANK_POPUP				= "Panel(UIContestRank)";
	
	// Water tank UI 관련
	public const string WATERTANK_BOOST_POPUP			= "Panel(UIWaterTankBoost)";
	
	/// <summary>
	/// Same "Panel(...)" pattern as the screens above.
	/// </summary>
	public const string FISHINGHOLE_ENTER_POPUP			= "Panel(UIFishingHoleEnter)";
	
	public const string LEVEL_INFO_POPUP				= "Panel(UILevelInfoPopup)";
	public const string OPTION_POPUP					= "Panel(UIOptionPopup)";
	
	public const string START_PACKAGE_POPUP				= "Panel(UIStartPackage)";
	public const string EVENT_PACKAGE_POPUP				= "Panel(UIEventPackagePopup)";
	
	public const string PVP_MATCHUSER_POPUP				= "Panel(UIPVPMatchUserPopup)";

	public const string FRIENDINFO_POPUP				= "Panel(FriendInfoPopup)";
	public const string FRIENDREMOVE_POPUP				= "Panel(FriendRemovePopup)";
	public const string FRIENDFACEBOOKREWARD_POPUP		= "Panel(FriendFaceBookRewardPopup)";

	public const string REPURCHASEINFO_POPUP			= "Panel(RePurchaseInfoPopup)";
	public const string REPURCHASE_POPUP				= "Panel(RePurchasePopup)";

	public const string VIPINFO_POPUP					= "Panel(UIVipInfo)";

	public const string MYBAG_MATERIAL_LINK_POPUP		= "Panel(UIMyBagMaterialLinkPopup)";

	public const string MYBAG_REPAIR_POPUP			    = "Panel(MyBagRepairPopup)";

	public const string AUTO_SETTING_POPUP			    = "Panel(UIAutoSettingPopup)";
	public const string ATTENDANCE_POPUP			    = "Panel(UIAttendancePopup)";

	public const string PVP_REPURCHASEINFO_POPUP		= "Panel(PvpRePurchaseInfoPopup)";
	public const string PVP_REPURCHASE_POPUP			= "Panel(PvpRePurchasePopup)";

	public const string TREASURE_REPEAT_INFO_POPUP		= "Panel(UITreasureInfoPopup)";

	public const string COUPON_POPUP					= "Panel(UICouponPopup)";

	public const string EVOLUTIONMATERIALMESSAGEBOX		= "Panel(EvolutionMaterialMessageBox)";

	public const string MORE_GAMES_POPUP				= "Panel(UIMoreGames)";

	public const string RANKING_POPUP					= "Panel(UIRanking)";

	public const string WEEKLY_FISHES_POPUP				= "Panel(UIWeeklyFishes)";
	public const string RANKING_REWARD_POPUP			= "Panel(UIRankingReward)";

	public const string PURCHASE_PACKAGE_POPUP			= "Panel(PurchasePackage)";

	public const string LUCKY_BOX_FREE_ALARM_POPUP			= "Panel(LuckyBoxFreeAlarm)";



	// Resource Path
	public const string PATH_ROD					= "Icon/Item/rod/";
	/// <summary>
	/// Folder prefixes end in "/" so a file name can be appended directly. PATH_MATERIAL and
	/// PATH_FISH hold the same "Icon/Fish/" value, while PATH_CURRENCY is the icon root itself.
	/// </summary>
	public const string PATH_REEL					= "Icon/Item/reel/";
	public const string PATH_FISHLINE				= "Icon/Item/fishline/";
	public const string PATH_FISHBAIT				= "Icon/Item/fishbait/";
	public const string PATH_GROUNDBAIT				= "Icon/Item/groundbait/";
	public const string PATH_TICKET					= "Icon/Item/ticket/";
	public const string PATH_BOOST					= "Icon/Item/boost/";
	public const string PATH_CURRENCY				= "Icon/";
	public const string PATH_MATERIAL				= "Icon/Fish/";
	public const string PATH_FISH					= "Icon/Fish/";
	public const string PATH_WORLDMAP				= "WorldMap/";
	public const string PATH_WATERTANK				= "Watertank/";
	
	public const string PATH_EFFECT					= "Effect/";
	
	/// <summary>
	/// Prefab folder prefixes, also ending in "/" for appending a name.
	/// </summary>
	public const string PATH_PREFAB_GROUNDBAIT		= "GroundBait/";
	public const string PATH_PREFAB_FISH			= "Fish/";
	public const string PATH_PREFAB_ROD				= "Rod/";
	public const string PATH_PREFAB_GRIP			= "Grip/";
	public const string PATH_PREFAB_REEL			= "Reel/";
	
	public const string PATH_PREFAB_WORLD			= "World/";
	public const string PATH_PREFAB_LAND			= "Land/";
	public const string PATH_PREFAB_SKY				= "Sky/";

	// 물고기 타입
	public const string TYPE_FISH_NORMAL 			= "n";
	/// <summary>
	/// Fish type codes are single letters, so a comparison has to use the exact one-character
	/// string.
	/// </summary>
	public const string TYPE_FISH_BOSS				= "b";
	public const string TYPE_FISH_MATERIAL			= "m";


	// Spirit Sp Name
	public const string GRADE_SPRITE_NAME			= "icon_grade_0";
	// Package Sp Name
	public const string PACKAGE_SPRITE_NAME			= "icon_package_0";

	// Contract
	public const long PVP_FISH_VERSION_CODE			= 1;// 2016.08.04 추가
	/// <summary>
	/// Both contract version codes are currently 1.
	/// </summary>
	public const long PVP_BATTLE_VERSION_CODE		= 1;// 2016.08.04 추가
    
	public const string UIROULETTE_TAG              = "UiRoulette";
    // UI용 키

	public const string TIP_STRING                  = "intro_tip_text_0";
	/// <summary>
	/// Ends in an underscore, so it reads as a prefix to which a suffix is appended.
	/// </summary>
	public const string SERVER_ERROR                = "server_error_";
	
	/// <summary>
	/// Number of tension failures counted before a toast is shown.
	/// </summary>
	public const int TENSION_FAIL_SHOW_TOAST_COUNT	= 5;
    /// <summary>
    /// Tension failure windows: the under-tension limit of 2.0 seconds is twice the over-tension
    /// limit of 1.0 second.
    /// </summary>
    public const float TENSION_UNDER_FAIL_TIME		= 2.0f; 			// 2초
	public const float TENSION_OVER_FAIL_TIME		= 1.0f; 			// 1초
	/// <summary>
	/// With 5 checks taken 0.3 seconds apart, the tension has to stay held for about 5 × 0.3 = 1.5
	/// seconds.
	/// </summary>
	public const int TENSION_NEED_MAINTAIN_CHECK_COUNT = 5;				// 5회 체크하기
	public const float TENSION_NEED_MAINTAIN_TIME		= 0.3f;			// 0.3초에 한번씩

	public const int NO_ADS_STORE_IDX				= 8;

	/// <summary>
	/// Read by Ranking.setRankingResetTick, which adds these 60 minutes to the server's reset time.
	/// A reset at 00:00 makes cached rankings refresh after 01:00.
	/// </summary>
	public const int RANKING_RESET_MINUTE			= 60;		// 60분

	/// <summary>
	/// The two package indices are distinct ints, 17 and 18.
	/// </summary>
	public const int NEWBIE_PACKAGE_IDX				= 17;		// 뉴비 패키지 인덱스
	public const int BEGINNER_PACKAGE_IDX			= 18;		// 초보자 패키지 인덱스
	// 등록에 필요한 랭킹 최소사이즈
	public const long REGIST_RANKING_MINIUM_SIZE	= 10000;
	
	/// <summary>
	/// Weekly fish goal: at least 10 fish of grade 7, going by the comments on these two lines.
	/// </summary>
	public const int WEEKLY_FISHES_FISH_GRADE		= 7;	// 물고기 등급 7Star
	public const int WEEKLY_FISHES_FISH_COUNT		= 10;	// 10마리 이상

	/// <summary>
	/// Small integer thresholds, compared against user level and success count.
	/// </summary>
	public const int REEL_GUAGE_TIP_SHOW_MAX_USER_LEVEL 	= 3;
	public const int FISHING_SUCCESS_COUNT_FOR_REVIEW 	= 4;

	//. rate app
	public const string REVIEW_NAME					= "review";

	// start package
	public const string START_PACKAGE_NAME			= "start_package";
	/// <summary>
	/// Key strings: each has to stay unique and unchanged, or values saved under the old key are no
	/// longer found.
	/// </summary>
	public const string TODAY_CHECK_START_PACKAGE	= "today_check_start_package";
	
	public const string FISHING_FAIL_ENCHANT_POPUP		= "fishing_fail_enchant_popup";
	public const string FISHING_FAIL_EVOLUTION_POPUP	= "fishing_fail_evolution_popup";

	/// <summary>
	/// PvP record keys, distinct from the package and popup keys above.
	/// </summary>
	public const string PVP_USER_BEST_RECORD = "pvp_user_best_record";
	public const string PVP_BATTLE_DATA_RECORD = "pvp_battle_data_record";

	// Url
	public const string INQUIRY_URL = "";
	public const string NAVER_CAFE_URL = "";
	public const string FISHING_GUIDE_URL_KR = "";// 한국말 Url
	public const string FISHING_GUIDE_URL_EN = "";// 영어 Url
	public const string PVP_GUIDE_URL_KR = "";

	public const string TERM_PAIVACY_URL_KR = "/privacy/kr";	// domain url은 따로 받는담.

	public const string TERM_PAIVACY_URL_EN = "";
}
