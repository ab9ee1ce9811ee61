/*
 * Answers the gold store request. It reads the gold shop rows and the gold ad reward range, and on
 * success copies each row into the reply along with the range and the next gold ad time.
 */
using System.Collections.Generic;
using UnityEngine;
using static Global;

public class VirtualServerPostStoreGold : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_StoreGold cs_Gold = fromJson<CS_StoreGold>(sendPacket);

		VirtualLogUserAdsRewardsDAO vluarDao = new VirtualLogUserAdsRewardsDAO();

		VirtualItemShopsDAO vishopDao = new VirtualItemShopsDAO();
		List<TBShop> shopGoldItems = vishopDao.readShopGoldItems(cs_Gold.uidx);

		eServerError outEsError;
		VirtualAdsRewardsDAO varDao = new VirtualAdsRewardsDAO();
		int minGold, maxGold;
		// The rows have already been read at this point, but a failed range read still returns
		// only the error.
		varDao.readGoldReward(cs_Gold.uidx, out minGold, out maxGold, out outEsError);

		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		SC_StoreGold sc_Gold = new SC_StoreGold();

		foreach(TBShop shopItem in shopGoldItems)
		{
			SC_StoreGold.Gold item = new SC_StoreGold.Gold();
			item.idx = shopItem.Idx;
			item.item_type	= shopItem.ItemType;
			item.item_idx = shopItem.ItemIdx;
			item.item_count	= shopItem.ItemCount;
			item.price_type	= shopItem.PriceType;
			item.price = shopItem.Price;
			sc_Gold.golds.Add(item);
		}

		sc_Gold.min_ads_gold = minGold;
		sc_Gold.max_ads_gold = maxGold;
		sc_Gold.adsNextGoldDate = vluarDao.readNextGoldDate();

		return toJson(sc_Gold);
	}
}
