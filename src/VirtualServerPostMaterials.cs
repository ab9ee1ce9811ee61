/*
 * Lists what evolving one tool needs and what the user holds. The tool is read by user item index,
 * and its evolution material row is looked up by the tool's type and index. The row's material
 * item is then counted in the user's tool or item inventory. The reply pairs that item and count
 * with every evolution material the user owns.
 */
using System.Collections.Generic;
using UnityEngine;


public class VirtualServerPostMaterials : VirtualServerPost {
	public VirtualServerPostMaterials() : base() {
	}

	/// <summary>
	/// Holds the material item's type, its index and the user's count of it until they are copied
	/// into sc.item.
	/// </summary>
	private class Tool
	{
		public string type;
		public long idx;
		public long count;
	}

	public override string post(string sendPacket) {
		CS_Materials cs = fromJson<CS_Materials> (sendPacket);

		long targetIdx = cs.item_idx;

		eServerError error;
		VirtualUserToolInventoriesDAO virtualUserToolInventoriesRepository = new VirtualUserToolInventoriesDAO ();
		VirtualInventoryItem virtualInventoryItem = virtualUserToolInventoriesRepository.readUserToolByIdx(cs.uidx, targetIdx, out error);
		if(isFail(error))
		{
			return toError (error);
		}

		VirtualEvolutionMaterialsDAO virtualEvolutionMaterialsRepository = new VirtualEvolutionMaterialsDAO ();
		TBEvolutionMaterial tbEvolutionMaterial = virtualEvolutionMaterialsRepository.readEvolutionMaterialsByTypeAndIdx (cs.uidx, virtualInventoryItem.item_type, virtualInventoryItem.item_idx, out error);
		if(isFail(error))
		{
			return toError (error);
		}

		string materialType = tbEvolutionMaterial.MaterialItemList.MaterialItemType;
		long materialIdx = tbEvolutionMaterial.MaterialItemList.MaterialItemIdx;

		Tool tool = new Tool ();
		// A material with an empty type or an index of 0 or less is reported as an empty type with
		// index and count 0.
		if(!string.IsNullOrEmpty(materialType) && 0 < materialIdx) {
			if(materialType.Equals("rod") || materialType.Equals("reel")) {
				// Rod and reel materials are counted in the tool inventory. Other types use the
				// item_count of the matching item inventory row.
				int toolCount = virtualUserToolInventoriesRepository.readUserToolCountByItemIdxAndType (cs.uidx, materialType, materialIdx, out error);
				if(isFail (error))
				{
					return toError (error);
				}

				tool.type = materialType;
				tool.idx = materialIdx;
				tool.count = toolCount;
			} else {
				VirtualUserItemInventoriesDAO virtualItemInventoriesRepository = new VirtualUserItemInventoriesDAO ();
				VirtualInventoryItem virtualItemInventory = virtualItemInventoriesRepository.readUserItemByItemIdxAndType (cs.uidx, materialType, materialIdx);

				tool.type = materialType;
				tool.idx = materialIdx;
				// A missing item row counts as 0 instead of failing the request.
				if(virtualItemInventory == null) {
					tool.count = 0;
				} else {
					tool.count = virtualItemInventory.item_count;
				}
			}
		} else {
			tool.type = string.Empty;
			tool.idx = 0;
			tool.count = 0;
		}

		VirtualUserEvolutionMaterialsDAO virtualUserEvolutionMaterialRepository = new VirtualUserEvolutionMaterialsDAO ();
		List<VirtualUserEvolutionMaterialDB.EvolutionMaterial> evolutionMaterials = virtualUserEvolutionMaterialRepository.readUserEvolutionMaterials (cs.uidx);

		SC_Materials sc = new SC_Materials ();
		
		sc.item.type = tool.type;
		sc.item.idx = tool.idx;
		sc.item.count = tool.count;
		
		foreach (VirtualUserEvolutionMaterialDB.EvolutionMaterial evolutionMaterial in evolutionMaterials) {
			SC_Materials.Material material = new SC_Materials.Material();
			material.material_idx = evolutionMaterial.material_idx;
			material.material_count = evolutionMaterial.material_count;
			
			sc.materials.Add (material);
		}
		
		return toJson (sc);
	}
}
