/*
 * Returns all of a user's aquariums together with a per-aquarium maximum-size fish count. The
 * aquarium rows are copied field by field into the reply, and the max_fish list from the
 * water-tank DAO is attached as is.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostAquariums : VirtualServerPost
{
    public VirtualServerPostAquariums() { }

    public override string post(string sendPacket)
    {
        CS_Aquariums cs = fromJson<CS_Aquariums>(sendPacket);

        VirtualUserAquariumsDAO userAquariumsDAO = new VirtualUserAquariumsDAO();
        List<VirtualUserAquariumDB.Aquarium> aquariums = userAquariumsDAO.readUserAquariums(cs.uidx);
        
        VirtualUserWaterTanksDAO userWaterTanksDAO = new VirtualUserWaterTanksDAO();
        // Read before the reply is built; the list object is assigned to the response unchanged
        // rather than copied.
        List<SC_Aquariums.MaxFish> max_fish = userWaterTanksDAO.readMaxSizeFishCountPerAquarium(cs.uidx);

        SC_Aquariums sc = new SC_Aquariums();
        // Each user row maps one-to-one to a reply entry, in the order readUserAquariums returns
        // them.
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
        sc.max_fish = max_fish;
        return toJson(sc);
    }
}
