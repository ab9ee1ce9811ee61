/*
 * Stores a list of map indexes under the FishBookDB key. create starts the list empty, and get
 * returns the instance VirtualDB.get finds for that key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VirtualFishBookDB : VirtualDB
{
    public override string dbKey { get { return VirtualDBKeys.FishBookDB; } }

    public List<int> newMapIdx;

    public static VirtualFishBookDB get()
    {
        return VirtualDB.get<VirtualFishBookDB>(VirtualDBKeys.FishBookDB);
    }

    public static VirtualFishBookDB create(int uidx)
    {
        VirtualFishBookDB db = new VirtualFishBookDB();
        db.newMapIdx = new List<int>();
        VirtualDB.create(db);

        return db;
    }
}
