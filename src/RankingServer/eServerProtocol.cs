namespace RankingServer
{
	/// <summary>
	/// Ranking server request ids, sent as the packet's protocol.
	/// </summary>
	public enum eServerProtocol
	{
		trRegistRanking = 1,
		trRanking,
		trReward,
		trExistReward,
		trCurrentRankingFishSize,
		trThisTimeResetDate,
	}
}
