/*
 * Holds an id and language under the key UserNotificationDB, using the same create and get pattern
 * as the user record but stored separately.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VirtualUserNotificationDB : VirtualDB
{
	public int id;
	public string lang;
	
	public override string dbKey { get { return "UserNotificationDB"; }}
	
	public static VirtualUserNotificationDB create(int id, string lang )
	{
		VirtualUserNotificationDB db = new VirtualUserNotificationDB();
		db.id 	= id;
		db.lang = lang;
		VirtualDB.create( db );
		return db;
	}
	
	public static VirtualUserNotificationDB get()
	{
		return VirtualDB.get<VirtualUserNotificationDB>("UserNotificationDB");
	}	
}
