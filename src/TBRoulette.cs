/// <summary>
/// Holds one roulette slot: item type, count and a Ptg value.
/// </summary>
public class TBRoulette
{
	public TBRoulette()
	{
	}

	public long Idx {get; set;}
	public string ItemType { get; set; }
	public long ItemCount { get; set; }
	public long Ptg {get; set;}
}
