/*
 * Runs fish and water tank operations on the shared record objects: counting fish that have
 * reached full size, adding a caught fish, reading fish details, selling fish for gold or cash and
 * shortening growth with a ticket. A fish counts as full size once its max_date string, parsed
 * with DateTime.Parse, is at or before DateTime.Now. Most queries look only at entries whose
 * deleted is "n". Changing methods edit the objects returned by the water tank, game and aquarium
 * get methods, then call VirtualDB.update on each, adjusting the aquarium's cur_scale alongside
 * each add or removal.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class VirtualUserWaterTanksDAO
{
	/// <summary>
	/// 최대 크기 물고기 수를 가져옵니다.
	/// </summary>
	/// <param name="uidx"> uidx</param>
	public int readMaxSizeFishCount(int uidx) 
	{
		var db = VirtualUserWaterTankDB.get();

		// Now is read once, so every entry is compared against the same instant.
		var nowDateTime = DateTime.Now;
		// Counts across every aquarium together. An entry whose max_date equals now already
		// counts. Parse uses the current culture, the same culture that DateTime.ToString uses
		// when max_date is written in putIntoFish and useGrowUpTicket.
		int count = db.waterTanks.Where (waterTank => waterTank.deleted.Equals ("n") && DateTime.Parse (waterTank.max_date) <= nowDateTime).Count();
		return count;
	}


	/// <summary>
	/// 최대 크키 물고기 수를 각 어항 별로 가져옵니다.
	/// </summary>
	/// <returns>최대 크기 물고기 수를 각 어항 별로 가져옵니다.</returns>
	/// <param name="uidx">User idx.</param>
	public List<SC_Aquariums.MaxFish> readMaxSizeFishCountPerAquarium(int uidx) 
	{
		var userDB = VirtualUserWaterTankDB.get ();
		DateTime now = DateTime.Now;

		List<VirtualUserWaterTankDB.WaterTank> waterTanks = userDB.waterTanks.Where (w => w.deleted.Equals ("n") && DateTime.Parse (w.max_date) <= now).ToList ();

		// Groups full-size fish by user_aquarium_idx. For example, three in aquarium 5 and one in
		// aquarium 7 give {5:3, 7:1}. An aquarium with no full-size fish gets no entry at all,
		// rather than a zero count.
		Dictionary<long, int> maxWaterTankCountMaps = new Dictionary<long, int> ();
		foreach (VirtualUserWaterTankDB.WaterTank waterTank in waterTanks)
		{
			if (maxWaterTankCountMaps.ContainsKey (waterTank.user_aquarium_idx)) {
				maxWaterTankCountMaps [waterTank.user_aquarium_idx] += 1;
			} else {
				maxWaterTankCountMaps.Add (waterTank.user_aquarium_idx, 1);
			}
		}

		List<SC_Aquariums.MaxFish> maxFishCounts = new List<SC_Aquariums.MaxFish> ();
		// The output follows the Dictionary's enumeration order, which is not a sorted order.
		foreach (var maxWaterTankCountMap in maxWaterTankCountMaps) {
			SC_Aquariums.MaxFish maxFishCount = new SC_Aquariums.MaxFish ();
			maxFishCount.user_aquarium_idx = maxWaterTankCountMap.Key;
			maxFishCount.max_count = maxWaterTankCountMap.Value;
			maxFishCounts.Add (maxFishCount);
		}

		return maxFishCounts;
	}

	/// <summary>
	/// Returns the earliest max_date among fish still growing, formatted as a string. It returns an
	/// empty string when there is no stored record or no fish is growing.
	/// </summary>
	public string readMinimumMaxDateByWaterTank(int uidx) 
	{
		CDebug.log ("readMinimumMaxDateByWaterTank");

		// Reads the record through getPlayerPref with the key "UserWaterTankDB" instead of get.
		// This is the only method here that handles a null record.
		var userDB = SA_NonMonoSingleton<VirtualDBManager>.Instance.getPlayerPref<VirtualUserWaterTankDB>("UserWaterTankDB");

		if (userDB == null)
		{
			return string.Empty;
		}

		DateTime now = DateTime.Now;
		// Keeps entries strictly later than now, so a fish reaching full size at this instant is
		// excluded. This is the exact complement of the full-size filter used by the counting
		// methods.
		List<VirtualUserWaterTankDB.WaterTank> waterTanks = userDB.waterTanks.Where (w => w.deleted.Equals ("n") && DateTime.Parse (w.max_date) > now).ToList ();

		// Keys are user_aquarium_idx values. Each value is the earliest max_date of that
		// aquarium's growing fish.
		Dictionary<long, DateTime> minMaxDateByWaterTanks = new Dictionary<long, DateTime> ();
		foreach (VirtualUserWaterTankDB.WaterTank waterTank in waterTanks)
		{
			DateTime newMaxDate = DateTime.Parse (waterTank.max_date);

			if (minMaxDateByWaterTanks.ContainsKey (waterTank.user_aquarium_idx)) {
				// For each aquarium, this keeps the earliest max_date among its growing fish.
				if (newMaxDate < minMaxDateByWaterTanks [waterTank.user_aquarium_idx])
				{
					minMaxDateByWaterTanks [waterTank.user_aquarium_idx] = newMaxDate;
				}
			} else 
			{
				minMaxDateByWaterTanks.Add (waterTank.user_aquarium_idx, newMaxDate);
			}
		}

		bool isFirst = true;
		DateTime minMaxDate = new DateTime ();
		// Picks the earliest of those per-aquarium earliest dates. For example, if A is {10:00,
		// 12:00} and B is {11:00}, the result is 10:00.
		foreach (var minMaxDateByWaterTank in minMaxDateByWaterTanks) 
		{
			if (isFirst) {
				minMaxDate = minMaxDateByWaterTank.Value;
				isFirst = false;
			} else {
				if (minMaxDate > minMaxDateByWaterTank.Value) {
					minMaxDate = minMaxDateByWaterTank.Value;
				}
			}
		}

		// If isFirst is still true, the dictionary was empty. Without this check, the default
		// DateTime would be formatted and returned.
		if (isFirst) 
		{
			return string.Empty;
		}

		return minMaxDate.ToString();
	}

	/// <summary>
	/// Removes tank entries whose fish_idx and fish_grade_idx are both 0, then recomputes every
	/// aquarium's cur_scale from the entries left. It changes the objects in place and issues no
	/// VirtualDB.update for either record.
	/// </summary>
	public void checkInvalidAquariumWaterTankFishDB() 
	{
		var waterTankDB = VirtualUserWaterTankDB.get();

		// 물탱크에 생성된 물고기가 없으면 제거합니다.
		for (int i = waterTankDB.waterTanks.Count - 1; 0 <= i; i--) 
		{
			// The loop runs from the last index down, so RemoveAt does not shift entries that have
			// yet to be checked. A forward loop would skip the element after each removal.
			var waterTank = waterTankDB.waterTanks [i];
			if (waterTank.fish_idx == 0 && waterTank.fish_grade_idx == 0) 
			{
				waterTankDB.waterTanks.RemoveAt (i);
			}
		}

		// 어항의 물고기 수를 perform 합니다.
		var waterAquariumDB = VirtualUserAquariumDB.get ();
		for (int i = 0; i < waterAquariumDB.aquariums.Count; i++) 
		{
			var aquarium = waterAquariumDB.aquariums [i];
			// This count includes entries whose deleted is not "n". An aquarium with no entries
			// gets cur_scale 0.
			int count = waterTankDB.waterTanks.Where (w => w.user_aquarium_idx == aquarium.idx).ToList().Count;
			aquarium.cur_scale = count;
		}
	}

	/// <summary>
	/// 물고기를 어항에 넣습니다.
	/// </summary>
	/// <param name="uidx">User ixd.</param>
	/// <param name="fish">Fish.</param>
	/// <param name="userAquarium">User aquarium.</param>
	public void putIntoFish(int uidx, SC_FishingThrow.Fish fish, VirtualUserAquariumDB.EmptyUserAquarium userAquarium, out bool isReward, out eServerError error)
	{
		// Gives the player the fish's exp plus the equipped reel's bonus, stores the fish in the
		// given aquarium as a new tank entry, raises that aquarium's cur_scale, logs the catch,
		// then sends the map's boss rewards. The reel errors return before anything is written.
		// The map check comes after all writes.
		isReward = false;
		error = eServerError.ERR_NONE;

		var invenDB = VirtualUserToolInventoryDB.get();
		// Takes the item_idx of the first reel whose equipped is "y". When nothing matches,
		// FirstOrDefault gives 0, which is treated as no reel equipped.
		var reselDataIdx = invenDB.items.Where (item => item.item_type.Equals ("reel") && item.equipped.Equals ("y")).Select (item => item.item_idx).FirstOrDefault();
		if (reselDataIdx == 0) 
		{
			error = eServerError.ERR_CAN_NOT_EQUIP_ITEM;
			return;
		}

		var reselOption = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant (reselDataIdx);
		if (reselOption == null) 
		{
			error = eServerError.ERR_ITEM_NOT_EXIST;
			return;
		}

		// 물고기의 exp로 유저의 exp에 적용을 해야 합니다..
		var userGameDB = VirtualUserGameDB.get ();
		var userGameData = new VirtualUserGameDAO.UpdateGameData ();

		bool levelUp = false;
		// The gain is fish.exp plus a percentage bonus from OptionExp, rounded down. For example,
		// stored exp 100, fish.exp 50 and OptionExp 10 give 100 + 50 + floor(5.0) = 155.
		userGameData.exp = userGameDB.exp + fish.exp + Mathf.FloorToInt(fish.exp * reselOption.OptionExp / 100f);
		if (userGameData.exp >= userGameDB.max_exp) 
		{
			// hook starts from the stored value, so the checks below can only raise it to
			// max_hook, never lower it.
			userGameData.hook = userGameDB.hook;
			if(SingletonMonoBehaviour<TableManager>.Instance.ExistGameLevel(userGameDB.level + 1))
			{
				// 레벨업...
				levelUp = true;
				userGameData.level = userGameDB.level + 1;
			
				var levelData = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(userGameData.level);
				// Carries over the surplus. With max_exp 150 and a new total of 155, the next
				// level starts at 5 exp, and max_exp becomes that level's NeedExp.
				userGameData.exp = userGameData.exp - userGameDB.max_exp;
				userGameData.max_exp = levelData.NeedExp;
				if (userGameData.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt ("max_hook")) 
				{
					userGameData.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt ("max_hook");
				}
				// vip_exp grows by the new level's VipExp. The vip_level and vip_max_exp fields of
				// userGameData are not assigned anywhere in this method.
				userGameData.vip_exp = userGameDB.vip_exp + levelData.VipExp;


			}
			else
			{
				// 레벨이 MAX 에 도달해서 레벨업 불가능
				userGameData.exp = userGameDB.max_exp;
				// At the top level, exp has just been capped at max_exp, so each later catch
				// leaves it there. hook is still topped up to max_hook.
				if (userGameData.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt ("max_hook")) 
				{
					userGameData.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt ("max_hook");
				}
			}
		}

		VirtualUserGiftBoxesDAO userGiftBoxDAO = new VirtualUserGiftBoxesDAO ();
		// Only positive fields are copied back, so fields left at 0 keep their stored values, except the
		// exp left after a level up, which may be 0. gold is never set here, so it is unchanged.
		if (0 < userGameData.exp || levelUp) 
		{
			userGameDB.exp = userGameData.exp;
		}
		if (0 < userGameData.gold) 
		{
			userGameDB.gold = userGameData.gold;
		}
		if (0 < userGameData.hook) 
		{
			userGameDB.hook = userGameData.hook;
		}
		if (0 < userGameData.level) 
		{
			userGameDB.level = userGameData.level;
		}
		if (0 < userGameData.max_exp) 
		{
			userGameDB.max_exp = userGameData.max_exp;
		}
		if (0 < userGameData.vip_exp) 
		{
			userGameDB.vip_exp = userGameData.vip_exp;
		}
		if (0 < userGameData.vip_level) 
		{
			userGameDB.vip_level = userGameData.vip_level;
		}
		if (0 < userGameData.vip_max_exp) 
		{
			userGameDB.vip_max_exp = userGameData.vip_max_exp;
		}
		if (0 < userGameData.auto_count) 
		{
			userGameDB.auto_count = userGameData.auto_count;
		}
		if (0 < userGameData.max_auto_count) 
		{
			userGameDB.max_auto_count = userGameData.max_auto_count;
		}
		if (0 < userGameData.retry_count) 
		{
			userGameDB.retry_count = userGameData.retry_count;
		}

		// The game record is marked for update once, after all fields have been copied.
		VirtualDB.update<VirtualUserGameDB>(userGameDB);

		// 물탱크에 물고기 추가...
		var waterTankDB = VirtualUserWaterTankDB.get();
		// Fields not assigned below, such as idx and created, keep whatever createWaterTank gives
		// them. readUserFishesByUserAquarium later parses created.
		var waterTank = VirtualUserWaterTankDB.createWaterTank();
		waterTank.user_idx = uidx;
		waterTank.user_aquarium_idx = userAquarium.idx;
		waterTank.fish_grade_idx = fish.fish_grade_idx;
		waterTank.fish_idx = fish.fish_idx;
		waterTank.grade = fish.grade;
		waterTank.exp = fish.exp;
		// If size has a fractional part, the int cast drops it; for example, 12.9 becomes 12.
		waterTank.size = (int)fish.size;
		// A speed of 1 marks a fish with no grow-up ticket used yet. useGrowUpTicket accepts only
		// entries with speed 1.
		waterTank.speed = 1;
		waterTank.map_idx = fish.map_idx;
		// Full size comes grow_time minutes after the catch. For example, grow_time 30 at 10:00
		// gives a max_date of 10:30, stored as a current-culture string.
		waterTank.max_date = DateTime.Now.AddMinutes(fish.grow_time).ToString();
		waterTank.deleted = "n";

		waterTankDB.waterTanks.Add (waterTank);

		VirtualDB.update<VirtualUserWaterTankDB>(waterTankDB);


		// 어항의 cur_scale 을 증가 시킵니다.
		var waterAquariumDB = VirtualUserAquariumDB.get ();		
		// If no aquarium has this idx, the fish is still stored, but cur_scale is not changed and
		// the aquarium record is not updated.
		var aquarium = waterAquariumDB.aquariums.Where (a => a.idx == userAquarium.idx).FirstOrDefault ();
		if (aquarium != null) {
			aquarium.cur_scale += 1;
			VirtualDB.update<VirtualUserAquariumDB>(waterAquariumDB);
		}

		var userCaughtFishDAO = new VirtualLogUserCaughtFishesDAO ();
		userCaughtFishDAO.addFish (uidx, fish);

		// 보스 물고기인지 확인하고 이벤트 리워드 지급
		var mapData = SingletonMonoBehaviour<TableManager>.Instance.GetMap (fish.map_idx);

		// By this point the exp, the tank entry and the catch log are already written.
		// ERR_MAP_NOT_EXIST therefore returns with them in place, and isReward stays false.
		if (mapData == null) 
		{
			error = eServerError.ERR_MAP_NOT_EXIST;
			return;
		}

		List<TBMap.Reward> rewards = new List<TBMap.Reward> ();
		// Rewards come only from catching the map's BossFish. Only rewards with a non-empty type,
		// a positive idx and a positive count are kept.
		if (mapData.BossFish == fish.fish_idx) 
		{
			for (int i = 0; i < mapData.Rewards.Count; i++) 
			{
				if (!string.IsNullOrEmpty (mapData.Rewards [i].RewardType)
					&& 0 < mapData.Rewards [i].RewardIdx
					&& 0 < mapData.Rewards [i].RewardCount) 
				{
					rewards.Add (mapData.Rewards [i]);
				}
			}
		}

		// For a fish that is not the boss, this is called with an empty list, and isReward is set
		// to true either way.
		userGiftBoxDAO.sendBossFishReward (uidx, rewards);
		isReward = true;
	}

	/// <summary>
	/// 유저 물탱크의 물고기 리스트를 가져옵니다.
	/// </summary>
	/// <returns>물고기 리스트</returns>
	/// <param name="uidx"> uidx</param>
	public List<SC_Fishes.Fish> readUserFishesByUserAquarium(int uidx, long userAquariumIdx)
	{
		var waterTankDB = VirtualUserWaterTankDB.get();
		List<VirtualUserWaterTankDB.WaterTank> waterTanks = waterTankDB.waterTanks.Where(w => w.user_aquarium_idx == userAquariumIdx && w.deleted.Equals("n")).ToList();

		List<SC_Fishes.Fish> fishes = new List<SC_Fishes.Fish>();

		foreach (VirtualUserWaterTankDB.WaterTank waterTank in waterTanks)
		{
			SC_Fishes.Fish fish = new SC_Fishes.Fish();
			fish.user_fish_idx = waterTank.idx;
			fish.fish_grade_idx = waterTank.fish_grade_idx;
			fish.fish_idx = waterTank.fish_idx;
			fish.grade = waterTank.grade;
			fish.size = waterTank.size;
			fish.speed = waterTank.speed;
			fish.map_idx = waterTank.map_idx;
			DateTime maxDate = DateTime.Parse (waterTank.max_date);
			DateTime createdDate = DateTime.Parse (waterTank.created);

			// sum_time is the whole growth span in seconds, from created to max_date. For example,
			// created 10:00 and max_date 10:30 give 1800. A grow-up ticket moves max_date earlier,
			// so it also shrinks this span.
			TimeSpan sumDiffSecond = maxDate - createdDate;
			fish.sum_time = (int)(sumDiffSecond).TotalSeconds;

			// diff_time is the number of seconds left until full size, set to 0 once the fish is
			// full grown. The int cast drops fractions of a second.
			TimeSpan diffSecond = maxDate - DateTime.Now;
			if (diffSecond.TotalSeconds < 0) {
				fish.diff_time = 0;
			} else {
				fish.diff_time = (int)(diffSecond).TotalSeconds;
			}

			fishes.Add (fish);
		}

		return fishes;
	}


	/// <summary>
	/// 유저의 물탱크에 물고기 인덱스로 물고기 정보를 조회합니다.
	/// </summary>
	/// <returns>물고기 정보 리스트</returns>
	public class UserFish
	{
		/// <summary>
		/// Combines a tank entry with its fish grade row. gold, growth_value and grow_time (in
		/// minutes) set the price of a growing fish. max_reward_type and max_reward_amount apply
		/// once diff_time is 0.
		/// </summary>
		public long idx;
		public long user_aquarium_idx;
		public long fish_idx;
		public long grade;
		public int size;
		public long speed;
		public long map_idx;
		public int diff_time;
		public long gold;
		public long growth_value;
		public long grow_time;
		public long max_reward_amount;
		public string max_reward_type;
	}

	public class MaxFish
	{
		public int user_aquarium_idx;
		public int max_count;
	}

	/// <summary>
	/// Returns null with ERR_USER_FISH_NOT_EXIST when no non-deleted entry has this idx. Returns
	/// null with ERR_UNKNOWN when the entry's grade row is missing.
	/// </summary>
	public UserFish readUserFishInfoByIdx(int uidx, int userWaterTankIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;

		var waterTankDB = VirtualUserWaterTankDB.get();

		VirtualUserWaterTankDB.WaterTank waterTank = waterTankDB.waterTanks.Where(w => w.idx == userWaterTankIdx && w.deleted.Equals("n")).FirstOrDefault();
		if (waterTank == null)
		{
			error = eServerError.ERR_USER_FISH_NOT_EXIST;
			return null;
		}

		UserFish fish = new UserFish();
		fish.idx = waterTank.idx;
		fish.user_aquarium_idx = waterTank.user_aquarium_idx;
		fish.fish_idx = waterTank.fish_idx;
		fish.grade = waterTank.grade;
		fish.size = waterTank.size;
		fish.speed = waterTank.speed;
		fish.map_idx = waterTank.map_idx;

		DateTime maxDate = DateTime.Parse (waterTank.max_date);
		TimeSpan diffSecond = maxDate - DateTime.Now;
		if (diffSecond.TotalSeconds < 0) {
			fish.diff_time = 0;
		} else {
			fish.diff_time = (int)(diffSecond).TotalSeconds;
		}

		var gradeData = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(waterTank.fish_grade_idx);
		if (gradeData == null)
		{
			error = eServerError.ERR_UNKNOWN;
			return null;
		}
			
		fish.gold = gradeData.Gold;
		fish.growth_value = gradeData.GrowthValue;
		fish.grow_time = gradeData.GrowTime;
		fish.max_reward_type = gradeData.MaxRewardType;
		fish.max_reward_amount = gradeData.MaxRewardAmount;

		return fish;
	}

	/// <summary>
	/// 물고기 판매 처리를 합니다.
	/// </summary>
	/// <param name="uidx">User idx.</param>
	/// <param name="userFish">User fish.</param>
	public void sellFishByUserFishIdx(int uidx, UserFish userFish, out eServerError error) 
	{
		// Pays for one fish using the values already held in userFish, removes its tank entry and
		// lowers the aquarium's cur_scale by 1. The payout is not recomputed from the current
		// time.
		error = eServerError.ERR_NONE;

		long gold = 0;
		long cash = 0;
		if (0 < userFish.diff_time) 
		{
			// diffSecond here is the growth time elapsed so far. Each full 600 seconds adds
			// growth_value, using integer division. Example: grow_time 30, diff_time 900, gold 100
			// and growth_value 5 give 1800 - 900 = 900, 900 / 600 = 1, so the price is 105.
			long diffSecond = userFish.grow_time * 60 - userFish.diff_time;
			gold = userFish.gold + (diffSecond / 600) * userFish.growth_value;
		}
		else if(userFish.max_reward_type.Equals("c"))
		{
			// A type of "c" pays max_reward_amount as cash; any other type pays it as gold.
			cash = userFish.max_reward_amount;
		}
		else 
		{
			gold = userFish.max_reward_amount;
		}
			
		// 유져 재화 추가
		var userGameDB = VirtualUserGameDB.get ();
		userGameDB.gold += gold;
		userGameDB.cash += (int)cash;
		VirtualDB.update<VirtualUserGameDB>(userGameDB);

		// 물탱크 물고기 제거
		var waterTankDB = VirtualUserWaterTankDB.get ();
		// The entry is removed from the list by idx, not marked through deleted. If it is already
		// gone, nothing is removed, but the update is still issued.
		var waterTankIndex = waterTankDB.waterTanks.FindIndex (x => x.idx == userFish.idx);
		if (0 <= waterTankIndex) 
		{
			waterTankDB.waterTanks.RemoveAt (waterTankIndex);
		}
		VirtualDB.update<VirtualUserWaterTankDB>(waterTankDB);

		// 어항의 cur_scale 을 제거 시킵니다.
		var waterAquariumDB = VirtualUserAquariumDB.get ();
		var aquarium = waterAquariumDB.aquariums.Where (a => a.idx == userFish.user_aquarium_idx).FirstOrDefault ();
		// The currency and tank changes are already applied when a missing aquarium returns
		// ERR_DB_QUERY. Only the cur_scale change is skipped.
		if (aquarium == null) {
			error = eServerError.ERR_DB_QUERY;
			return;
		}
		aquarium.cur_scale -= 1;

		VirtualDB.update<VirtualUserAquariumDB>(waterAquariumDB);
	}

	/// <summary>
	/// 사용자 물탱크 물고기를 모두 판매 합니다.
	/// </summary>
	/// <returns>The all fishes by aquarium index.</returns>
	/// <param name="uidx">User idx.</param>
	/// <param name="userAquariumIdx">사용자 aquarium index.</param>
	public void sellAllFishesByAquariumIdx(int uidx, int userAquariumIdx, out eServerError error)
	{
		// Sells every non-deleted fish in one aquarium. It builds a UserFish for each, prices them
		// with the same rule as sellFishByUserFishIdx and credits the totals once. It then removes
		// the entries by idx and sets cur_scale to 0.
		error = eServerError.ERR_NONE;

		var waterTankDB = VirtualUserWaterTankDB.get();
		List<VirtualUserWaterTankDB.WaterTank> waterTanks = waterTankDB.waterTanks.Where(w => w.user_aquarium_idx == userAquariumIdx && w.deleted.Equals("n")).ToList();
		List<UserFish> userFishes = new List<UserFish> ();
		foreach (VirtualUserWaterTankDB.WaterTank waterTank in waterTanks)
		{
			UserFish fish = new UserFish();
			fish.idx = waterTank.idx;
			fish.user_aquarium_idx = waterTank.user_aquarium_idx;
			fish.fish_idx = waterTank.fish_idx;
			fish.grade = waterTank.grade;
			fish.size = waterTank.size;
			fish.speed = waterTank.speed;
			fish.map_idx = waterTank.map_idx;

			DateTime maxDate = DateTime.Parse (waterTank.max_date);
			TimeSpan diffSecond = maxDate - DateTime.Now;
			if (diffSecond.TotalSeconds < 0) {
				fish.diff_time = 0;
			} else {
				fish.diff_time = (int)(diffSecond).TotalSeconds;
			}

			TBFishGrade gradeData = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(waterTank.fish_grade_idx);
			fish.gold = gradeData.Gold;
			fish.growth_value = gradeData.GrowthValue;
			fish.grow_time = gradeData.GrowTime;
			fish.max_reward_type = gradeData.MaxRewardType;
			fish.max_reward_amount = gradeData.MaxRewardAmount;

			userFishes.Add (fish);
		}


		long totalGold = 0;
		long totalCash = 0;
		// Collects the idx of each priced fish, so the entries can be found and removed after the
		// totals are credited.
		List<long> waterTankIndexes = new List<long> ();
		foreach (var userFish in userFishes) 
		{
			waterTankIndexes.Add (userFish.idx);
			if (0 < userFish.diff_time) 
			{
				long diffSecond = userFish.grow_time * 60 - userFish.diff_time;
				totalGold += userFish.gold + (diffSecond / 600) * userFish.growth_value;
			}
			else if(userFish.max_reward_type.Equals("c"))
			{
				totalCash += userFish.max_reward_amount;
			}
			else 
			{
				totalGold += userFish.max_reward_amount;
			}
		}

		// 유져 재화 추가
		var userGameDB = VirtualUserGameDB.get ();
		userGameDB.gold += totalGold;
		userGameDB.cash += (int)totalCash;
		VirtualDB.update<VirtualUserGameDB>(userGameDB);

		// 물탱크 물고기 제거
		foreach (var fish_idx in waterTankIndexes) 
		{
			var waterTankIndex = waterTankDB.waterTanks.FindIndex (x => x.idx == fish_idx);
			if (0 <= waterTankIndex) 
			{
				waterTankDB.waterTanks.RemoveAt (waterTankIndex);
			}
		}
		VirtualDB.update<VirtualUserWaterTankDB>(waterTankDB);

		// 어항의 cur_scale 을 초기화 시킵니다.
		var waterAquariumDB = VirtualUserAquariumDB.get ();
		var aquarium = waterAquariumDB.aquariums.Where (a => a.idx == userAquariumIdx).FirstOrDefault ();
		if (aquarium == null) {
			error = eServerError.ERR_DB_QUERY;
			return;
		}
		// cur_scale is set to 0 instead of being reduced by the number sold.
		aquarium.cur_scale = 0;
		VirtualDB.update<VirtualUserAquariumDB>(waterAquariumDB);
	}

	/// <summary>
	/// 최대크기 물고기를 판매 합니다.
	/// </summary>
	/// <param name="uidx">User idx.</param>
	/// <param name="userAquariumIdx">user Aquarium idx.</param>
	/// <param name="error">Error.</param> 
	public void sellMaxSizeFishes(int uidx, int userAquariumIdx, out eServerError error)
	{
		// Sells only the full-size fish of one aquarium. Each fish pays its grade's max reward as
		// cash for type "c" or as gold otherwise. Those entries are then removed and cur_scale is
		// lowered by the number removed.
		error = eServerError.ERR_NONE;

		var waterTankDB = VirtualUserWaterTankDB.get();
		var nowDateTime = DateTime.Now;
		List<VirtualUserWaterTankDB.WaterTank> waterTanks = waterTankDB.waterTanks.Where(w => w.user_aquarium_idx == userAquariumIdx && w.deleted.Equals("n") && DateTime.Parse(w.max_date) <= nowDateTime).ToList();

		// With no full-size fish, it returns before any record is touched, so no update is issued.
		if (waterTanks.Count == 0) {
			return;
		}

		List<long> waterTankIndexes = new List<long> ();
		long totalGold = 0;
		long totalCash = 0;
		foreach (VirtualUserWaterTankDB.WaterTank waterTank in waterTanks)
		{
			// A fish whose grade row is missing is skipped. It earns nothing, stays in the tank
			// and is left out of the cur_scale reduction.
			TBFishGrade gradeData = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade (waterTank.fish_grade_idx);
			if (gradeData == null)
				continue;

			waterTankIndexes.Add(waterTank.idx);			
			if (gradeData.MaxRewardType.Equals ("c")) {
				totalCash += gradeData.MaxRewardAmount;
			} else {
				totalGold += gradeData.MaxRewardAmount;
			}
		}


		// 유져 재화 추가
		var userGameDB = VirtualUserGameDB.get ();
		userGameDB.cash += (int)totalCash;
		userGameDB.gold += totalGold;
		VirtualDB.update<VirtualUserGameDB>(userGameDB);

		// 물탱크 물고기 제거
		foreach (var fish_idx in waterTankIndexes) 
		{
			var waterTankIndex = waterTankDB.waterTanks.FindIndex (x => x.idx == fish_idx);
			if (0 <= waterTankIndex) 
			{
				waterTankDB.waterTanks.RemoveAt (waterTankIndex);
			}
		}
		VirtualDB.update<VirtualUserWaterTankDB>(waterTankDB);

		// 어항의 cur_scale 을 초기화 시킵니다.
		var waterAquariumDB = VirtualUserAquariumDB.get ();
		var aquarium = waterAquariumDB.aquariums.Where (a => a.idx == userAquariumIdx).FirstOrDefault ();
		if (aquarium == null) {
			error = eServerError.ERR_DB_QUERY;
			return;
		}
		// For example, cur_scale 5 with 2 fish sold becomes 3.
		aquarium.cur_scale -= waterTankIndexes.Count;
		VirtualDB.update<VirtualUserAquariumDB>(waterAquariumDB);
	}

	/// <summary>
	/// 성장 도구를 사용하는 처리 
	/// </summary>
	/// <param name="uidx">User idx.</param>
	/// <param name="userWaterTankIdx">user water tank idx.</param>
	/// <param name="userItem">User item.</param>
	/// <param name="error">Error.</param>
	public void useGrowUpTicket(int uidx, long userWaterTankIdx, VirtualUserItemInventoriesDAO.Ticket userItem, out eServerError error)
	{
		// Speeds up one growing fish by dividing its remaining time by the ticket's value. It
		// fails with ERR_USER_FISH_NOT_EXIST for a missing or deleted entry, and with
		// ERR_USER_CAN_NOT_USE_GROW_UP_ITEM when speed is not 1.
		error = eServerError.ERR_NONE;

		var waterTankDB = VirtualUserWaterTankDB.get();
		VirtualUserWaterTankDB.WaterTank waterTank = waterTankDB.waterTanks.Where(w => w.idx == userWaterTankIdx && w.deleted.Equals("n")).FirstOrDefault();
		if (waterTank == null)
		{
			error = eServerError.ERR_USER_FISH_NOT_EXIST;
			return;
		}

		if (waterTank.speed != 1) 
		{
			error = eServerError.ERR_USER_CAN_NOT_USE_GROW_UP_ITEM;
			return;
		}

		// 성장 도구 처리
		double currentMaxSecond = 0;
		DateTime maxDate = DateTime.Parse (waterTank.max_date);
		// This counts the seconds left until max_date. It is positive only for a fish that is still
		// growing, and is 0 otherwise.
		TimeSpan diffSecond = maxDate - DateTime.Now;
		if (diffSecond.TotalSeconds > 0) {
			currentMaxSecond = diffSecond.TotalSeconds;
		} 
		else 
		{
			currentMaxSecond = 0;
		}

		// The new max_date is now plus that span divided by the ticket value, rounded down. For
		// example, 120 s left with value 4 gives now + 30 s, and a fish already full grown gets
		// max_date = now.
		double growValue = Math.Floor(currentMaxSecond / userItem.value);

		// Storing the ticket value in speed blocks a second ticket. The exception is a value of 1,
		// which leaves speed at 1.
		waterTank.speed = userItem.value;
		waterTank.max_date = DateTime.Now.AddSeconds (growValue).ToString();
		VirtualDB.update<VirtualUserWaterTankDB>(waterTankDB);
	}
}
