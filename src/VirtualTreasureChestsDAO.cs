/*
 * Handles luxury treasure chest pulls against the virtual stores. Table rows are returned as they
 * are, and rewards go to the gift box. A pull then spends gem ticket items, type ticket with
 * item_idx 5, from the item inventory and saves the inventory back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class VirtualTreasureChestsDAO
{
	public List<TBTreasureChest> readTreasures(int uidx, string chestType)
	{
		var treasureChestInfos = SingletonMonoBehaviour<TableManager>.Instance.GetTreasureChestList(chestType);
		return treasureChestInfos;
	}
	
	public void resultLuxuryTreasureChest(int uidx, TBTreasureChest item, bool isFree, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		
		VirtualUserGiftBoxesDAO giftBoxDAO = new VirtualUserGiftBoxesDAO();
		// The gift box receives the reward before any ticket check, and an ERR_DB_QUERY return
		// below does not remove it.
		giftBoxDAO.sendReward(uidx, "luxury_treasure_chest_reward", item.ItemType, item.ItemIdx, item.ItemCount);
		
		// A free pull stops after the reward and touches no inventory.
		if (false == isFree)
		{
		 	var userItemCollections = VirtualUserItemInventoryDB.get();
		 	var gemTicketItem = userItemCollections.items.Where(i => i.item_type.Equals("ticket") && i.item_idx == 5).FirstOrDefault();	// 젬뽑기권
		 	if (null == gemTicketItem)
		 	{
		 		error = eServerError.ERR_DB_QUERY;
		 		return;
		 	}
		 	
		 	// The decrement is made on the fetched collection, which is then passed whole to
		 	// VirtualDB.update.
		 	gemTicketItem.item_count = gemTicketItem.item_count - 1;
		 	VirtualDB.update<VirtualUserItemInventoryDB>(userItemCollections);
		}		
	}	

	/// <summary>
	/// Multi-pull path with no free option: every picked item is sent first, then a fixed 9 tickets
	/// are taken regardless of the array length.
	/// </summary>
	public void resultLuxuryTreasureChestArray(int uidx, List<SC_ChestContinuousLuxury.PickUpObject> itemArray, out eServerError error)
	{
		error = eServerError.ERR_NONE;
	 	
		VirtualUserGiftBoxesDAO giftBoxDAO = new VirtualUserGiftBoxesDAO();
	 	foreach(var item in itemArray)	 	
		 	giftBoxDAO.sendReward(uidx, "luxury_treasure_chest_reward", item.item_type, item.item_idx, item.item_count);
	 	
	 	var itemCollection = VirtualUserItemInventoryDB.get();
	 	var gemTicketItem = itemCollection.items.Where(i => i.item_type.Equals("ticket") && i.item_idx == 5).FirstOrDefault();	// 젬뽑기권
	 	if (null == gemTicketItem)
	 	{
	 		error = eServerError.ERR_DB_QUERY;
	 		return;
	 	}
	 	
	 	// As in the single pull, the rewards sent above remain even if the ticket row is missing.
	 	gemTicketItem.item_count = gemTicketItem.item_count - 9;
	 	VirtualDB.update<VirtualUserItemInventoryDB>(itemCollection);
	}
}
