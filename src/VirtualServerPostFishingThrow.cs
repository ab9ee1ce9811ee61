/*
 * Resolves one fishing cast for a user and returns the caught fish as JSON, or an SC_Base code at
 * the first failed check. The cast and ground-bait results pick scale factors from TableManager
 * globals. The user must then be in a map, have hooks, and have a rod, reel, line and bait with
 * positive counts. Enchants, bait options and boosters are summed into an Options instance whose
 * rare and grade tables feed the rarity and grade rolls. The chosen fish is sized, compared with
 * the user's size log and saved as the temporary catch that the retry and water-tank handlers read
 * back.
 */
using System;
using System.Collections.Generic;

public class VirtualServerPostFishingThrow : VirtualServerPost
{
    public VirtualServerPostFishingThrow()
    { }

    public override string post(String sendPacket)
    {
        CS_FishingThrow pkt = fromJson<CS_FishingThrow>(sendPacket);


        // Both tables are seeded with every key the lookups below may use, each at zero, because
        // the += indexer on a Dictionary throws KeyNotFoundException for a key that was never
        // added. A grade key other than d, c, b, a, s, ss or sss, or a rare key outside 1 to 5,
        // read from an enchant, bait or booster option, therefore ends the request with that
        // exception.
        Options modifier_op = new Options();
        modifier_op.grade.Add("d", 0);
        modifier_op.grade.Add("c", 0);
        modifier_op.grade.Add("b", 0);
        modifier_op.grade.Add("a", 0);
        modifier_op.grade.Add("s", 0);
        modifier_op.grade.Add("ss", 0);
        modifier_op.grade.Add("sss", 0);
        modifier_op.rare.Add("1", 0);
        modifier_op.rare.Add("2", 0);
        modifier_op.rare.Add("3", 0);
        modifier_op.rare.Add("4", 0);
        modifier_op.rare.Add("5", 0);

        bool five_victory_flg = false;
        bool ten_victory_flg = false;

        // A streak that is a multiple of 10 sets only the ten flag, and any other multiple of 5
        // sets the five flag. For example, 10 and 20 give ten, 5 and 15 give five, 7 gives
        // neither, and 0 skips both tests. Either flag later replaces the modifier-based rarity
        // roll with a fixed rare list.
        if (pkt.victory != 0)
        {
            if ((pkt.victory % 10) == 0)
            {
                ten_victory_flg = true;
            }
            else if ((pkt.victory % 5) == 0)
            {
                five_victory_flg = true;
            }
        }

        // Only these three cast results are accepted for fish_bait; ground_bait is not checked
        // against this list.
        List<String> fish_bait_list = new List<String>();
        fish_bait_list.Add("p");
        fish_bait_list.Add("g");
        fish_bait_list.Add("m");        

        // Both factors stay 0 unless matched below. An unrecognised ground_bait value therefore
        // zeroes every ground-bait contribution instead of rejecting the request.
        float fish_bait_modifier = 0;
        float ground_bait_modifier = 0;

        // A negative mul or tide, or a fish_bait outside p, g and m, ends the request with code
        // 1001 before any user data is read.
        if (pkt.mul >= 0 && pkt.tide >= 0 && fish_bait_list.IndexOf(pkt.fish_bait) >= 0)
        {            
            if(pkt.fish_bait == "p")
            {
                // The globals are read as whole numbers and divided by 100. A table value of 150
                // would give a factor of 1.5.
                fish_bait_modifier = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_perfect") / 100f;
            }
            else if (pkt.fish_bait == "g")
            {
                fish_bait_modifier = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_good") / 100f;
            }
            else if (pkt.fish_bait == "m")
            {
                fish_bait_modifier = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_miss") / 100f;
            }

            if (pkt.ground_bait == "p")
            {
                ground_bait_modifier = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ground_bait_perfect") / 100f;
            }
            else if (pkt.ground_bait == "g")
            {
                ground_bait_modifier = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ground_bait_good") / 100f;
            }
            else if (pkt.ground_bait == "m")
            {
                ground_bait_modifier = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ground_bait_miss") / 100f;
            }
        }
        else
        {
            return toJson(new SC_Base { code = 1001 });
        }

        //체크사항

        //유저 입장 체크
        VirtualUserMapsDAO userMapDao = new VirtualUserMapsDAO();
        // The returned map index is used later by the rarity roll and stored on the fish. A value
        // of 0 is treated as not entered and returns code 2043.
        int userEntered = userMapDao.readUserEnteredMap(pkt.uidx); //입장 체크

        if (userEntered == 0)
        {
            return toJson(new SC_Base { code = 2043 });
        }

        //유저 미끼 갯수 체크
        VirtualUserGameDAO userGmDao = new VirtualUserGameDAO();
        VirtualUserGameDB userGameDb = userGmDao.readUserGame(pkt.uidx);

        // At least one hook is required; a zero or negative count returns 2022.
        if (0 >= userGameDb.hook)
        {
            return toJson(new SC_Base { code = 2022 });
        }

        //장착 아이템 체크
        //0개인 아이템 폐기시킴
        VirtualUserItemInventoriesDAO userItemInvDao = new VirtualUserItemInventoriesDAO();
        // Called before the equipped lists are read. The loops below still skip any entry whose
        // count is not positive.
        userItemInvDao.releaseCountZeroItem(pkt.uidx);

        //도구
        VirtualUserToolInventoriesDAO userToolInvDao = new VirtualUserToolInventoriesDAO();
        List<VirtualInventoryItem> equippedTools = userToolInvDao.readUserEquippedTools(pkt.uidx);
        // Holds only tools with a positive count. These, not equippedTools, decide the rod and
        // reel checks and drive the enchant lookups below.
        List<VirtualInventoryItem> myEquippedTools = new List<VirtualInventoryItem>();

        
        bool rodEquipped = false;
        bool reelEquipped = false;

        foreach (VirtualInventoryItem item in equippedTools)
        {
            if(item.item_count > 0)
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

        // Rod is checked before reel, so a user missing both gets 2013.
        if (rodEquipped == false)
        {
            return toJson(new SC_Base{code = 2013});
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

        // Line is checked before bait, so a user missing both gets 2034. Ground bait and boosters
        // are optional.
        if (fishLineEquipped == false)
        {
            return toJson(new SC_Base { code = 2034 });
        }

        if (fishBaitEquipped == false)
        {
            return toJson(new SC_Base { code = 2035 });
        }

        eServerError err;

        VirtualReelEnchantsDAO reelEnchantDao = new VirtualReelEnchantsDAO();

        VirtualRodEnchantsDAO rodEnchantDao = new VirtualRodEnchantsDAO();

        // Every counted reel and rod adds its enchant options. Any failed enchant read returns
        // that error at once, before a fish is chosen.
        for (int i = 0; i < myEquippedTools.Count; i++)
        {
            if (myEquippedTools[i].item_type.Equals("reel"))
            {
                VirtualReelEnchantsDAO.ReelEnchant reel = reelEnchantDao.readReelEnchantByIdx(pkt.uidx, myEquippedTools[i].item_idx, out err);
                
                if(isFail(err))
                {
                    return toError(err);
                }

                modifier_op.gold += reel.option_gold;
                modifier_op.exp += reel.option_exp;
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

                // The default two-element arrays hold nulls, so an empty option string leaves both
                // checks below false and adds nothing. An option has the form key|value and is
                // split on '|'. For example, "s|10" with a fish-bait factor of 1.2 adds 12 to
                // grade["s"].
                string[] temp_grade = new string[2];
                string[] temp_rare = new string[2];

                if (!String.IsNullOrEmpty(rod.option_grade))
                {
                    temp_grade = rod.option_grade.Split('|');
                }

                if (!String.IsNullOrEmpty(rod.option_rare))
                {
                    temp_rare = rod.option_rare.Split('|');
                }

                if (!String.IsNullOrEmpty(temp_grade[0]) && !String.IsNullOrEmpty(temp_grade[1]))
                {
                    modifier_op.grade[temp_grade[0]] += (float)Convert.ToSingle(temp_grade[1]) * fish_bait_modifier;
                }

                // Rod rare bonuses are scaled by the fish-bait factor, the same as the rod's grade
                // bonus.
                if (!String.IsNullOrEmpty(temp_rare[0]) && !String.IsNullOrEmpty(temp_rare[1]))
                {
                    modifier_op.rare[temp_rare[0]] += (float)Convert.ToSingle(temp_rare[1]) * fish_bait_modifier;
                }
            }
        }

        VirtualFishBaitsDAO fishBaitsDAO = new VirtualFishBaitsDAO();
        VirtualGroundBaitsDAO groundBaitsDAO = new VirtualGroundBaitsDAO();
        VirtualBoostersDAO boosterDao = new VirtualBoostersDAO();

        // Fish bait, ground bait and boosters each add bonuses here. Fish lines and any other type
        // fall to the empty else.
        for (int i = 0; i < myEquippedItems.Count; i++)
        {
            if (myEquippedItems[i].item_type.Equals("fish_bait"))
            {
                VirtualFishBaitsDAO.FishBait fishBait = fishBaitsDAO.readFishBaitByIdx(pkt.uidx, myEquippedItems[i].item_idx, out err);

                if (isFail(err))
                {
                    return toError(err);
                }

                string[] temp_grade = new string[2];
                string[] temp_rare = new string[2];

                if (!String.IsNullOrEmpty(fishBait.option_grade))
                {
                    temp_grade = fishBait.option_grade.Split('|');
                }

                if (!String.IsNullOrEmpty(fishBait.option_rare))
                {
                    temp_rare = fishBait.option_rare.Split('|');
                }

                if (!String.IsNullOrEmpty(temp_grade[0]) && !String.IsNullOrEmpty(temp_grade[1]))
                {
                    modifier_op.grade[temp_grade[0]] += (float)Convert.ToSingle(temp_grade[1]) * fish_bait_modifier;
                }

                if (!String.IsNullOrEmpty(temp_rare[0]) && !String.IsNullOrEmpty(temp_rare[1]))
                {
                    // Unlike the grade bonus above, the fish bait's rare value is parsed as a
                    // whole number and added unscaled. So "5|3" adds 3 to rare["5"] whatever the
                    // cast result, and the value must be an integer string for Convert.ToInt32.
                    modifier_op.rare[temp_rare[0]] += Convert.ToInt32(temp_rare[1]);
                }

            }
            else if (myEquippedItems[i].item_type.Equals("ground_bait"))
            {
                VirtualGroundBaitsDAO.GroundBait groundBait = groundBaitsDAO.readGroundBaitByIdx(pkt.uidx, myEquippedItems[i].item_idx, out err);

                if (isFail(err))
                {
                    return toError(err);
                }

                string[] temp_grade = new string[2];
                string[] temp_rare = new string[2];

                if (!String.IsNullOrEmpty(groundBait.option_grade))
                {
                    temp_grade = groundBait.option_grade.Split('|');
                }

                if (!String.IsNullOrEmpty(groundBait.option_rare))
                {
                    temp_rare = groundBait.option_rare.Split('|');
                }

                if (!String.IsNullOrEmpty(temp_grade[0]) && !String.IsNullOrEmpty(temp_grade[1]))
                {
                    // Ground bait uses the ground-bait factor for both grade and rare. It
                    // therefore contributes nothing when the request's ground_bait was not p, g or
                    // m.
                    modifier_op.grade[temp_grade[0]] += (float)Convert.ToSingle(temp_grade[1]) * ground_bait_modifier;
                }

                if (!String.IsNullOrEmpty(temp_rare[0]) && !String.IsNullOrEmpty(temp_rare[1]))
                {
                    modifier_op.rare[temp_rare[0]] += (float)Convert.ToSingle(temp_rare[1]) * ground_bait_modifier;
                }

            }
            else if (myEquippedItems[i].item_type.Equals("boost"))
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

                if (type >= 1 && type <= 9)
                {
                    // Subtracting 1 maps types 1 to 9 onto cases 0 to 8. Type 6 (case 5) has no
                    // case and changes nothing, and types outside 1 to 9 are skipped by the range
                    // check. For example, type 8 becomes case 7 and adds its value to rod_damage.
                    switch (type - 1)
                    {
                        case 0:
                            modifier_op.grade["a"] += booster.value;
                            break;
                        case 1:
                            modifier_op.grade["s"] += booster.value;
                            break;
                        case 2:
                            modifier_op.grade["ss"] += booster.value;
                            break;
                        case 3:
                            modifier_op.grade["sss"] += booster.value;
                            break;
                        case 4:
                            // A rarity booster raises rare 4 and rare 5 by the same value.
                            modifier_op.rare["4"] += booster.value;
                            modifier_op.rare["5"] += booster.value;
                            break;
                        case 7: //rod
                            modifier_op.rod_damage += booster.value;
                            break;
                        case 6: //reel
                            modifier_op.reel_damage += booster.value;
                            break;
                        case 8:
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

        VirtualFishRareProbabilitiesDAO fishRareProbDao = new VirtualFishRareProbabilitiesDAO();
        int fishRare = 0;

        // The five and ten flags cannot both be set. On a streak, the fixed rare list comes from a
        // '|'-separated global. Only the plain roll receives mul, tide and the accumulated rare
        // table.
        if (five_victory_flg == true)
        {
            fishRare = fishRareProbDao.readCaughtFishAppointedRare(pkt.uidx, userEntered, SingletonMonoBehaviour<TableManager>.Instance.GetGlobalStr("consecutive_5_rare").Split('|'));
        }
        else if (ten_victory_flg == true)
        {
            fishRare = fishRareProbDao.readCaughtFishAppointedRare(pkt.uidx, userEntered, SingletonMonoBehaviour<TableManager>.Instance.GetGlobalStr("consecutive_10_rare").Split('|'));
        }
        else
        {
            fishRare = fishRareProbDao.readCaughtFishRare(pkt.uidx, userEntered, pkt.mul, pkt.tide, modifier_op.rare);
        }


        // A rarity of 0 means none was chosen and returns 2015, the same code as a missing fish
        // below.
        if (fishRare == 0)
        {
            return toJson(new SC_Base { code = 2015 });
        }

        VirtualFishGradeProbabilitiesDAO fishGradeProbDao = new VirtualFishGradeProbabilitiesDAO();

        // Unlike rarity, the grade roll ignores the streak flags and always uses mul, tide and the
        // accumulated grade table. A result of 0 returns 1007.
        int fishGrade = fishGradeProbDao.readCaughtFishGrade(pkt.uidx, pkt.mul, pkt.tide, modifier_op.grade);

        if (fishGrade == 0)
        {
            return toJson(new SC_Base { code = 1007 });
        }

        VirtualFishGradeDAO fishGradeDao = new VirtualFishGradeDAO();
        // The fish is looked up by both rolled values; null means no fish matches that rarity and
        // grade pair.
        SC_FishingThrow.Fish fish = fishGradeDao.readFishByGrade(pkt.uidx, fishRare, fishGrade);

        if (fish == null)
        {
            return toJson(new SC_Base { code = 2015 });
        }

        // Sets the entered map on the fish before it is saved as the temporary catch.
        fish.map_idx = userEntered;

        // Sizes are stored times 100, and the upper bound is +1 because the int Range excludes its
        // maximum. For example, min 15 and max 22 give 1500..2200.
        int size = UnityEngine.Random.Range((int)fish.min_size * 100, ((int)fish.max_size * 100) + 1);

        fish.size = size;

        /***
         * new : 0 신규아님, 1 신규
         * new_record : 0 신기록 아님, 1 신기록
         * best : 이전 최신사이즈, 신규일 경우 0
        ***/

        VirtualLogUserCaughtFishesDAO caughtLogDao = new VirtualLogUserCaughtFishesDAO();
        VirtualLogUserCaughtFishDB.Fish.Info maxSizeFishLog = caughtLogDao.readMaxSizeFishLogByFishIdx(pkt.uidx, fish.fish_idx);

        if (maxSizeFishLog != null)
        {
            fish.new_ = 0;

            // With a logged best of 1800, a size of 1950 sets new_record to 1 and best to 1800. An
            // equal 1800 gives 0 because the test is strictly greater.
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

        // This call is reached only after every check and roll above has passed.
        userToolInvDao.useFishingTool(pkt.uidx);

        // The fish saved here is what the retry and water-tank handlers read back with
        // readTempCaughtFish. The skill and damage fields are set after this call, and the retry
        // handler sets them again on the fish it reads.
        caughtLogDao.saveTempCaughtFish(pkt.uidx, fish);


        fish.power_skill = modifier_op.power_skill;
        fish.fever_skill = modifier_op.fever_skill;
        fish.rod_damage = modifier_op.rod_damage;
        fish.reel_damage = modifier_op.reel_damage;


        SC_FishingThrow.Equipped equipped = new SC_FishingThrow.Equipped();
        SC_FishingThrow.Best brecord = new SC_FishingThrow.Best();
        SC_FishingThrow.Best best = new SC_FishingThrow.Best();

        // Read again so cash, gold and hook in the reply come from after useFishingTool.
        userGameDb = userGmDao.readUserGame(pkt.uidx);

        equipped.cash = userGameDb.cash;
        equipped.gold = userGameDb.gold;
        equipped.hook = userGameDb.hook;
        equipped.auto_count = userGameDb.auto_count;
        equipped.retry_count = userGameDb.retry_count;

        // Counts come from the list read before useFishingTool, including entries with zero count.
        // A second tool of the same type overwrites the first.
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

        // Boosters are excluded from this read, so the reply carries no booster counts. Line and
        // bait counts come from this fresh read.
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

        // The flag is set on the freshly read record and written back through VirtualDB.update.
        userGameDb.isLastFishing = 1;
        VirtualDB.update<VirtualUserGameDB>(userGameDb);

        SC_FishingThrow res = new SC_FishingThrow();
        res.equipped = equipped;
        res.fish = fish;
        res.best.Add(brecord);
        res.best.Add(best);

        return toJson(res);
    }

    /// <summary>
    /// Per-request accumulator. grade and rare map a grade letter or rarity number to a summed
    /// float weight for the rolls. The long fields sum bonuses, and the skill and damage ones are
    /// copied onto the fish.
    /// </summary>
    public class Options
    {
        public long gold = 0;
        public long exp = 0;
        public long power_skill = 0;
        public long fever_skill = 0;
        public long rod_damage = 0;
        public long reel_damage = 0;

        public Dictionary<string, float> grade = new Dictionary<string, float>();
        public Dictionary<string, float> rare = new Dictionary<string, float>();

        public Options()
        {

        }
    }
}
