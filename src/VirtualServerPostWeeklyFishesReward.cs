/*
 * Pays the weekly fish reward after the reset check. A fish that is already rewarded,
 * unaccomplished or never registered is rejected with its own code. Any other status adds the
 * global reward count of "c" items to the user game data, marks the fish rewardCompleted and saves
 * both records.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostWeeklyFishesReward : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_WeeklyFishesReward request = JsonUtility.FromJson<CS_WeeklyFishesReward>(sendPacket);
        VirtualWeeklyFishesDB virtualWeeklyFishesDB = VirtualWeeklyFishesDB.get();

        virtualWeeklyFishesDB.checkResetTick();
        eWeeklyFishesStatus status = virtualWeeklyFishesDB.getStatus(request.fish_idx);

        if (status == eWeeklyFishesStatus.rewardCompleted)
        {
            return toJson(new SC_Base { code = 2025 }); // already rewarded
        }

        if (status == eWeeklyFishesStatus.unaccomplished)
        {
            return toJson(new SC_Base { code = 2024 }); // unaccomplished
        }

        if (status == eWeeklyFishesStatus.none)
        {
            return toJson(new SC_Base { code = 1008 }); // invalid request
        }

        int rewardCount = TableManager.Instance.GetGlobalInt("weekly_fishes_reward_count");

        VirtualUserGameDB virtualUserGame = VirtualUserGameDB.get();
        // The user data is saved before the fish is marked rewarded, and the reply's cash is read
        // from this same object after addItem.
        virtualUserGame.addItem("c", rewardCount);

        VirtualDB.update(virtualUserGame);

        // 리워드 수령 처리
        virtualWeeklyFishesDB.setStatus(request.fish_idx, eWeeklyFishesStatus.rewardCompleted);
        VirtualDB.update(virtualWeeklyFishesDB);

        // response
        SC_WeeklyFishesReward sc_weeklyFishesReward = new SC_WeeklyFishesReward();
        sc_weeklyFishesReward.fish_idx = request.fish_idx;
        sc_weeklyFishesReward.status = 3;
        sc_weeklyFishesReward.reward_count = rewardCount;
        sc_weeklyFishesReward.cash = virtualUserGame.cash;

        return toJson(sc_weeklyFishesReward);
    }
}
