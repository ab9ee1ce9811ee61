using System.Collections.Generic;

/// <summary>
/// Describes one fish book entry for a map: the fish indexes it covers, a name code, and its reward
/// list.
/// </summary>
public class TBFishBook
{
	public TBFishBook()
	{
	}

	public long Idx {get; set;}
	public long MapIdx { get; set; }
	public List<long> FishIdxs { get; set; }
	public List<Reward> Rewards { get; set; }
	public string NameCode { get; set; }

	/// <summary>
	/// One per-fish reward: the fish it belongs to and the reward's type, index and count.
	/// </summary>
	public class Reward
    {
	    public Reward()
	    {
	    }
	    public long FishIdx { get; set; }
	    public string RewardType { get; set; }
	    public long RewardIdx { get; set; }
	    public long RewardCount { get; set; }
	}

}
