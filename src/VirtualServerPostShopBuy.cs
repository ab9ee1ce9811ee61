/*
 * Handles a shop purchase by checking the shop entry, inventory room and the user's balance, then
 * performing the buy. It answers with fresh balances, the merged equipped list and the inventory
 * size. Each check writes the shared outEsError, and the handler returns toError at the first
 * failure, so nothing is bought unless every check passes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Global;

public class VirtualServerPostShopBuy : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_ShopBuy cs_ShopBuy = fromJson<CS_ShopBuy>(sendPacket);
		VirtualUserGameDAO vugDao = new VirtualUserGameDAO();

		VirtualUserGameDB vugDB = vugDao.readUserGame(cs_ShopBuy.uidx);
		VirtualUserPaymentsDAO vupDao = new VirtualUserPaymentsDAO();
		int totalPayment = vupDao.readUserTotalPayment(cs_ShopBuy.uidx);

		UserInfo userInfo =  new UserInfo();
		userInfo.level = vugDB.level;
		userInfo.vip_level = vugDB.vip_level;
		userInfo.rc = totalPayment;

		eServerError outEsError;

		VirtualItemShopsDAO vishopDao = new VirtualItemShopsDAO();
		// The player's level is passed to this lookup, which can fail on its own before any
		// inventory or balance check runs.
		TBShop tbShop = vishopDao.readShopItemByIdx(cs_ShopBuy.uidx, cs_ShopBuy.shop_item_idx, userInfo.level, out outEsError);
		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		VirtualUserItemInventoriesDAO vuiiDao = new VirtualUserItemInventoriesDAO();
		vuiiDao.canAddThisItem(cs_ShopBuy.uidx, tbShop.ItemType, tbShop.ItemIdx, out outEsError);
		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		// Price type "g" is checked against gold and "c" against cash; any other value is treated
		// as bad shop data and rejected.
		if (tbShop.PriceType.Equals("g"))
		{
			vugDao.checkUserHaveEnoughGold(cs_ShopBuy.uidx, tbShop.Price, out outEsError);

			if (isFail(outEsError))
			{
				return toError(outEsError);
			}
		}
		else if (tbShop.PriceType.Equals("c"))
		{
			vugDao.checkUserHaveEnoughCash(cs_ShopBuy.uidx, tbShop.Price, out outEsError);

			if (isFail(outEsError))
			{
				return toError(outEsError);
			}
		}
		else {
			return toError(eServerError.ERR_INVALID_DB_DATA);
		}

		long outitemIdx;
		vishopDao.buyShopItem(cs_ShopBuy.uidx, tbShop, out outitemIdx, out outEsError);

		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		// User game data is read again after the buy because the first read predates the payment;
		// its cash, gold and hook values fill the response.
		vugDB = vugDao.readUserGame(cs_ShopBuy.uidx);
			
		VirtualUserToolInventoriesDAO vutvDao = new VirtualUserToolInventoriesDAO();
		List<VirtualInventoryItem> toolEquippeds = vutvDao.readUserEquippedTools(cs_ShopBuy.uidx);
		List<VirtualInventoryItem> eqippeds =  vuiiDao.readUserEquippedItemsExceptBoosters(cs_ShopBuy.uidx);

		int toolCount = vutvDao.readUserToolsCount(cs_ShopBuy.uidx);
		int itemCount = vuiiDao.readUserItemsCount(cs_ShopBuy.uidx);

		SC_ShopBuy sc_ShopBuy = new SC_ShopBuy();
		sc_ShopBuy.cash	= vugDB.cash;
		sc_ShopBuy.gold = vugDB.gold;
		sc_ShopBuy.hook	= vugDB.hook;

		// Equipped items other than boosters go first, then equipped tools, all into the same
		// SC_Lobby.Equipped list.
		foreach(VirtualInventoryItem eqpd in eqippeds)
		{
			SC_Lobby.Equipped item = new SC_Lobby.Equipped();
			item.idx = eqpd.idx;
			item.item_type = eqpd.item_type;
			item.item_idx = eqpd.item_idx;
			item.item_count = eqpd.item_count;
			sc_ShopBuy.equipped.Add(item);
		}
		foreach(VirtualInventoryItem toolEquipped in toolEquippeds)
		{
			SC_Lobby.Equipped item = new SC_Lobby.Equipped();
			item.idx = toolEquipped.idx;
			item.item_type = toolEquipped.item_type;
			item.item_idx = toolEquipped.item_idx;
			item.item_count = toolEquipped.item_count;
			sc_ShopBuy.equipped.Add(item);
		}

		// The reported count adds both inventories; for example, 12 items and 3 tools give 15.
		sc_ShopBuy.user_item_count = (int)itemCount + toolCount;
		sc_ShopBuy.user_item_idx = outitemIdx;
		sc_ShopBuy.item_idx	= cs_ShopBuy.shop_item_idx;
		
		return toJson(sc_ShopBuy);
	}
}
