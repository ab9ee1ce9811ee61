/// <summary>
/// Holds one coupon row: its code and two granted items, each as a type, index and count.
/// </summary>
public class TBCoupon
{
	public TBCoupon()
	{
	}

	public long Idx {get; set;}
	public string	Code	{get; set;}
	public string	ItemType1	{get; set;}
	public long	ItemIdx1	{get; set;}
	public long ItemCount1 { get; set; }
	public string ItemType2 { get; set; }
	public long ItemIdx2 { get; set; }
	public long	ItemCount2	{get; set;}

}
