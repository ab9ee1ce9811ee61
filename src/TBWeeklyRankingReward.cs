/// <summary>
/// Subclass of TBRankingReward adding nothing beyond a public parameterless constructor.
/// </summary>
public class TBWeeklyRankingReward : TBRankingReward
{
	public TBWeeklyRankingReward() { }

}
