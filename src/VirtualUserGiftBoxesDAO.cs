/*
 * Creates and redeems gift-box entries in the single VirtualUserGiftBoxDB. The send methods build
 * entries through insertGiftBox, save the box once, and in some cases also write a log record. The
 * read methods keep only entries that are not deleted and not yet expired, and copy them into
 * UserGift objects. The receive methods credit a gift to the game record, the tool inventory or
 * the item inventory, and then remove the gift entry or clear the box.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class VirtualUserGiftBoxesDAO
{
	/// <summary>
	/// Copy of a gift-box entry returned to callers. diff_time holds the seconds left until expiry
	/// and is set only by readUserGifts.
	/// </summary>
	public class UserGift
	{
		public long idx;
        public long sender_idx;
        public string sender_name;
        public string sender_img;
        public string title;
        public string item_type;
        public long item_idx;
        public int item_count;
        public int diff_time;
	}

    /// <summary>
    /// Type, index and count of one gift entry, used here to list the tutorial rewards.
    /// </summary>
    private class Reward
    {
        public string type;
        public int idx;
        public int count;
    }

    public VirtualUserGiftBoxesDAO()
    {
    }

    /// <summary>
    /// Adds three currency gifts and saves the box once, then logs the tutorial step. Under
    /// receiveGift's mapping, idx 1 is gold, 2 is cash and any other idx is hook, so this gives
    /// 2000 gold, 10 cash and 10 hook.
    /// </summary>
    public void sendTutorialFinishReward(int uidx, int tutorialStep)
    {
        List<Reward> rewards = new List<Reward>();
        rewards.Add(new Reward() { type = "currency", idx = 1, count = 2000 });
        rewards.Add(new Reward() { type = "currency", idx = 2, count = 10 });
        rewards.Add(new Reward() { type = "currency", idx = 3, count = 10 });

        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        foreach (Reward reward in rewards)
        {
            insertGiftBox(userGiftBoxDB, uidx, "tutorial_finish_reward", reward.type, reward.idx, reward.count);
        }
        VirtualDB.update(userGiftBoxDB);

        VirtualLogUserTutorialFinishRewardDB logTutorialFinishRewardDB = VirtualLogUserTutorialFinishRewardDB.get();
        VirtualLogUserTutorialFinishRewardDB.FinishReward finishReward = new VirtualLogUserTutorialFinishRewardDB.FinishReward();
        finishReward.user_idx = uidx;
        finishReward.tutorial_step = tutorialStep;
        logTutorialFinishRewardDB.insert(finishReward);
        VirtualDB.update(logTutorialFinishRewardDB);
    }

    /// <summary>
    /// Adds one gift and stamps today as the supply date. In a new week of the year reward_count is
    /// reset to 0; in the same week it goes up by one.
    /// </summary>
    public void sendAttendanceReward(int uidx, string item_type, int item_idx, int item_count)
    {
        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        insertGiftBox(userGiftBoxDB, uidx, "attendance_reward", item_type, item_idx, item_count);
        VirtualDB.update(userGiftBoxDB);

        VirtualLogUserAttendanceRewardDB logUserAttendanceReward = VirtualLogUserAttendanceRewardDB.get();
        logUserAttendanceReward.supply_date = DateTime.Today.ToString();

        int nowWeek = SA_NonMonoSingleton<VirtualServerUtil>.Instance.getWeekOfYear();
        if (nowWeek != logUserAttendanceReward.week)
        {
            logUserAttendanceReward.week = nowWeek;
            logUserAttendanceReward.reward_count = 0;
        }
        else
        {
            logUserAttendanceReward.reward_count += 1;
        }

        VirtualDB.update(logUserAttendanceReward);
    }

    /// <summary>
    /// An empty list returns before the box is loaded or saved.
    /// </summary>
    public void sendLevelUpReward(int uidx, List<TBGameLevel.LevelUpReward> rewards)
    {
        if (rewards.Count == 0)
        {
            return;
        }

        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        foreach (TBGameLevel.LevelUpReward reward in rewards)
        {
            insertGiftBox(userGiftBoxDB, uidx, "level_up_reward", reward.RewardType, reward.RewardIdx, reward.RewardCount);
        }
        VirtualDB.update(userGiftBoxDB);
    }

    /// <summary>
    /// A null coupon does nothing. Otherwise both coupon item slots are inserted under the
    /// coupon_reward string-table title, with no check on their counts.
    /// </summary>
    public void sendCouponReward(int uidx, TBCoupon tbCoupon)
    {
        if (tbCoupon == null)
        {
            return;
        }

        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        string title = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("coupon_reward");
        insertGiftBox(userGiftBoxDB, uidx, title, tbCoupon.ItemType1, tbCoupon.ItemIdx1, tbCoupon.ItemCount1);
        insertGiftBox(userGiftBoxDB, uidx, title, tbCoupon.ItemType2, tbCoupon.ItemIdx2, tbCoupon.ItemCount2);
        VirtualDB.update(userGiftBoxDB);
    }

    /// <summary>
    /// Share counts 1, 2 and 3 read the gold amounts from sns_share_0, sns_share_1 and sns_share_2.
    /// Any other count returns without adding a gift.
    /// </summary>
    public void sendSNSShareReward(int uidx, int shareCount)
    {
        VirtualUserGiftBoxDB giftBoxDB = VirtualUserGiftBoxDB.get();

        string type = "currency";
        int idx = 1;
        int count = 0;

        switch (shareCount)
        {
            case 1:
                count = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("sns_share_0");
                break;
            case 2:
                count = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("sns_share_1");
                break;
            case 3:
                count = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("sns_share_2");
                break;
            default:
                return;
        }

        insertGiftBox(giftBoxDB, uidx, "share_sns_reward", type, idx, count);
        VirtualDB.update(giftBoxDB);
    }

    public void sendBossFishReward(int uidx, List<TBMap.Reward> rewards)
    {
        if (rewards.Count == 0)
        {
            return;
        }

        VirtualUserGiftBoxDB giftBoxDB = VirtualUserGiftBoxDB.get();
        foreach (TBMap.Reward reward in rewards)
        {
            insertGiftBox(giftBoxDB, uidx, "boss_fish_reward", reward.RewardType, reward.RewardIdx, reward.RewardCount);
        }
        VirtualDB.update(giftBoxDB);
    }

    /// <summary>
    /// Skips a zero count. The long count is narrowed to int when insertGiftBox stores it.
    /// </summary>
    public void sendReward(int uidx, string title, string item_type, long item_idx, long item_count)
    {
        if (item_count == 0)
        {
            return;
        }

        VirtualUserGiftBoxDB giftBoxDB = VirtualUserGiftBoxDB.get();
        insertGiftBox(giftBoxDB, uidx, title, item_type, item_idx, item_count);
        VirtualDB.update(giftBoxDB);
    }

    /// <summary>
    /// Adds the entry to the box passed in but does not save. The caller must call
    /// VirtualDB.update, which lets several inserts share one save. Entries get sender -99, a
    /// creation time of now, an expiry of now plus 7 days, and deleted "n". The dates are ToString
    /// strings that the readers parse back with DateTime.Parse.
    /// </summary>
    private void insertGiftBox(VirtualUserGiftBoxDB userGiftBoxDB, int uidx, string title, string item_type, long item_idx, long item_count)
    {
        VirtualUserGiftBoxDB.GiftBox newGiftBox = VirtualUserGiftBoxDB.createGiftBox();

        newGiftBox.user_idx = uidx;
        newGiftBox.sender_idx = -99;
        newGiftBox.title = title;
        newGiftBox.item_type = item_type;
        newGiftBox.item_idx = item_idx;
        newGiftBox.item_count = (int)item_count;
        newGiftBox.create_date = DateTime.Now.ToString();
        newGiftBox.expire_date = DateTime.Now.AddDays(7).ToString();
        newGiftBox.deleted = "n";

        userGiftBoxDB.insert(newGiftBox);
    }

    /// <summary>
    /// Counts entries with deleted "n" whose expiry is later than now. Entries are not filtered by
    /// uidx.
    /// </summary>
    public int readUserGiftsCount(int uidx)
    {
        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        DateTime nowDateTime = DateTime.Now;
        List<VirtualUserGiftBoxDB.GiftBox> notExpiredGiftBoxs = userGiftBoxDB.giftBoxes.Where(giftBox => giftBox.deleted.Equals("n") && nowDateTime < DateTime.Parse(giftBox.expire_date)).ToList();
        return notExpiredGiftBoxs.Count;
    }

    public List<UserGift> readUserGifts(int uidx)
    {
        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        DateTime nowDateTime = DateTime.Now;
        List<VirtualUserGiftBoxDB.GiftBox> notExpiredGiftBoxs = userGiftBoxDB.giftBoxes.Where(giftBox => giftBox.deleted.Equals("n") && nowDateTime < DateTime.Parse(giftBox.expire_date)).ToList();

        List<UserGift> gifts = new List<UserGift>();

        foreach (VirtualUserGiftBoxDB.GiftBox giftBox in notExpiredGiftBoxs)
        {
            UserGift gift = new UserGift();
            gift.idx = giftBox.idx;
            gift.sender_idx = giftBox.sender_idx;
            gift.sender_name = giftBox.sender_pf_name;
            gift.sender_img = giftBox.sender_pf_img;
            gift.title = giftBox.title;
            gift.item_type = giftBox.item_type;
            gift.item_idx = giftBox.item_idx;
            gift.item_count = giftBox.item_count;

            DateTime expireDate = DateTime.Parse(giftBox.expire_date);
            // Seconds left until expiry. For example, an entry expiring 1.5 days from now gets
            // 129600.
            TimeSpan diffTime = expireDate - nowDateTime;
            gift.diff_time = (int)diffTime.TotalSeconds;

            gifts.Add(gift);
        }

        return gifts;
    }

    /// <summary>
    /// Uses the same deleted and expiry filter, matched by idx. A missing, deleted or expired gift
    /// gives ERR_USER_GIFT_NOT_EXIST and null. diff_time is left at 0.
    /// </summary>
    public UserGift readUserGiftByIdx(int uidx, long userGiftIdx, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        DateTime nowDateTime = DateTime.Now;
        VirtualUserGiftBoxDB.GiftBox giftBox = userGiftBoxDB.giftBoxes.Where(g => g.idx == userGiftIdx && g.deleted.Equals("n") && nowDateTime < DateTime.Parse(g.expire_date)).FirstOrDefault();
        if (giftBox == null)
        {
            error = eServerError.ERR_USER_GIFT_NOT_EXIST;
            return null;
        }

        UserGift userGift = new UserGift();
        userGift.idx = giftBox.idx;
        userGift.sender_idx = giftBox.sender_idx;
        userGift.sender_name = giftBox.sender_pf_name;
        userGift.sender_img = giftBox.sender_pf_img;
        userGift.title = giftBox.title;
        userGift.item_type = giftBox.item_type;
        userGift.item_idx = giftBox.item_idx;
        userGift.item_count = giftBox.item_count;
        return userGift;
    }

    /// <summary>
    /// Currency gifts add to cash (idx 2), gold (idx 1) or hook (any other idx). Rod and reel gifts
    /// look up their enchant row and add a tool with that row's durability. Every other type goes
    /// to the item inventory. A missing rod or reel returns before the gift entry is removed.
    /// </summary>
    public void receiveGift(int uidx, UserGift userGift, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
        if (userGift.item_type.Equals("currency"))
        {
            if (userGift.item_idx == 2)
            {
                userGameDB.cash = userGameDB.cash + userGift.item_count;
            }
            else if (userGift.item_idx == 1)
            {
                userGameDB.gold = userGameDB.gold + userGift.item_count;
            }
            else
            {
                userGameDB.hook = userGameDB.hook + userGift.item_count;
            }
            VirtualDB.update(userGameDB);
        }
        else if (userGift.item_type.Equals("rod"))
        {
            VirtualRodEnchantsDAO rodDAO = new VirtualRodEnchantsDAO();
            VirtualRodEnchantsDAO.RodEnchant rodEnchant = rodDAO.readRodEnchantByIdx(uidx, userGift.item_idx, out error);
            if (rodEnchant == null)
            {
                error = eServerError.ERR_ROD_NOT_EXIST;
                return;
            }

            VirtualUserToolInventoryDB userToolInventoryDB = VirtualUserToolInventoryDB.get();
            userToolInventoryDB.addItem(userGift.item_type, userGift.item_idx, (int)rodEnchant.durability, "n");
            VirtualDB.update(userToolInventoryDB);
        }
        else if (userGift.item_type.Equals("reel"))
        {
            VirtualReelEnchantsDAO reelDAO = new VirtualReelEnchantsDAO();
            VirtualReelEnchantsDAO.ReelEnchant reelEnchant = reelDAO.readReelEnchantByIdx(uidx, userGift.item_idx, out error);
            if (reelEnchant == null)
            {
                error = eServerError.ERR_REEL_NOT_EXIST;
                return;
            }

            VirtualUserToolInventoryDB userToolInventoryDB = VirtualUserToolInventoryDB.get();
            userToolInventoryDB.addItem(userGift.item_type, userGift.item_idx, (int)reelEnchant.durability, "n");
            VirtualDB.update(userToolInventoryDB);
        }
        else
        {
            VirtualUserItemInventoryDB userItemInvenDB = VirtualUserItemInventoryDB.get();
            userItemInvenDB.addItem(userGift.item_type, userGift.item_idx, userGift.item_count, "n");
            VirtualDB.update(userItemInvenDB);
        }

        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        // The entry is removed from the list by idx, not marked as deleted. A gift whose entry is
        // not found is still credited.
        VirtualUserGiftBoxDB.GiftBox giftBox = userGiftBoxDB.giftBoxes.Where(g => g.idx == userGift.idx).FirstOrDefault();
        if (giftBox != null)
        {
            userGiftBoxDB.giftBoxes.Remove(giftBox);
            VirtualDB.update(userGiftBoxDB);
        }
    }

    /// <summary>
    /// Applies each gift with the same rules as receiveGift, and each credit is saved as it is
    /// applied. A missing rod or reel returns at once, so the gifts before it stay credited and the
    /// clear below is not reached.
    /// </summary>
    public void receiveAllGifts(int uidx, List<UserGift> userGifts, out eServerError error)
    {
        error = eServerError.ERR_NONE;

        VirtualUserGameDB userGameDB = VirtualUserGameDB.get();

        for (int i = 0; i < userGifts.Count; ++i)
        {
            UserGift userGift = userGifts[i];
            if (userGift.item_type.Equals("currency"))
            {
                if (userGift.item_idx == 2)
                {
                    userGameDB.cash = userGameDB.cash + userGift.item_count;
                }
                else if (userGift.item_idx == 1)
                {
                    userGameDB.gold = userGameDB.gold + userGift.item_count;
                }
                else
                {
                    userGameDB.hook = userGameDB.hook + userGift.item_count;
                }
                VirtualDB.update(userGameDB);
            }
            else if (userGift.item_type.Equals("rod"))
            {
                VirtualRodEnchantsDAO rodDAO = new VirtualRodEnchantsDAO();
                VirtualRodEnchantsDAO.RodEnchant rodEnchant = rodDAO.readRodEnchantByIdx(uidx, userGift.item_idx, out error);
                if (rodEnchant == null)
                {
                    error = eServerError.ERR_ROD_NOT_EXIST;
                    return;
                }

                VirtualUserToolInventoryDB userToolInventoryDB = VirtualUserToolInventoryDB.get();
                userToolInventoryDB.addItem(userGift.item_type, userGift.item_idx, (int)rodEnchant.durability, "n");
                VirtualDB.update(userToolInventoryDB);
            }
            else if (userGift.item_type.Equals("reel"))
            {
                VirtualReelEnchantsDAO reelDAO = new VirtualReelEnchantsDAO();
                VirtualReelEnchantsDAO.ReelEnchant reelEnchant = reelDAO.readReelEnchantByIdx(uidx, userGift.item_idx, out error);
                if (reelEnchant == null)
                {
                    error = eServerError.ERR_REEL_NOT_EXIST;
                    return;
                }

                VirtualUserToolInventoryDB userToolInventoryDB = VirtualUserToolInventoryDB.get();
                userToolInventoryDB.addItem(userGift.item_type, userGift.item_idx, (int)reelEnchant.durability, "n");
                VirtualDB.update(userToolInventoryDB);
            }
            else
            {
                VirtualUserItemInventoryDB userItemInvenDB = VirtualUserItemInventoryDB.get();
                userItemInvenDB.addItem(userGift.item_type, userGift.item_idx, userGift.item_count, "n");
                VirtualDB.update(userItemInvenDB);
            }
        }

        VirtualUserGiftBoxDB userGiftBoxDB = VirtualUserGiftBoxDB.get();
        // Clear removes every entry in the box, including expired or deleted ones and any not in
        // userGifts.
        userGiftBoxDB.giftBoxes.Clear();
        VirtualDB.update(userGiftBoxDB);
    }
}
