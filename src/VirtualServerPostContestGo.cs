/*
 * Returns a default SC_ContestGo without reading the request or touching any stored data.
 */
using UnityEngine;

public class VirtualServerPostContestGo : VirtualServerPost
{
    public VirtualServerPostContestGo() { }

    public override string post(string sendPacket)
    {
        SC_ContestGo sc = new SC_ContestGo();
        return toJson(sc);
    }
}
