/*
 * Asks the store sale event data for the user's sale point, then replies with a freshly built
 * SC_StoreSale that has nothing set on it.
 */
using UnityEngine;
using static Global;

public class VirtualServerPostStoreSale : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_StoreSale cs_StoreSale = fromJson<CS_StoreSale>(sendPacket);

		VirtualStoreSaleEventsDAO vseDao = new VirtualStoreSaleEventsDAO();
		vseDao.readSalePoint(cs_StoreSale.uidx);

		SC_StoreSale sc_StoreSale = new SC_StoreSale();

		return toJson(sc_StoreSale);
	}
}
