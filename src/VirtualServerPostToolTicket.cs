/*
 * Answers with how many premium and master enchant tickets the user holds; one call fills both
 * counts through out parameters.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostToolTicket : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_ToolTicket cs_ToolTicket = fromJson<CS_ToolTicket>(sendPacket);
		VirtualUserItemInventoriesDAO vEnchantTicketsDao = new VirtualUserItemInventoriesDAO();
		int count_premium; int count_master;

		vEnchantTicketsDao.readEnchantTicketCount(cs_ToolTicket.uidx, out count_premium, out count_master);

		SC_ToolTicket sc_ToolTicket = new SC_ToolTicket();
		sc_ToolTicket.premium = count_premium;
		sc_ToolTicket.master = count_master;

		return toJson(sc_ToolTicket);
	}
}
