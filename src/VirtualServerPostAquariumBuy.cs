/*
 * Buys an aquarium for a user. It rejects one already owned and looks up the table row. It then
 * checks the user can pay and performs the purchase. It returns the cash and gold read after
 * payment, plus every aquarium the user holds. Each check returns before buyUserAquarium runs, so
 * a failing request changes nothing in this method.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostAquariumBuy : VirtualServerPost
{
    public VirtualServerPostAquariumBuy() { }

    public override string post(string sendPacket)
    {
        CS_AquariumBuy cs = fromJson<CS_AquariumBuy>(sendPacket);

        VirtualUserAquariumsDAO userAquariumsDAO = new VirtualUserAquariumsDAO();
        if (userAquariumsDAO.checkBoughtAquarium(cs.uidx, cs.aquarium_idx) == true) return toError(eServerError.ERR_ALREADY_BOUGHT_AQUARIUM);

        VirtualUserGameDAO userGameDAO = new VirtualUserGameDAO();
        // This read serves only the price checks. db is read again after the purchase so the reply
        // shows balances after payment.
        VirtualUserGameDB db = userGameDAO.readUserGame(cs.uidx);

        eServerError error;
        VirtualAquariumsDAO aquariumsDAO = new VirtualAquariumsDAO();
        TBAquarium tbAquarium = aquariumsDAO.readAquariumByIdx(cs.uidx, cs.aquarium_idx, out error);
        if (isFail(error)) return toError(error);

        // Price type "c" is paid in cash. Example: Price 500, PriceType "c", cash 300 gives
        // ERR_NOT_ENOUGH_CASH; cash 500 passes.
        if (tbAquarium.PriceType == "c" && db.cash < tbAquarium.Price) return toError(eServerError.ERR_NOT_ENOUGH_CASH);
        // A "g" price is checked against gold. Any price type other than "c" or "g" also ends here
        // with ERR_NOT_ENOUGH_GOLD, whatever the balances.
        if (tbAquarium.PriceType != "c" && (tbAquarium.PriceType != "g" || db.gold < tbAquarium.Price)) return toError(eServerError.ERR_NOT_ENOUGH_GOLD);

        userAquariumsDAO.buyUserAquarium(cs.uidx, tbAquarium);
        db = userGameDAO.readUserGame(cs.uidx);

        List<VirtualUserAquariumDB.Aquarium> aquariums = userAquariumsDAO.readUserAquariums(cs.uidx);

        SC_AquariumBuy sc = new SC_AquariumBuy();
        sc.cash = db.cash;
        sc.gold = db.gold;
        // Every aquarium readUserAquariums returns after the purchase is sent, not only the one
        // just bought.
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
