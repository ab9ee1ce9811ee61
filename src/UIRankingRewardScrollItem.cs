/*
 * Shows one reward row: the reward's Idx goes in the ranking label and its item count is shown as
 * "X n", for example "X 3".
 */
using UnityEngine;

public class UIRankingRewardScrollItem : MonoBehaviour {

	[SerializeField]
	private UILabel m_ranking;

	[SerializeField]
	private UISprite m_icon;

	[SerializeField]
	private UILabel m_count;

    public UIRankingRewardScrollItem() {

    }

    public void setData(TBRankingReward reward) {
        m_ranking.text = reward.Idx.ToString();
        m_count.text = string.Format("X {0}", reward.ItemCount);
    }
}
