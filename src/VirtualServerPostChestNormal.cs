/*
 * Returns a default SC_ChestNormal without reading the request or touching any stored data.
 */
using UnityEngine;

public class VirtualServerPostChestNormal : VirtualServerPost
{
    public VirtualServerPostChestNormal() { }

    public override string post(string sendPacket)
    {
        SC_ChestNormal sc = new SC_ChestNormal();
        return toJson(sc);
    }
}
