/*
 * Re-sends the catch saved by the last cast instead of rolling a new one, once the user passes a
 * cash check against the retry_fishing_price global. The hook, rod, reel, line and bait checks
 * match the cast handler's, with the same codes in the same order. Only skill and damage bonuses
 * are gathered, from enchants and boosters 7 to 9. The stored fish gets fresh bonus values and
 * record flags, useRetryFishingTool runs, and the reply carries current balances and equipment
 * counts.
 */
using System;
using System.Collections.Generic;

public class VirtualServerPostFishingThrowRetry : VirtualServerPost
{
    public VirtualServerPostFishingThrowRetry()
    {
    }

    public override string post(String sendPacket)
    {
        CS_FishingThrowRetry pkt = fromJson<CS_FishingThrowRetry>(sendPacket);
        Options modifier_op = new Options();

        eServerError err;
        VirtualUserGameDAO userGmDao = new VirtualUserGameDAO();

        // The cash check reports through err, and a failure returns that error before any other
        // data is read.
        userGmDao.checkUserHaveEnoughCash(pkt.uidx, SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("retry_fishing_price"), out err);

        if (isFail(err))
        {
            return toError(err);
        }

        VirtualUserGameDB userGameDb = userGmDao.readUserGame(pkt.uidx);

        // As in a cast, zero or negative hooks return 2022, here only after the cash check has
        // passed.
        if (0 >= userGameDb.hook)
        {
            return toJson(new SC_Base { code = 2022 });
        }

        //장착 아이템 체크
        //0개인 아이템 폐기시킴
        VirtualUserItemInventoriesDAO userItemInvDao = new VirtualUserItemInventoriesDAO();
        userItemInvDao.releaseCountZeroItem(pkt.uidx);

        //도구
        VirtualUserToolInventoriesDAO userToolInvDao = new VirtualUserToolInventoriesDAO();
        List<VirtualInventoryItem> equippedTools = userToolInvDao.readUserEquippedTools(pkt.uidx);
        List<VirtualInventoryItem> myEquippedTools = new List<VirtualInventoryItem>();


        bool rodEquipped = false;
        bool reelEquipped = false;

        // Same filtering as a cast: only tools with a positive count are kept and counted toward
        // the rod and reel checks.
        foreach (VirtualInventoryItem item in equippedTools)
        {
            if (item.item_count > 0)
            {
                myEquippedTools.Add(item);

                if (item.item_type.Equals("rod"))
                { //낚시대
                    rodEquipped = true;
                }

                if (item.item_type.Equals("reel"))
                { // 릴
                    reelEquipped = true;
                }
            }
        }

        if (rodEquipped == false)
        {
            return toJson(new SC_Base { code = 2013 });
        }

        if (reelEquipped == false)
        {
            return toJson(new SC_Base { code = 2033 });
        }

        //아이템
        List<VirtualInventoryItem> equippedItems = userItemInvDao.readUserEquippedItems(pkt.uidx);
        List<VirtualInventoryItem> myEquippedItems = new List<VirtualInventoryItem>();

        bool fishLineEquipped = false;
        bool fishBaitEquipped = false;

        foreach (VirtualInventoryItem item in equippedItems)
        {
            if (item.item_count > 0)
            {
                myEquippedItems.Add(item);

                if (item.item_type.Equals("fish_line"))
                { //낚시줄
                    fishLineEquipped = true;
                }

                if (item.item_type.Equals("fish_bait"))
                { // 갈고리
                    fishBaitEquipped = true;
                }
            }
        }

        if (fishLineEquipped == false)
        {
            return toJson(new SC_Base { code = 2034 });
        }

        if (fishBaitEquipped == false)
        {
            return toJson(new SC_Base { code = 2035 });
        }

        VirtualReelEnchantsDAO reelEnchantDao = new VirtualReelEnchantsDAO();

        VirtualRodEnchantsDAO rodEnchantDao = new VirtualRodEnchantsDAO();

        // Only the reel's fever_skill and the rod's power_skill options are read. Grade and rare
        // options have no use because the fish is not rolled again.
        for (int i = 0; i < myEquippedTools.Count; i++)
        {
            if (myEquippedTools[i].item_type.Equals("reel"))
            {
                VirtualReelEnchantsDAO.ReelEnchant reel = reelEnchantDao.readReelEnchantByIdx(pkt.uidx, myEquippedTools[i].item_idx, out err);

                if (isFail(err))
                {
                    return toError(err);
                }

                modifier_op.fever_skill += reel.option_fever_skill;
            }
            else if (myEquippedTools[i].item_type.Equals("rod"))
            {
                VirtualRodEnchantsDAO.RodEnchant rod = rodEnchantDao.readRodEnchantByIdx(pkt.uidx, myEquippedTools[i].item_idx, out err);

                if (isFail(err))
                {
                    return toError(err);
                }

                modifier_op.power_skill += rod.option_power_skill;
            }
        }

        VirtualBoostersDAO boosterDao = new VirtualBoostersDAO();
        for (int i = 0; i < myEquippedItems.Count; i++)
        {
            if (myEquippedItems[i].item_type.Equals("boost"))
            {
                VirtualBoostersDAO.Booster booster = boosterDao.readBoosterByIdx(pkt.uidx, myEquippedItems[i].item_idx, out err);

                if (isFail(err))
                {
                    return toError(err);
                }

                long type = booster.type;
                /***
                 * 1.등급보정 - a
                 * 2.등급보정 - s
                 * 3.등급보정 - ss
                 * 4.등급보정 - sss
                 * 5.희귀등급보정 - 4,5 희귀도
                 * ---폐기---
                 * 6.포획량증대 - gold
                 * ------------
                 * 7.이펙트 데미지 - reel
                 * 8.이펙트 데미지 - rod
                 * 9.스킬 발동률 - power_skill
                 * */

                if (type >= 7 && type <= 9)
                {
                    // Subtracting 7 maps types 7, 8 and 9 onto cases 0, 1 and 2, giving reel
                    // damage, rod damage and power_skill. Types 1 to 6 are skipped by the range
                    // check. For example, type 9 becomes case 2 and adds to power_skill, which
                    // already holds the rod enchant bonus.
                    switch (type - 7)
                    {
                        case 1: //rod
                            modifier_op.rod_damage += booster.value;
                            break;
                        case 0: //reel
                            modifier_op.reel_damage += booster.value;
                            break;
                        case 2:
                            modifier_op.power_skill += booster.value;
                            break;
                    }
                }

            }
            else
            {
                //nothing
            }
        }

        /***No random return ****/
        VirtualLogUserCaughtFishesDAO caughtLogDao = new VirtualLogUserCaughtFishesDAO();
        // Reads the fish saved by the cast handler's saveTempCaughtFish. When nothing is stored
        // the request ends with 2016, after the equipment checks have already passed.
        SC_FishingThrow.Fish fish = caughtLogDao.readTempCaughtFish(pkt.uidx);

        if (fish == null)
        {
            return toJson(new SC_Base { code = 2016 });
        }

        // Bonuses from this request replace whatever was on the stored fish.
        fish.power_skill = modifier_op.power_skill;
        fish.fever_skill = modifier_op.fever_skill;
        fish.rod_damage = modifier_op.rod_damage;
        fish.reel_damage = modifier_op.reel_damage;

        /***
           * new : 0 신규아님, 1 신규
           * new_record : 0 신기록 아님, 1 신기록
           * best : 이전 최신사이즈, 신규일 경우 0
           * ***/

        VirtualLogUserCaughtFishDB.Fish.Info maxSizeFishLog = caughtLogDao.readMaxSizeFishLogByFishIdx(pkt.uidx, fish.fish_idx);

        // The record flags are recomputed against the current log using the stored fish's size.
        if (maxSizeFishLog != null)
        {
            fish.new_ = 0;

            if (maxSizeFishLog.size < fish.size)
            {   //기록이 기존 최대 기록보다 큼, 신기록
                fish.new_record = 1;
            }
            else
            {
                fish.new_record = 0;
            }

            fish.best = maxSizeFishLog.size;
        }
        else
        {
            //신규 물고기
            fish.new_ = 1;
            fish.new_record = 0;
            fish.best = 0;
        }

        // Reached only once the fish and its flags are ready; every earlier error return skips it.
        userToolInvDao.useRetryFishingTool(pkt.uidx);

        SC_FishingThrow.Equipped equipped = new SC_FishingThrow.Equipped();
        SC_FishingThrow.Best brecord = new SC_FishingThrow.Best();
        SC_FishingThrow.Best best = new SC_FishingThrow.Best();

        // Read again so the reply reflects balances after useRetryFishingTool.
        userGameDb = userGmDao.readUserGame(pkt.uidx);

        equipped.cash = userGameDb.cash;
        equipped.gold = userGameDb.gold;
        equipped.hook = userGameDb.hook;
        equipped.auto_count = userGameDb.auto_count;
        equipped.retry_count = userGameDb.retry_count;

        // As in a cast, the counts come from the list read before useRetryFishingTool.
        foreach (VirtualInventoryItem tool in equippedTools)
        {
            if (tool.item_type.Equals("reel"))
            { // 릴
                equipped.reel = tool.item_count;
            }

            if (tool.item_type.Equals("rod"))
            { // 낚시대
                equipped.rod = tool.item_count;
            }
        }

        List<VirtualInventoryItem> userEquippedItemsX = userItemInvDao.readUserEquippedItemsExceptBoosters(pkt.uidx);

        foreach (VirtualInventoryItem item in userEquippedItemsX)
        {
            if (item.item_type.Equals("fish_line"))
            { // 낚시줄
                equipped.fish_line = item.item_count;
            }

            if (item.item_type.Equals("fish_bait"))
            { // 갈고리
                equipped.fish_bait = item.item_count;
            }

            if (item.item_type.Equals("ground_bait"))
            { // 떡밥
                equipped.ground_bait = item.item_count;
            }
        }

        userGameDb.isLastFishing = 1;
        VirtualDB.update<VirtualUserGameDB>(userGameDb);

        SC_FishingThrowRetry res = new SC_FishingThrowRetry();
        res.equipped = equipped;
        res.fish = fish;
        res.best.Add(best);
        res.best.Add(brecord);

        return toJson(res);
    }

    /// <summary>
    /// A smaller accumulator than the cast handler's, holding only the four values copied onto the
    /// fish.
    /// </summary>
    private class Options
    {
        public long power_skill = 0;
        public long fever_skill = 0;
        public long rod_damage = 0;
        public long reel_damage = 0;

        public Options()
        {

        }
    }
}
