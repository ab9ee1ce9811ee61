/*
 * Lists the shop. It reads the ad gold reward range, the user's game record and total payment, and
 * the shop items for the user's level. Each item is copied into the reply with its price and level
 * limit, and the ad gold minimum and maximum are added alongside.
 */
using System.Collections.Generic;
using UnityEngine;


public class VirtualServerPostShop : VirtualServerPost {
	public VirtualServerPostShop() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_Shop cs = fromJson<CS_Shop> (sendPacket);

		eServerError error;
		VirtualAdsRewardsDAO virtualAdsRewardsDAO = new VirtualAdsRewardsDAO ();
		int minAdsGold;
		int maxAdsGold;
		// A failed ad reward read ends the request before any shop data is read.
		virtualAdsRewardsDAO.readGoldReward (cs.uidx, out minAdsGold, out maxAdsGold, out error);
		if(isFail(error)) {
			return toError(error);
		}

		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualUserGameDB virtualUser = virtualUserGameDAO.readUserGame (cs.uidx);

		VirtualUserPaymentsDAO virtualUserPaymentsDAO = new VirtualUserPaymentsDAO ();
		int totalPayment = virtualUserPaymentsDAO.readUserTotalPayment (cs.uidx);
		
		VirtualServerPost.UserInfo userInfo = new VirtualServerPost.UserInfo ();
		userInfo.level = virtualUser.level;
		userInfo.vip_level = virtualUser.vip_level;
		userInfo.rc = totalPayment;
		
		VirtualItemShopsDAO virtualItemShopsDAO = new VirtualItemShopsDAO ();

		List<TBShop> shopItems = virtualItemShopsDAO.readShopItems (cs.uidx, userInfo.level);
		
		SC_Shop sc = new SC_Shop ();
		foreach (TBShop tbShop in shopItems) {
			SC_Shop.Shop shop = new SC_Shop.Shop();
			shop.idx = tbShop.Idx;
			shop.item_type = tbShop.ItemType;
			shop.item_idx = tbShop.ItemIdx;
			shop.item_count = tbShop.ItemCount;
			shop.price_type = tbShop.PriceType;
			shop.price = tbShop.Price;
			shop.limit_level = tbShop.LimitLevel;
			// No discount is applied: sale_point is 0 and sale_price equals the list price. For
			// example, a price of 500 is sent as both price and sale_price.
			shop.sale_point = 0;
			shop.sale_price = tbShop.Price;

			sc.shop.Add(shop);
		}

		sc.min_ads_gold = minAdsGold;
		sc.max_ads_gold = maxAdsGold;

		return toJson (sc);
	}
}
