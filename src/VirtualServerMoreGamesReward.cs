/*
 * Serves the local more-games reward request. It rejects the request when the log's date check for
 * the idx fails, grants the reward through the user game DAO and records the next allowed date. It
 * then answers with the reward plus the user's updated cash, gold and hook.
 */
using UnityEngine;

public class VirtualServerMoreGamesReward : VirtualServerPost
{
	public VirtualServerMoreGamesReward()
	{
	}
	
	public override string post( string sendPacket )
	{
		CS_MoreGamesReward jsonObject = fromJson<CS_MoreGamesReward>( sendPacket );
		
		VirtualLogUserAdsRewardsDAO logUserAdsDao = new VirtualLogUserAdsRewardsDAO();
		if ( !logUserAdsDao.isEnableMoreGamesDate(jsonObject.idx) )
		{
			return toError( eServerError.ERR_CAN_NOT_REWARD );
		}
		
		eServerError serverError;
		
		VirtualUserGameDAO userGameDao = new VirtualUserGameDAO();
		long rewardCount		= 0;
		string rewardType		= string.Empty;
		userGameDao.receiveMoreGamesReward( jsonObject.uidx, out rewardCount, out rewardType, out serverError );
		if ( isFail(serverError) )
		{
			return toError( serverError );
		}
		
		VirtualLogUserAdsRewardDB userAdsDB		= VirtualLogUserAdsRewardDB.get();
		// This runs only after a successful grant, so a failed reward leaves the next date
		// unchanged.
		string nextDate		= logUserAdsDao.setNextMoreGamesData( jsonObject.idx );
		
		VirtualUserGameDB userGame	= userGameDao.readUserGame( jsonObject.uidx );
		
		SC_MoreGamesReward rewardPack	= new SC_MoreGamesReward();
		rewardPack.idx					= jsonObject.idx;
		rewardPack.reward_count			= rewardCount;
		rewardPack.reward_type			= rewardType;
		rewardPack.cash					= userGame.cash;
		rewardPack.gold					= userGame.gold;
		rewardPack.hook					= userGame.hook;
		rewardPack.nextDate				= nextDate;
		rewardPack.isGift				= 1;
		
		return toJson( rewardPack );
	}
}
