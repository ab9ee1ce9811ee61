using UnityEngine;
using System.Collections.Generic;


#if USE_VIRTUAL_SERVER
public class VirtualItemShopsDAO {

public VirtualItemShopsDAO() {}

public List<TBShop> readShopItems(int uidx, int level)
{
	List<TBShop> listShops = SingletonMonoBehaviour<TableManager>.Instance.GetShopIsSellItems();
	return listShops;
}

public TBShop readShopItemByIdx(int uidx, long shopItemIdx, int level, out eServerError error)
{
	error = eServerError.ERR_NONE;

	TBShop shop = SingletonMonoBehaviour<TableManager>.Instance.GetShopIsSellItem(shopItemIdx);
	if (shop == null)
	{
		error = eServerError.ERR_ITEM_NOT_EXIST;
		return null;
	}

	if (shop.LimitLevel > level)
	{
		error = eServerError.ERR_CAN_NOT_BUY_BY_LIMIT_LEVEL;
		return null;
	}

	return shop;
}

public TBShop readShopItemByTypeAndItemIdx(int uidx, string itemType, long itemIdx, out eServerError error)
{
	error = eServerError.ERR_NONE;

	List<TBShop> shopList = SingletonMonoBehaviour<TableManager>.Instance.GetShops(itemType, itemIdx);
	if (shopList.Count == 0)
	{
		error = eServerError.ERR_ITEM_NOT_EXIST;
		return null;
	}

	return shopList[0];
}

public List<TBShop> readShopHookItems(int uidx)
{
	List<TBShop> listShops = SingletonMonoBehaviour<TableManager>.Instance.GetShops("currency", 3L);
	return listShops;
}

public List<TBShop> readShopGoldItems(int uidx)
{

	List<TBShop> listShops = SingletonMonoBehaviour<TableManager>.Instance.GetShops("currency", 1L);
	return listShops;
}

public void buyShopItem(int uidx, TBShop shopItem, out long buyUserItemIdx, out eServerError error)
{
	buyUserItemIdx = 0;
	error = eServerError.ERR_NONE;

	// 골드, 캐쉬 회감
	VirtualUserGameDB userGameDB = VirtualUserGameDB.get();
	if (shopItem.PriceType.Equals("c"))
		userGameDB.cash -= shopItem.Price;
	else if (shopItem.PriceType.Equals("g"))
		userGameDB.gold -= shopItem.Price;
	else {
		error = eServerError.ERR_INVALID_DB_DATA;
		return;
	}

	if (shopItem.ItemType.Equals("currency"))
	{
		if (shopItem.ItemIdx == 2)
			userGameDB.cash += shopItem.ItemCount;
		else if (shopItem.ItemIdx == 1)
			userGameDB.gold += shopItem.ItemCount;
		else {
			userGameDB.hook += shopItem.ItemCount;
		}
	}
	else if (shopItem.ItemType.Equals("reel"))
	{
		TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(shopItem.ItemIdx);
		if (reelEnchant == null)
		{
			error = eServerError.ERR_REEL_NOT_EXIST;
			return;
		}

		VirtualUserToolInventoryDB userToolInventoryDB = VirtualUserToolInventoryDB.get();
		buyUserItemIdx = userToolInventoryDB.addItem(shopItem.ItemType, shopItem.ItemIdx, (int)reelEnchant.Durability, "n");
		VirtualDB.update<VirtualUserToolInventoryDB>(userToolInventoryDB);
	}
	else if (shopItem.ItemType.Equals("rod"))
	{
		TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(shopItem.ItemIdx);
		if (rodEnchant == null)
		{
			error = eServerError.ERR_ROD_NOT_EXIST;
			return;
		}
		VirtualUserToolInventoryDB userToolInventoryDB = VirtualUserToolInventoryDB.get();
		buyUserItemIdx = userToolInventoryDB.addItem(shopItem.ItemType, shopItem.ItemIdx, (int)rodEnchant.Durability, "n");
		VirtualDB.update<VirtualUserToolInventoryDB>(userToolInventoryDB);
	}
	else {
		VirtualUserItemInventoryDB userItemInventoryDB = VirtualUserItemInventoryDB.get();
		buyUserItemIdx = userItemInventoryDB.addItem(shopItem.ItemType, shopItem.ItemIdx, shopItem.ItemCount, "n");
		VirtualDB.update<VirtualUserItemInventoryDB>(userItemInventoryDB);
	}

	VirtualDB.update<VirtualUserGameDB>(userGameDB);
}

}
#endif
