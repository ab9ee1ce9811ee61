/*
 * Buys one shop item for the user and replies with updated balances and the resulting inventory
 * entry. The shop row is found by item type and index, its price type selects a cash or gold
 * check, and buyUserItem applies the purchase. Rods and reels are then read back from the tool
 * inventory and everything else from the item inventory. user_item_count reports the combined
 * number of tools and items.
 */
using System;

public class VirtualServerPostItemBuy : VirtualServerPost
{
    public VirtualServerPostItemBuy()
    { }

    public override String post(String sendPacket)
    {
        CS_ItemBuy pkt = fromJson<CS_ItemBuy>(sendPacket);

        VirtualUserGameDAO userGmDao = new VirtualUserGameDAO();
        VirtualUserGameDB userGameDb = userGmDao.readUserGame(pkt.uidx);

        VirtualUserPaymentsDAO paymentDao = new VirtualUserPaymentsDAO();
        int userRealCash = paymentDao.readUserTotalPayment(pkt.uidx);

        VirtualServerPost.UserInfo userInfo = new VirtualServerPost.UserInfo();

        userInfo.level = userGameDb.level;
        userInfo.vip_level = userGameDb.vip_level;
        userInfo.rc = userRealCash;

        eServerError err;

        // 아이템 info
        VirtualItemShopsDAO shopDao = new VirtualItemShopsDAO();
        // A failed shop lookup returns its error before any balance check.
        TBShop shopTable = shopDao.readShopItemByTypeAndItemIdx(pkt.uidx, pkt.item_type, pkt.item_idx, out err);

        if (isFail(err))
        {
            return toError(err);
        }

        // Only the balance check runs in this branch. buyUserItem is later handed the whole shop
        // row, including Price and PriceType.
        if (shopTable.PriceType.Equals("c"))
        { // 캐시구매
            userGmDao.checkUserHaveEnoughCash(pkt.uidx, shopTable.Price, out err);

            if (isFail(err))
            {
                return toError(err);
            }
        }
        else if (shopTable.PriceType.Equals("g"))
        { // 게임머니 구매
            userGmDao.checkUserHaveEnoughGold(pkt.uidx, shopTable.Price, out err);

            if (isFail(err))
            {
                return toError(err);
            }
        }
        else
        { // 정보가 이상할때
            return toError(eServerError.ERR_INVALID_DB_DATA);
        }

        VirtualUserItemInventoriesDAO userItemDao = new VirtualUserItemInventoriesDAO();
        // Reached only after the matching balance check has passed.
        userItemDao.buyUserItem(pkt.uidx, shopTable);

        // Read again after the purchase so the reply's cash, gold and hook reflect it.
        userGameDb = userGmDao.readUserGame(pkt.uidx);
        // 보유 장비 정보
        VirtualUserToolInventoriesDAO userToolDAO = new VirtualUserToolInventoriesDAO();

        VirtualInventoryItem item = null;

        // Tool reads report failure through err, while item reads signal a missing entry with
        // null, hence the two error paths.
        if (pkt.item_type.Equals("rod") || pkt.item_type.Equals("reel"))
        {
            item = userToolDAO.readUserToolByItemIdxAndType(pkt.uidx, pkt.item_type, pkt.item_idx, out err);

            if (isFail(err))
            {
                return toError(err);
            }
        }
        else
        {
            item = userItemDao.readUserItemByItemIdxAndType(pkt.uidx, pkt.item_type, pkt.item_idx);

            if (item == null)
            {
                return toError(eServerError.ERR_USER_ITEM_NOT_EXIST);
            }
        }

        int myToolCount = userToolDAO.readUserToolsCount(pkt.uidx);
        int myItemCount = userItemDao.readUserItemsCount(pkt.uidx);

        SC_ItemBuy res = new SC_ItemBuy();
        res.cash = userGameDb.cash;
        res.gold = userGameDb.gold;
        res.hook = userGameDb.hook;
        res.user_item_idx = item.idx;
        res.item_type = item.item_type;
        res.item_idx = item.item_idx;
        res.item_count = item.item_count;
        res.equipped = item.equipped;
        // Counts both inventories together, the same sum the gift handlers compare against
        // bag_size.
        res.user_item_count = myToolCount + myItemCount;

        return toJson(res);
    }
}
