/*
 * real is the only server type, with the value 0.
 */
namespace RankingServer
{
	public enum eServerType
	{
		real,
	}
}
