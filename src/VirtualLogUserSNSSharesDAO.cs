/*
 * Returns the stored share count when the record's updated date parses to today's date, and 0
 * otherwise.
 */
using UnityEngine;
using System;

public class VirtualLogUserSNSSharesDAO
{
	public int getShareCountByUIdx(int uidx)
	{
		var item = VirtualLogUserSNSShareDB.get();
		if (DateTime.Parse(item.updated) == DateTime.Today)
		{
			return item.share_count;
		}

		return 0;
	}
}
