/*
 * Reports the smallest and largest RewardCount among the ads reward rows for hook, gold and cash
 * rewards, fetched by the keys h, g and c.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualAdsRewardsDAO
{

	public void readHookReward(int uidx, out int min_count, out int max_count, out eServerError error)
	{
		error = eServerError.ERR_NONE;


		List<TBAdsReward> rewards = TableManager.Instance.GetAdsReward("h");
		// An empty table sets ERR_CAN_NOT_REWARD but still runs the loop below, which then leaves
		// min_count at int.MaxValue and max_count at int.MinValue.
		if (rewards.Count == 0) {
			error = eServerError.ERR_CAN_NOT_REWARD;
		}


		min_count = int.MaxValue;
		max_count = int.MinValue;

		// Example: counts 5, 20 and 10 give min_count 5 and max_count 20.
		foreach (TBAdsReward tbAdsReward in rewards)
		{
			min_count = Mathf.Min(min_count, tbAdsReward.RewardCount);
			max_count = Mathf.Max(max_count, tbAdsReward.RewardCount);
		}
	}

	public void readGoldReward(int uidx, out int min_count, out int max_count, out eServerError error)
	{
		error = eServerError.ERR_NONE;

		List<TBAdsReward> rewards = TableManager.Instance.GetAdsReward("g");
		// The same empty-table rule as in readHookReward holds here.
		if (rewards.Count == 0) {
			error = eServerError.ERR_CAN_NOT_REWARD;
		}

		min_count = int.MaxValue;
		max_count = int.MinValue;

		foreach (TBAdsReward tbAdsReward in rewards)
		{
			min_count = Mathf.Min(min_count, tbAdsReward.RewardCount);
			max_count = Mathf.Max(max_count, tbAdsReward.RewardCount);
		}
	}

	public void readCashReward(int uidx, out int min_count, out int max_count, out eServerError error)
	{
		error = eServerError.ERR_NONE;


		List<TBAdsReward> rewards = TableManager.Instance.GetAdsReward("c");
		// The same empty-table rule as in readHookReward holds here.
		if (rewards.Count == 0) {
			error = eServerError.ERR_CAN_NOT_REWARD;
		}

		min_count = int.MaxValue;
		max_count = int.MinValue;

		foreach (TBAdsReward tbAdsReward in rewards)
		{
			min_count = Mathf.Min(min_count, tbAdsReward.RewardCount);
			max_count = Mathf.Max(max_count, tbAdsReward.RewardCount);
		}
	}

}
