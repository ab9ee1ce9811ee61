/*
 * Counts evolution materials per material index under its own key, although it inherits the id and
 * lang fields of VirtualUserDB.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[System.Serializable]
public class VirtualUserEvolutionMaterialDB: VirtualUserDB
{
	[System.Serializable]
	public class EvolutionMaterial
	{
		public long material_idx;
		public long material_count;
	}
	
	public List<EvolutionMaterial> materials;
	
	public override string dbKey { get { return "UserEvolutionMaterialDB"; }}
	
	public static VirtualUserEvolutionMaterialDB create(int uidx)
	{
		VirtualUserEvolutionMaterialDB db = new VirtualUserEvolutionMaterialDB();
		db.materials = new List<EvolutionMaterial>();
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserEvolutionMaterialDB get()
	{
		return VirtualDB.get<VirtualUserEvolutionMaterialDB>("UserEvolutionMaterialDB");
	}
	
	/// <summary>
	/// Merges by material_idx: adding 3 to an entry that holds 5 gives 8, while an unknown index
	/// gets a new entry. The list changes in memory only, since this method makes no
	/// VirtualDB.update call.
	/// </summary>
	public void addItem( long materialIdx, long materialCount )
	{
		EvolutionMaterial material = materials.Where( m=>m.material_idx==materialIdx ).FirstOrDefault();
		
		if ( material == null )
		{
			material				= new EvolutionMaterial();
			material.material_idx	= materialIdx;
			material.material_count	= materialCount;
			
			materials.Add( material );
		}
		else
		{
			material.material_count	+= materialCount;
		}
	}
}
