/*
 * Keeps a serialized log of caught fish grouped by map, plus one in-memory slot holding a single
 * fish. saveTempCaughtFish fills the slot, readTempCaughtFish hands out a copy and
 * deleteTempCaughtFish empties it. A fish_idx of zero means the slot is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VirtualLogUserCaughtFishDB : VirtualDB
{
    public override string dbKey { get { return VirtualDBKeys.LogUserCaughtFishDB; } }

    [Serializable]
    public class Fish
    {
        public int map_idx;
        [Serializable]
        public class Info
        {
            public int user_idx;
            public long fish_idx;
            public int size;
            public int grade;
            public long fish_grade_idx;
            public int caught_count;
            public int map_idx;
        }

        public List<Info> infos = new List<Info>();
    }

    public List<Fish> fishes;

    /// <summary>
    /// This field is private and has no SerializeField, so JsonUtility neither saves nor loads it.
    /// A loaded copy starts with it null, and loadDone recreates it empty, so a pending fish does
    /// not survive a reload.
    /// </summary>
    SC_FishingThrow.Fish tempCaughtFish;

    public static VirtualLogUserCaughtFishDB create(int uidx)
    {
        VirtualLogUserCaughtFishDB db = new VirtualLogUserCaughtFishDB();
        db.fishes = new List<Fish>();
        db.tempCaughtFish = new SC_FishingThrow.Fish();
        VirtualDB.create(db);
        return db;
    }

    public static VirtualLogUserCaughtFishDB get()
    {
        return VirtualDB.get<VirtualLogUserCaughtFishDB>(VirtualDBKeys.LogUserCaughtFishDB);
    }

    public override void loadDone()
    {
        tempCaughtFish = new SC_FishingThrow.Fish();
    }


    /// <summary>
    /// Copies field by field, so later changes to the caller's object do not reach the slot. A fish
    /// whose fish_idx is 0 leaves the slot reading as empty.
    /// </summary>
    public void saveTempCaughtFish(SC_FishingThrow.Fish fish)
    {
        tempCaughtFish.fish_grade_idx = fish.fish_grade_idx;
        tempCaughtFish.fish_type = fish.fish_type;
        tempCaughtFish.fish_idx = fish.fish_idx;
        tempCaughtFish.grade = fish.grade;
        tempCaughtFish.size = fish.size;
        tempCaughtFish.exp = fish.exp;
        tempCaughtFish.gold = fish.gold;
        tempCaughtFish.grow_time = fish.grow_time;
        tempCaughtFish.map_idx = fish.map_idx;
    }

    /// <summary>
    /// Resetting fish_idx to 0 is what makes readTempCaughtFish return null afterwards.
    /// </summary>
    public void deleteTempCaughtFish(int uidx)
    {
        tempCaughtFish.fish_grade_idx = 0;
        tempCaughtFish.fish_type = string.Empty;
        tempCaughtFish.fish_idx = 0;
        tempCaughtFish.grade = 0;
        tempCaughtFish.size = 0;
        tempCaughtFish.exp = 0;
        tempCaughtFish.gold = 0;
        tempCaughtFish.grow_time = 0;
        tempCaughtFish.map_idx = 0;
    }

    /// <summary>
    /// Returns a copy, so callers cannot change the slot directly; null when no fish is pending.
    /// </summary>
    public SC_FishingThrow.Fish readTempCaughtFish()
    {
        // fish_idx 0 is the empty marker, so a fish with index 0 cannot be told apart from no
        // fish.
        if (tempCaughtFish.fish_idx == 0)
        {
            return null;
        }

        return new SC_FishingThrow.Fish()
        {
            fish_grade_idx = tempCaughtFish.fish_grade_idx,
            fish_type = tempCaughtFish.fish_type,
            fish_idx = tempCaughtFish.fish_idx,
            grade = tempCaughtFish.grade,
            size = tempCaughtFish.size,
            exp = tempCaughtFish.exp,
            gold = tempCaughtFish.gold,
            grow_time = tempCaughtFish.grow_time,
            map_idx = tempCaughtFish.map_idx
        };
    }
}
