/*
 * readSalePoint returns at once, with no effect and no result.
 */
using UnityEngine;

public class VirtualStoreSaleEventsDAO
{
	public void readSalePoint(int uidx)
	{
		return;
	}
}
