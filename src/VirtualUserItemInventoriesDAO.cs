/*
 * Reads and changes the user's item inventory held by VirtualUserItemInventoryDB. It also touches
 * the tool inventory and the game record when equipping items, checking bag space or moving gold
 * and cash. Most methods fetch a record through a static get(), filter its items with LINQ on
 * item_type and on "y"/"n" string flags for equipped and deleted, then pass any modified record to
 * VirtualDB.update. Errors are reported through out eServerError parameters instead of exceptions.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class VirtualUserItemInventoriesDAO {

    /// <summary>
    /// Equipped means equipped == "y" on a non-deleted row. item_count is not checked, so an
    /// equipped stack at zero still appears until releaseCountZeroItem clears its flag.
    /// </summary>
    public List<VirtualInventoryItem> readUserEquippedItems(int uidx) {
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        List<VirtualInventoryItem> items = userItemInventory.items.Where( item => (item.equipped.Equals("y") && item.deleted.Equals("n")) ).ToList();
        return items;
    }

    public List<VirtualInventoryItem> readUserEquippedItemsExceptBoosters(int uidx) {
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        List<VirtualInventoryItem> items = userItemInventory.items.Where( item => !item.item_type.Equals("boost") && item.equipped.Equals("y") && item.deleted.Equals("n") ).ToList();
        return items;
    }

    public int readUserItemsCount(int uidx) {
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // Counts only non-deleted rows holding at least one unit. This count feeds the bag-space
        // check in isEnoughFreeSpace.
        List<VirtualInventoryItem> items = userItemInventory.items.Where( item => (item.deleted.Equals("n") && (0<item.item_count)) ).ToList();
        return items.Count;
    }

    public List<VirtualInventoryItem> readUserItems(int uidx) {
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        List<VirtualInventoryItem> items = userItemInventory.items.Where( item => (item.deleted.Equals("n") && (0<item.item_count)) ).ToList();
        return items;
    }

    public void releaseCountZeroItem(int uidx) {
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // Stacks at zero or below are only unequipped, not removed or flagged deleted. The record
        // is written back only when at least one such row exists.
        List<VirtualInventoryItem> items = userItemInventory.items.Where( i => (0 >= i.item_count) ).ToList();
        if (0 < items.Count) {
            foreach(VirtualInventoryItem item in items) {
                item.equipped = "n";
            }
            VirtualDB.update(userItemInventory);
        }
    }

    public VirtualInventoryItem readUserItemByItemIdxAndType(int uidx, string itemType, long itemIdx) {
        VirtualUserItemInventoryDB db = VirtualUserItemInventoryDB.get();
        // Returns the first live row (not deleted, count above zero) for the type and table index,
        // or null. isEnoughFreeSpace treats null as not yet owned.
        VirtualInventoryItem item = db.items.Where( i => (i.item_type.Equals(itemType) && i.item_idx == itemIdx && i.deleted.Equals("n") && i.item_count > 0)).FirstOrDefault();
        return item;
    }

    public void readEnchantTicketCount(int uidx, out int premiumTicketCount, out int masterTicketCount) {
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // The first non-deleted ticket row with item_idx 6 fills premiumTicketCount, and the one
        // with 7 fills masterTicketCount. A missing row yields 0.
        VirtualInventoryItem item = userItemInventory.items.Where( i => (i.item_type.Equals("ticket") && i.item_idx == 6 && i.deleted.Equals("n")) ).FirstOrDefault();
        if (null == item) {
            premiumTicketCount = 0;
        }
        else {
            premiumTicketCount = item.item_count;
        }

        item = userItemInventory.items.Where( i => (i.item_type.Equals("ticket") && i.item_idx == 7 && i.deleted.Equals("n")) ).FirstOrDefault();
        if (null == item) {
            masterTicketCount = 0;
        }
        else {
            masterTicketCount = item.item_count;
        }
    }

    // 유저아이템 번호로 유저아이템 정보 조회
    public VirtualInventoryItem readUserItemByIdx(int uidx, long userItemIdx, out eServerError error) {
        error = eServerError.ERR_NONE;
        // 유저가 보유한 아이템 중 유저아이템 번호와 일치하는 아이템 확인
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // Deleted or empty rows count as not owned and produce ERR_USER_ITEM_NOT_EXIST with a null
        // result.
        VirtualInventoryItem userItem = userItemInventory.items.Where( item => (item.idx == userItemIdx && item.deleted.Equals("n") && item.item_count > 0) ).FirstOrDefault();
        // 보유하지 않은 아이템
        if (null == userItem) {
            error = eServerError.ERR_USER_ITEM_NOT_EXIST;
            return null;
        }
        return userItem;
    }

    // 등록 타입에 따른 장착 아이템 변경
    public void changeEquippedItemForType(int uidx, VirtualInventoryItem userItem) {
        // 장착 타입이 낚시대나 릴의 경우, 도구에 대하여 처리
        if (userItem.item_type.Equals("rod") || userItem.item_type.Equals("reel")) {
            // Rods and reels live in the tool inventory and every other type lives in the item
            // inventory. The same type test picks the store in both phases.
            VirtualUserToolInventoryDB toolInventory = VirtualUserToolInventoryDB.get();
            // Every equipped row of the same type is unequipped first, deleted ones included, so
            // only one item per type stays equipped.
            List<VirtualInventoryItem> toolItems = toolInventory.items.Where( i => (i.item_type.Equals(userItem.item_type) && i.equipped.Equals("y")) ).ToList(); ;
            if (0 < toolItems.Count) {
                toolItems.ForEach( x => x.equipped = "n");
                VirtualDB.update(toolInventory);
            }
        }
        else {
            VirtualUserItemInventoryDB itemInventory = VirtualUserItemInventoryDB.get();
            List<VirtualInventoryItem> items = itemInventory.items.Where( i => (i.item_type.Equals(userItem.item_type) && i.equipped.Equals("y")) ).ToList();
            if (0 < items.Count) {
                items.ForEach( x => x.equipped = "n");
                VirtualDB.update(itemInventory);
            }
        }
        // 장착 타입이 낚시대나 릴의 경우, 도구에 대하여 처리
        if (userItem.item_type.Equals("rod") || userItem.item_type.Equals("reel")) {
            // Equipping must follow the unequip step, or the chosen row would be cleared with the
            // rest. If no row matches both idx and type, the type is left with nothing equipped.
            VirtualUserToolInventoryDB toolInventory = VirtualUserToolInventoryDB.get();
            VirtualInventoryItem toolItem = toolInventory.items.Where( i => (i.idx == userItem.idx && i.item_type.Equals(userItem.item_type)) ).FirstOrDefault();
            if (null != toolItem) {
                toolItem.equipped = "y";
                VirtualDB.update(toolInventory);
            }
        }
        else {
            VirtualUserItemInventoryDB itemInventory = VirtualUserItemInventoryDB.get();
            VirtualInventoryItem item = itemInventory.items.Where( i => (i.idx == userItem.idx && i.item_type.Equals(userItem.item_type))).FirstOrDefault();
            if (null != item) {
                item.equipped = "y";
                VirtualDB.update(itemInventory);
            }
        }
    }

    // 아이템 추가 가능 여부 확인
    public void canAddThisItem(int uidx, string itemType, long itemIdx, out eServerError error) {
        // error stays ERR_NONE unless the space check runs and fails, so currency and
        // already-owned types always pass.
        error = eServerError.ERR_NONE;
        bool addFlag = false;

        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();

        // 아이템 종류에 따른 이미 보유 중인지 확인
        if (itemType.Equals("currency")) {
            addFlag = false;
        }
        else if (itemType.Equals("rod") || itemType.Equals("reel")) {
            addFlag = true;
        }
        else {
            // Any existing row of this type and index counts as owned, even a deleted or empty
            // one, so no space check is made.
            VirtualInventoryItem userItem = userItemInventory.items.Where( i => (i.item_type.Equals(itemType) && i.item_idx == itemIdx) ).FirstOrDefault();
            if (null == userItem) {
                addFlag = true;
            }
            else {
                addFlag = false;
            }
        }

        // 보유한 상태가 아니라면 인벤토리 총 크기를 체크한다.
        if (addFlag) {
            VirtualUserGameDB userGame = VirtualUserGameDB.get();
            int maxBag = userGame.bag_size;

            VirtualUserToolInventoryDB toolInventory = VirtualUserToolInventoryDB.get();
            List<long> tools = toolInventory.items.Where( t => (t.deleted.Equals("n")) ).Select( t => t.idx).ToList();
            int toolSize = tools.Count;

            List<long> items = userItemInventory.items.Where( i => (i.deleted.Equals("n") && i.item_count > 0)).Select( i => i.idx).ToList();
            int itemSize = items.Count;

            // At least one free slot is needed. With bag_size 20 and 5 live tools, 14 live items
            // pass (20 > 19), while 15 fail (20 > 20 is false) with ERR_NOT_AVAILABLE_SPACE.
            if (maxBag > (toolSize + itemSize)) {
                return;
            }
            else {
                error = eServerError.ERR_NOT_AVAILABLE_SPACE;
                return;
            }
        }
    }

    public void sellUserItem(int uidx, VirtualInventoryItem userItem, VirtualItemDAO item, out eServerError error) {
        error = eServerError.ERR_NONE;

        // 인벤토리에서 판매 아이템 제거하기
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // The row is matched by idx alone, whatever its flags or count. Without a match the method
        // stops with ERR_DB_QUERY before any gold changes.
        VirtualInventoryItem userSoldItem = userItemInventory.items.Where( i => (i.idx == userItem.idx) ).FirstOrDefault();
        if (null == userSoldItem) {
            error = eServerError.ERR_DB_QUERY;
            return;
        }
        userItemInventory.items.Remove(userSoldItem);
        VirtualDB.update(userItemInventory);

        // 유저 골드 추가
        VirtualUserGameDB userGame = VirtualUserGameDB.get();
        // Gold is credited for the whole stack only once the row is removed.
        userGame.gold += (item.sell_price * userItem.item_count);
        // The gold credit uses item_count from the passed userItem, not from the removed row:
        // sell_price 50 with count 3 adds 150.
        VirtualDB.update(userGame);
    }

    public Ticket readTicketItemInfoByUserItemIdx(int uidx, long userItemIdx, out eServerError error) {
        error = eServerError.ERR_NONE;
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // This lookup ignores the deleted flag and item_count, so any ticket row with this idx
        // matches.
        VirtualInventoryItem userTicket = userItemInventory.items.Where( i => (i.idx == userItemIdx && i.item_type.Equals("ticket") ) ).FirstOrDefault();
        if (null == userTicket) {
            error = eServerError.ERR_USER_ITEM_NOT_EXIST;
            return null;
        }

        // The ticket's type and value come from the TableManager ticket table, keyed by the row's
        // item_idx. A missing entry reports ERR_DB_QUERY.
        TBTicket ticketInfo = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(userTicket.item_idx);
        if (null == ticketInfo) {
            error = eServerError.ERR_DB_QUERY;
            return null;
        }

        Ticket ticket = new Ticket();

        ticket.idx = userTicket.idx;
        ticket.item_count = userTicket.item_count;
        ticket.type = ticketInfo.Type;
        ticket.value = ticketInfo.Value;

        return ticket;
    }

//Shop
    // 상점 구매
    public void buyUserItem(int uidx, TBShop shopItem) {
        int cash = 0;
        long gold = 0;
        // Only PriceType "c" charges cash, and any other value charges gold. For Price 100 with
        // "c", cash drops by 100 and gold by 0.
        if (shopItem.PriceType.Equals("c")) {
            cash = shopItem.Price;
        }
        else {
            gold = shopItem.Price;
        }

        // 인벤토리에 구매 아이템 추가하기
        VirtualUserItemInventoryDB userItemInventory = VirtualUserItemInventoryDB.get();
        // The purchased item is added and written back before any currency is deducted.
        userItemInventory.addItem(shopItem.ItemType, shopItem.ItemIdx, shopItem.ItemCount, "n");
        VirtualDB.update(userItemInventory);

        // 유저 캐쉬와 골드 확인
        VirtualUserGameDB userGame = VirtualUserGameDB.get();
        userGame.cash -= cash;
        userGame.gold -= gold;
        VirtualDB.update(userGame);
    }

    // 아이템 추가 가능 여부 확인
    public bool isEnoughFreeSpace(int uidx, string itemType, long itemIdx, ref int checkedCount) {
        bool addFlag = false;

        // 아이템 종류에 따른 이미 보유 중인지 확인
        if (itemType.Equals("currency")) {
            addFlag = false;
        }
        else if (itemType.Equals("rod") || itemType.Equals("reel")) {
            addFlag = true;
        }
        else {
            // Ownership uses readUserItemByItemIdxAndType, so a deleted or empty row counts as not
            // owned and triggers the space check, unlike in canAddThisItem.
            VirtualInventoryItem userItem = readUserItemByItemIdxAndType(uidx, itemType, itemIdx);
            if (null == userItem) {
                addFlag = true;
            }
            else {
                addFlag = false;
            }
        }

        // 보유한 상태가 아니라면 인벤토리 총 크기를 체크한다.
        if (addFlag) {
            VirtualUserGameDAO userGameDAO = new VirtualUserGameDAO();
            VirtualUserToolInventoriesDAO userToolInventoryDAO = new VirtualUserToolInventoriesDAO();

            VirtualUserGameDB userGame = userGameDAO.readUserGame(uidx);

            int itemCount = readUserItemsCount(uidx);
            int toolCount = userToolInventoryDAO.readUserToolsCount(uidx);

            // 아이템 종류가 1개 이상 가능하도록 수정
            checkedCount += 1;

            // checkedCount grows through ref across calls, reserving a slot for each new item in a
            // batch. With bag_size 10, 7 items and 1 tool, calls starting at 0 return true, true
            // (10 < 10 is false), then false once checkedCount reaches 3.
            if (userGame.bag_size < (itemCount + toolCount + checkedCount)) {
                return false;
            }
        }

        return true;
    }

//Classes
    // Ticket class
    public class Ticket {
        /// <summary>
        /// idx and item_count come from the inventory row, and type and value come from the ticket
        /// table entry.
        /// </summary>
        public long idx;
        public int item_count;
        public long type;
        public long value;
    }
}
