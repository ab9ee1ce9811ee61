/*
 * Holds one player level row: the level, the experience it needs, a VIP experience value, and
 * level-up rewards, each as a type, index and count.
 */
using System.Collections.Generic;

public class TBGameLevel
{
	public TBGameLevel()
	{
	}

	public long Idx {get; set;}
	public long Lv {get; set;}
	public long	NeedExp	{get; set;}
	public long VipExp {get; set;}

	// ETC
    public List<LevelUpReward> LevelUpRewardList { get; set; } 

    public class LevelUpReward
    {
        public LevelUpReward()
        {
        }
        public string RewardType { get; set; }
        public long RewardIdx { get; set; }
        public long RewardCount { get; set; }
    }
}
