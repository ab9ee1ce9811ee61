/*
 * Counts shares from zero and stores in updated the start of the creation day, as a
 * culture-formatted string from DateTime.Today. get returns the instance VirtualDB.get finds under
 * this key.
 */
using System;
using UnityEngine;

[Serializable]
public class VirtualLogUserSNSShareDB : VirtualDB
{
    public override string dbKey { get { return VirtualDBKeys.LogUserSNSShareDB; } }

    public int share_count;
    public string updated;

    public static VirtualLogUserSNSShareDB get()
    {
        return VirtualDB.get<VirtualLogUserSNSShareDB>(VirtualDBKeys.LogUserSNSShareDB);
    }

    public static VirtualLogUserSNSShareDB create(int uidx)
    {
        VirtualLogUserSNSShareDB db = new VirtualLogUserSNSShareDB();
        db.share_count = 0;
        db.updated = DateTime.Today.ToString();
        VirtualDB.create(db);
        return db;
    }
}
