/*
 * Keeps a list of used integer indexes under the key "CouponDB". create sets usedIdx to an empty
 * list, not null, before registering the record.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class VirtualCouponDB : VirtualDB
{
	public List<int> usedIdx;

	public override string dbKey
	{
		get
		{
			return "CouponDB";
		}
	}

	public static VirtualCouponDB get()
	{
		return get<VirtualCouponDB>("CouponDB") as VirtualCouponDB;
	}

	public static VirtualCouponDB create(int uidx)
	{
		VirtualCouponDB db = new VirtualCouponDB ();

		db.usedIdx = new List<int> ();

		create<VirtualCouponDB> (db);

		return db;
	}
}
