/// <summary>
/// Holds one fish's stats at one grade: provocation, HP, experience, size range, gold, growth, a
/// max reward, a spawn range and a state group index.
/// </summary>
public class TBFishGrade
{
	public TBFishGrade()
	{
	}

	public long Idx {get; set;}
	public long FishIdx {get; set;}
	public long Grade {get; set;}
	public long Provocation {get; set;}
	public long Hp {get; set;}
	public long Exp {get; set;}

	public long MinSize {get; set;}
	public long MaxSize {get; set;}
	public long Gold {get; set;}
	public long GrowthValue { get; set; }
	public long GrowTime {get; set;}
	public string	MaxRewardType	{get; set;}
	public long	MaxRewardAmount	{get; set;}

	public long SpawnMin {get; set;}
	public long SpawnMax {get; set;}

	public long FishStateGroupIdx {get; set;}
}
