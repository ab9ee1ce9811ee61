/// <summary>
/// Holds one ranking reward row as an item type and count; TBDailyRankingReward extends it.
/// </summary>
public class TBRankingReward
{
	public TBRankingReward()
	{
	}

    public long Idx { get; set; }
    public string ItemType { get; set; }
    public long ItemCount { get; set; }
}
