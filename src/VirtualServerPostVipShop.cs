/*
 * Ignores the request packet and answers with a default SC_VipShop.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostVipShop : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		SC_VipShop sc_VipShop = new SC_VipShop();
		return toJson(sc_VipShop);
	}
}
