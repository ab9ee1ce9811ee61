/*
 * Answers an item buy-info request by looking up one shop entry for the requested item type and
 * index, then returning its type, index, count, price type and price as JSON. The user's game
 * record and total payment are read before the shop lookup.
 */
using UnityEngine;


public class VirtualServerPostItemBuyInfo : VirtualServerPost {
	public VirtualServerPostItemBuyInfo() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_ItemBuyInfo cs = fromJson<CS_ItemBuyInfo> (sendPacket);

		VirtualUserGameDAO virtualUserGameDAO = new VirtualUserGameDAO ();
		VirtualUserGameDB virtualUser = virtualUserGameDAO.readUserGame (cs.uidx);

		VirtualUserPaymentsDAO virtualUserPaymentsDAO = new VirtualUserPaymentsDAO ();
		int totalPaymentUSD = virtualUserPaymentsDAO.readUserTotalPayment (cs.uidx);

		VirtualServerPost.UserInfo userInfo = new VirtualServerPost.UserInfo ();
		userInfo.level = virtualUser.level;
		userInfo.vip_level = virtualUser.vip_level;
		userInfo.rc = totalPaymentUSD;

		eServerError error;

		VirtualItemShopsDAO itemShopsDAO = new VirtualItemShopsDAO ();
		TBShop shopItem = itemShopsDAO.readShopItemByTypeAndItemIdx (cs.uidx, cs.item_type, cs.item_idx, out error);
		// A failed shop lookup returns the error packet here, so shopItem is only read after a
		// successful lookup.
		if (isFail (error)) {
			return toError (error);
		}

		SC_ItemBuyInfo sc = new SC_ItemBuyInfo ();
		sc.item_type = shopItem.ItemType;
		sc.item_idx = shopItem.ItemIdx;
		sc.item_count = shopItem.ItemCount;
		sc.price_type = shopItem.PriceType;
		sc.price = shopItem.Price;

		return toJson (sc);
	}
}
