/*
 * Looks up the evolution material row for an item type and index; a missing row gives
 * ERR_CAN_NOT_EVOLVE_ITEM and null.
 */
using UnityEngine;

public class VirtualEvolutionMaterialsDAO
{
	public TBEvolutionMaterial readEvolutionMaterialsByTypeAndIdx(
		int uidx,
		string itemType,
		long itemIdx,
		out eServerError error)
	{
		error = eServerError.ERR_NONE;
		TBEvolutionMaterial evolutionMaterial = TableManager.Instance.GetEvolutionMaterial(itemType, itemIdx);
		if (evolutionMaterial == null)
		{
			error = eServerError.ERR_CAN_NOT_EVOLVE_ITEM;
			return null;
		}

		return evolutionMaterial;

	}
}
