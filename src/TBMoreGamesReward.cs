/// <summary>
/// Holds one more-games reward: type, count and a Ptg value.
/// </summary>
public class TBMoreGamesReward
{
	public TBMoreGamesReward()
	{
	}

	public long Idx {get; set;}
	public string	RewardType	{get; set;}
	public long	RewardCount	{get; set;}
	public long	Ptg	{get; set;}
}
