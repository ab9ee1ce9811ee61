/*
 * Returns, for one map, the fish-book rewards the user has already received and the fish caught
 * there with their grades. Both lists are copied field by field into the reply.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostFishBookMap : VirtualServerPost
{
    public VirtualServerPostFishBookMap() { }

    public override string post(string sendPacket)
    {
        CS_FishBookMap cs = fromJson<CS_FishBookMap>(sendPacket);

        VirtualLogUserFishBookRewardsDAO logDAO = new VirtualLogUserFishBookRewardsDAO();
        // Received rewards and caught fish are read independently. Each becomes its own reply
        // list, in the order the DAOs return.
        List<VirtualLogUserFishBookRewardDB.FishBookReward> receivedRewards = logDAO.readUserFishBookRewardByMap(cs.uidx, cs.map_idx);

        VirtualLogUserCaughtFishesDAO logFishesDAO = new VirtualLogUserCaughtFishesDAO();
        List<VirtualLogUserCaughtFishDB.Fish.Info> caughtFishes = logFishesDAO.readCaughtFishesByMap(cs.uidx, cs.map_idx);

        SC_FishBookMap sc = new SC_FishBookMap();
        foreach (VirtualLogUserFishBookRewardDB.FishBookReward reward in receivedRewards)
        {
            SC_FishBookMap.Reward r = new SC_FishBookMap.Reward();
            r.fish_book_idx = reward.fish_book_idx;
            r.grade = reward.grade;
            sc.rewards.Add(r);
        }

        foreach (VirtualLogUserCaughtFishDB.Fish.Info fish in caughtFishes)
        {
            SC_FishBookMap.Fish f = new SC_FishBookMap.Fish();
            f.fish_idx = fish.fish_idx;
            f.grade = fish.grade;
            sc.fishes.Add(f);
        }

        return toJson(sc);
    }
}
