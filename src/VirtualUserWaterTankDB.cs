/*
 * Keeps the user's water tank entries under the key UserWaterTankDB. create registers an empty
 * list, and createWaterTank builds new entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class VirtualUserWaterTankDB: VirtualDB
{
	[System.Serializable]
	public class WaterTank
	{
		public int user_idx;
		public long user_aquarium_idx;
		public long fish_grade_idx;
		public long fish_idx;
		public long grade;
		public long exp;
		public int size;
		public long speed;
		public long map_idx;
		public int contest_group_idx;
		public string max_date;
		public string deleted;
		
		/// <summary>
		/// This is only a default; createWaterTank replaces it with an index from the manager.
		/// </summary>
		public long idx = 1;
		public string created;
	}
	
	public List<WaterTank>	waterTanks;
	
	public override string dbKey { get { return "UserWaterTankDB"; }}
	
	public static VirtualUserWaterTankDB create( int uidx )
	{
		VirtualUserWaterTankDB db = new VirtualUserWaterTankDB();
		db.waterTanks	= new List<WaterTank>();
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserWaterTankDB get()
	{
		return VirtualDB.get<VirtualUserWaterTankDB>("UserWaterTankDB");
	}
		
	/// <summary>
	/// Fills in only idx and a creation time as local-time text. The entry is not added to
	/// waterTanks here.
	/// </summary>
	public static WaterTank createWaterTank()
	{
		WaterTank waterTank		= new WaterTank();
		waterTank.idx			= VirtualDBManager.Instance.makeWaterTankIdx();
		waterTank.created		= DateTime.Now.ToString();
		return waterTank;
	}
}
