/*
 * Holds one match user's level, name, and rod enchant, reel enchant and fishing line indices. The
 * index fields default to 1.
 */
using UnityEngine;

// pvp 월드랭킹 Data
public class UIPVPWorldData : MonoBehaviour 
{
	public	long		m_pvpIdx				= 1;
	public	long		m_matchUserLevel		= 0;
	public	string		m_matchUserName			= string.Empty;
	public	long		m_pvpMatchUserRodEnchantIdx		= 1;
	public	long		m_pvpMatchUserReelEnchantIdx	= 1;
	public	long		m_pvpMatchUserFishlineIdx		= 1;
}
