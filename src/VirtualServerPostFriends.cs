/*
 * Ignores the request and replies with a newly constructed SC_Friends as JSON.
 */
using System;
using UnityEngine;

public class VirtualServerPostFriends : VirtualServerPost
{
    public VirtualServerPostFriends()
    {
    }

    public override String post(String sendPacket)
    {
        SC_Friends res = new SC_Friends();
        return toJson(res);
    }
}
