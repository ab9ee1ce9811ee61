/*
 * Describes one PvP channel: level range, admission, time and length limits, and the target fish
 * list, where each TargetFish wraps one fish index.
 */
using System.Collections.Generic;

public class TBPvp
{
	public TBPvp()
	{
	}

	public long Idx {get; set;}
	public long Channel {get; set;}
	public long MinLv {get; set;}
	public long MaxLv {get; set;}
	public long Admission {get; set;}
	public long LimitTime {get; set;}
	public long LimitLength { get; set; }
	public List<TargetFish> TargetFishes { get; set; }

	public class TargetFish
    {
	    public TargetFish()
	    {
	    }
	    public long TargetFishIdx { get; set; }
	}

}
