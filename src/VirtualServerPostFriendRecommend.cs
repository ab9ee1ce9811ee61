/*
 * Ignores the request and replies with a newly constructed SC_FriendRecommend as JSON.
 */
using System;

public class VirtualServerPostFriendRecommend : VirtualServerPost
{
    public VirtualServerPostFriendRecommend()
    {
    }

    public override String post(String sendPacket)
    {
        SC_FriendRecommend res = new SC_FriendRecommend();
        return toJson(res);
    }
}
