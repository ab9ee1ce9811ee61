namespace RankingServer
{
	/// <summary>
	/// Error codes of the ranking server (0 is success, negative codes are client-side). The
	/// ranking-only codes 15..18 and 20 match their "ranking_server_error_N" strings.
	/// </summary>
	public enum eProtocolError
	{
		ERROR_MISS_PARAMETER = 1,
		ERROR_NOT_READY_SERVER,
		ERROR_FIND_DB,
		ERROR_INSERT_DB,
		ERROR_UPDATE_DB,
		ERROR_CONNECT_DB,
		ERROR_INVALID_PACKET,
		ERROR_FIND_DB_ONE,
		ERROR_FIND_AND_MODIFY_DB,
		ERROR_CREATE_DEVICE,
		ERROR_CREATE_ACCOUNT,
		ERROR_INC_ACCOUNT_ID,
		ERROR_INVALID_PLATFORM,
		ERROR_CREATE_UUID,
		ERROR_DUPLICATED_LOGIN = 15,
		ERROR_OUT_OF_RANKING = 16,
		ERROR_ALREADY_RECEIVE_REWARD = 17,
		ERROR_INVALID_RECEIVE_DATE = 18,
		ERROR_INVALID_REWARD_DATE = 19,
		ERROR_RANKING_RESETTING = 20,
		ERROR_MYSQL_NOT_EXIST_RESULT = 21,
	}
}
