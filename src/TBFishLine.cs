/// <summary>
/// Holds one fishing line row: rarity, damage, length, durability, sell price, Unity file and name
/// code.
/// </summary>
public class TBFishLine
{
	public TBFishLine()
	{
	}

	public long Idx {get; set;}
	public int Rare { get; set; }
	public int Damage { get; set; }
	public int Length { get; set; }
	public int Durability { get; set; }
	public int SellPrice { get; set; }
	public string UnityFile { get; set; }
	public string NameCode { get; set; }
}
