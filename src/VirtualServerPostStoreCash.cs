/*
 * Answers the cash store request with the store goods of type "c", the min–max range of the cash
 * ad reward and the next time that ad reward is available.
 */
using System.Collections.Generic;
using UnityEngine;
using static Global;

public class VirtualServerPostStoreCash : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_StoreCash cs_Cash = fromJson<CS_StoreCash>(sendPacket);

		eServerError outEsError;

		VirtualAdsRewardsDAO varDao = new VirtualAdsRewardsDAO();
		int minCash = 0, maxCash = 0;

		// A failed range read returns the error before the goods are read at all.
		varDao.readCashReward(cs_Cash.uidx, out minCash, out maxCash, out outEsError);

		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		VirtualStoresDAO vstDao = new VirtualStoresDAO();
		List<long> items =  vstDao.readItemsByType(cs_Cash.uidx, "c");
		VirtualLogUserAdsRewardsDAO vluarDao = new VirtualLogUserAdsRewardsDAO();

		SC_StoreCash sc_Cash = new SC_StoreCash();
		sc_Cash.goods	= items;
		sc_Cash.min_ads_cash = minCash;
		sc_Cash.max_ads_cash = maxCash;
		sc_Cash.adsNextCashDate = vluarDao.readNextCashDate();

		return toJson(sc_Cash);
	}
}
