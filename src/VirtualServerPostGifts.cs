/*
 * Lists the user's gift box. Each gift readUserGifts returns is copied field by field into an
 * SC_Gifts.Gift, in the same order, and the list is sent as JSON.
 */
using System;
using System.Collections.Generic;

public class VirtualServerPostGifts : VirtualServerPost
{
    public VirtualServerPostGifts()
    { }

    public override String post(String sendPacket)
    {
        CS_Gifts pkt = fromJson<CS_Gifts>(sendPacket);

        SC_Gifts res = new SC_Gifts();

        VirtualUserGiftBoxesDAO userGiftDao = new VirtualUserGiftBoxesDAO();

        List<VirtualUserGiftBoxesDAO.UserGift> userGifts = userGiftDao.readUserGifts(pkt.uidx);

        // No gift is filtered out or changed; the fields are copied one to one.
        foreach (VirtualUserGiftBoxesDAO.UserGift userGift in userGifts){
            SC_Gifts.Gift tempGift = new SC_Gifts.Gift();
            tempGift.idx = userGift.idx;
            tempGift.sender_idx = userGift.sender_idx;
            tempGift.sender_name = userGift.sender_name;
            tempGift.sender_img = userGift.sender_img;
            tempGift.title = userGift.title;
            tempGift.item_type = userGift.item_type;
            tempGift.item_idx = userGift.item_idx;
            tempGift.item_count = userGift.item_count;
            tempGift.diff_time = userGift.diff_time;

            res.gifts.Add(tempGift);
        }

        return toJson(res);
    }
}
