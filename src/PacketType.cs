using UnityEngine;

/// <summary>
/// Route paths shared by the real and virtual servers; each value is appended to the server URL.
/// </summary>
public class PacketType
{
	//보너스광고
	public const string AdsGold = "/ads/gold";
	/// <summary>
	/// Ad reward routes; gold, hook and cash match the "g", "h" and "c" ad reward tables read in
	/// the virtual server.
	/// </summary>
	public const string AdsHook = "/ads/hook";
	public const string AdsCash = "/ads/cash";
	public const string AdsFreeGift = "/ads/freeGift";

    /// <summary>
    /// Reward for watching an ad on level up.
    /// </summary>
    public const string AdsLevelUp = "/ads/levelUp";

	//룰렛광고
	public const string AdsRoulette = "/ads/roulette";

	//수족관.
	public const string Aquariums = "/aquariums";

	//수족관구매
	public const string AquariumBuy = "/aquarium/buy";
    /// <summary>
    /// Raises the number of aquarium slots.
    /// </summary>
    public const string AquariumExtend = "/aquarium/extend";
	/// <summary>
	/// Selects which owned aquarium is the main one.
	/// </summary>
	public const string AquariumChangeMain = "/aquarium/change/main";

	//콘테스트/수족관현황.
	public const string MinimumMaxDateByWaterTanks = "/minimum/maxdate/watertanks";

	//가방.
	public const string Bag = "/bag";

    //가방확장.
    public const string BagExtend = "/bag/extend";

	//낚시대 던지기
	public const string ContentGo = "/contest/go";
	
	/// <summary>
	/// Contest status check.
	/// </summary>
	public const string ContentCheck = "/contest/check";
	
	//콘테스트/순위.
	public const string ContentRank = "/contest/rank";
	
	//콘테스트입장.
	public const string ContentEnter = "/contest/enter";

	//콘테스트 던지기
	public const string ContentThrow = "/contest/throw";

	//던지기 자동.
	public const string ContentAuto = "/contest/auto";

    //콘테스트 지렁이 훼기 자동
    public const string ContentThrowRetry = "/contest/throw/retry";

    //콘테스트 판매
    public const string ContentSell = "/contest/sell";

	//콘테스트수족관.
	public const string ContentWaterTank = "/contest/waterTank";

	//쿠폰안드로이드.
	public const string CouponAndroid = "/coupon/android";

	//쿠폰ios.
	public const string CouponIPhone = "/coupon/iphone";

	//출석체크
	public const string EventAttendance = "/event/attendance";

	//보상수령
	public const string EventAttendanceReward = "/event/attendance/reward";

	//도감.
	public const string FishBook = "/fishBook";

	//지역별도감(new).
	public const string FishBookMap = "/fishBook/map";

	//지역도감보상
	public const string FishBookReward = "/fishBook/reward";
	
	//낚시대 던지기
	public const string FishingGo = "/fishing/go";
	
	//어장. 
	public const string FishingGround = "/fishing/ground";
	
	//낚시/던지기
	public const string FishingThrow = "/fishing/throw";
	
	//낚시 던지기 자동.
	public const string FishingAuto = "/fishing/auto";

    //낚시 지렁이 훼기 자동
    public const string FishingThrowRetry = "/fishing/throw/retry";

    //낚시 판매
    public const string FishingSell = "/fishing/sell";
	
	//낚시수족관.
	public const string FishingWaterTank = "/fishing/waterTank";
	
	//낚시끝내기
	public const string FishingEnd = "/fishing/end";

	/// <summary>
	/// Owned fish list.
	/// </summary>
	public const string Fishes = "/fishes";

    //선택 민물, 바다물고기 판매.
    public const string FishSell = "/fish/sell";

    //맥스판매낚시 물고기.
    public const string FishSellMax = "/fish/sell/max";

    //모두 판매낚시 물고기.
    public const string FishSellAll = "/fish/sell/all";

    //친구.
	public const string Friends = "/friends";

    //친구검색.
	public const string FriendSearch = "/friend/search";

	//친구추천.
	public const string FriendRecommand = "/friend/recommend";
	
	//친구요청.
	public const string FriendRequest = "/friend/request";
	
	//친구수락.
	public const string FriendAllow = "/friend/allow";
	
	//친구거절.
	public const string FriendDeny = "/friend/deny";
	
	//친구삭제.
	public const string FriendReject = "/friend/reject";
	
	//친구선물하기.
	public const string FriendGift = "/friend/gift";

	//페이스북연결확인
	public const string FaceBookCheck = "/facebook/check";
	
	//페이스북연결보상
	public const string FaceBookReward = "/facebook/reward";

	//선물보상.
	public const string Gifts = "/gifts";

	//선물 수령.
	public const string GiftReceive = "/gift/receive";

	//선물 수령 모두.
	public const string GiftReceiveAll = "/gift/receive/all";

	//우편함.
	public const string Message = "/messages";
	
	//우편읽기.
	public const string MesageRead = "/message/read";

	//우편수령.
	public const string MessageReadAll = "/message/read/all";
	
	//재료.
	public const string Materials = "/materials";

	//재료 한번에 사용하기.
	public const string MaterialsAll = "/materials/all";
	
	//아이템장착여부 토글.
	public const string ItemEquippedChange = "/item/equipped/change";
	
	//아이템 장착.
	public const string ItemEquiip = "/item/equip";
	
	//아이템 부스터 장착.
	public const string ItemEquipBooster = "/item/equip/booster";
	
	//아이템 부스터 해제.
	public const string ItemReleaseBooster = "/item/release/booster";

	//아이템판매.
	public const string ItemSell = "/item/sell";

	//아이템 경험치 사용
	public const string ItemUseExp = "/item/use/exp";

    //아이템 보조재료로 사용
    public const string ItemUseMaterial = "/item/use/material";

    //아이템 성장시키기
    public const string ItemUseGrowup = "/item/use/growup";

	//아이템 부스터 구입 
	public const string ItemBuyInfo = "/item/buy/info";

	//아이템 부스터 구입 
	public const string ItemBuy = "/item/buy";

	/// <summary>
	/// Grows an item.
	/// </summary>
	public const string ItemGrowup = "/item/growup";

	//아이템 부스터
	public const string ItemBooster = "/item/booster";
	
	//아이템 포획 정리하기
	public const string ItemClearCount = "/item/clear/count";


	//로그인.
	public const string Login = "/login";

	//로비.
	public const string Lobby = "/lobby";
	
	//아이템 착용하기 최근 아이템
	public const string UserUsePrev = "/user/use/prev";
	
	//아이템 착용하기 현재 아이템.
	public const string UserUseCur = "/user/use/cur";

	//입장한 맵.
	public const string EnteredMap = "/user/enteredMap";
	
	//레벨업 광고 보상.
	public const string UserLevelupAdsReward = "/user/levelup/adsReward";

	//패키지 구입 이력.
	public const string Package = "/package";

	//구매.
	public const string Payment = "/payment";

	//아이템 상점
	public const string Shop = "/shop";

	//아이템 상점
	public const string ShopBuy = "/shop/buy";

	//아이템 상점
	public const string ShopHook = "/shop/hook";
	
	//아이템 VIP 상점
	public const string VipShop = "/vipshop";

	//아이템 VIP 상점
	public const string VipShopBuy = "/vipshop/buy";
	
	//골드 상점
	public const string StoreGold = "/store/gold";

	//캐시 상점
	public const string StoreCash = "/store/cash";

	//할인 상점
	public const string StoreSale = "/store/sale";

	//SNS 공유
	public const string ShareSns = "/share/sns";

	//공유 횟수
	public const string ShareCount = "/share/count";

    //수리망치
    public const string ToolRepair = "/tool/repair";

    //인챈트
    public const string ToolEnchant = "/tool/enchant";
    
    //진화
    public const string ToolEvolution = "/tool/evolution";

    //낚시 티켓
    public const string ToolTicket = "/tool/ticket";
	
	//튜토리얼
	public const string Tutorial = "/tutorial";

	//튜토리얼 보상 수령
	public const string TutorialReward = "/tutorial/reward";

    //상자.
    //대기실 입장.
    public const string ChestEnter = "/chest/enter";

    //일반 물고기상자
    public const string ChestNormal = "/chest/normal";

    //고급 물고기 상자
    public const string ChestLuxury = "/chest/luxury";

    //일반 연속 상자 
    public const string ChestContinuousNormal = "/chest/continuous/normal";

    //고급 연속 상자 
    public const string ChestContinuousLuxury = "/chest/continuous/luxury";

    //럭키 박스.
    public const string LuckyBox = "/chest/luckybox";

    //게임.(pvp용)
    public const string PvpStart = "/pvp/start";

    /// <summary>
    /// Reports the end of a PvP match.
    /// </summary>
    public const string PvpFinish = "/pvp/finish";

    //게임.(pvp용)
    public const string PvpBotStart = "/pvp/bot/start";

    /// <summary>
    /// Reports the end of a match against a bot.
    /// </summary>
    public const string PvpBotFinish = "/pvp/bot/finish";

	//쿠폰.
	public const string Coupon = "/coupon";
	
	//moregames 타이머.
	public const string MoreGamesTimer = "/moregames/timer";
	
	/// <summary>
	/// Claims the reward after a more-games timer ends.
	/// </summary>
	public const string MoreGamesReward = "/moregames/reward";
	
	/// <summary>
	/// Claims a ranking reward.
	/// </summary>
	public const string RankingReward = "/ranking/reward";

	/// <summary>
	/// Asks whether the inventory has free space.
	/// </summary>
	public const string EnoughInventoryFreeSpace = "/enoughinventoryfreespace";

	/// <summary>
	/// Caught fish records.
	/// </summary>
	public const string CaughtFish = "/caughtfish";

	/// <summary>
	/// Count of caught fish.
	/// </summary>
	public const string CaughtFishCount = "/caughtfish/count";

	/// <summary>
	/// List of weekly fish.
	/// </summary>
	public const string WeeklyFishesList = "/weeklyfishes/list";

	/// <summary>
	/// Claims the weekly fish reward.
	/// </summary>
	public const string WeeklyFishesReward = "/weeklyfishes/reward";



	/// <summary>
	/// Registers a fish for the weekly fish event.
	/// </summary>
	public const string WeeklyFishesRegist = "/weeklyfishes/regist";


}
