/*
 * Handles a request that calls sellMaxSizeFishes for one aquarium, then answers with the user's
 * cash, gold and that aquarium's fish list as read after the call. A failure from the sale stops
 * the method and returns that error.
 */
using System.Collections.Generic;

//VirtualServerPostFishSellMax
public class VirtualServerPostFishSellMax : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishSellMax cs = fromJson<CS_FishSellMax>(sendPacket);
        // Copied before the sale and passed to the fish read afterwards; it holds the same value
        // as cs.aquarium_idx.
        int aquarium_idx = cs.aquarium_idx;
        eServerError errorCode;

        VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO();
        virtualUserWaterTanksDAO.sellMaxSizeFishes(cs.uidx, cs.aquarium_idx, out errorCode);
        if (isFail(errorCode))
        {
            return toError(errorCode);
        }

        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);

        List<SC_Fishes.Fish> fishes = virtualUserWaterTanksDAO.readUserFishesByUserAquarium(cs.uidx, aquarium_idx);

        SC_FishSellMax sc = new SC_FishSellMax();
        sc.cash = virtualUserGameDB.cash;
        sc.gold = virtualUserGameDB.gold;
        sc.fishes = fishes;

        return toJson(sc);
    }
}
