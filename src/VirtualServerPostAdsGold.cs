/*
 * Handles an ad gold reward request. The gold time gate is checked first, then the reward is
 * granted for cs.uidx. The response reports the granted amount, the user's cash, gold and hook,
 * and the next date gold can be claimed.
 */
using UnityEngine;

public class VirtualServerPostAdsGold : VirtualServerPost
{
    public VirtualServerPostAdsGold() { }

    public override string post(string sendPacket)
    {
        CS_AdsGold cs = fromJson<CS_AdsGold>(sendPacket);

        VirtualLogUserAdsRewardsDAO dao6 = new VirtualLogUserAdsRewardsDAO();
        // isEnableGoldDate is called without the user index. A false result stops the request
        // before any reward is granted.
        if (dao6.isEnableGoldDate() == false) return toError(eServerError.ERR_NOT_YET_WHATCH_ADS_TIME);

        eServerError error;

        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        long gold_reward = dao.receiveAdsGoldReward(cs.uidx, out error);
        if (isFail(error)) return toError(error);

        VirtualLogUserAdsRewardDB logAdsRewardDB = VirtualLogUserAdsRewardDB.get();
        // Read after receiveAdsGoldReward, so any change the grant made to cash, gold or hook is
        // already in the reply.
        VirtualUserGameDB db = dao.readUserGame(cs.uidx);

        SC_AdsGold sc = new SC_AdsGold();
        sc.reward_count = gold_reward;
        sc.cash = db.cash;
        sc.gold = db.gold;
        sc.hook = db.hook;
        sc.adsNextGoldDate = logAdsRewardDB.nextGoldDate;
        return toJson(sc);
    }
}
