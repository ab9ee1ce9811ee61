/*
 * Answers the more-games timer request with each stored entry's idx and next date. It first
 * creates and saves the entry list when the log record has none.
 */
using UnityEngine;

public class VirtualServerMoreGamesTimer : VirtualServerPost
{
	public VirtualServerMoreGamesTimer()
	{
	}
	
	public override string post( string sendPacket )
	{
		CS_MoreGamesTimer jsonObject = fromJson<CS_MoreGamesTimer>( sendPacket );
		
		VirtualLogUserAdsRewardDB userAdsDB		= VirtualLogUserAdsRewardDB.get();
		// This ensures moreGames exists before the loop below reads its Count.
		if ( null == userAdsDB.moreGames )
		{
			userAdsDB.createMoreGames();
			
			VirtualDB.update( userAdsDB );
		}
		
		SC_MoreGamesTimer timerPack	= new SC_MoreGamesTimer();
		
		for ( int n=0 ; n<userAdsDB.moreGames.Count ; ++n )
		{
			SC_MoreGamesTimer.Data data	= new SC_MoreGamesTimer.Data();
			data.idx					= userAdsDB.moreGames[n].idx;
			data.nextDate				= userAdsDB.moreGames[n].nextDate;
			
			timerPack.datas.Add( data );
		}

		return toJson( timerPack );
	}
}
