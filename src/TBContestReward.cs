/// <summary>
/// Holds one contest reward row: group index, reward class, and the reward's type, index and count.
/// </summary>
public class TBContestReward
{
	public TBContestReward()
	{
	}

	public long Idx {get; set;}
	public long ContestGroupIdx {get; set;}
	public long RewardClass {get; set;}
	public string RewardType {get; set;}
	public long RewardIdx {get; set;}
	public long RewardCount {get; set;}

}
