/// <summary>
/// Daily ranking reward row that reuses every field of TBRankingReward and adds none.
/// </summary>
public class TBDailyRankingReward : TBRankingReward
{
	public TBDailyRankingReward()
	{
	}
}
