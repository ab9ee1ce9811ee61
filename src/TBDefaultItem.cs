/// <summary>
/// Holds one default item row: type, index, count, and an Equipped value kept as a string.
/// </summary>
public class TBDefaultItem
{
	public TBDefaultItem()
	{
	}

	public long Idx {get; set;}
	public string	ItemType	{get; set;}
	public int ItemIdx { get; set; }
	public int ItemCount { get; set; }
    public string Equipped { get; set; }
}
