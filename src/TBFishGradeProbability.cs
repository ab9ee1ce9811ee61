/// <summary>
/// Holds, for one Mul and Tide pair, an integer value per grade from D up to SSS.
/// </summary>
public class TBFishGradeProbability
{
	public TBFishGradeProbability()
	{
	}

	public long Idx {get; set;}
	public int Mul {get; set;}
	public int Tide {get; set;}
	public int Grade_d {get; set;}
	public int Grade_c {get; set;}
	public int Grade_b {get; set;}
	public int Grade_a {get; set;}
	public int Grade_s {get; set;}
	public int Grade_ss {get; set;}
	public int Grade_sss {get; set;}
}
