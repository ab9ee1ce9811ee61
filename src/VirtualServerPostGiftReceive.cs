/*
 * Claims one gift from the user's gift box by its index and replies with the user's gold, cash and
 * hook afterwards. A bag-space check runs only for a gift that would take a new inventory slot.
 * Currency, rods, reels and items the user already holds skip it. receiveGift does the transfer,
 * and a read or receive error is returned as it is.
 */
using System;

public class VirtualServerPostGiftReceive : VirtualServerPost
{
    public VirtualServerPostGiftReceive()
    {
    }

    public override String post(String sendPacket)
    {
        CS_GiftReceive pkt = fromJson<CS_GiftReceive>(sendPacket);
        long giftIdx = pkt.gift_idx;

        eServerError err;
        VirtualUserGameDAO userGmDao = new VirtualUserGameDAO();
        VirtualUserGameDB userGameDb = null;

        VirtualUserGiftBoxesDAO userGiftDao = new VirtualUserGiftBoxesDAO();
        VirtualUserGiftBoxesDAO.UserGift userGift = userGiftDao.readUserGiftByIdx(pkt.uidx, giftIdx, out err);

        if (isFail(err))
        {
            return toError(err);
        }

        VirtualUserItemInventoriesDAO userItemInvDao = new VirtualUserItemInventoriesDAO();
        VirtualUserToolInventoriesDAO userToolInvDao = new VirtualUserToolInventoriesDAO();

        // This flag becomes true only for a non-currency, non-tool gift whose type and index the
        // user does not already hold.
        bool limitCheck = false;

        if (userGift.item_type.Equals("currency"))
        {
            limitCheck = false;
        }
        else if (userGift.item_type.Equals("rod") || userGift.item_type.Equals("reel"))
        {
            limitCheck = false;
        }
        else
        {
            VirtualInventoryItem alreadyHaveItem = userItemInvDao.readUserItemByItemIdxAndType(pkt.uidx, userGift.item_type, userGift.item_idx);

            if (alreadyHaveItem == null)
            {   //기존 아이템이 없거나 아이템에 수량제한이 있으면 인벤 갯수 체크
                limitCheck = true;
            }
            else
            {
                limitCheck = false;
            }
        }
        if(limitCheck == true)
        {
            userGameDb = userGmDao.readUserGame(pkt.uidx);

            //로비로 이동되는 패킷이기 때문에 gameDb에서 가져오는걸로 체크
            int userItemCount = userItemInvDao.readUserItemsCount(pkt.uidx);
            int userToolCount = userToolInvDao.readUserToolsCount(pkt.uidx);

            // The test is <= because the gift would add one slot. With bag_size 20, a user holding
            // 12 items plus 8 tools is refused, while one holding 19 passes.
            if (userGameDb.bag_size <= (userItemCount + userToolCount))
            {   //이미 갯수가 맥스거나 받으면 맥스에 닿음
                return toError(eServerError.ERR_NOT_ENOUGH_BAG_SIZE);
            }
        }

        userGiftDao.receiveGift(pkt.uidx, userGift, out err);

        if (isFail(err))
        {
            return toError(err);
        }

        // Read again after receiveGift so the reply shows the updated balances.
        userGameDb = userGmDao.readUserGame(pkt.uidx);

        SC_GiftReceive res = new SC_GiftReceive();
        res.gold = userGameDb.gold;
        res.cash = userGameDb.cash;
        res.hook = userGameDb.hook;

        return toJson(res);
    }
}
