/*
 * Keeps one user's game record, which VirtualUserGameDB.get() returns without a key, and changes
 * it for hook recharge, spending checks, bag extension, ad and roulette rewards, exp tickets and
 * share counts. Each method reads the record, changes its fields and saves it with
 * VirtualDB.update. The uidx argument does not select the record here; it is only passed on to
 * other DAOs. Limits and prices come from TableManager globals. Weighted draws put each table row
 * into a list Ptg times, shuffle the list and take a uniform random index.
 */
using System;
using System.Collections.Generic;

public class VirtualUserGameDAO
{
	/// <summary>
	/// Working values for useExpTicket. Fields left at 0 are not written back, because only
	/// positive values are copied to the record.
	/// </summary>
	public class UpdateGameData
	{
		public long exp;
        public long gold;
        public long cash;
        public int hook;
		public int level;
        public long max_exp;
        public long vip_exp;
        public int vip_level;
        public long vip_max_exp;
        public long auto_count;
        public long max_auto_count;
        public long retry_count;
	}

    public VirtualUserGameDAO()
    {
    }

    public VirtualUserGameDB readUserGame(int uidx)
    {
        // diff_time becomes the seconds since hook_charged_time, and count is the number of whole
        // charge intervals. For example, with hook_charge_time 300 and diff_time 950, count is 3.
        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();

        // If no charge time is stored, diff_time and count are 0, so nothing is charged or saved.
        if (string.IsNullOrEmpty(userGameDB.hook_charged_time))
        {
            userGameDB.diff_time = 0;
        }
        else
        {
            DateTime chargedTime = DateTime.Parse(userGameDB.hook_charged_time);
            TimeSpan diffTime = DateTime.Now - chargedTime;
            userGameDB.diff_time = (int)diffTime.TotalSeconds;
        }

        int count = (int)UnityEngine.Mathf.Floor(userGameDB.diff_time / SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("hook_charge_time"));

        // When hook is already at or above max_hook, hook_charged_time is not moved forward and
        // nothing is saved.
        if (userGameDB.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
        {
            if (count > 0)
            {
                // 후크 충전. 막타 후크가 26이라 해도 하루에 넘길 수 있다.
                userGameDB.hook += count;
                // Reaching the cap clamps hook and zeroes diff_time. Below the cap, the leftover
                // seconds stay in diff_time; in the 950/300 case that is 950 - 900 = 50.
                if (userGameDB.hook >= SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
                {
                    userGameDB.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook");
                    userGameDB.diff_time = 0;
                }
                else
                {
                    userGameDB.diff_time -= SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("hook_charge_time") * count;
                }

                // The charged time moves forward by count full intervals, not to now, so a partly
                // elapsed interval still counts toward the next charge. In the example it moves by
                // 900 seconds.
                DateTime chargedTime = DateTime.Parse(userGameDB.hook_charged_time);
                DateTime newChargedtime = chargedTime.Add(new TimeSpan(0, 0, SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("hook_charge_time") * count));
                // The time is stored as a DateTime.ToString string and read back with
                // DateTime.Parse on the next call, so both must use the same culture format.
                userGameDB.hook_charged_time = newChargedtime.ToString();
                VirtualDB.update(userGameDB);
            }
        }
        else
        {
            // 최대 후크량을 넘으면 아무 처리도 안한다.
        }

        return userGameDB;
    }

    /// <summary>
    /// Sets the step on the record the caller passes in and saves it, without checking the step.
    /// </summary>
    public void updateTutorialStep(VirtualUserGameDB userGameDB, int step)
    {
        userGameDB.tutorial_step = step;
        VirtualDB.update(userGameDB);
    }

    /// <summary>
    /// Only reports whether cash covers the amount and deducts nothing. An equal balance passes.
    /// </summary>
    public void checkUserHaveEnoughCash(int uidx, int cash, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        if (userGameDB.cash < cash)
        {
            error = eServerError.ERR_NOT_ENOUGH_CASH;
        }
    }

    /// <summary>
    /// Gold counterpart of checkUserHaveEnoughCash, with the same rule that an equal balance
    /// passes.
    /// </summary>
    public void checkUserHaveEnoughGold(int uidx, long gold, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        if (userGameDB.gold < gold)
        {
            error = eServerError.ERR_NOT_ENOUGH_GOLD;
        }
    }

    /// <summary>
    /// Returns the new bag size, or 0 with an error code; nothing is saved on error. For example,
    /// with bag_extend_size 10 and bag_max_size 50, size 40 extends to 50, but size 45 would reach
    /// 55 and is refused.
    /// </summary>
    public int extendBagSize(int uidx, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        if (userGameDB.bag_size + SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("bag_extend_size") > SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("bag_max_size"))
        {
            error = eServerError.ERR_CAN_NOT_MORE_EXTEND_BAG_SIZE;
            return 0;
        }

        // bag_extend_price must have the form type|amount. Type "c" means cash and "g" means gold;
        // any other type gives ERR_INVALID_DB_DATA. A value with no '|' leaves splits[1] out of
        // range.
        string[] splits = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalStr("bag_extend_price").Split('|');
        string type = splits[0];
        int price = Convert.ToInt32(splits[1]);

        if (type == "c")
        {
            if (userGameDB.cash < price)
            {
                error = eServerError.ERR_NOT_ENOUGH_CASH;
            }
        }
        else if (type == "g")
        {
            if (userGameDB.gold < price)
            {
                error = eServerError.ERR_NOT_ENOUGH_GOLD;
            }
        }
        else
        {
            error = eServerError.ERR_INVALID_DB_DATA;
        }

        if (error != eServerError.ERR_NONE)
        {
            return 0;
        }

		// Only "c" and "g" get past the error check above, so the else branch is always gold.
		if (type == "c")
		{
			userGameDB.cash = userGameDB.cash - price;
		}
		else
		{
			userGameDB.gold = userGameDB.gold - (long)price;
		}

        userGameDB.bag_size = userGameDB.bag_size + SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("bag_extend_size");
        VirtualDB.update(userGameDB);

        return userGameDB.bag_size;
    }

    /// <summary>
    /// Draws one row from the more-games reward table and adds its count to gold ("g"), cash ("c")
    /// or hook ("h"). If no row is returned, it ends with ERR_NONE, a count of 0 and an empty type.
    /// </summary>
    public void receiveMoreGamesReward(int uidx, out long rewardCount, out string rewardType, out eServerError error)
    {
        error = eServerError.ERR_NONE;
        rewardCount = 0;
        rewardType = string.Empty;

        TBMoreGamesReward tbReward = SingletonMonoBehaviour<TableManager>.Instance.GetRandMoreGamesReward();
        if (tbReward == null)
        {
            return;
        }

        // The out values are set before the type is checked. An unknown type therefore still
        // reports the row's count and type, but returns without saving and without an error.
        rewardCount = tbReward.RewardCount;
        rewardType = tbReward.RewardType;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        if ("g" == rewardType)
        {
            userGameDB.gold = userGameDB.gold + rewardCount;
        }
        else if ("c" == rewardType)
        {
            userGameDB.cash = (int)(userGameDB.cash + rewardCount);
        }
        else if ("h" == rewardType)
        {
            userGameDB.hook = (int)(userGameDB.hook + rewardCount);
        }
        else
        {
            return;
        }

        VirtualDB.update(userGameDB);
    }

    /// <summary>
    /// Reads the allowed gold range from VirtualAdsRewardsDAO, adds a random amount to gold, saves,
    /// and then calls setNextGoldDate. Any error from the range read stops it before the record
    /// changes.
    /// </summary>
    public long receiveAdsGoldReward(int uidx, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        List<TBAdsReward> ptgReward = SingletonMonoBehaviour<TableManager>.Instance.GetAdsReward("g");

        VirtualAdsRewardsDAO adsRewardDAO = new VirtualAdsRewardsDAO();
        int minReward, maxReward;
        adsRewardDAO.readGoldReward(uidx, out minReward, out maxReward, out error);
        if (error != eServerError.ERR_NONE)
        {
            return 0;
        }

        // UnityEngine.Random.Range with int arguments excludes the upper bound, so the +1 makes
        // maxReward possible. A range of 10 and 20 yields any of 10 through 20.
        int selectedReward = UnityEngine.Random.Range(minReward, maxReward + 1);

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        userGameDB.gold += selectedReward;
        VirtualDB.update(userGameDB);

        VirtualLogUserAdsRewardsDAO logAdsRewards = new VirtualLogUserAdsRewardsDAO();
        logAdsRewards.setNextGoldDate();

        return selectedReward;
    }

    /// <summary>
    /// Same flow as receiveAdsGoldReward, but it adds to hook, has no max_hook cap, and calls
    /// setNextHookDate.
    /// </summary>
    public long receiveAdsHookReward(int uidx, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        List<TBAdsReward> ptgReward = SingletonMonoBehaviour<TableManager>.Instance.GetAdsReward("h");

        VirtualAdsRewardsDAO adsRewardDAO = new VirtualAdsRewardsDAO();
        int minReward, maxReward;
        adsRewardDAO.readHookReward(uidx, out minReward, out maxReward, out error);
        if (error != eServerError.ERR_NONE)
        {
            return 0;
        }

        int selectedReward = UnityEngine.Random.Range(minReward, maxReward + 1);

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        userGameDB.hook += selectedReward;
        VirtualDB.update(userGameDB);

        VirtualLogUserAdsRewardsDAO logAdsRewards = new VirtualLogUserAdsRewardsDAO();
        logAdsRewards.setNextHookDate();

        return selectedReward;
    }

    /// <summary>
    /// Same flow as receiveAdsGoldReward, but it adds to cash and calls setNextCashDate.
    /// </summary>
    public long receiveAdsCashReward(int uidx, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        List<TBAdsReward> ptgReward = SingletonMonoBehaviour<TableManager>.Instance.GetAdsReward("c");

        VirtualAdsRewardsDAO adsRewardDAO = new VirtualAdsRewardsDAO();
        int minReward, maxReward;
        adsRewardDAO.readCashReward(uidx, out minReward, out maxReward, out error);
        if (error != eServerError.ERR_NONE)
        {
            return 0;
        }

        int selectedReward = UnityEngine.Random.Range(minReward, maxReward + 1);

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        userGameDB.cash += selectedReward;
        VirtualDB.update(userGameDB);

        VirtualLogUserAdsRewardsDAO logAdsRewards = new VirtualLogUserAdsRewardsDAO();
        logAdsRewards.setNextCashDate();

        return selectedReward;
    }

    /// <summary>
    /// Picks one "free" ads reward weighted by Ptg and applies it by SubRewardType. For example,
    /// row A with Ptg 3 and row B with Ptg 1 build a list of four entries, so A wins 3 times in 4.
    /// The table must give at least one positive Ptg, because indexing an empty list throws.
    /// </summary>
    public void receiveAdsFreeGift(int uidx, out long rewardCount, out string rewardType, out eServerError error)
    {
        error = eServerError.ERR_NONE;
        rewardType = string.Empty;
        rewardCount = 0;

        List<TBAdsReward> ptgReward = SingletonMonoBehaviour<TableManager>.Instance.GetAdsReward("free");

        List<TBAdsReward> rewardArray = new List<TBAdsReward>();

        foreach (TBAdsReward reward in ptgReward)
        {
            for (int i = 0; i < reward.Ptg; ++i)
            {
                rewardArray.Add(reward);
            }
        }

        SA_NonMonoSingleton<VirtualServerUtil>.Instance.shuffle(rewardArray);
        int randIndex = UnityEngine.Random.Range(0, rewardArray.Count);
        TBAdsReward selectedReward = rewardArray[randIndex];

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        if (selectedReward.SubRewardType.Equals("g"))
        {
            userGameDB.gold += selectedReward.RewardCount;
        }
        else if (selectedReward.SubRewardType.Equals("c"))
        {
            userGameDB.cash += selectedReward.RewardCount;
        }
        else if (selectedReward.SubRewardType.Equals("h"))
        {
            userGameDB.hook += selectedReward.RewardCount;
        }
        else
        {
            // An unknown sub type logs and returns ERR_INVALID_DB_DATA. The out values stay empty
            // and the record is not saved.
            UnityEngine.Debug.LogErrorFormat("Invalid ads sub reward type {0}", selectedReward.SubRewardType);
            error = eServerError.ERR_INVALID_DB_DATA;
            return;
        }

        // The out values are filled only after the reward has been applied, just before saving.
        rewardType = selectedReward.SubRewardType;
        rewardCount = selectedReward.RewardCount;
        VirtualDB.update(userGameDB);
    }

    /// <summary>
    /// Builds a chance table holding each roulette row's Idx Ptg times, picks one entry at random,
    /// and reports it through selectRowId. The matching row's item is added to the game record with
    /// addItem and saved, then setNextRouletteDate is called. Returns the row's ItemCount.
    /// </summary>
    public long receiveAdsRouletteReward(int uidx, out int selectRowId, out eServerError error)
    {
        error = eServerError.ERR_NONE;
        selectRowId = 0;

        List<int> chanceTable = new List<int>();

        Dictionary<long, TBRoulette>.Enumerator enumerator = SingletonMonoBehaviour<TableManager>.Instance.GetRouletteEnumerator();
        while (enumerator.MoveNext())
        {
            TBRoulette ptgReward = enumerator.Current.Value;
            int count = (int)ptgReward.Ptg;
            for (int i = 0; i < ptgReward.Ptg; ++i)
            {
                chanceTable.Add((int)ptgReward.Idx);
            }
        }

        SA_NonMonoSingleton<VirtualServerUtil>.Instance.shuffle(chanceTable);
        int randIndex = UnityEngine.Random.Range(0, chanceTable.Count);
        selectRowId = chanceTable[randIndex];

        TBRoulette selectReward = SingletonMonoBehaviour<TableManager>.Instance.GetRoulette(selectRowId);

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        userGameDB.addItem(selectReward.ItemType, (int)selectReward.ItemCount);
        VirtualDB.update(userGameDB);

        VirtualLogUserAdsRewardsDAO logAdsRewards = new VirtualLogUserAdsRewardsDAO();
        logAdsRewards.setNextRouletteDate();

        return selectReward.ItemCount;
    }

    /// <summary>
    /// Adds the ticket's value to exp and levels up while exp covers the current level's NeedExp.
    /// For example, at level 3 (need 100) with exp 80, a 150 ticket gives 230, then 130 at level 4
    /// (need 120), then 10 at level 5. Each level up sets max_exp to the new level's need, raises
    /// hook to max_hook if lower, and adds the new level's VipExp. The ticket is decremented at the
    /// end in every case.
    /// </summary>
    public void useExpTicket(int uidx, VirtualUserItemInventoriesDAO.Ticket userItem, out bool isReward)
    {
        isReward = false;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        VirtualUserItemInventoryDB userItemInvenDB = VirtualUserItemInventoryDB.get();

        List<int> needHooks = new List<int>();

        UpdateGameData data = new UpdateGameData();

        data.level = userGameDB.level;
        data.exp = userGameDB.exp + userItem.value;
        data.vip_level = userGameDB.vip_level;
        data.vip_exp = userGameDB.vip_exp;
        data.hook = userGameDB.hook;

        TBGameLevel tbGameLevel = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(data.level);
        while (data.exp >= tbGameLevel.NeedExp)
        {
            if (SingletonMonoBehaviour<TableManager>.Instance.ExistGameLevel(data.level + 1))
            {
                data.exp -= tbGameLevel.NeedExp;
                data.level += 1;
                TBGameLevel nextLevel = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(data.level);
				needHooks.Add(data.level);

                data.max_exp = nextLevel.NeedExp;
                // The refill only raises hook to max_hook; a hook above the cap is left as it is.
                if (data.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
                {
                    data.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook");
                }

                data.vip_exp = data.vip_exp + nextLevel.VipExp;
            }
            else
            {
                // At the last level, if the whole ticket value is above the stored max_exp, the
                // ticket count is incremented here. The decrement at the end then cancels out, so
                // the ticket is kept.
                if (data.exp - userGameDB.max_exp == userItem.value)
                {
                    VirtualInventoryItem ticketItem = userItemInvenDB.items.Find(x => x.idx == userItem.idx);
                    if (ticketItem != null)
                    {
                        ++ticketItem.item_count;
                        VirtualDB.update(userItemInvenDB);
                    }
                }
                else
                {
                }

                // With no next level, exp is clamped to the stored max_exp and the loop ends.
                data.exp = (long)userGameDB.max_exp;
                break;
            }

            tbGameLevel = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(data.level);
        }

        // Only positive fields are written back, and the exp left after a level up, which may be 0;
        // gold, auto and retry counts are never set in data, so they stay unchanged.
        if (0 < data.exp || data.level > userGameDB.level)
        {
            userGameDB.exp = data.exp;
        }

        if (0 < data.gold)
        {
            userGameDB.gold = (long)data.gold;
        }

        if (0 < data.hook)
        {
            userGameDB.hook = (int)data.hook;
        }

        if (0 < data.level)
        {
            userGameDB.level = data.level;
        }

        if (0 < data.max_exp)
        {
            userGameDB.max_exp = data.max_exp;
        }

        if (0 < data.vip_exp)
        {
            userGameDB.vip_exp = data.vip_exp;
        }

        if (0 < data.vip_level)
        {
            userGameDB.vip_level = data.vip_level;
        }

        if (0 < data.vip_max_exp)
        {
            userGameDB.vip_max_exp = data.vip_max_exp;
        }

        if (0 < data.auto_count)
        {
            userGameDB.auto_count = data.auto_count;
        }

        if (0 < data.max_auto_count)
        {
            userGameDB.max_auto_count = data.max_auto_count;
        }

        if (0 < data.retry_count)
        {
            userGameDB.retry_count = data.retry_count;
        }

        // The game record is saved before the inventory. The ticket's item_count is decremented
        // only if an item with the ticket's idx is found.
        VirtualDB.update(userGameDB);

        VirtualInventoryItem usedItem = userItemInvenDB.items.Find(x => x.idx == userItem.idx);
        if (usedItem != null)
        {
            --usedItem.item_count;
            VirtualDB.update(userItemInvenDB);
        }
    }

    /// <summary>
    /// Keeps a per-day share count. If the stored date is today the count goes up by one; otherwise
    /// the date becomes today and the count restarts at 1. The date is stored as
    /// DateTime.Today.ToString, so it parses back to midnight and equals DateTime.Today on the same
    /// day. The gift reward then uses the caller's shareCount, not the stored count.
    /// </summary>
    public void giveShareReward(int uidx, int shareCount)
    {
        VirtualLogUserSNSShareDB logUserSNSShareDB = VirtualLogUserSNSShareDB.get();
        if (DateTime.Parse(logUserSNSShareDB.updated) == DateTime.Today)
        {
            ++logUserSNSShareDB.share_count;
        }
        else
        {
            logUserSNSShareDB.updated = DateTime.Today.ToString();
            logUserSNSShareDB.share_count = 1;
        }
        VirtualDB.update(logUserSNSShareDB);

        VirtualUserGiftBoxesDAO virtualUserGiftBoxesDAO = new VirtualUserGiftBoxesDAO();
        virtualUserGiftBoxesDAO.sendSNSShareReward(uidx, shareCount);
    }
}
