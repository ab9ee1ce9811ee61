/*
 * Stores the user's aquarium list under the key UserAquariumDB. create seeds the list with one
 * aquarium built from table entry 1, then registers the record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VirtualUserAquariumDB: VirtualDB
{
	[System.Serializable]
	public class Aquarium
	{
		/// <summary>
		/// The 1 is only a default; createAquarium replaces it with an index issued by the manager.
		/// </summary>
		public long idx = 1;
		public int user_idx;
		public long aquarium_idx;
		public int scale;
		public int cur_scale;
		public string is_master = "n";
		public string updated;
		public string created;
	}
	
	
	public List<Aquarium>	aquariums;
	
	
	public override string dbKey { get { return "UserAquariumDB"; }}
	
	public static VirtualUserAquariumDB create(int id)
	{
		VirtualUserAquariumDB db = new VirtualUserAquariumDB();
		db.aquariums	= new List<Aquarium>();
		Aquarium aquarium = createAquarium(1);
		db.aquariums.Add( aquarium );
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserAquariumDB get()
	{
		return VirtualDB.get<VirtualUserAquariumDB>("UserAquariumDB");
	}
	
	/// <summary>
	/// Scale comes from the table entry of the passed aquarium_idx; the unique idx
	/// comes from the manager counter.
	/// </summary>
	public static Aquarium createAquarium( long aquarium_idx )
	{
		TBAquarium tb = TableManager.Instance.GetAquarium( aquarium_idx );
		
		Aquarium aquarium = new Aquarium();
		aquarium.idx		=  VirtualDBManager.Instance.makeAquariumIdx();
		aquarium.aquarium_idx= aquarium_idx;
		// The table value is truncated to int. cur_scale starts at 0 and the aquarium is not
		// marked as master.
		aquarium.scale		= (int)tb.DefaultScale;
		aquarium.cur_scale	= 0;
		aquarium.is_master	= "n";
		// The date is stored as local time in the current culture's text format.
		aquarium.created	= DateTime.Now.ToString();
		
		return aquarium;
		
	}
	
	public class EmptyUserAquarium
	{
		public long	idx;
		public int scale;
	}
}
