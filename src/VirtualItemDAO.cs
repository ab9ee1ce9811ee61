/*
 * Base record for item lookups, holding the table index and the sell price.
 */
using UnityEngine;

public class VirtualItemDAO
{
	public long idx;
	public long sell_price;
}
