using UnityEngine;
using System;
#if USE_VIRTUAL_SERVER
public class VirtualLogUserAdsRewardsDAO {

public VirtualLogUserAdsRewardsDAO() {}

public string readNextGoldDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	return logUserAdsRewardDB.nextGoldDate;
}

public string readNextHookDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	return logUserAdsRewardDB.nextHookDate;
}

public string readNextCashDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	return logUserAdsRewardDB.nextCashDate;
}

public string readNextRouletteDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	return logUserAdsRewardDB.nextRouletteDate;
}

public bool isEnableHookDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	System.DateTime nextHookDate = System.DateTime.Parse(logUserAdsRewardDB.nextHookDate);
	if (nextHookDate <= System.DateTime.Now)
		return true;
	return false;
}

public bool isEnableGoldDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	System.DateTime nextGoldDate = System.DateTime.Parse(logUserAdsRewardDB.nextGoldDate);
	if (nextGoldDate <= System.DateTime.Now)
		return true;
	return false;
}

public void setNextGoldDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	int interval = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ads_bonus_gold_interval");
	logUserAdsRewardDB.nextGoldDate = System.DateTime.Now.AddSeconds(interval).ToString();
	VirtualDB.update<VirtualLogUserAdsRewardDB>(logUserAdsRewardDB);
}

public void setNextHookDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	int interval = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ads_bonus_hook_interval");
	logUserAdsRewardDB.nextHookDate = System.DateTime.Now.AddSeconds(interval).ToString();
	VirtualDB.update<VirtualLogUserAdsRewardDB>(logUserAdsRewardDB);
}

public bool isEnableCashDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	if (string.IsNullOrEmpty(logUserAdsRewardDB.nextCashDate))
		return true;
	System.DateTime nextCashDate = System.DateTime.Parse(logUserAdsRewardDB.nextCashDate);
	if (nextCashDate <= System.DateTime.Now)
		return true;
	return false;
}

public void setNextCashDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	int interval = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ads_bonus_cash_interval");
	logUserAdsRewardDB.nextCashDate = System.DateTime.Now.AddSeconds(interval).ToString();
	VirtualDB.update<VirtualLogUserAdsRewardDB>(logUserAdsRewardDB);
}

public bool isEnableRouletteDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	if (string.IsNullOrEmpty(logUserAdsRewardDB.nextRouletteDate))
		return true;
	System.DateTime nextRouletteDate = System.DateTime.Parse(logUserAdsRewardDB.nextRouletteDate);
	if (nextRouletteDate <= System.DateTime.Now)
		return true;
	return false;
}

public void setNextRouletteDate()
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	int interval = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("ads_bonus_roulette_interval");
	logUserAdsRewardDB.nextRouletteDate = System.DateTime.Now.AddSeconds(interval).ToString();
	VirtualDB.update<VirtualLogUserAdsRewardDB>(logUserAdsRewardDB);
}

public bool isEnableMoreGamesDate(long idx)
{
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	string nextDate = logUserAdsRewardDB.getMoreGamesNextDate(idx);
	if (string.IsNullOrEmpty(nextDate))
		return true;
	System.DateTime nextMoreGameDate = System.DateTime.Parse(nextDate);
	if (nextMoreGameDate <= System.DateTime.Now)
		return true;
	return false;
}

public string setNextMoreGamesData(long idx)
{
	TBMoreGames moreGames = SingletonMonoBehaviour<TableManager>.Instance.GetMoreGames(idx);
	if (moreGames == null)
		return null;
	string date = System.DateTime.Now.AddSeconds((double)moreGames.CoolTime).ToString();
	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	logUserAdsRewardDB.setMoreGamesNextDate(idx, date);
	VirtualDB.update<VirtualLogUserAdsRewardDB>(logUserAdsRewardDB);
	return date;
}

public void refreshFreeGiftDateIfActive(out int isActiveFreeGift)
{
	isActiveFreeGift = 0;

	VirtualLogUserAdsRewardDB logUserAdsRewardDB = VirtualLogUserAdsRewardDB.get();
	System.DateTime nextFreeGiftDate = System.DateTime.Parse(logUserAdsRewardDB.nextFreeGiftDate);
	if (System.DateTime.Now > nextFreeGiftDate)
	{
		isActiveFreeGift = 1;

		int interval = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalRange("ads_giftbox_interval");
		logUserAdsRewardDB.nextFreeGiftDate = System.DateTime.Now.AddSeconds(interval).ToString();

		VirtualDB.update<VirtualLogUserAdsRewardDB>(logUserAdsRewardDB);
	}
}

}
#endif
