/*
 * Returns the map index that readUserEnteredMap reports for the user.
 */
using UnityEngine;

public class VirtualServerPostEnteredMap : VirtualServerPost
{
    public VirtualServerPostEnteredMap() { }

    public override string post(string sendPacket)
    {
        CS_EnteredMap cs = fromJson<CS_EnteredMap>(sendPacket);

        VirtualUserMapsDAO dao = new VirtualUserMapsDAO();

        SC_EnteredMap sc = new SC_EnteredMap();
        sc.entered_map_idx = dao.readUserEnteredMap(cs.uidx);

        return toJson(sc);
    }
}
