using System;
using UnityEngine;

/// <summary>
/// Singleton record of the login platform for one user.
/// </summary>
[System.Serializable]
public class VirtualUserPlatformDB : VirtualDB
{
	public int user_idx;
	public string platform;
	public int platform_id;
	public string pf_name;
	public string pf_img;
	
	public override string dbKey { get { return "UserPlatformDB"; }}
	
	public static VirtualUserPlatformDB create(int uidx)
	{
		VirtualUserPlatformDB db = new VirtualUserPlatformDB();
		db.user_idx			= uidx;
		VirtualDB.create( db );
		return db;
	}
	
	/// <summary>
	/// The branch tests the passed _platform_id: when it is 0 the
	/// record becomes a guest with id 1904732 + user_idx and the passed values are ignored.
	/// </summary>
	public void setPlatform( string _platform, int _platform_id, string _pf_name, string _pf_img )
	{
		if ( _platform_id != 0 )
		{
			platform			= _platform;
			platform_id			= _platform_id;
			pf_name				= _pf_name;
			pf_img				= _pf_img;
		}
		else
		{
			platform			= "guest";
			platform_id			= 1904732 + user_idx;
			pf_name				= "Guest";
		}
		VirtualDB.update( this );
	}
	
	public static VirtualUserPlatformDB get()
	{
		return VirtualDB.get<VirtualUserPlatformDB>("UserPlatformDB");
	}
}
