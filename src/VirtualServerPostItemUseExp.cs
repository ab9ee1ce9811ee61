/*
 * Uses an experience ticket. The ticket is read by user item index and applied to the user's game
 * record. The record is then read again, and the reply carries currencies, hook, level, experience
 * and VIP progress.
 */
using UnityEngine;


public class VirtualServerPostItemUseExp : VirtualServerPost {
	public VirtualServerPostItemUseExp() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemUseExp cs = fromJson<CS_ItemUseExp> (sendPacket);

		long itemIdx = cs.item_idx;
		
		eServerError error;

		VirtualUserItemInventoriesDAO userItemInventoriesDAO = new VirtualUserItemInventoriesDAO ();
		VirtualUserItemInventoriesDAO.Ticket ticket = userItemInventoriesDAO.readTicketItemInfoByUserItemIdx(cs.uidx, itemIdx, out error);
		if(isFail(error)) {
			return toError (error);
		}

		bool isGiftAdded;
		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		// isGiftAdded comes back from applying the ticket and is sent as isGift, 1 for true and 0
		// for false.
		virtualUserGameDAO.useExpTicket (cs.uidx, ticket, out isGiftAdded);
		// The record is read again after the ticket is applied, so the reply shows the updated
		// level and experience.
		VirtualUserGameDB virtualUserGame = virtualUserGameDAO.readUserGame (cs.uidx);

		SC_ItemUseExp sc = new SC_ItemUseExp ();
		sc.cash = virtualUserGame.cash;
		sc.gold = virtualUserGame.gold;
		sc.hook = virtualUserGame.hook;
		sc.level = virtualUserGame.level;
		sc.exp = virtualUserGame.exp;
		sc.max_exp = virtualUserGame.max_exp;
		sc.vip_level = virtualUserGame.vip_level;
		sc.vip_exp = virtualUserGame.vip_exp;
		sc.vip_max_exp = virtualUserGame.vip_max_exp;
		sc.isGift = isGiftAdded ? 1 : 0;

		return toJson (sc);
	}
}
