/// <summary>
/// Holds, for one map, Mul, Tide and Material combination, an integer value for each rarity from 1
/// to 5.
/// </summary>
public class TBFishProbability
{
	public TBFishProbability()
	{
	}

	public long Idx {get; set;}
	public int MapIdx { get; set; }
	public int Mul { get; set; }
	public int Tide { get; set; }
	public int Material { get; set; }
	public int Rare_1 { get; set; }
	public int Rare_2 { get; set; }
	public int Rare_3 { get; set; }
	public int Rare_4 { get; set; }
	public int Rare_5 { get; set; }

}
