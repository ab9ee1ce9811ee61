/// <summary>
/// Holds one ad reward row: index, reward type, subtype, count and a Ptg value.
/// </summary>
public class TBAdsReward
{
	public TBAdsReward()
	{
	}

	public long Idx {get; set;}
	public string	RewardType	{get; set;}
	public string	SubRewardType	{get; set;}
	public int	RewardCount	{get; set;}
	public long	Ptg	{get; set;}
}
