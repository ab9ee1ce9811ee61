/// <summary>
/// Holds one reward granted at a friend count, as a type, index and count.
/// </summary>
public class TBFaceBookReward
{
	public TBFaceBookReward()
	{
	}

	public long Idx {get; set;}
	public long FriendCount {get; set;}
	public string RewardType {get; set;}
	public long RewardIdx {get; set;}
	public long RewardCount {get; set;}

}
