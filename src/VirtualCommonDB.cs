/*
 * Holds counters that hand out sequential index values for aquariums, water tanks, items and
 * gifts, along with a client version. create starts every counter at 0. Each make method
 * increments its counter, queues the record through VirtualDB.update and returns the new value, so
 * the first call after create returns 1.
 */
using UnityEngine;

[System.Serializable]
public class VirtualCommonDB : VirtualDB
{
	public long aquariumIdx;
	public long waterTankIdx;
	public long itemIdx;
	public long giftIdx;
	public string clientVersion = string.Empty;


	public override string dbKey
	{
		get
		{
			return "CommonDB";
		}
	}


	public static VirtualCommonDB create(int uidx)
	{
		var db = new VirtualCommonDB();
		db.aquariumIdx = 0;
		db.waterTankIdx = 0;
		db.itemIdx = 0;
		db.giftIdx = 0;
		// Records AppSettings.Instance.CurrentBuild.version as it is at the moment this record is
		// first created.
		db.clientVersion = AppSettings.Instance.CurrentBuild.version;

		create<VirtualCommonDB>(db);

		return db;
	}

	public static VirtualCommonDB get()
	{
		return get<VirtualCommonDB>("CommonDB") as VirtualCommonDB;
	}

	public long makeAquariumIdx()
	{
		aquariumIdx++;
		VirtualDB.update(this);
		return aquariumIdx;
	}

	public long makeWaterTankIdx()
	{
		waterTankIdx++;
		VirtualDB.update(this);
		return waterTankIdx;
	}
	public long makeItemIdx()
	{
		itemIdx++;
		VirtualDB.update(this);
		return itemIdx;
	}
	public long makeGiftIdx()
	{
		giftIdx++;
		VirtualDB.update(this);
		return giftIdx;
	}
}
