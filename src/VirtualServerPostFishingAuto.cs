/*
 * Runs one automatic fishing cast and returns the caught fish with the user's equipment state. It
 * checks in turn that the user has entered a map, has hooks, and has a rod, reel, line and bait
 * with positive counts, stopping at the first failure. It then sums bonuses from enchanted reels
 * and rods, baits and boosters into an Options object, draws a rarity and a grade, picks a fish
 * and rolls its size. Every fifth and tenth victory swaps the weighted rarity draw for fixed
 * rarity lists. The fish is compared with the user's logged best, stored as the pending catch, and
 * sent back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VirtualServerPostFishingAuto : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishingAuto cs = fromJson<CS_FishingAuto>(sendPacket);

        // Accumulates every bonus for this cast: grade buckets d to sss and rare buckets 1 to 5
        // all start at 0 and are raised by the loops below, while gold, exp and the skill and
        // damage fields are added to directly.
        VirtualServerPostFishingThrow.Options options = new VirtualServerPostFishingThrow.Options();
        options.grade.Add("d", 0);
        options.grade.Add("c", 0);
        options.grade.Add("b", 0);
        options.grade.Add("a", 0);
        options.grade.Add("s", 0);
        options.grade.Add("ss", 0);
        options.grade.Add("sss", 0);
        options.rare.Add("1", 0);
        options.rare.Add("2", 0);
        options.rare.Add("3", 0);
        options.rare.Add("4", 0);
        options.rare.Add("5", 0);
        // Both multipliers are global integers divided by 100, so a stored 120 gives 1.2;
        // casting_perfect scales rod bonuses and fish bait grade bonuses, ground_bait_perfect
        // scales ground bait bonuses.
        float casting_perfect = (float)SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_perfect") / 100f;
        float ground_bait_perfect = (float)SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ground_bait_perfect") / 100f;
        bool special_fever_5 = false;
        bool special_fever_10 = false;
        // A victory count of 0 sets neither flag. Multiples of 10 are tested first, so 20 sets
        // only special_fever_10, 15 sets special_fever_5, and 12 sets neither.
        if (cs.victory != 0)
        {
            if (cs.victory % 10 == 0)
            {
                special_fever_10 = true;
            }
            else if (cs.victory % 5 == 0)
            {
                special_fever_5 = true;
            }
        }

        List<string> fishTypes = new List<string>();
        fishTypes.Add("p");
        fishTypes.Add("g");
        fishTypes.Add("m");

        //검증 시작 (Verification start)
        VirtualUserMapsDAO virtualUserMapsDAO = new VirtualUserMapsDAO();
        // A result of 0 means no entered map; otherwise this index feeds the rarity draw and is
        // stamped on the caught fish.
        int entered_map_idx = virtualUserMapsDAO.readUserEnteredMap(cs.uidx);
        if (entered_map_idx == 0)
        {
            return toJson(new SC_Base() { code = (int)eServerError.ERR_USER_NOT_ENTERED_MAP_YET });
        }

        VirtualUserItemInventoriesDAO virtualUserItemInventoriesDAO = new VirtualUserItemInventoriesDAO();
        virtualUserItemInventoriesDAO.readUserItemByItemIdxAndType(cs.uidx, "ticket", 1);
        
        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);
        // Hooks are only checked here, not spent by this method; a value of 0 or below ends the
        // request.
        if (virtualUserGameDB.hook <= 0)
        {
            return toError(eServerError.ERR_NOT_ENOUGH_HOOK);
        }

        virtualUserItemInventoriesDAO.releaseCountZeroItem(cs.uidx);
        
        System.Collections.Generic.List<VirtualInventoryItem> virtualInventoryItems = new System.Collections.Generic.List<VirtualInventoryItem>();
        bool has_reel = false;
        bool has_rod = false;

        VirtualUserToolInventoriesDAO virtualUserToolInventoriesDAO = new VirtualUserToolInventoriesDAO();
        List<VirtualInventoryItem> equippedtools = virtualUserToolInventoriesDAO.readUserEquippedTools(cs.uidx);
        // Only equipped tools with a positive count are kept for the enchant pass, so a rod whose
        // count is 0 does not satisfy the rod requirement. The rod check runs before the reel
        // check, so a user lacking both gets the rod error.
        foreach (VirtualInventoryItem item in equippedtools)
        {
            if (item.item_count <= 0)
            {
                continue;
            }
            virtualInventoryItems.Add(item);
            if (item.item_type.Equals("rod"))
            {
                has_rod = true;
            }
            else if (item.item_type.Equals("reel"))
            {
                has_reel = true;
            }
        }

        if (!has_rod)
        {
            return toError(eServerError.ERR_USER_ROD_NOT_ENOUGH);
        }
        if (!has_reel)
        {
            return toError(eServerError.ERR_USER_REEL_NOT_ENOUGH);
        }

        List<VirtualInventoryItem> equippeditems = virtualUserItemInventoriesDAO.readUserEquippedItems(cs.uidx);

        List<VirtualInventoryItem> virtualInventoryItemss = new List<VirtualInventoryItem>();
        bool has_fish_line = false;
        bool has_fish_bait = false;

        // Equipped items follow the same positive-count rule. Line and fish bait are required,
        // while ground bait and boost items are only collected for the bonus pass when present.
        foreach (VirtualInventoryItem item in equippeditems)
        {
            if (item.item_count <= 0)
            {
                continue;
            }
            virtualInventoryItemss.Add(item);
            if (item.item_type.Equals("fish_line"))
            {
                has_fish_line = true;
            }
            else if (item.item_type.Equals("fish_bait"))
            {
                has_fish_bait = true;
            }
        }
        if (!has_fish_line)
        {
            return toError(eServerError.ERR_USER_FISH_LINE_NOT_ENOUGH);
        }
        if (!has_fish_bait)
        {
            return toError(eServerError.ERR_USER_FISH_BAIT_NOT_ENOUGH);
        }

        // Shared by every enchant, bait and booster read below; the first failing read ends the
        // request with its code.
        eServerError errorCode;
        VirtualReelEnchantsDAO virtualReelEnchantsDAO = new VirtualReelEnchantsDAO();
        VirtualRodEnchantsDAO virtualRodEnchantsDAO = new VirtualRodEnchantsDAO();

        //releloc item effect
        for (int i = 0; i < virtualInventoryItems.Count; i++)
        {
            // Reels add their gold, exp and fever skill options; rods add power skill plus one
            // grade and one rare bonus. Other tool types add nothing here.
            if (virtualInventoryItems[i].item_type.Equals("reel"))
            {
                VirtualReelEnchantsDAO.ReelEnchant ReelEnchant = virtualReelEnchantsDAO.readReelEnchantByIdx(cs.uidx, virtualInventoryItems[i].item_idx, out errorCode);
                if (isFail(errorCode))
                {
                    return toError(errorCode);
                }
                options.gold += ReelEnchant.option_gold;
                options.exp += ReelEnchant.option_exp;
                options.fever_skill += ReelEnchant.option_fever_skill;
            }
            else if (virtualInventoryItems[i].item_type.Equals("rod"))
            {
                VirtualRodEnchantsDAO.RodEnchant RodEnchant = virtualRodEnchantsDAO.readRodEnchantByIdx(cs.uidx, virtualInventoryItems[i].item_idx, out errorCode);
                if (isFail(errorCode))
                {
                    return toError(errorCode);
                }
                options.power_skill += RodEnchant.option_power_skill;

                // Defaulting to two empty parts means an empty option string fails the checks
                // below and adds nothing.
                string[] option_grade = new string[] { "", "" };
                if (!String.IsNullOrEmpty(RodEnchant.option_grade))
                {
                    option_grade = RodEnchant.option_grade.Split('|');
                }

                string[] option_rare = new string[] { "", "" };
                if (!String.IsNullOrEmpty(RodEnchant.option_rare))
                {
                    option_rare = RodEnchant.option_rare.Split('|');
                }

                // Options are stored as key|amount: with casting_perfect 1.2, a rod option_grade
                // of s|10 adds 12 to bucket s. A non-empty value without '|' splits into one
                // element, so reading index 1 throws IndexOutOfRangeException.
                if (!String.IsNullOrEmpty(option_grade[0]) && !String.IsNullOrEmpty(option_grade[1]))
                {
                    options.grade[option_grade[0]] += (Convert.ToSingle(option_grade[1]) * casting_perfect);
                }

                if (!String.IsNullOrEmpty(option_rare[0]) && !String.IsNullOrEmpty(option_rare[1]))
                {
                    options.rare[option_rare[0]] += (Convert.ToSingle(option_rare[1]) * casting_perfect);
                }
            }
        }

        VirtualFishBaitsDAO virtualFishBaitsDAO = new VirtualFishBaitsDAO();
        VirtualGroundBaitsDAO virtualGroundBaitsDAO = new VirtualGroundBaitsDAO();
        VirtualBoostersDAO virtualBoostersDAO = new VirtualBoostersDAO();

        //useitem effect
        for (int i = 0; i < virtualInventoryItemss.Count; i++)
        {
            // Fish bait grade bonuses are scaled by casting_perfect, the same as rod bonuses.
            if (virtualInventoryItemss[i].item_type.Equals("fish_bait"))
            {
                VirtualFishBaitsDAO.FishBait FishBait = virtualFishBaitsDAO.readFishBaitByIdx(cs.uidx, virtualInventoryItemss[i].item_idx, out errorCode);
                if (isFail(errorCode))
                {
                    return toError(errorCode);
                }

                string[] option_grade = new string[] { "", "" };
                if (!String.IsNullOrEmpty(FishBait.option_grade))
                {
                    option_grade = FishBait.option_grade.Split('|');
                }

                string[] option_rare = new string[] { "", "" };
                if (!String.IsNullOrEmpty(FishBait.option_rare))
                {
                    option_rare = FishBait.option_rare.Split('|');
                }

                if (!String.IsNullOrEmpty(option_grade[0]) && !String.IsNullOrEmpty(option_grade[1]))
                {
                    options.grade[option_grade[0]] += (Convert.ToSingle(option_grade[1]) * casting_perfect);
                }

                if (!String.IsNullOrEmpty(option_rare[0]) && !String.IsNullOrEmpty(option_rare[1]))
                {
                    // The fish bait rare amount is parsed as an integer and added unscaled, so 3|5
                    // adds exactly 5 to bucket 3 whatever the multipliers; a decimal amount here
                    // makes Convert.ToInt32 throw FormatException.
                    options.rare[option_rare[0]] += Convert.ToInt32(option_rare[1]);
                }
            }
            else if (virtualInventoryItemss[i].item_type.Equals("ground_bait"))
            {
                VirtualGroundBaitsDAO.GroundBait GroundBait = virtualGroundBaitsDAO.readGroundBaitByIdx(cs.uidx, virtualInventoryItemss[i].item_idx, out errorCode);
                if (isFail(errorCode))
                {
                    return toError(errorCode);
                }

                string[] option_grade = new string[] { "", "" };
                if (!String.IsNullOrEmpty(GroundBait.option_grade))
                {
                    option_grade = GroundBait.option_grade.Split('|');
                }

                string[] option_rare = new string[] { "", "" };
                if (!String.IsNullOrEmpty(GroundBait.option_rare))
                {
                    option_rare = GroundBait.option_rare.Split('|');
                }

                // Ground bait scales both its grade and rare bonuses by ground_bait_perfect
                // instead; with a multiplier of 0.5, a|8 adds 4 to bucket a.
                if (!String.IsNullOrEmpty(option_grade[0]) && !String.IsNullOrEmpty(option_grade[1]))
                {
                    options.grade[option_grade[0]] += (Convert.ToSingle(option_grade[1]) * ground_bait_perfect);
                }

                if (!String.IsNullOrEmpty(option_rare[0]) && !String.IsNullOrEmpty(option_rare[1]))
                {
                    options.rare[option_rare[0]] += (Convert.ToSingle(option_rare[1]) * ground_bait_perfect);
                }
            }
            else if (virtualInventoryItemss[i].item_type.Equals("boost"))
            {
                VirtualBoostersDAO.Booster Booster = virtualBoostersDAO.readBoosterByIdx(cs.uidx, virtualInventoryItemss[i].item_idx, out errorCode);
                if (isFail(errorCode))
                {
                    return toError(errorCode);
                }
                // Booster values are added unscaled, and types not listed in the switch fall to
                // default and add nothing.
                long t = Booster.type;
                switch (t)
                {
                    case (long)VirtualBoostersDAO.Booster.eType.GRADE_A: options.grade["a"] += Booster.value; break;
                    case (long)VirtualBoostersDAO.Booster.eType.GRADE_S: options.grade["s"] += Booster.value; break;
                    case (long)VirtualBoostersDAO.Booster.eType.GRADE_SS: options.grade["ss"] += Booster.value; break;
                    case (long)VirtualBoostersDAO.Booster.eType.GRADE_SSS: options.grade["sss"] += Booster.value; break;

                    // This booster raises both the 4 and 5 rare buckets by the same value.
                    case (long)VirtualBoostersDAO.Booster.eType.RARE_4: options.rare["4"] += Booster.value; options.rare["5"] += Booster.value; break;
                    case (long)VirtualBoostersDAO.Booster.eType.ROD_DAMAGE: options.rod_damage += Booster.value; break;
                    case (long)VirtualBoostersDAO.Booster.eType.REEL_DAMAGE: options.reel_damage += Booster.value; break;
                    case (long)VirtualBoostersDAO.Booster.eType.POWER_SKILL: options.power_skill += Booster.value; break;

                    default: break;
                }
            }
        }

        VirtualFishRareProbabilitiesDAO virtualFishRareProbabilitiesDAO = new VirtualFishRareProbabilitiesDAO();
        // On a fever cast the rarity comes from the rare list in the matching global string, and
        // the rare bonuses summed above are not passed. Only the normal path uses cs.mul, cs.tide
        // and options.rare.
        int fish_rare_probabilities_idx = 0;
        if (special_fever_5 == true)
        {
            string[] rares = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalStr("consecutive_5_rare").Split('|');
            fish_rare_probabilities_idx = virtualFishRareProbabilitiesDAO.readCaughtFishAppointedRare(cs.uidx, entered_map_idx, rares);
        }
        else if (special_fever_10 == true)
        {
            string[] rares = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalStr("consecutive_10_rare").Split('|');
            fish_rare_probabilities_idx = virtualFishRareProbabilitiesDAO.readCaughtFishAppointedRare(cs.uidx, entered_map_idx, rares);
        }
        else
        {
            fish_rare_probabilities_idx = virtualFishRareProbabilitiesDAO.readCaughtFishRare(cs.uidx, entered_map_idx, cs.mul, cs.tide, options.rare);
        }

        // An index of 0 means no fish, which ends the request before the grade is drawn.
        if (fish_rare_probabilities_idx == 0)
        {
            return toError(eServerError.ERR_FISH_NOT_EXIST);
        }

        VirtualFishGradeProbabilitiesDAO virtualFishGradeProbabilitiesDAO = new VirtualFishGradeProbabilitiesDAO();
        // The grade draw uses the summed grade bonuses on every cast, fever casts included, and is
        // not given the entered map.
        int fish_grade_probabilities_idx = virtualFishGradeProbabilitiesDAO.readCaughtFishGrade(cs.uidx, cs.mul, cs.tide, options.grade);

        if (fish_grade_probabilities_idx == 0)
        {
            return toError(eServerError.ERR_INVALID_DB_DATA);
        }

        VirtualFishGradeDAO virtualFishGradeDAO = new VirtualFishGradeDAO();
        // The rarity and grade indexes together select the fish; a null result ends the request.
        SC_FishingThrow.Fish fish = virtualFishGradeDAO.readFishByGrade(cs.uidx, fish_rare_probabilities_idx, fish_grade_probabilities_idx);
        if (fish == null)
        {
            return toError(eServerError.ERR_FISH_NOT_EXIST);
        }
        fish.map_idx = entered_map_idx;

        // Random.Range with int arguments excludes its upper bound, hence the +1. Any fraction of
        // min_size or max_size is dropped before the ×100, so min 2 and max 5 give a size from 200
        // to 500 inclusive.
        int fish_size = UnityEngine.Random.Range((int)fish.min_size * 100, (int)fish.max_size * 100 + 1);

        fish.size = fish_size;

        VirtualLogUserCaughtFishesDAO virtualLogUserCaughtFishesDAO = new VirtualLogUserCaughtFishesDAO();
        VirtualLogUserCaughtFishDB.Fish.Info best = virtualLogUserCaughtFishesDAO.readMaxSizeFishLogByFishIdx(cs.uidx, fish.fish_idx);

        // A logged best means the species was caught before: new_ is 0, and new_record is 1 only
        // when the new size is strictly larger, so equalling a best of 350 is not a record. With
        // no log the fish is marked new with best 0.
        if (best != null)
        {
            fish.new_ = 0;

            if (best.size < fish.size)
            {
                fish.new_record = 1;
            }
            else
            {
                fish.new_record = 0;
            }

            fish.best = best.size;
        }
        else
        {
            fish.new_ = 1;
            fish.new_record = 0;
            fish.best = 0;
        }

        //puse 내구도 감소
        virtualUserToolInventoriesDAO.useFishingTool(cs.uidx);

        // The pending catch is saved here; the skill and damage fields are assigned to the fish
        // only after this call, for the response.
        virtualLogUserCaughtFishesDAO.saveTempCaughtFish(cs.uidx, fish);

        fish.power_skill = options.power_skill;
        fish.fever_skill = options.fever_skill;
        fish.rod_damage = options.rod_damage;
        fish.reel_damage = options.reel_damage;

        SC_FishingThrow.Equipped equipped = new SC_FishingThrow.Equipped();
        SC_FishingThrow.Best fishingThrow_best1 = new SC_FishingThrow.Best();
        SC_FishingThrow.Best fishingThrow_best2 = new SC_FishingThrow.Best();

        // The game record is read again so the response carries the stored values after the calls
        // above rather than the copy read during validation.
        virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);
        equipped.cash = virtualUserGameDB.cash;
        equipped.gold = virtualUserGameDB.gold;
        equipped.hook = virtualUserGameDB.hook;
        equipped.auto_count = virtualUserGameDB.auto_count;
        equipped.retry_count = virtualUserGameDB.retry_count;

        // Rod and reel counts come from the tool list read before useFishingTool, while items are
        // read fresh below without boosters, so ground bait is reported and boosters are not.
        foreach (VirtualInventoryItem item in equippedtools)
        {
            if (item.item_type.Equals("reel"))
            {
                equipped.reel = item.item_count;
            }
            else if (item.item_type.Equals("rod"))
            {
                equipped.rod = item.item_count;
            }
        }
        List<VirtualInventoryItem> equippedItemsExceptBoosters = virtualUserItemInventoriesDAO.readUserEquippedItemsExceptBoosters(cs.uidx);
        foreach (VirtualInventoryItem item in equippedItemsExceptBoosters)
        {
            if (item.item_type.Equals("fish_line"))
            {
                equipped.fish_line = item.item_count;
            }
            else if (item.item_type.Equals("fish_bait"))
            {
                equipped.fish_bait = item.item_count;
            }
            else if (item.item_type.Equals("ground_bait"))
            {
                equipped.ground_bait = item.item_count;
            }
        }

        SC_FishingAuto sc = new SC_FishingAuto();
        sc.equipped = equipped;
        sc.fish = fish;
        // Two empty Best entries are added to every successful response.
        sc.best.Add(fishingThrow_best1);
        sc.best.Add(fishingThrow_best2);

        return toJson(sc);
    }
}
