/*
 * Handles an ad cash reward request. The cash time gate is checked first, then the reward is
 * granted for cs.uidx. The response reports the granted amount, the user's cash, gold and hook,
 * and the next date cash can be claimed.
 */
using UnityEngine;

public class VirtualServerPostAdsCash : VirtualServerPost
{
    public VirtualServerPostAdsCash() { }

    public override string post(string sendPacket)
    {
        CS_AdsCash cs = fromJson<CS_AdsCash>(sendPacket);

        VirtualLogUserAdsRewardsDAO dao6 = new VirtualLogUserAdsRewardsDAO();
        // isEnableCashDate is called without the user index. A false result stops the request
        // before any reward is granted.
        if (dao6.isEnableCashDate() == false) return toError(eServerError.ERR_NOT_YET_WHATCH_ADS_TIME);

        eServerError error;

        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        long cash_reward = dao.receiveAdsCashReward(cs.uidx, out error);
        if (isFail(error)) return toError(error);

        VirtualLogUserAdsRewardDB logAdsCashDB = VirtualLogUserAdsRewardDB.get();
        // Read after receiveAdsCashReward, so any change the grant made to cash, gold or hook is
        // already in the reply.
        VirtualUserGameDB db = dao.readUserGame(cs.uidx);

        SC_AdsCash sc = new SC_AdsCash();
        sc.reward_count = cash_reward;
        sc.cash = db.cash;
        sc.gold = db.gold;
        sc.hook = db.hook;
        sc.adsNextCashDate = logAdsCashDB.nextCashDate;
        return toJson(sc);
    }
}
