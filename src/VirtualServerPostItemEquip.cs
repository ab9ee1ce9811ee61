/*
 * Equips a user's inventory item. It decides which item the request names, then loads it from the
 * tool inventory for rods and reels or from the item inventory otherwise. It marks that item as
 * equipped for its type and returns the entry's index, type, item index and count.
 */
using UnityEngine;


public class VirtualServerPostItemEquip : VirtualServerPost {
	public VirtualServerPostItemEquip() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemEquip cs = fromJson<CS_ItemEquip> (sendPacket);

		// The user_item_* fields take priority over item_*. For example, an empty user_item_type
		// with item_type "rod" gives "rod", and when both are empty the request fails with
		// ERR_EMPTY_PARAMS below.
		string type = string.Empty;
		if(!string.IsNullOrEmpty(cs.user_item_type)) {
			type = cs.user_item_type;
		} else if(!string.IsNullOrEmpty(cs.item_type)) {
			type = cs.item_type;
		}

		long idx = 0;
		if(cs.user_item_idx != 0) {
			idx = cs.user_item_idx;
		} else if(cs.item_idx != 0) {
			idx = cs.item_idx;
		}

		if(string.IsNullOrEmpty(type) || idx == 0) {
			return toError(eServerError.ERR_EMPTY_PARAMS);
		}

		eServerError error;

		VirtualUserItemInventoriesDAO itemsDAO = new VirtualUserItemInventoriesDAO ();
		VirtualInventoryItem item = null;
		if(type.Equals("rod") || type.Equals("reel")) {
			VirtualUserToolInventoriesDAO toolsDAO = new VirtualUserToolInventoriesDAO ();
			item = toolsDAO.readUserToolByIdx(cs.uidx, idx, out error);
			if(isFail(error)) {
				return toError(error);
			}
		} else {
			item = itemsDAO.readUserItemByIdx(cs.uidx, idx, out error);
			if(isFail(error)) {
				return toError(error);
			}
			// Boost items are refused even after a successful read, so this path never equips
			// them.
			if(item.item_type.Equals("boost")) {
				return toError(eServerError.ERR_CAN_NOT_EQUIP_ITEM);
			}
		} 
		
		itemsDAO.changeEquippedItemForType(cs.uidx, item);

		SC_ItemEquip sc = new SC_ItemEquip ();
		sc.user_item_idx = item.idx;
		sc.item_type = item.item_type;
		sc.item_idx = item.item_idx;
		sc.item_count = item.item_count;

		return toJson (sc);
	}
}
