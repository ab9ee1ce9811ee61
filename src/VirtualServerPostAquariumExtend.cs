/*
 * Extends the scale of one of a user's aquariums. It finds the user's aquarium row and its table
 * row, refuses when the scale has reached MaxScale or the user cannot pay AddPrice, and then
 * extends. The reply carries the cash and gold read after the extension and the full aquarium
 * list. All checks run before extendAquariumScale, so a rejected request changes nothing here.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostAquariumExtend : VirtualServerPost
{
    public VirtualServerPostAquariumExtend() { }

    public override string post(string sendPacket)
    {
        CS_AquariumExtend cs = fromJson<CS_AquariumExtend>(sendPacket);

        eServerError error;
        VirtualUserAquariumsDAO userAquariumsDAO = new VirtualUserAquariumsDAO();
        // The request's aquarium_idx keys the user-aquarium lookup. The table lookup below uses
        // the aquarium_idx stored on the row found here.
        VirtualUserAquariumDB.Aquarium userAquarium = userAquariumsDAO.readUserAquariumByIdx(cs.uidx, cs.aquarium_idx);
        if (userAquarium == null) return toError(eServerError.ERR_USER_AQUARIUM_NOT_EXIST);

        VirtualUserGameDAO userGameDAO = new VirtualUserGameDAO();
        VirtualUserGameDB db = userGameDAO.readUserGame(cs.uidx);

        VirtualAquariumsDAO aquariumsDAO = new VirtualAquariumsDAO();
        TBAquarium tbAquarium = aquariumsDAO.readAquariumByIdx(cs.uidx, userAquarium.aquarium_idx, out error);
        if (isFail(error)) return toError(error);

        // Example: scale 3 with MaxScale 3 is refused; scale 2 with MaxScale 3 goes on to the
        // price check.
        if (userAquarium.scale >= tbAquarium.MaxScale) return toError(eServerError.ERR_CAN_NOT_EXTEND_AQUARIUM);

        // AddPriceType "c" is paid in cash and "g" in gold. Any other type is refused with
        // ERR_NOT_ENOUGH_GOLD by the next line.
        if (tbAquarium.AddPriceType == "c" && db.cash < tbAquarium.AddPrice) return toError(eServerError.ERR_NOT_ENOUGH_CASH);
        if (tbAquarium.AddPriceType != "c" && (tbAquarium.AddPriceType != "g" || db.gold < tbAquarium.AddPrice)) return toError(eServerError.ERR_NOT_ENOUGH_GOLD);

        userAquariumsDAO.extendAquariumScale(cs.uidx, cs.aquarium_idx, tbAquarium);
        // Re-read so the reply shows balances after the extension cost.
        db = userGameDAO.readUserGame(cs.uidx);

        List<VirtualUserAquariumDB.Aquarium> aquariums = userAquariumsDAO.readUserAquariums(cs.uidx);

        SC_AquariumExtend sc = new SC_AquariumExtend();
        sc.cash = db.cash;
        sc.gold = db.gold;
        foreach (VirtualUserAquariumDB.Aquarium item in aquariums)
        {
            SC_Aquariums.Aquarium aquarium = new SC_Aquariums.Aquarium();
            aquarium.idx = item.idx;
            aquarium.aquarium_idx = item.aquarium_idx;
            aquarium.scale = item.scale;
            aquarium.cur_scale = item.cur_scale;
            aquarium.is_master = item.is_master;
            sc.aquariums.Add(aquarium);
        }
        return toJson(sc);
    }
}
