/*
 * Describes one map: its world, bait, boss fish and boss grade, level limit, rewards, name and
 * info codes, Unity world file, two map names, a hole position, a skybox image name and ocean
 * colors kept as strings.
 */
using System.Collections.Generic;

public class TBMap
{
	public TBMap()
	{
	}

	public long Idx {get; set;}
	public long	WorldIdx	{get; set;}
	public long	FishBaitIdx	{get; set;}
	public long BossFish {get; set;}
	public long BossFishGrade {get; set;}
	public long LimitLevel { get; set; }
	public List<Reward> Rewards { get; set; }
	public string NameCode {get; set;}
	public string UnityWorldFile {get; set;}
	public string MapFaraway {get; set;}
	public string MapLand {get; set;}
	public string InfoCode {get; set;}
	public long HolePosX {get; set;}
	public long HolePosY {get; set;}
	public string SkyBoxImg { get; set; }
	public string OceanWaterColor {get; set;}
	public string OceanSurfaceColor {get; set;}

	/// <summary>
	/// One map reward entry, given as type, index and count.
	/// </summary>
	public class Reward
    {
	    public Reward()
	    {
	    }
	    public string RewardType { get; set; }
	    public long RewardIdx { get; set; }
	    public long RewardCount { get; set; }
	}

}
