/*
 * Grants one fish-book reward at a given grade. It fails if that grade was already rewarded, if
 * the fish book does not exist, or if its fish were not caught at that grade on the book's map.
 * Each check returns before giveFishBookReward, so only a request passing all three records and
 * grants the reward.
 */
using UnityEngine;
using System.Collections.Generic;

public class VirtualServerPostFishBookReward : VirtualServerPost
{
    public VirtualServerPostFishBookReward() { }

    public override string post(string sendPacket)
    {
        CS_FishBookReward cs = fromJson<CS_FishBookReward>(sendPacket);

        eServerError error;
        VirtualLogUserFishBookRewardsDAO logDAO = new VirtualLogUserFishBookRewardsDAO();
        logDAO.checkAlreadyRewarded(cs.uidx, cs.fish_book_idx, cs.grade, out error);
        if (isFail(error)) return toError(error);

        VirtualFishBooksDAO dao = new VirtualFishBooksDAO();
        TBFishBook fishBook = dao.readFishBookByIdx(cs.uidx, cs.fish_book_idx, out error);
        if (isFail(error)) return toError(error);

        List<long> fishIdxs = new List<long>();
        // Only positive fish indexes are checked. Example: FishIdxs {101, 0, 102} becomes {101,
        // 102}.
        foreach(long fish_idx in fishBook.FishIdxs)
        {
            if (0 < fish_idx) fishIdxs.Add(fish_idx);
        }

        VirtualLogUserCaughtFishesDAO logFishesDAO = new VirtualLogUserCaughtFishesDAO();
        logFishesDAO.checkCaughtFishByIdxArrayAndGrade(cs.uidx, fishBook.MapIdx, fishIdxs, cs.grade, out error);
        if (isFail(error)) return toError(error);

        Reward reward = new Reward();
        // Example: fish_book_idx 3 and grade 2 give the title "fish_book_reward|3|2".
        reward.title = string.Format("fish_book_reward|{0}|{1}", cs.fish_book_idx, cs.grade);
        // Grades are 1-based, so grade 1 reads Rewards[0]. The grade must lie between 1 and the
        // number of reward rows.
        reward.reward_type = fishBook.Rewards[cs.grade - 1].RewardType;
        reward.reward_idx = fishBook.Rewards[cs.grade - 1].RewardIdx;
        reward.reward_count = fishBook.Rewards[cs.grade - 1].RewardCount;

        logDAO.giveFishBookReward(cs.uidx, cs.fish_book_idx, cs.grade, reward);

        SC_FishBookReward sc = new SC_FishBookReward();
        sc.reward_type = reward.reward_type;
        sc.reward_idx = reward.reward_idx;
        sc.reward_count = reward.reward_count;
        sc.isGift = 1;
        return toJson(sc);
    }

    /// <summary>
    /// Reward holder passed to giveFishBookReward, carrying the title and the reward type, index
    /// and count from the table row.
    /// </summary>
    public class Reward
    {
        public string title;
        public string reward_type;
        public long reward_idx;
        public long reward_count;
    }
}
