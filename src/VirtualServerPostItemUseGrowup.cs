/*
 * Applies a grow-up ticket to one fish. The ticket is read by user item index, checked, and handed
 * to the water tank DAO together with the fish index. The reply carries the user's cash and gold,
 * read afterwards.
 */
using UnityEngine;


public class VirtualServerPostItemUseGrowup : VirtualServerPost {
	public VirtualServerPostItemUseGrowup() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemUseGrowup cs = fromJson<CS_ItemUseGrowup> (sendPacket);

		long itemIdx = cs.item_idx;
		long fishIdx = cs.fish_idx;
		
		eServerError error;
		VirtualUserItemInventoriesDAO userItemInventoriesDAO = new VirtualUserItemInventoriesDAO ();
		VirtualUserItemInventoriesDAO.Ticket ticket = userItemInventoriesDAO.readTicketItemInfoByUserItemIdx(cs.uidx, itemIdx, out error);
		if(isFail(error)) {
			return toError (error);
		}
		
		// An empty stack (count 0 or less) gives ERR_USER_ITEM_NOT_ENOUGH. A stack of any type
		// other than 6 gives ERR_CAN_NOT_USE_THIS_ITEM.
		if(ticket.item_count > 0) {
			if(!ticket.type.Equals(6L)) {
				return toError(eServerError.ERR_CAN_NOT_USE_THIS_ITEM);
			}
		} else {
			return toError(eServerError.ERR_USER_ITEM_NOT_ENOUGH);
		}
		
		VirtualUserWaterTanksDAO virtualUserWaterTanksDAO = new VirtualUserWaterTanksDAO ();
		virtualUserWaterTanksDAO.useGrowUpTicket(cs.uidx, fishIdx, ticket, out error);
		if(isFail(error)) {
			return toError (error);
		}

		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualUserGameDB virtualUserGame = virtualUserGameDAO.readUserGame (cs.uidx);

		SC_ItemUseGrowup sc = new SC_ItemUseGrowup ();
		sc.cash = virtualUserGame.cash;
		sc.gold = virtualUserGame.gold;

		return toJson (sc);
	}
}
