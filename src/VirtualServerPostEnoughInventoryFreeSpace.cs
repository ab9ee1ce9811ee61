/*
 * Checks whether the user's inventory has room for a list of items. It stops at the first item
 * that does not fit and then sets code 2041. Otherwise the reply keeps its default code.
 */
using UnityEngine;

public class VirtualServerPostEnoughInventoryFreeSpace : VirtualServerPost
{
    public VirtualServerPostEnoughInventoryFreeSpace() { }

    public override string post(string sendPacket)
    {
        CS_EnoughInventoryFreeSpace cs = fromJson<CS_EnoughInventoryFreeSpace>(sendPacket);
        // cs.items is itself a JSON string, so it is parsed a second time into the item list.
        CS_EnoughInventoryFreeSpaceItems items = fromJson<CS_EnoughInventoryFreeSpaceItems>(cs.items);

        // leftCount is passed by ref into every isEnoughFreeSpace call, so whatever one call
        // leaves in it carries into the next item's check.
        int leftCount = 0;
        bool enoughFreeSpace = true;

        VirtualUserItemInventoriesDAO dao = new VirtualUserItemInventoriesDAO();
        foreach (CS_EnoughInventoryFreeSpaceItems.Item item in items.items)
        {
            if (dao.isEnoughFreeSpace(cs.uidx, item.itemType, item.itemIdx, ref leftCount) == false)
            {
                enoughFreeSpace = false;
                // Later items are not checked once one fails.
                break;
            }
        }

        SC_EnoughInventoryFreeSpace sc = new SC_EnoughInventoryFreeSpace();
        if (enoughFreeSpace == false)
        {
            sc.code = 2041;
        }
        return toJson(sc);
    }
}
