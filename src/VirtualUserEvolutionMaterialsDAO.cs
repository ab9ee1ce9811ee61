/*
 * Manages evolution materials in the virtual stores. It offers a quantity check that reports a
 * shortage through the out error, and a plain list read. The upsert path first credits a caught
 * fish's exp to the game record, with at most one level up, and then adds one of that fish as a
 * material. The ticket path adds one material and spends one ticket. Game-record and material
 * changes are saved with separate VirtualDB.update calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class VirtualUserEvolutionMaterialsDAO
{
	public void checkUserHasEvolutionMaterial(int uidx, long materialIdx, long materialCount, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		
		var evolutionMaterials = VirtualUserEvolutionMaterialDB.get();
		// A row passes when it holds at least materialCount, so needing 3 while holding 3
		// succeeds; rows with the same idx are not summed, so one row must hold enough on its own.
		var userMaterials = evolutionMaterials.materials.Where(m => m.material_idx == materialIdx && !(m.material_count < materialCount)).ToList();
		if (null == userMaterials || 0 == userMaterials.Count)
		{
			error = eServerError.ERR_USER_MATERIAL_NOT_ENOUGH;
			return;
		}
	}
	
	public List<VirtualUserEvolutionMaterialDB.EvolutionMaterial> readUserEvolutionMaterials(int uidx)
	{
		var userMaterials = VirtualUserEvolutionMaterialDB.get();
		return userMaterials.materials;
	}
	
	/// <summary>
	/// isReward is left false on every path of this method.
	/// </summary>
	public void upsertEvolutionMaterial(int uidx, SC_FishingThrow.Fish material, out bool isReward)
	{
		isReward = false;
		
		var userGame = VirtualUserGameDB.get();
		bool isLevelUp = false;
		
		VirtualUserGameDAO.UpdateGameData dicUpdate = new VirtualUserGameDAO.UpdateGameData();
		
		// Only exp and level-related fields are set on dicUpdate in this method; the fish's gold
		// is not credited here.
		dicUpdate.exp = userGame.exp + material.exp;
		if (dicUpdate.exp >= userGame.max_exp)
		{
			dicUpdate.hook = userGame.hook;
			if (SingletonMonoBehaviour<TableManager>.Instance.ExistGameLevel(userGame.level + 1) == true)
			{
				isLevelUp = true;
				dicUpdate.level = userGame.level + 1;
				// Example: exp 90 of max 100 plus 30 gives 120, so the level rises by one and 20
				// carries over; a gain large enough to pass two thresholds still raises only one
				// level.
				dicUpdate.exp = dicUpdate.exp - userGame.max_exp;


				TBGameLevel nextGameLevel = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel(dicUpdate.level);
				dicUpdate.max_exp = nextGameLevel.NeedExp;
				// A new level refills hook up to the global max_hook, and a hook count already
				// above it is kept.
				if (dicUpdate.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
				{
					dicUpdate.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook");
				}
				// vip_exp grows by the new level's VipExp; vip_level and vip_max_exp are never
				// assigned to dicUpdate here.
				dicUpdate.vip_exp = userGame.vip_exp + nextGameLevel.VipExp;
			}
			else
			{
				// With no table row for the next level, exp is held at max_exp and the surplus is
				// dropped, while hook is still refilled.
				dicUpdate.exp = userGame.max_exp;
				if (dicUpdate.hook < SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook"))
				{
					dicUpdate.hook = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("max_hook");
				}
			}


			if (dicUpdate.vip_exp >= userGame.vip_max_exp)
			{
				// vip level is max.
				// do nothing.
			}				
		}
		if (isLevelUp == true)
		{			
		}
		
		// Zero fields are treated as unchanged, except the exp left after a level up, which may be 0.
		if (0 < dicUpdate.exp || isLevelUp)
		{			
			userGame.exp = dicUpdate.exp;
		}
		// This method never assigns gold, vip_level, vip_max_exp, auto_count, max_auto_count or
		// retry_count to dicUpdate.
		if (0 < dicUpdate.gold)
		{			
			userGame.gold = dicUpdate.gold;	
		}
		if (0 < dicUpdate.hook)
		{		
			userGame.hook = dicUpdate.hook;
		}		
		if (0 < dicUpdate.level)
		{
			userGame.level = dicUpdate.level;	
		}
		if (0 < dicUpdate.max_exp)
		{			
			userGame.max_exp = dicUpdate.max_exp;
		}
		if (0 < dicUpdate.vip_exp)
		{
			userGame.vip_exp = dicUpdate.vip_exp;
		}
		if (0 < dicUpdate.vip_level)
		{
			userGame.vip_level = dicUpdate.vip_level;	
		}
		if (0 < dicUpdate.vip_max_exp)
		{
			userGame.vip_max_exp = dicUpdate.vip_max_exp;
		}
		
		if (0 < dicUpdate.auto_count)
		{
			userGame.auto_count = dicUpdate.auto_count;
		}
		
		if (0 < dicUpdate.max_auto_count)
		{
			userGame.max_auto_count = dicUpdate.max_auto_count;
		}
		
		if (0 < dicUpdate.retry_count)
		{
			userGame.retry_count = dicUpdate.retry_count;
		}
		
		// The game record is saved before the material is added, so the two stores are written in
		// two separate steps.
		VirtualDB.update<VirtualUserGameDB>(userGame);
		
		var userEvolutionMaterial = VirtualUserEvolutionMaterialDB.get();
		// One unit of the fish's fish_idx is added as a material, whatever exp the fish gave.
		userEvolutionMaterial.addItem(material.fish_idx, 1);
		VirtualDB.update<VirtualUserEvolutionMaterialDB>(userEvolutionMaterial);
	}
	
	public void useMaterialTicket(int uidx, VirtualUserItemInventoriesDAO.Ticket userItem, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		
		var userEvolutionMaterial = VirtualUserEvolutionMaterialDB.get();
		// The material is added and saved before the ticket row is looked up, so an ERR_DB_QUERY
		// return still leaves the added material stored.
		userEvolutionMaterial.addItem(userItem.value, 1);
		VirtualDB.update<VirtualUserEvolutionMaterialDB>(userEvolutionMaterial);

		var userItemCollection = VirtualUserItemInventoryDB.get();
		// The ticket is matched by its inventory row idx, not by item_idx, and its count then
		// drops by one.
		var item = userItemCollection.items.Where(i => i.idx == userItem.idx).FirstOrDefault();
		if (null == item)
		{
			error = eServerError.ERR_DB_QUERY;
			return;				
		}
		
		item.item_count = item.item_count - 1;
		VirtualDB.update<VirtualUserItemInventoryDB>(userItemCollection);
	}
}
