/*
 * Returns the user's bag contents. Entries from the item inventory and the tool inventory are
 * merged into one items list, items first, then tools, all mapped the same way. The bag size comes
 * from the user's game record. The extend price and size come from the global table.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostBag : VirtualServerPost
{
    public VirtualServerPostBag() { }

    public override string post(string sendPacket)
    {
        CS_Bag cs = fromJson<CS_Bag>(sendPacket);

        VirtualUserGameDAO dao = new VirtualUserGameDAO();
        VirtualUserGameDB db = dao.readUserGame(cs.uidx);
        
        VirtualUserItemInventoriesDAO itemInventoriesDAO = new VirtualUserItemInventoriesDAO();
        List<VirtualInventoryItem> items = itemInventoriesDAO.readUserItems(cs.uidx);

        VirtualUserToolInventoriesDAO toolInventoriesDAO = new VirtualUserToolInventoriesDAO();
        List<VirtualInventoryItem> tools = toolInventoriesDAO.readUserTools(cs.uidx);

        SC_Bag sc = new SC_Bag();
        // Both inventories share VirtualInventoryItem, so the two loops copy identical fields. The
        // client cannot tell an item from a tool by position alone, only by item_type.
        foreach (VirtualInventoryItem item in items)
        {
            SC_Bag.Item bag = new SC_Bag.Item();
            bag.user_item_idx = item.idx;
            bag.item_type = item.item_type;
            bag.item_idx = item.item_idx;
            bag.item_count = item.item_count;
            bag.equipped = item.equipped;
            sc.items.Add(bag);
        }

        foreach (VirtualInventoryItem item in tools)
        {
            SC_Bag.Item bag = new SC_Bag.Item();
            bag.user_item_idx = item.idx;
            bag.item_type = item.item_type;
            bag.item_idx = item.item_idx;
            bag.item_count = item.item_count;
            bag.equipped = item.equipped;
            sc.items.Add(bag);
        }
        
        sc.bag_size = db.bag_size;
        // The extend price is read as a string and the extend size as an int from global table
        // keys.
        sc.extend_price = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalStr("bag_extend_price");
        sc.extend_size = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("bag_extend_size");
        return toJson(sc);
    }
}
