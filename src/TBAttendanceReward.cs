/// <summary>
/// Holds one attendance reward row, pairing a login count with the item type, index and count
/// granted.
/// </summary>
public class TBAttendanceReward
{
	public TBAttendanceReward()
	{
	}

	public long Idx {get; set;}
	public int	LoginCount	{get; set;}
	public string	ItemType	{get; set;}
	public int	ItemIdx	{get; set;}
	public int	ItemCount	{get; set;}
}
