/*
 * Sends the level-up rewards listed in the game-level table row for the user's level to the gift
 * box of cs.uidx. It always answers isGift = 1, with no error path.
 */
using UnityEngine;

public class VirtualServerPostAdsLevelUp : VirtualServerPost
{
    public VirtualServerPostAdsLevelUp() { }

    public override string post(string sendPacket)
    {
        CS_AdsLevelUp cs = fromJson<CS_AdsLevelUp>(sendPacket);

        // The level used for the table lookup comes from VirtualUserGameDB.get(), not from a
        // lookup by cs.uidx.
        VirtualUserGameDB virtualUserGameDB = VirtualUserGameDB.get();

        VirtualUserGiftBoxesDAO dao7 = new VirtualUserGiftBoxesDAO();
        TBGameLevel tbGameLevel = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(virtualUserGameDB.level);
        dao7.sendLevelUpReward(cs.uidx, tbGameLevel.LevelUpRewardList);

        SC_AdsLevelUp sc = new SC_AdsLevelUp();
        sc.isGift = 1;
        return toJson(sc);
    }
}
