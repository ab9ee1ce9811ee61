/*
 * Handles an ad hook reward request. The hook time gate is checked first, then the reward is
 * granted for cs.uidx. The response reports the granted amount, the user's cash, gold and hook,
 * and the next date a hook can be claimed.
 */
using UnityEngine;

public class VirtualServerPostAdsHook : VirtualServerPost
{
    public VirtualServerPostAdsHook() { }

    public override string post(string sendPacket)
    {
        CS_AdsHook cs = fromJson<CS_AdsHook>(sendPacket);

        VirtualLogUserAdsRewardsDAO dao6 = new VirtualLogUserAdsRewardsDAO();
        // isEnableHookDate is called without the user index. A false result stops the request
        // before any reward is granted.
        if (dao6.isEnableHookDate() == false) return toError(eServerError.ERR_NOT_YET_WHATCH_ADS_TIME);

        eServerError error;

        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        long hook_reward = dao.receiveAdsHookReward(cs.uidx, out error);
        if (isFail(error)) return toError(error);

        VirtualLogUserAdsRewardDB logAdsRewardDB = VirtualLogUserAdsRewardDB.get();
        // Read after receiveAdsHookReward, so any change the grant made to cash, gold or hook is
        // already in the reply.
        VirtualUserGameDB db = dao.readUserGame(cs.uidx);

        SC_AdsHook sc = new SC_AdsHook();
        sc.reward_count = hook_reward;
        sc.cash = db.cash;
        sc.gold = db.gold;
        sc.hook = db.hook;
        sc.adsNextHookDate = logAdsRewardDB.nextHookDate;
        return toJson(sc);
    }
}
