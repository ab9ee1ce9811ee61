/*
 * Builds the hook shop response by copying each hook shop row into the reply. It then adds the
 * range for the ad hook reward and the next time an ad hook reward is available.
 */
using System.Collections.Generic;
using UnityEngine;
using static Global;

public class VirtualServerPostShopHook : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_ShopHook cs_ShopHook = fromJson<CS_ShopHook>(sendPacket);
		VirtualUserGameDAO vugDao = new VirtualUserGameDAO();
		VirtualUserGameDB vugDB = vugDao.readUserGame(cs_ShopHook.uidx);

		VirtualUserPaymentsDAO vupDao = new VirtualUserPaymentsDAO();
		int totalPayment = vupDao.readUserTotalPayment(cs_ShopHook.uidx);

		UserInfo userInfo =  new UserInfo();
		userInfo.level = vugDB.level;
		userInfo.vip_level = vugDB.vip_level;
		userInfo.rc = totalPayment;

		VirtualLogUserAdsRewardsDAO vluarDao = new VirtualLogUserAdsRewardsDAO();

		VirtualItemShopsDAO vishopDao = new VirtualItemShopsDAO();
		List<TBShop> shopHookItems = vishopDao.readShopHookItems(cs_ShopHook.uidx);

		SC_ShopHook sc_ShopHook = new SC_ShopHook();

		foreach(TBShop shopItem in shopHookItems)
		{
			SC_ShopHook.Hook item = new SC_ShopHook.Hook();
			item.idx = shopItem.Idx;
			item.item_type	= shopItem.ItemType;
			item.item_idx = shopItem.ItemIdx;
			item.item_count	= shopItem.ItemCount;
			item.price_type	= shopItem.PriceType;
			item.price = shopItem.Price;
			sc_ShopHook.hooks.Add(item);
		}

		eServerError outEsError;
		VirtualAdsRewardsDAO vsadDao = new VirtualAdsRewardsDAO();
		int min_hook, max_hook;
		// If the ad reward range cannot be read, the whole reply becomes an error and the hook
		// list already built is discarded.
		vsadDao.readHookReward(cs_ShopHook.uidx, out min_hook, out max_hook, out outEsError);

		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		sc_ShopHook.min_ads_hook = min_hook;
		sc_ShopHook.max_ads_hook = max_hook;
		// The next ad date comes from the ads reward log data and is passed through as returned.
		sc_ShopHook.adsNextHookDate = vluarDao.readNextHookDate();
		return toJson(sc_ShopHook);
	}
}
