/*
 * Returns the fish list of one aquarium as JSON. The aquarium is first looked up for the
 * requesting user, and if that lookup yields null the request fails with
 * ERR_USER_AQUARIUM_NOT_EXIST without reading any fish.
 */
using System.Collections.Generic;

//VirtualServerPostFishes
public class VirtualServerPostFishes : VirtualServerPost
{
    public override string post(string sendPacket)
    {
        CS_Fishes cs = fromJson<CS_Fishes>(sendPacket);

        VirtualUserAquariumsDAO virtualUserAquariumsDAO = new VirtualUserAquariumsDAO();
        VirtualUserAquariumDB.Aquarium aquarium = virtualUserAquariumsDAO.readUserAquariumByIdx(cs.uidx, cs.aquarium_idx);
        if (aquarium == null)
        {
            return toError(eServerError.ERR_USER_AQUARIUM_NOT_EXIST);
        }

        VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO();
        List<SC_Fishes.Fish> fishes = virtualUserWaterTanksDAO.readUserFishesByUserAquarium(cs.uidx, cs.aquarium_idx);

        SC_Fishes sc = new SC_Fishes();
        sc.fishes = fishes;
        return toJson(sc);
    }
}
