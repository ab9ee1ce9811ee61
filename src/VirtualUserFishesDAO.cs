/*
 * Settles the sale of a caught fish. It needs an equipped reel whose enchant row exists, and it
 * scales the fish's exp and gold by that reel's option percentages. It then applies the exp to the
 * game record with at most one level up and logs the catch. Finally it collects the boss-fish
 * rewards for the fish's map and hands them to the gift box. Failures before the game update
 * return with nothing changed, while a missing map fails after the game record and the catch log
 * are already written.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VirtualUserFishesDAO
{
	public void sellCaughtFish(
		int uidx
		, SC_FishingThrow.Fish fish
		, int adReward
		, out bool isReward
		, out eServerError error
	)
	{
		isReward = false;
		error = eServerError.ERR_NONE;
		
		// 릴 착용 정보 확인
		var toolInvenCollection = VirtualUserToolInventoryDB.get();
		var equippedReelIdx = toolInvenCollection.items.Where(item => item.item_type.Equals("reel") && item.equipped.Equals("y")).Select(item => item.item_idx).FirstOrDefault();
		// FirstOrDefault gives 0 when no reel is equipped, and that case is reported as
		// ERR_CAN_NOT_EQUIP_ITEM.
		if (0 == equippedReelIdx)
		{
			error = eServerError.ERR_CAN_NOT_EQUIP_ITEM;
			return;
		}
		
		// The equipped reel's item_idx is used directly as the reel enchant table key.
		TBReelEnchant equippedReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(equippedReelIdx);
		if (null == equippedReelEnchant)
		{
			error = eServerError.ERR_ITEM_NOT_EXIST;
			return;
		}

		// update user's game infos
		var userGame = VirtualUserGameDB.get();

		VirtualUserGameDAO.UpdateGameData dicUpdate = new VirtualUserGameDAO.UpdateGameData();
		bool isLevelUp = false;

		// The bonus is floored: fish exp 25 with OptionExp 10 adds FloorToInt(2.5) = 2, for a
		// total of 27; this first total is overwritten further down.
		dicUpdate.exp = userGame.exp + fish.exp + Mathf.FloorToInt(fish.exp * equippedReelEnchant.OptionExp/100f);
		long expGet = fish.exp + Mathf.FloorToInt(fish.exp * equippedReelEnchant.OptionExp/100f);

		// With adReward 1, the exp gain is multiplied by the global success_ads_exp_times and no
		// gold is paid; a factor of 2 turns 27 into 54. Any other value pays gold with no exp
		// multiplier.
		if (1 == adReward)
		{
			// 얻은 exp * 광고계수
			int addFactor = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("success_ads_exp_times");
			expGet = expGet * addFactor;
		}
		else
		{
			// Gold uses the same floored percentage: 40 gold with OptionGold 15 gives 40 + 6 = 46.
			long goldGet = fish.gold + Mathf.FloorToInt(fish.gold * equippedReelEnchant.OptionGold/100f);
			dicUpdate.gold = userGame.gold + goldGet;
		}

		// This replaces the earlier exp total, so only expGet, including any ad multiplier,
		// counts.
		dicUpdate.exp = userGame.exp + expGet;
		
		if (dicUpdate.exp >= userGame.max_exp)
		{
			dicUpdate.hook = userGame.hook;
			if (SingletonMonoBehaviour<TableManager>.Instance.ExistGameLevel(userGame.level + 1) == true)
			{
				isLevelUp = true;
				dicUpdate.level = userGame.level + 1;
				TBGameLevel nextGameLevel = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(dicUpdate.level);
				// Leftover exp carries over once: 95 of max 100 plus 54 gives 149, so the level
				// rises by one and 49 is kept, even if 49 exceeds the new NeedExp.
				dicUpdate.exp = dicUpdate.exp - userGame.max_exp;
				dicUpdate.max_exp = nextGameLevel.NeedExp;
				if (dicUpdate.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
				{
					dicUpdate.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook");
				}
				dicUpdate.vip_exp = userGame.vip_exp + nextGameLevel.VipExp;
			}
			else
			{
				// With no next level row, exp is held at max_exp and the surplus is dropped, while
				// hook is still refilled.
				dicUpdate.exp = userGame.max_exp;
				if (dicUpdate.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
				{
					dicUpdate.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook");
				}
			}
			
			if (dicUpdate.vip_exp >= userGame.vip_max_exp)
			{
				// vip level is max.
				// do nothing.
			}				
		}
		
		VirtualUserGiftBoxesDAO virtualUserGiftBoxesDAO = new VirtualUserGiftBoxesDAO();
			
		// Zero fields are skipped, except the exp left after a level up, which may be 0.
		if (0 < dicUpdate.exp || isLevelUp)
		{			
			userGame.exp = dicUpdate.exp;
		}
		// dicUpdate.gold is assigned only in the non-ad branch above.
		if (0 < dicUpdate.gold)
		{			
			userGame.gold = dicUpdate.gold;	
		}
		if (0 < dicUpdate.hook)
		{		
			userGame.hook = dicUpdate.hook;
		}		
		if (0 < dicUpdate.level)
		{
			userGame.level = dicUpdate.level;	
		}
		if (0 < dicUpdate.max_exp)
		{			
			userGame.max_exp = dicUpdate.max_exp;
		}
		if (0 < dicUpdate.vip_exp)
		{
			userGame.vip_exp = dicUpdate.vip_exp;
		}
		if (0 < dicUpdate.vip_level)
		{
			userGame.vip_level = dicUpdate.vip_level;	
		}
		if (0 < dicUpdate.vip_max_exp)
		{
			userGame.vip_max_exp = dicUpdate.vip_max_exp;
		}
		
		if (0 < dicUpdate.auto_count)
		{
			userGame.auto_count = dicUpdate.auto_count;
		}
		
		if (0 < dicUpdate.max_auto_count)
		{
			userGame.max_auto_count = dicUpdate.max_auto_count;
		}
		
		if (0 < dicUpdate.retry_count)
		{
			userGame.retry_count = dicUpdate.retry_count;
		}
		
		// The game record is saved before the catch log and the map lookup, so a later error
		// return does not undo it.
		VirtualDB.update<VirtualUserGameDB>(userGame);
		
		// Insert Caught Fish Log
		var virtualLogUserCaughtFish = new VirtualLogUserCaughtFishesDAO();
		// Every sold fish is logged, whether or not it is the boss.
		virtualLogUserCaughtFish.addFish(uidx, fish);
		
		// give BOSS fish reward
		TBMap mapInfo = SingletonMonoBehaviour<TableManager>.Instance.GetMap(fish.map_idx);
		if (null == mapInfo)
		{
			// Returning here leaves exp, gold and the catch log already stored, with isReward
			// still false.
			error = eServerError.ERR_MAP_NOT_EXIST;
			return;
		}

		List<TBMap.Reward> bossFishRewards = new List<TBMap.Reward>();
		// Only the map's BossFish earns rewards, and a reward slot counts only when its type is
		// non-empty and its idx and count are both positive.
		if (mapInfo.BossFish == fish.fish_idx)
		{
			for (int count = 0; count < (mapInfo.Rewards.Count); ++count)
			{
				if (!System.String.IsNullOrEmpty(mapInfo.Rewards[count].RewardType) 
					&& 0 < mapInfo.Rewards[count].RewardIdx 
					&& 0 < mapInfo.Rewards[count].RewardCount
					)
				{
					bossFishRewards.Add(mapInfo.Rewards[count]);
				}
			}
		}

		// sendBossFishReward is called even with an empty list for ordinary fish, and isReward
		// becomes true for every catch that gets this far.
		virtualUserGiftBoxesDAO.sendBossFishReward(uidx, bossFishRewards);
		isReward = true;
	}
}
