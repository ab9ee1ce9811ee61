/*
 * readUserSale returns 0 for every call without reading stored data.
 */
using UnityEngine;

public class VirtualSalesDAO
{
	public int readUserSale(int uidx, VirtualServerPost.UserInfo user)
	{
		return 0;
	}
}
