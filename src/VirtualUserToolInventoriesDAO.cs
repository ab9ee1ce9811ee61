/*
 * Stands in for a server's tool-inventory service using local virtual databases. Each method
 * fetches a singleton DB object through get(), filters or changes its items in memory, and saves
 * the result with VirtualDB.update. The read methods skip rows whose deleted flag is not "n",
 * while the methods that change data look rows up by idx alone. The enchant methods take the
 * EnchantInfo built by readUserToolEnchantInfoByIdx, roll a chance, and on success move the tool
 * to the next table row with refreshed durability. Repair, sell and evolution also adjust gold,
 * tickets or evolution materials in the game and item databases, and errors come back through the
 * out eServerError value.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
public class VirtualUserToolInventoriesDAO
{
	/// <summary>
	/// Flattened view that merges one inventory row with the enchant table row its item_idx points
	/// to, so the enchant methods need no further lookups for chances, costs or the next tier.
	/// </summary>
	public class EnchantInfo
	{
		public long idx;
		public int user_idx;
		public string item_type;
		public long item_idx;
		public int item_count;
		public int max_count;
		public string equipped;
		public string deleted;
		/// <summary>
		/// Durability of the current table row, as opposed to item_count, which holds the remaining
		/// durability on the inventory row.
		/// </summary>
		public long durability;
		/// <summary>
		/// The n_, p_ and m_ groups are read by enchantNormal, enchantPremium and enchantMaster
		/// respectively: ptg is the roll threshold and mat_count is the amount charged afterwards.
		/// </summary>
		public long n_ptg;
		public long n_mat_idx;
		public long n_mat_count;
		public long p_ptg;
		public long p_mat_idx;
		public long p_mat_count;
		public long m_ptg;
		public long m_mat_idx;
		public long m_mat_count;
		/// <summary>
		/// Key of the next enchant table row; a successful enchant writes it into the inventory
		/// row's item_idx.
		/// </summary>
		public long next_idx;
		public long tool_idx;
	}

	public List<VirtualInventoryItem> readUserEquippedTools(int uidx)
	{
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		// Only rows that are both equipped and not deleted; the flags are compared as the literal
		// strings "y" and "n".
		List<VirtualInventoryItem> tools = db.items.Where(item => (item.equipped.Equals("y") && item.deleted.Equals("n"))).ToList();
		return tools;
	}

	public int readUserToolsCount(int uidx)
	{
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		// Counts rows that are not deleted whether or not they are equipped, so the result equals
		// readUserTools(...).Count.
		List<VirtualInventoryItem> tools = db.items.Where(item => item.deleted.Equals("n")).ToList();
		return tools.Count;
	}

	public List<VirtualInventoryItem> readUserTools(int uidx)
	{
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		List<VirtualInventoryItem> tools = db.items.Where(item => item.deleted.Equals("n")).ToList();
		return tools;
	}

	public VirtualInventoryItem readUserToolByIdx(int uidx, long userToolIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		// FirstOrDefault returns null when no live row has that idx, which becomes
		// ERR_USER_ITEM_NOT_EXIST rather than an exception.
		VirtualInventoryItem tool = db.items.Where(t => (t.idx == userToolIdx && t.deleted.Equals("n"))).FirstOrDefault();                
		if (tool == null)
		{
			error = eServerError.ERR_USER_ITEM_NOT_EXIST;
			return null;
		}
		return tool;
	}

	public EnchantInfo readUserToolEnchantInfoByIdx(int uidx, long userItemIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		VirtualInventoryItem item = db.items.Where(i => (i.idx == userItemIdx && i.deleted.Equals("n"))).FirstOrDefault();
		if (item == null)
		{
			error = eServerError.ERR_USER_ITEM_NOT_EXIST;
			return null;
		}
		EnchantInfo enchant = new EnchantInfo();
		// Any type other than "reel" is looked up in the rod enchant table, so a non-tool type
		// ends in ERR_ITEM_NOT_EXIST when no rod row has that item_idx.
		if (item.item_type.Equals("reel"))
		{
			TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(item.item_idx);
			if (table == null)
			{
				error = eServerError.ERR_ITEM_NOT_EXIST;
				return null;
			}
			enchant.tool_idx = table.ReelIdx;
			enchant.durability = table.Durability;
			enchant.n_ptg = table.NPtg;
			enchant.n_mat_idx = table.NMatIdx;
			enchant.n_mat_count = table.NMatCount;
			enchant.p_ptg = table.PPtg;
			enchant.p_mat_idx = table.PMatIdx;
			enchant.p_mat_count = table.PMatCount;
			enchant.m_ptg = table.MPtg;
			enchant.m_mat_idx = table.MMatIdx;
			enchant.m_mat_count = table.MMatCount;
			enchant.next_idx = table.NextIdx;
		}
		else
		{
			TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(item.item_idx);
			if (table == null)
			{
				error = eServerError.ERR_ITEM_NOT_EXIST;
				return null;
			}
			enchant.tool_idx = table.RodIdx;
			enchant.durability = table.Durability;
			enchant.n_ptg = table.NPtg;
			enchant.n_mat_idx = table.NMatIdx;
			enchant.n_mat_count = table.NMatCount;
			enchant.p_ptg = table.PPtg;
			enchant.p_mat_idx = table.PMatIdx;
			enchant.p_mat_count = table.PMatCount;
			enchant.m_ptg = table.MPtg;
			enchant.m_mat_idx = table.MMatIdx;
			enchant.m_mat_count = table.MMatCount;
			enchant.next_idx = table.NextIdx;
		}

		// Inventory fields are copied after the table branch, so a missing table row returns null
		// without building a partial result.
		enchant.idx = item.idx;
		enchant.user_idx = item.user_idx;
		enchant.item_type = item.item_type;
		enchant.item_idx = item.item_idx;
		enchant.item_count = item.item_count;
		// max_count is narrowed to int here, and values above int.MaxValue would wrap.
		enchant.max_count = (int)item.max_count;
		enchant.equipped = item.equipped;
		enchant.deleted = item.deleted;
		return enchant;
	}

	public void useFishingTool(int uidx)
	{
		VirtualUserGameDB gameDB = VirtualUserGameDB.get();
		// Compares before decrementing, so the charge time is written only when the hook count
		// drops from full; with max_hook 5, going from 5 to 4 stamps the current local time and
		// going from 4 to 3 does not.
		if(gameDB.hook == gameDB.max_hook)
		{
			// first charged hook
			gameDB.hook--;
			gameDB.hook_charged_time = System.DateTime.Now.ToString();
		}
		else
		{
			gameDB.hook--;
		}
		VirtualDB.update(gameDB);

		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		foreach (VirtualInventoryItem item in db.items)
		{
			// Items already at zero are skipped, so counts never go below zero here; the deleted
			// flag is not checked.
			if (item.equipped.Equals("y") && item.item_count > 0)
			{
				item.item_count--;
			}
		}
		VirtualDB.update(db);

		VirtualUserItemInventoryDB itemDB = VirtualUserItemInventoryDB.get();
		// The same per-use decrement is applied to equipped consumables in the separate item
		// inventory, which is saved on its own.
		foreach (VirtualInventoryItem item in itemDB.items)
		{
			if (item.equipped.Equals("y") && item.item_count > 0)
			{
				item.item_count--;
			}
		}
		VirtualDB.update(itemDB);
	}

	public void useRetryFishingTool(int uidx)
	{
		VirtualUserGameDB gameDB = VirtualUserGameDB.get();
		// The retry price from the global table is subtracted with no balance check, so cash can
		// go negative.
		gameDB.cash -= SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("retry_fishing_price");
		gameDB.hook--;
		gameDB.retry_count--;
		// This check runs after the decrement; with max_hook 5, the time is written only when hook
		// was 6 before the call.
		if (gameDB.hook == gameDB.max_hook)
		{
			gameDB.hook_charged_time = System.DateTime.Now.ToString();
		}
		VirtualDB.update(gameDB);
	}

	public void repairUserTool(int uidx, long userItemIdx, VirtualItemEnchantDAO tool, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		// The price is computed from the passed-in tool before the inventory lookup: durability
		// 100, item_count 60 and repair_price 5 give (100 − 60) × 5 = 200 gold.
		long totalPrice = (tool.durability - tool.item_count) * tool.repair_price;

		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		VirtualInventoryItem item = db.items.Where(i => (i.idx == userItemIdx)).FirstOrDefault();
		// Returning here comes before any gold is deducted, so a missing row costs nothing.
		if (item == null)
		{
			error = eServerError.ERR_DB_QUERY;
			return;
		}
		// Both the remaining and the maximum counts are reset to the tool's full durability.
		item.item_count = (int)tool.durability;
		item.max_count = (int)tool.durability;
		VirtualDB.update(db);

		VirtualUserGameDB gameDB = VirtualUserGameDB.get();
		gameDB.gold -= totalPrice;
		VirtualDB.update(gameDB);
	}

	public bool enchantNormal(int uidx, EnchantInfo userTool, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		bool retBool = false;
		// Range with int arguments excludes the upper bound, so values run from 0 to 100. With
		// n_ptg 30, the values 0 to 29 succeed, which is 30 of 101 outcomes.
		int randomValue = UnityEngine.Random.Range(0, 101);
		if (randomValue < userTool.n_ptg)
		{
			if (userTool.item_type.Equals("rod") || userTool.item_type.Equals("reel"))
			{
				long duration = 0L;
				if (userTool.item_type.Equals("rod"))
				{
					TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(userTool.next_idx);
					// A missing next-tier row returns before the gold charge below, so this
					// failure is free, unlike a failed roll.
					if(table == null)
					{
						error = eServerError.ERR_DB_QUERY;
						return false;
					}
					duration = table.Durability;
				}
				else
				{
					TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(userTool.next_idx);
					if (table == null)
					{
						error = eServerError.ERR_DB_QUERY;
						return false;
					}
					duration = table.Durability;
				}

				VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
				// The row is fetched again by idx because EnchantInfo is a copy; changes to
				// userTool would not reach the database.
				VirtualInventoryItem item = db.items.Where(t => t.idx == userTool.idx).FirstOrDefault();
				if (item != null)
				{
					item.item_idx = userTool.next_idx;
					item.item_count = (int)duration;
					item.max_count = duration;
					VirtualDB.update(db);
				}
				retBool = true;
			}
			else
			{
				error = eServerError.ERR_CAN_NOT_ENCHANT_ITEM;
			}
		}
		else
		{
                
		}

		// Runs on a failed roll and also on the ERR_CAN_NOT_ENCHANT_ITEM path, so the gold cost
		// applies to every outcome except a missing table row.
		VirtualUserGameDB gameDB = VirtualUserGameDB.get();
		gameDB.gold -= userTool.n_mat_count; // NOTE: no field for normal material count!! user.gold
		VirtualDB.update(gameDB);

		return retBool;
	}

	public bool enchantPremium(int uidx, EnchantInfo userTool, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		bool retBool = false;
		int randomValue = UnityEngine.Random.Range(0, 101);
		// Same roll as enchantNormal, but against p_ptg.
		if (randomValue < userTool.p_ptg)
		{
			if (userTool.item_type.Equals("rod") || userTool.item_type.Equals("reel"))
			{
				long duration = 0L;
				if (userTool.item_type.Equals("rod"))
				{
					TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(userTool.next_idx);
					if (table == null)
					{
						error = eServerError.ERR_DB_QUERY;
						return false;
					}
					duration = table.Durability;
				}
				else
				{
					TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(userTool.next_idx);
					if (table == null)
					{
						error = eServerError.ERR_DB_QUERY;
						return false;
					}
					duration = table.Durability;
				}

				VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
				VirtualInventoryItem item = db.items.Where(t => t.idx == userTool.idx).FirstOrDefault();
				if (item != null)
				{
					item.item_idx = userTool.next_idx;
					item.item_count = (int)duration;
					item.max_count = duration;
					VirtualDB.update(db);
				}
				retBool = true;
			}
			else
			{
				error = eServerError.ERR_CAN_NOT_ENCHANT_ITEM;
			}
		}
		else
		{
                
		}

		VirtualUserItemInventoryDB itemDB = VirtualUserItemInventoryDB.get(); // ticket.iron 6번
		// Only the first matching ticket row is charged; if none exists, nothing is deducted, and
		// the count may go negative.
		VirtualInventoryItem item_ticket = itemDB.items.Where(i => i.item_type.Equals("ticket") && i.item_idx == 6).FirstOrDefault();
		if (item_ticket != null)
		{
			item_ticket.item_count -= (int)userTool.p_mat_count; // NOTE: no field for premium material count!! user.tail
			VirtualDB.update(itemDB);
		}
		return retBool;
	}

	public bool enchantMaster(int uidx, EnchantInfo userTool, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		bool retBool = false;
		int randomValue = UnityEngine.Random.Range(0, 101);
		// Same roll as enchantNormal, but against m_ptg.
		if (randomValue < userTool.m_ptg)
		{
			if (userTool.item_type.Equals("rod") || userTool.item_type.Equals("reel"))
			{
				long duration = 0L;
				if (userTool.item_type.Equals("rod"))
				{
					TBRodEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(userTool.next_idx);
					if (table == null)
					{
						error = eServerError.ERR_DB_QUERY;
						return false;
					}
					duration = table.Durability;
				}
				else
				{
					TBReelEnchant table = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(userTool.next_idx);
					if (table == null)
					{
						error = eServerError.ERR_DB_QUERY;
						return false;
					}
					duration = table.Durability;
				}

				VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
				VirtualInventoryItem item = db.items.Where(t => t.idx == userTool.idx).FirstOrDefault();
				if (item != null)
				{
					item.item_idx = userTool.next_idx;
					item.item_count = (int)duration;
					item.max_count = duration;
					VirtualDB.update(db);
				}
				retBool = true;
			}
			else
			{
				error = eServerError.ERR_CAN_NOT_ENCHANT_ITEM;
			}
		}
		else
		{
                
		}

		VirtualUserItemInventoryDB itemDB = VirtualUserItemInventoryDB.get(); // ticket.chr 7번
		// As in enchantPremium, the charge is skipped when the ticket row is absent and is not
		// limited to the amount held.
		VirtualInventoryItem item_ticket = itemDB.items.Where(i => i.item_type.Equals("ticket") && i.item_idx == 7).FirstOrDefault();
		if (item_ticket != null)
		{
			item_ticket.item_count -= (int)userTool.m_mat_count; // NOTE: no field for master material count!! user.nit
			VirtualDB.update(itemDB);
		}
		return retBool;
	}

	public void sellUserTool(int uidx, string userToolType, long userToolIdx, VirtualItemEnchantDAO tool, out eServerError error)
	{
		error = eServerError.ERR_NONE;

		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		// Matching requires both idx and type, and the row is removed from the list outright
		// rather than flagged as deleted.
		VirtualInventoryItem item = db.items.Where(i => (i.idx == userToolIdx && i.item_type.Equals(userToolType))).FirstOrDefault();
		if (item == null)
		{
			error = eServerError.ERR_DB_QUERY;
			return;
		}
		db.items.Remove(item);
		VirtualDB.update(db);

		VirtualUserGameDB gameDB = VirtualUserGameDB.get();
		// sell_price comes from the caller's tool object, not from the removed row.
		gameDB.gold += tool.sell_price;
		VirtualDB.update(gameDB);
	}

	public VirtualInventoryItem readUserToolByItemIdxAndType(int uidx, string itemType, long itemIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		// Sorting by descending idx returns the newest live row when several share the same type
		// and item_idx.
		List<VirtualInventoryItem> items = db.items.Where(i => (i.item_type.Equals(itemType) && i.item_idx == itemIdx && i.deleted.Equals("n"))).OrderByDescending(i => i.idx).ToList();                
		if (items.Count == 0)
		{
			error = eServerError.ERR_USER_ITEM_NOT_EXIST;
			return null;
		}
		return items[0];
	}

	public int readUserToolCountByItemIdxAndType(int uidx, string itemType, long itemIdx, out eServerError error)
	{
		error = eServerError.ERR_NONE;                
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		// Counts unequipped rows without checking the deleted flag; zero matches are reported as
		// ERR_DB_QUERY.
		List<VirtualInventoryItem> items = db.items.Where(i => (i.item_type.Equals(itemType) && i.item_idx == itemIdx && i.equipped.Equals("n"))).ToList();
		if (items.Count == 0) // items.Count 개의 최소값은 1 이어야 한다!
		{
			error = eServerError.ERR_DB_QUERY;
			return 0;
		}
		return items.Count;
	}

	public void evolutionUserTool(int uidx, VirtualInventoryItem userTool, VirtualServerPostToolEvolution.MaterialObject material, out eServerError error)
	{
		error = eServerError.ERR_NONE;
		VirtualUserToolInventoryDB db = VirtualUserToolInventoryDB.get();
		VirtualInventoryItem item = db.items.Where(i => (i.idx == userTool.idx)).FirstOrDefault();
		if (item == null)
		{
			error = eServerError.ERR_DB_QUERY;
			return;
		}
		// The target is upgraded and saved before any material is checked or consumed.
		item.item_idx = material.next_idx;
		item.item_count = (int)material.durability;
		item.max_count = (int)material.durability;
		VirtualDB.update(db);

		if (!string.IsNullOrEmpty(material.item.type) && 0 < material.item.idx)
		{
			if (material.item.type.Equals("reel") || material.item.type.Equals("rod"))
			{
				// Candidate materials are unequipped tools of the same type and item_idx, in list
				// order; the first material.item.count of them are taken, and indexing throws
				// ArgumentOutOfRangeException if fewer exist.
				List<long> userToolIdxs = db.items.Where(i => (i.item_type.Equals(material.item.type) && i.item_idx == material.item.idx && i.equipped.Equals("n"))).Select(i => i.idx).ToList();
				List<long> userToolIdxArray = new List<long>();
				for (int i = 0; i < material.item.count; ++i)
				{
					userToolIdxArray.Add(userToolIdxs[i]);
				}

				for (int j = 0; j < userToolIdxArray.Count; ++j)
				{
					// Each id is resolved again before removal because removing earlier entries
					// changes the list being searched.
					VirtualInventoryItem materialItem = db.items.Where(i => (i.idx == userToolIdxArray[j])).FirstOrDefault();
					if (materialItem != null)
					{
						db.items.Remove(materialItem);
					}
				}
				VirtualDB.update(db);
			}
			else
			{
				VirtualUserItemInventoryDB itemDB = VirtualUserItemInventoryDB.get();
				List<VirtualInventoryItem> items = itemDB.items.Where(i => (i.item_type.Equals(material.item.type) && i.item_idx == material.item.idx)).ToList();
				if (items != null)
				{
					// Every matching stack in the item inventory is reduced by the full count, not
					// just one stack.
					items.ForEach(x => x.item_count -= (int)material.item.count);
				}
				VirtualDB.update(itemDB);
			}
		}

		VirtualUserEvolutionMaterialDB materialDB = VirtualUserEvolutionMaterialDB.get();
		for (int i = 0; i < material.materials.Count; ++i)
		{
			// Materials are matched by material_idx; ids with no row are skipped, and counts are
			// subtracted without a floor.
			VirtualUserEvolutionMaterialDB.EvolutionMaterial materialItem = materialDB.materials.Where(m => (m.material_idx == material.materials[i].idx)).FirstOrDefault();
			if (materialItem != null)
			{
				materialItem.material_count -= material.materials[i].count;
			}
		}
		VirtualDB.update(materialDB);
	}
}
