using System.Linq;
using UnityEngine;

public class VirtualLogUserTutorialFinishRewardsDAO
{
	/// <summary>
	/// Returns true if any finish-reward log row matches both this user and this tutorial step.
	/// </summary>
	public bool checkAlreadyRewarded(int uidx, int tutorialStep)
	{
		// 완료보상은 해당 튜토리얼 단계를 보상을 받은 소유자는 한명이기 때문에 튜토리얼 단계만 체크
		var collection = VirtualLogUserTutorialFinishRewardDB.get();
		var list = collection.finishRewards.Where(finishReward => finishReward.user_idx == uidx && finishReward.tutorial_step == tutorialStep).ToList();
		// Any match counts, so duplicate log rows for one step still give true.
		if (0 < (list.Count))
		{
			return true;
		}
		return false;
	}
	
}
