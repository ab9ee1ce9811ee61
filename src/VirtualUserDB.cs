/*
 * Holds the user's id and language under the key UserDB. create fills in and registers a record,
 * and get loads it back by that key.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VirtualUserDB : VirtualDB
{
	public int id;
	public string lang;
	
	public override string dbKey { get { return "UserDB"; }}
	
	public static VirtualUserDB create(int id, string lang )
	{
		VirtualUserDB db = new VirtualUserDB();
		db.id 	= id;
		db.lang = lang;
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserDB get()
	{
		return VirtualDB.get<VirtualUserDB>("UserDB");
	}
}
