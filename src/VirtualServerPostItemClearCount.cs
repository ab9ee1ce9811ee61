/*
 * Replies to a clear-count request with a packet whose time_pass is always 1, after reading the
 * user's inventory entry of type ticket with index 1.
 */
using UnityEngine;


public class VirtualServerPostItemClearCount : VirtualServerPost {
	public VirtualServerPostItemClearCount() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemClearCount cs = fromJson<CS_ItemClearCount> (sendPacket);

		VirtualUserItemInventoriesDAO virtualItemInventoriesRepository = new VirtualUserItemInventoriesDAO ();
		VirtualInventoryItem virtualInventoryItem = virtualItemInventoriesRepository.readUserItemByItemIdxAndType (cs.uidx, "ticket", 1);
		
		SC_ItemClearCount sc = new SC_ItemClearCount();
		sc.time_pass = 1;

		return toJson (sc);
	}
}
