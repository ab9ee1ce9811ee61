/*
 * Uses a material ticket. The ticket is read by user item index, checked for a positive count and
 * type 8, and passed to the evolution materials DAO. On success the reply is an empty packet.
 */
using UnityEngine;


public class VirtualServerPostItemUseMaterial : VirtualServerPost {
	public VirtualServerPostItemUseMaterial() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemUseMaterial cs = fromJson<CS_ItemUseMaterial> (sendPacket);

		long itemIdx = cs.item_idx;
		
		eServerError error;
		VirtualUserItemInventoriesDAO userItemInventoriesDAO = new VirtualUserItemInventoriesDAO ();
		VirtualUserItemInventoriesDAO.Ticket ticket = userItemInventoriesDAO.readTicketItemInfoByUserItemIdx(cs.uidx, itemIdx, out error);
		if(isFail(error)) {
			return toError (error);
		}
		
		// Count is tested before type, so an empty stack reports not-enough even when its type
		// would also be refused.
		if(ticket.item_count > 0) {
			if(!ticket.type.Equals(8L)) {
				return toError(eServerError.ERR_CAN_NOT_USE_THIS_ITEM);
			}
		} else {
			return toError(eServerError.ERR_USER_ITEM_NOT_ENOUGH);
		}

		VirtualUserEvolutionMaterialsDAO virtualUserEvolutionMaterialsDAO = new VirtualUserEvolutionMaterialsDAO ();
		virtualUserEvolutionMaterialsDAO.useMaterialTicket (cs.uidx, ticket, out error);
		if(isFail (error)) {
			return toError (error);
		}

		SC_ItemUseMaterial sc = new SC_ItemUseMaterial ();

		return toJson (sc);
	}
}
