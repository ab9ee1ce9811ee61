/*
 * Reports how many of ticket items 4 and 5 the user holds, as the normal and luxury counts.
 */
using UnityEngine;

public class VirtualServerPostChestEnter : VirtualServerPost
{
    public VirtualServerPostChestEnter() { }

    public override string post(string sendPacket)
    {
        CS_ChestEnter cs = fromJson<CS_ChestEnter>(sendPacket);

        VirtualUserItemInventoriesDAO dao = new VirtualUserItemInventoriesDAO();
        VirtualInventoryItem normalItem = dao.readUserItemByItemIdxAndType(cs.uidx, "ticket", 4);
        VirtualInventoryItem luxuryItem = dao.readUserItemByItemIdxAndType(cs.uidx, "ticket", 5);

        SC_ChestEnter sc = new SC_ChestEnter();
        // A missing inventory row is reported as a count of 0 rather than an error.
        sc.normal = normalItem != null ? normalItem.item_count : 0;
        sc.luxury = luxuryItem != null ? luxuryItem.item_count : 0;
        return toJson(sc);
    }
}
