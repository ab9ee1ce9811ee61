/*
 * Handles an ad roulette spin. It checks the roulette time gate unless the request is a retry,
 * then lets the DAO pick and grant a reward. The response holds the amount, the picked row id,
 * cash, gold, hook and the next roulette date.
 */
using UnityEngine;

public class VirtualServerPostAdsRoulette : VirtualServerPost
{
    public VirtualServerPostAdsRoulette() { }

    public override string post(string sendPacket)
    {
        CS_AdsRoulette cs = fromJson<CS_AdsRoulette>(sendPacket);
        // When isRetry is true the time gate is skipped entirely, so the spin goes ahead whatever
        // isEnableRouletteDate would return.
        if (!cs.isRetry) {
            VirtualLogUserAdsRewardsDAO dao6 = new VirtualLogUserAdsRewardsDAO();
            if (dao6.isEnableRouletteDate() == false) return toError(eServerError.ERR_NOT_YET_WHATCH_ADS_TIME);
        }

        eServerError error;

        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        int selectRowId = 0;
        // selectRowId starts at 0 and is overwritten through the out parameter. It is sent back as
        // the row the DAO picked.
        long rouletteReward = dao.receiveAdsRouletteReward(cs.uidx, out selectRowId, out error);
        if (isFail(error)) return toError(error);

        VirtualLogUserAdsRewardDB logAdsRouletteDB = VirtualLogUserAdsRewardDB.get();
        // Read after the reward call, so the balances in the reply already include the roulette
        // reward.
        VirtualUserGameDB db = dao.readUserGame(cs.uidx);

        SC_AdsRoulette sc = new SC_AdsRoulette();
        sc.reward_count = rouletteReward;
        sc.cash = db.cash;
        sc.gold = db.gold;
        sc.hook = db.hook;
        sc.adsNextRouletteDate = logAdsRouletteDB.nextRouletteDate;
        sc.selectRowId = selectRowId;
        return toJson(sc);
    }
}
