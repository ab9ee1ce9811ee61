/*
 * Handles a request to sell every fish in one aquarium, chosen by the request's aquarium index. On
 * success it returns the user's cash and gold with that aquarium's fish list as read after the
 * sale. If the sale reports a failure, the error is returned and nothing else is read.
 */
using System.Collections.Generic;

//VirtualServerPostFishSellAll
public class VirtualServerPostFishSellAll : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_FishSellAll cs = fromJson<CS_FishSellAll>(sendPacket);
        eServerError errorCode;

        VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO();

        virtualUserWaterTanksDAO.sellAllFishesByAquariumIdx(cs.uidx, cs.aquarium_idx, out errorCode);
        if (isFail(errorCode))
        {
            return toError(errorCode);
        }

        VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB virtualUserGameDB = virtualUserGameDAO.readUserGame(cs.uidx);

        List<SC_Fishes.Fish> fishes = virtualUserWaterTanksDAO.readUserFishesByUserAquarium(cs.uidx, cs.aquarium_idx);

        SC_FishSellAll sc = new SC_FishSellAll();
        sc.cash = virtualUserGameDB.cash;
        sc.gold = virtualUserGameDB.gold;
        sc.fishes = fishes;

        return toJson(sc);
    }
}
