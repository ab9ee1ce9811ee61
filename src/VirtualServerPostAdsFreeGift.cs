/*
 * Handles an ad free-gift request. receiveAdsFreeGift hands back the reward type and count through
 * out parameters, and the reply adds cash, gold and hook read after that call. No ad time gate is
 * checked in this method.
 */
using UnityEngine;

public class VirtualServerPostAdsFreeGift : VirtualServerPost
{
    public VirtualServerPostAdsFreeGift() { }

    public override string post(string sendPacket)
    {
        CS_AdsFreeGift cs = fromJson<CS_AdsFreeGift>(sendPacket);

        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        string rewardType;
        long rewardCount;
        eServerError error;
        dao.receiveAdsFreeGift(cs.uidx, out rewardCount, out rewardType, out error);
        if (isFail(error)) return toError(error);

        // Read only after the gift call succeeds, so the balances include whatever it changed.
        VirtualUserGameDB db = dao.readUserGame(cs.uidx);

        SC_AdsFreeGift sc = new SC_AdsFreeGift();
        sc.reward_count = rewardCount;
        sc.cash = db.cash;
        sc.gold = db.gold;
        sc.hook = db.hook;
        sc.reward_type = rewardType;
        return toJson(sc);
    }
}
