/*
 * Extends the user's bag through extendBagSize and returns the new size it reports. Any error from
 * the DAO is returned as an error reply instead.
 */
using UnityEngine;

public class VirtualServerPostBagExtend : VirtualServerPost
{
    public VirtualServerPostBagExtend() { }

    public override string post(string sendPacket)
    {
        CS_BagExtend cs = fromJson<CS_BagExtend>(sendPacket);

        VirtualUserGameDAO dao = new VirtualUserGameDAO();

        eServerError error;
        int bag_size = dao.extendBagSize(cs.uidx, out error);
        if (isFail(error)) return toError(error);
        
        SC_BagExtend sc = new SC_BagExtend();
        sc.bag_size = bag_size;
        return toJson(sc);
    }
}
