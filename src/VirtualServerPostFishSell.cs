/*
 * Handles a request to sell one fish: it looks up the fish by user and fish index, sells that
 * record, then reads the user's cash and gold and the fish still in that fish's aquarium, and
 * returns them as JSON. A failure from either the lookup or the sale returns the error before any
 * later step runs.
 */
using System.Collections.Generic;

//VirtualServerPostFishSell
public class VirtualServerPostFishSell : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishSell cs = fromJson<CS_FishSell>(sendPacket);
        eServerError errorCode;

        VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO();
        VirtualUserWaterTanksDAO.UserFish userFish = virtualUserWaterTanksDAO.readUserFishInfoByIdx(cs.uidx, cs.fish_idx, out errorCode);
        if (isFail(errorCode))
        {
            return toError(errorCode);
        }

        virtualUserWaterTanksDAO.sellFishByUserFishIdx(cs.uidx, userFish, out errorCode);
        if (isFail(errorCode))
        {
            return toError(errorCode);
        }

        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);

        // The aquarium index comes from the fish record read before the sale, so the lookup must
        // come first.
        List<SC_Fishes.Fish> fishes = virtualUserWaterTanksDAO.readUserFishesByUserAquarium(cs.uidx, userFish.user_aquarium_idx);

        SC_FishSell sc = new SC_FishSell();
        sc.cash = virtualUserGameDB.cash;
        sc.gold = virtualUserGameDB.gold;
        sc.fishes = fishes;

        return toJson(sc);
    }
}
