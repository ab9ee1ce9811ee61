/*
 * Returns every evolution material the user owns as index and count pairs, in the order the DAO
 * returns them. When the user owns none, the reply has no materials.
 */
using System.Collections.Generic;
using UnityEngine;


public class VirtualServerPostMaterialsAll : VirtualServerPost {
	public VirtualServerPostMaterialsAll() : base() {
	}
	
	public override string post(string sendPacket) {
		CS_MaterialsAll cs = fromJson<CS_MaterialsAll> (sendPacket);
		VirtualUserEvolutionMaterialsDAO virtualUserEvolutionMaterialRepository = new VirtualUserEvolutionMaterialsDAO ();
		
		List<VirtualUserEvolutionMaterialDB.EvolutionMaterial> evolutionMaterials = virtualUserEvolutionMaterialRepository.readUserEvolutionMaterials (cs.uidx);
		
		SC_MaterialsAll sc = new SC_MaterialsAll ();
		// Each stored material becomes one reply entry with no filtering, so a row with count 0 is
		// sent as well.
		foreach (VirtualUserEvolutionMaterialDB.EvolutionMaterial evolutionMaterial in evolutionMaterials) {
			SC_MaterialsAll.Material material = new SC_MaterialsAll.Material();
			material.material_idx = evolutionMaterial.material_idx;
			material.material_count = evolutionMaterial.material_count;
			
			sc.materials.Add (material);
		}

		return toJson (sc);
	}
}
