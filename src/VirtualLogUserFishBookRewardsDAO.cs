using UnityEngine;
using System.Linq;
using System.Collections.Generic;

#if USE_VIRTUAL_SERVER

public class VirtualLogUserFishBookRewardsDAO {

public VirtualLogUserFishBookRewardsDAO() {}

public List<VirtualLogUserFishBookRewardDB.FishBookReward> readUserFishBookRewardByMap(int uidx, int mapIdx)
{
	List<TBFishBook> fishBookList = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookList(mapIdx);
	List<long> fishBookIdxList = fishBookList.Select<TBFishBook, long>(tbFishBook => { return tbFishBook.Idx; }).ToList();

	VirtualLogUserFishBookRewardDB logUserFishBookRewardDB = VirtualLogUserFishBookRewardDB.get();
	List<VirtualLogUserFishBookRewardDB.FishBookReward> resultList = new List<VirtualLogUserFishBookRewardDB.FishBookReward>();
	foreach(var fishBookReward in logUserFishBookRewardDB.fishBookRewards)
	{
		if (fishBookIdxList.Exists(x => x == fishBookReward.fish_book_idx))
		{
			resultList.Add(fishBookReward);
		}
	}
	return resultList;
}

public void checkAlreadyRewarded(int uidx, long fishBookIdx, int grade, out eServerError error)
{
	error = eServerError.ERR_NONE;
	VirtualLogUserFishBookRewardDB logUserFishBookRewardDB = VirtualLogUserFishBookRewardDB.get();

	int rewardedGrade = logUserFishBookRewardDB.fishBookRewards.Where(reward => reward.fish_book_idx == fishBookIdx).Select(reward => reward.grade).DefaultIfEmpty().Max();
	if (rewardedGrade != 0 && rewardedGrade >= grade)
	{
		error = eServerError.ERR_REWARD_ALREADY_PAID;
		return;
	}
}

public void giveFishBookReward(int uidx, long fishBookIdx, int grade, VirtualServerPostFishBookReward.Reward reward)
{
	VirtualUserGiftBoxesDAO userGiftBoxesDAO = new VirtualUserGiftBoxesDAO();
	userGiftBoxesDAO.sendReward(uidx, reward.title, reward.reward_type, reward.reward_idx, reward.reward_count);

	VirtualLogUserFishBookRewardDB logUserFishBookRewardDB = VirtualLogUserFishBookRewardDB.get();
	VirtualLogUserFishBookRewardDB.FishBookReward fishBookReward = new VirtualLogUserFishBookRewardDB.FishBookReward();
	fishBookReward.fish_book_idx = fishBookIdx;
	fishBookReward.grade = grade;

	logUserFishBookRewardDB.fishBookRewards.Add(fishBookReward);
	VirtualDB.update<VirtualLogUserFishBookRewardDB>(logUserFishBookRewardDB);
}

}

#endif
