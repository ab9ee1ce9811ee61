/*
 * Evolves a rod or reel into its next stage. It reads the tool and its evolution row, collects the
 * requirements into a MaterialObject, and confirms the user holds every required item and
 * material. It then passes the tool and that object to evolutionUserTool. Each lookup or check
 * writes outEsError and returns toError at the first failure, so the evolution runs only after
 * every requirement is met.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Global;

public class VirtualServerPostToolEvolution : VirtualServerPost
{
	public override string post(string sendPacket)
	{
		CS_ToolEvolution cs_ToolEvolution = fromJson<CS_ToolEvolution>(sendPacket);
		long item_idx = cs_ToolEvolution.item_idx;

		eServerError outEsError;

		VirtualUserToolInventoriesDAO vutvDao = new VirtualUserToolInventoriesDAO();
		VirtualInventoryItem tool = vutvDao.readUserToolByIdx(cs_ToolEvolution.uidx, item_idx, out outEsError);
		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		// Only rod and reel tools may evolve; any other type is rejected before the evolution
		// table is read.
		if (!tool.item_type.Equals("rod") && !tool.item_type.Equals("reel"))
		{
			return toError(eServerError.ERR_CAN_NOT_EVOLVE_ITEM);
		}

		VirtualEvolutionMaterialsDAO vemDao =  new VirtualEvolutionMaterialsDAO();
		TBEvolutionMaterial tbEvolutionMat = vemDao.readEvolutionMaterialsByTypeAndIdx(cs_ToolEvolution.uidx, tool.item_type, tool.item_idx, out outEsError);
		if (isFail(outEsError))
		{
			return toError(outEsError);
		}

		MaterialObject request = new MaterialObject();

		// A NextIdx of 0 marks a tool that has no next stage.
		if (tbEvolutionMat.NextIdx == 0)
		{
			return toError(eServerError.ERR_CAN_NOT_EVOLVE_ITEM);
		}
		request.next_idx = tbEvolutionMat.NextIdx;

		// The extra item requirement is copied only when its type is set and its index and count
		// are positive. Otherwise request.item keeps a null type and zero values, which the check
		// below reads as no item needed.
		if(!string.IsNullOrEmpty(tbEvolutionMat.MaterialItemList.MaterialItemType) &&
		   tbEvolutionMat.MaterialItemList.MaterialItemIdx > 0 &&
		   tbEvolutionMat.MaterialItemList.MaterialItemCount > 0)
		{
			request.item.type = tbEvolutionMat.MaterialItemList.MaterialItemType;
			request.item.idx  = tbEvolutionMat.MaterialItemList.MaterialItemIdx;
			request.item.count = tbEvolutionMat.MaterialItemList.MaterialItemCount;
		}

		// Material entries with a zero or negative index or count are skipped, so they are never
		// checked or passed on.
		for(int i = 0; i < tbEvolutionMat.MaterialList.Count; i++)
		{
			if(tbEvolutionMat.MaterialList[i].MaterialIdx > 0 &&
			   tbEvolutionMat.MaterialList[i].MaterialCount > 0)
			{
				MaterialObject.Material material = new MaterialObject.Material();
				material.idx = tbEvolutionMat.MaterialList[i].MaterialIdx;
				material.count = tbEvolutionMat.MaterialList[i].MaterialCount;
				request.materials.Add(material);
			}
		}

		// Durability is read from the enchant table at the next stage's index, not the current
		// one, so the request carries the next stage's value.
		if(tool.item_type.Equals("rod"))
		{
			VirtualRodEnchantsDAO vrvDao = new VirtualRodEnchantsDAO();
			VirtualRodEnchantsDAO.RodEnchant rodEnchant = vrvDao.readRodEnchantByIdx(cs_ToolEvolution.uidx, request.next_idx, out outEsError);
			if (isFail(outEsError))
			{
				return toError(outEsError);
			}
			request.durability = rodEnchant.durability;
		}
		else
		{
			VirtualReelEnchantsDAO vevDao = new VirtualReelEnchantsDAO();
			VirtualReelEnchantsDAO.ReelEnchant reelEnchant = vevDao.readReelEnchantByIdx(cs_ToolEvolution.uidx, request.next_idx, out outEsError);
			if (isFail(outEsError))
			{
				return toError(outEsError);
			}
			request.durability = reelEnchant.durability;
		}

		// Empty branch: no item is required, so there is nothing to check.
		if (string.IsNullOrEmpty(request.item.type) || request.item.idx == 0 || request.item.count == 0)
		{
		}
		else if (request.item.type.Equals("rod") || request.item.type.Equals("reel"))
		{
			// A rod or reel requirement is counted in the tool inventory; for example, needing 2
			// while owning 1 returns the rod or reel shortage error.
			int count = vutvDao.readUserToolCountByItemIdxAndType(cs_ToolEvolution.uidx, request.item.type, request.item.idx, out outEsError);
			if(isFail(outEsError))
			{
				return toError(outEsError);
			}

			if(request.item.count > count)
			{
				if( request.item.type.Equals("rod"))
				{
					return toError(eServerError.ERR_USER_ROD_NOT_ENOUGH);
				}
				else
				{
					return toError(eServerError.ERR_USER_REEL_NOT_ENOUGH);
				}

			}
		}
		else
		{
			// Other item types are read from the item inventory. A missing row counts as not
			// enough, and the error code is chosen by the item type.
			VirtualUserItemInventoriesDAO vuiiDao = new VirtualUserItemInventoriesDAO();
			VirtualInventoryItem item = vuiiDao.readUserItemByItemIdxAndType(cs_ToolEvolution.uidx, request.item.type, request.item.idx);
			if(item == null || item.item_count < request.item.count)
			{
				if(request.item.type == "fish_bait")
				{
					return toError(eServerError.ERR_USER_FISH_BAIT_NOT_ENOUGH);
				}
				else if(request.item.type == "fish_line")
				{
					return toError(eServerError.ERR_USER_FISH_LINE_NOT_ENOUGH);
				}
				else if(request.item.type == "ground_bait")
				{
					return toError(eServerError.ERR_USER_GROUND_BAIT_NOT_ENOUGH);
				}
				else if(request.item.type == "ticket")
				{
					return toError(eServerError.ERR_USER_TICKET_NOT_ENOUGH);
				}
				else
				{
					return toError(eServerError.ERR_USER_ITEM_NOT_ENOUGH);
				}
			}
		}

		VirtualUserEvolutionMaterialsDAO vuemDao = new VirtualUserEvolutionMaterialsDAO();

		// Each material is checked separately in list order, and the first shortage ends the
		// request.
		for(int i = 0; i < request.materials.Count; i++)
		{
			vuemDao.checkUserHasEvolutionMaterial(cs_ToolEvolution.uidx, request.materials[i].idx, request.materials[i].count, out outEsError);
			if(isFail(outEsError))
			{
				return toError(outEsError);
			}
		}

		vutvDao.evolutionUserTool(cs_ToolEvolution.uidx, tool, request, out outEsError);
		if(isFail(outEsError))
		{
			return toError(outEsError);
		}

		SC_ToolEvolution sc_ToolEvolution = new SC_ToolEvolution();
		return toJson(sc_ToolEvolution);
	}

	/// <summary>
	/// Requirements gathered for one evolution: the next stage index, its durability, an optional
	/// item requirement and any number of materials.
	/// </summary>
	public class MaterialObject 
	{
		public long next_idx;
		public long durability;
		public Item item = new Item();
		public List<Material> materials = new List<Material>();
		public class Item 
		{
			public String type;
			public long idx;
			public long count;
		}
		public class Material 
		{
			public long idx;
			public long count;
		}
	}
}
