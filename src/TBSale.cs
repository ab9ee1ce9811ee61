/*
 * Plain data record for a sale: min/max bounds for level, VIP level and Rc, start and end dates as
 * unparsed strings, and nested discounted item entries.
 */
using System.Collections.Generic;
public class TBSale
{
	public TBSale() { }

	public long Idx { get; set; }
	public long MinLevel { get; set; }
	public long MaxLevel { get; set; }
	public long MinVipLevel { get; set; }
	public long MaxVipLevel { get; set; }
	public long MinRc { get; set; }
	public long MaxRc { get; set; }
	/// <summary>
	/// The constructor never creates this list, so it stays null until a caller assigns one.
	/// </summary>
	public List<SaleItem> SaleItemList { get; set; }
	public string StartDate { get; set; }
	public string EndDate { get; set; }
	public class SaleItem
	{
		public SaleItem()
		{
		}

		public string ItemType { get; set; }
		public long ItemIdx { get; set; }
		public long ItemDiscount { get; set; }
	}

}
