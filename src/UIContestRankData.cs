using System.Collections.Generic;
using UnityEngine;

public class UIContestRankData : MonoBehaviour
{
    /// <summary>
    /// 대회 랭크 참여자 정보
    /// </summary>
    public class ContestResultRank
    {
        /// <summary>
        /// 유저 인덱스
        /// </summary>
        public long UserIdx { get; set; }

        /// <summary>
        /// 유저 이름
        /// </summary>
        public string PfName { get; set; }

        /// <summary>
        /// 유저 이미지
        /// </summary>
        public string PfImg { get; set; }

        /// <summary>
        /// 유저 레벨
        /// </summary>
        public long Level { get; set; }

        /// <summary>
        /// 대회 물고기 크기
        /// </summary>
        public long Size { get; set; }

        /// <summary>
        /// 대회 물고기 마리수
        /// </summary>
        public long Count { get; set; }
    }

    /// <summary>
    /// Holds the rank data for a contest group. m_contestRankList holds the other participants, and
    /// the m_me fields hold the player's own result.
    /// </summary>
    public long m_contestGroupIdx = 0;

	public string m_contestName = string.Empty;

	public string m_contestType = string.Empty;

	public string m_levelLimit = string.Empty;

	public string m_time = string.Empty;

	/// <summary>
	/// Defaults to -1 rather than 0, so "no rank yet" can be told apart from a real rank.
	/// </summary>
	public long m_meRank = -1;

    public long m_meSize = 0;

    public long m_meCount = 0;

    /// <summary>
    /// 대회 랭크 순위 리스트
    /// </summary>
    public List<ContestResultRank> m_contestRankList = new List<ContestResultRank>();
}
