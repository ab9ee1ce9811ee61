/*
 * Returns, for each map index in the request, the number of fish species the user has caught
 * there. Entries follow request order. A repeated map index yields a repeated entry.
 */
using UnityEngine;

public class VirtualServerPostCaughtFish : VirtualServerPost
{
    public VirtualServerPostCaughtFish() { }

    public override string post(string sendPacket)
    {
        CS_CaughtFish cs = fromJson<CS_CaughtFish>(sendPacket);
        
        VirtualLogUserCaughtFishesDAO dao = new VirtualLogUserCaughtFishesDAO();

        SC_CaughtFish sc = new SC_CaughtFish();

        foreach (long mapIdx in cs.mapIdx)
        {
            SC_CaughtFish.CaughtFish map = new SC_CaughtFish.CaughtFish();
            map.mapIdx = mapIdx;
            // mapIdx arrives as long and is narrowed to int for the DAO call, while the reply
            // keeps the long value.
            map.caughtCount = dao.readCaughtFishSpeciesCountByMap(cs.uidx, (int)mapIdx);
            sc.caughtFish.Add(map);
        }

        return toJson(sc);
    }
}
