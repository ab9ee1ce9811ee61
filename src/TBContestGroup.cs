/*
 * Describes one contest group: its contest, ticket type and count, target fish, weekly type, start
 * and end dates as strings, level bounds, map names, and indexes of the fish rare and grade
 * probability rows. Its ContestRewards list stays null until something assigns it.
 */
using System.Collections.Generic;

public class TBContestGroup
{
	public TBContestGroup()
	{
	}

	public long Idx {get; set;}
	public long ContestIdx {get; set;}
	public string GroupType {get; set;}
	public string TicketType {get; set;}
	public long TicketCount {get; set;}
	public long TargetFishIdx {get; set;}
	public long WeeklyType {get; set;}
	public string StartDate {get; set;}
	public string EndDate {get; set;}
	public long FishRareProbabilityIdx {get; set;}
	public long FishGradeProbabilityIdx {get; set;}
	public long MinLevel {get; set;}
	public long MaxLevel {get; set;}
	public string MapFaraway {get; set;}
	public string MapLand {get; set;}
	public string NameCode {get; set;}

	// ETC
	public List<ContestReward> ContestRewards { get; set; }

	/// <summary>
	/// One reward entry in a group's reward list, given as type, index and count.
	/// </summary>
	public class ContestReward
	{
	    public ContestReward()
	    {
	    }
	    public string	RewardType	{get; set;}
	    public long	RewardIdx	{get; set;}
	    public long	RewardCount	{get; set;}
	}

}
