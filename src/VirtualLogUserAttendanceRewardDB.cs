/*
 * Tracks one user's attendance rewards: the user index, the week number from getWeekOfYear at
 * creation, and a reward count that starts at zero. supply_date stays null until other code sets
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class VirtualLogUserAttendanceRewardDB : VirtualDB
{
    public override string dbKey
    {
        get
        {
            return VirtualDBKeys.LogUserAttendanceRewardDB;
        }
    }

    public int user_idx;
    public string supply_date;
    public int week;
    public int reward_count;


    public static VirtualLogUserAttendanceRewardDB get()
    {
        return VirtualDB.get<VirtualLogUserAttendanceRewardDB>(VirtualDBKeys.LogUserAttendanceRewardDB);
    }

    public static VirtualLogUserAttendanceRewardDB create(int uidx)
    {
        VirtualLogUserAttendanceRewardDB db = new VirtualLogUserAttendanceRewardDB();

        db.user_idx = uidx;
        db.week = SA_NonMonoSingleton<VirtualServerUtil>.Instance.getWeekOfYear();
        db.reward_count = 0;

        VirtualDB.create(db);
        return db;
    }
}
