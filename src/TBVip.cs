/*
 * Data record for a VIP level with NeedExp, boost slot and Auto/Retry long settings, plus
 * OnceReward and RepeatReward lists whose entries each carry a type, index and count.
 */
using System.Collections.Generic;
public class TBVip
{
	public TBVip() { }

	public long Idx { get; set; }
	public long VipLevel { get; set; }
	public long BoostSlot { get; set; }
	public long NeedExp { get; set; }
	public long AutoCount { get; set; }
	public long RetryCount { get; set; }
	public long AutoCharge { get; set; }
	public long AutoPut { get; set; }
	/// <summary>
	/// Neither reward list is created by the constructor; both start null.
	/// </summary>
	public List<OnceReward> OnceRewardList { get; set; }
	public List<RepeatReward> RepeatRewardList { get; set; }
	public class OnceReward
	{
		public OnceReward()
		{
		}

		public string OnceRewardType { get; set; }
		public long OnceRewardIdx { get; set; }
		public long OnceRewardCount { get; set; }
	}

	public class RepeatReward
	{
		public RepeatReward()
		{
		}

		public string RepeatRewardType { get; set; }
		public long RepeatRewardIdx { get; set; }
		public long RepeatRewardCount { get; set; }
	}

}
