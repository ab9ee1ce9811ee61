/*
 * Claims every gift in the user's box at once, after checking that the new inventory slots they
 * need fit in the bag. Each rod or reel gift adds one slot, as does each distinct type and index
 * among items not yet held. Currency and held items add nothing. If the total would exceed
 * bag_size no gift is received. Otherwise receiveAllGifts takes the whole list and the reply
 * carries the updated gold, cash and hook.
 */
using System;
using System.Collections.Generic;

public class VirtualServerPostGiftReceiveAll : VirtualServerPost
{
    public VirtualServerPostGiftReceiveAll()
    {
    }

    public override String post(String sendPacket)
    {
        CS_GiftReceiveAll pkt = fromJson<CS_GiftReceiveAll>(sendPacket);

        eServerError err;
        VirtualUserGameDAO userGmDao = new VirtualUserGameDAO();
        VirtualUserGameDB userGameDb = null;

        VirtualUserGiftBoxesDAO userGiftDao = new VirtualUserGiftBoxesDAO();
        List<VirtualUserGiftBoxesDAO.UserGift> userGifts = userGiftDao.readUserGifts(pkt.uidx);

        VirtualUserItemInventoriesDAO userItemInvDao = new VirtualUserItemInventoriesDAO();
        VirtualUserToolInventoriesDAO userToolInvDao = new VirtualUserToolInventoriesDAO();

        int limitCount = 0;

        // Tracks the item indexes already counted per type, so several gifts of the same new item
        // take one slot. For example, two gifts of one new bait add 1, not 2. Each rod or reel
        // gift is still counted separately.
        Dictionary<string, List<long>> limitCheck = new Dictionary<string, List<long>>();

        for (int i = 0; i < userGifts.Count; i++)
        {
            VirtualUserGiftBoxesDAO.UserGift userGift = userGifts[i];

            if (userGift.item_type.Equals("rod") || userGift.item_type.Equals("reel"))
            {
                limitCount++;
            }
            else
            {
                if (userGift.item_type.Equals("currency"))
                {
                    // Currency never occupies a bag slot.
                    continue;
                }

                VirtualInventoryItem alreadyHaveItem = userItemInvDao.readUserItemByItemIdxAndType(pkt.uidx, userGift.item_type, userGift.item_idx);

                if (alreadyHaveItem == null)
                {
                    //기존 아이템이 없거나 아이템에 수량제한이 있으면 인벤 갯수 체크
                    //gift Idx 중복에러처리 체크
                    if (limitCheck.ContainsKey(userGift.item_type))
                    {
                        if (limitCheck[userGift.item_type].IndexOf(userGift.item_idx) < 0)
                        {
                            limitCheck[userGift.item_type].Add(userGift.item_idx);
                            limitCount++;
                        }
                    }
                    else
                    {
                        limitCheck.Add(userGift.item_type, new List<long>());
                        limitCheck[userGift.item_type].Add(userGift.item_idx);
                        limitCount++;
                    }
                }
                else
                {
                    //기존 아이템이 있으면 체크 안함
                }
            }
        }

        userGameDb = userGmDao.readUserGame(pkt.uidx);

        //로비로 이동되는 패킷이기 때문에 gameDb에서 가져오는걸로 체크
        int userItemCount = userItemInvDao.readUserItemsCount(pkt.uidx);
        int userToolCount = userToolInvDao.readUserToolsCount(pkt.uidx);

        // Strictly less than, because limitCount already includes the incoming slots. With
        // bag_size 20 and 18 held, a limitCount of 2 is allowed and 3 is refused. An empty gift
        // box gives a limitCount of 0.
        if (userGameDb.bag_size < (userItemCount + userToolCount + limitCount))
        {   //이미 갯수가 맥스거나 받으면 맥스에 닿음
            return toError(eServerError.ERR_NOT_ENOUGH_BAG_SIZE);
        }

        // All gifts are passed together, and an error from receiveAllGifts is returned as it is.
        userGiftDao.receiveAllGifts(pkt.uidx, userGifts, out err);

        if (isFail(err))
        {
            return toError(err);
        }

        userGameDb = userGmDao.readUserGame(pkt.uidx);

        SC_GiftReceiveAll res = new SC_GiftReceiveAll();
        res.gold = userGameDb.gold;
        res.cash = userGameDb.cash;
        res.hook = userGameDb.hook;

        return toJson(res);
    }
}
