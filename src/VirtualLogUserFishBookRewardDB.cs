/*
 * Logs fish book rewards as pairs of book index and grade, in a list that create starts empty. get
 * returns the instance VirtualDB.get finds under the LogUserFishBookRewardDB key. No method here
 * adds entries or saves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VirtualLogUserFishBookRewardDB : VirtualDB
{
    public override string dbKey
    {
        get { return VirtualDBKeys.LogUserFishBookRewardDB; }
    }

    [Serializable]
    public class FishBookReward
    {
        public long fish_book_idx;
        public int grade;
    }

    public List<FishBookReward> fishBookRewards;

    public static VirtualLogUserFishBookRewardDB get()
    {
        return VirtualDB.get<VirtualLogUserFishBookRewardDB>(VirtualDBKeys.LogUserFishBookRewardDB);
    }

    public static VirtualLogUserFishBookRewardDB create(int uidx)
    {
        VirtualLogUserFishBookRewardDB db = new VirtualLogUserFishBookRewardDB();
        db.fishBookRewards = new List<FishBookReward>();
        VirtualDB.create(db);
        return db;
    }
}
