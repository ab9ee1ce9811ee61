/*
 * Sells one inventory item and returns the user's cash and gold after the sale. The item is loaded
 * by user item index from the tool inventory for rods and reels, or from the item inventory
 * otherwise. A switch on the type then loads its definition: an enchant record for reel and rod,
 * or an item record for fish line, fish bait, ground bait and boost. The sale call receives the
 * enchant record for tools and the item record for other items.
 */
using UnityEngine;


public class VirtualServerPostItemSell : VirtualServerPost {
	public VirtualServerPostItemSell() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemSell cs = fromJson<CS_ItemSell> (sendPacket);

		string targetItemType = cs.item_type;
		long targetItemIdx = cs.item_idx;

		eServerError error;

		VirtualInventoryItem virtualInventoryItem = null;
		// The request's item_type, not the type stored on the item, drives both this table choice
		// and the switch below.
		if(targetItemType.Equals("rod") || targetItemType.Equals("reel")) {
			VirtualUserToolInventoriesDAO virtualToolInventoriesRepository = new VirtualUserToolInventoriesDAO ();
			virtualInventoryItem = virtualToolInventoriesRepository.readUserToolByIdx (cs.uidx, targetItemIdx, out error);
			if(isFail(error)) {
				return toError (error);
			}
		} else {
			VirtualUserItemInventoriesDAO virtualItemInventoriesRepository = new VirtualUserItemInventoriesDAO ();
			virtualInventoryItem = virtualItemInventoriesRepository.readUserItemByIdx (cs.uidx, targetItemIdx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			// A read that reports no error but finds no row still ends the request with
			// ERR_USER_ITEM_NOT_EXIST.
			if(virtualInventoryItem == null) {
				return toError(eServerError.ERR_USER_ITEM_NOT_EXIST);
			}
		}

		// The switch fills exactly one of these: enchantDAO for reel and rod, and virtualItem for
		// the other four accepted types.
		VirtualItemEnchantDAO enchantDAO = null;
		VirtualItemDAO virtualItem = null;
		switch (targetItemType) {
		case "reel":
			VirtualReelEnchantsDAO virtualReelEnchantsRepository = new VirtualReelEnchantsDAO ();
			VirtualReelEnchantsDAO.ReelEnchant virtualReelEnchant = virtualReelEnchantsRepository.readReelEnchantByIdx (cs.uidx, virtualInventoryItem.item_idx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			enchantDAO = virtualReelEnchant;
			break;
		case "rod":
			VirtualRodEnchantsDAO virtualRodEnchantsRepository = new VirtualRodEnchantsDAO ();
			VirtualRodEnchantsDAO.RodEnchant virtualRodEnchant = virtualRodEnchantsRepository.readRodEnchantByIdx (cs.uidx, virtualInventoryItem.item_idx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			enchantDAO = virtualRodEnchant;
			break;
		case "fish_line":
			VirtualFishLinesDAO virtualFishLinesRepository = new VirtualFishLinesDAO ();
			VirtualFishLinesDAO.FishLine virtualFishLine = virtualFishLinesRepository.readFishLineByIdx (cs.uidx, virtualInventoryItem.item_idx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			virtualItem = virtualFishLine;
			break;
		case "fish_bait":
			VirtualFishBaitsDAO virtualFishBaitsRepository = new VirtualFishBaitsDAO ();
			VirtualFishBaitsDAO.FishBait virtualFishBait = virtualFishBaitsRepository.readFishBaitByIdx (cs.uidx, virtualInventoryItem.item_idx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			virtualItem = virtualFishBait;
			break;
		case "ground_bait":
			VirtualGroundBaitsDAO virtualGroundBaitsRepository = new VirtualGroundBaitsDAO ();
			VirtualGroundBaitsDAO.GroundBait virtualGroundBait = virtualGroundBaitsRepository.readGroundBaitByIdx (cs.uidx, virtualInventoryItem.item_idx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			virtualItem = virtualGroundBait;
			break;
		case "boost":
			VirtualBoostersDAO virtualBoostersRepository = new VirtualBoostersDAO ();
			VirtualBoostersDAO.Booster virtualBooster = virtualBoostersRepository.readBoosterByIdx (cs.uidx, virtualInventoryItem.item_idx, out error);
			if(isFail(error)) {
				return toError (error);
			}
			virtualItem = virtualBooster;
			break;
		// Any other type, for example "ticket", is refused before anything is sold.
		default:
			return toError(eServerError.ERR_USER_ITEM_NOT_EXIST);
		}

		// Tools are sold by user item index together with their enchant record. Other items pass
		// the whole inventory row and the item record.
		if(targetItemType.Equals("reel") || targetItemType.Equals("rod")) {
			VirtualUserToolInventoriesDAO virtualUserToolInventoriesRepository = new VirtualUserToolInventoriesDAO ();
			virtualUserToolInventoriesRepository.sellUserTool(cs.uidx, targetItemType, virtualInventoryItem.idx, enchantDAO, out error);
			if(isFail (error)) {
				return toError (error);
			}
		} else {
			VirtualUserItemInventoriesDAO virtualUserItemInventoriesRepository = new VirtualUserItemInventoriesDAO ();
			virtualUserItemInventoriesRepository.sellUserItem(cs.uidx, virtualInventoryItem, virtualItem, out error);
			if(isFail (error)) {
				return toError (error);
			}
		}


		// The game record is read after the sale so the reply's cash and gold include what the
		// sale returned.
		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualUserGameDB virtualUser = virtualUserGameDAO.readUserGame (cs.uidx);
		
		SC_ItemSell sc = new SC_ItemSell();
		sc.cash = virtualUser.cash;
		sc.gold = virtualUser.gold;

		return toJson (sc);
	}
}
