/*
 * Holds one timed event's item grant and its start and end values as serialized ints. create
 * builds it with every field at zero and passes it to VirtualDB.create.
 */
using System;
using UnityEngine;

[Serializable]
public class VirtualEventTimeEventDB : VirtualDB
{
    public override string dbKey
    {
        get
        {
            return VirtualDBKeys.EventTimeEventDB;
        }
    }

    public int idx;
    public int item_type;
    public int item_idx;
    public int item_count;
    public int start_date;
    public int end_date;

    
    public static VirtualEventTimeEventDB create(int uidx)
    {
        
        VirtualEventTimeEventDB db = new VirtualEventTimeEventDB();
        VirtualDB.create(db);

        return db;
    }
}
