/*
 * Logs which tutorial steps a user was rewarded for, as a list of user index and step pairs that
 * create starts empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VirtualLogUserTutorialFinishRewardDB : VirtualDB
{
    public override string dbKey
    {
        get { return VirtualDBKeys.LogUserTutorialFinishRewardDB; }
    }

    [Serializable]
    public class FinishReward
    {
        public int user_idx;
        public int tutorial_step;
    }

    public List<FinishReward> finishRewards;
    public static VirtualLogUserTutorialFinishRewardDB create(int uidx)
    {
        VirtualLogUserTutorialFinishRewardDB db = new VirtualLogUserTutorialFinishRewardDB();
        db.finishRewards = new List<FinishReward>();
        VirtualDB.create(db);
        return db;
    }

    public static VirtualLogUserTutorialFinishRewardDB get()
    {
        return VirtualDB.get<VirtualLogUserTutorialFinishRewardDB>(VirtualDBKeys.LogUserTutorialFinishRewardDB);
    }

    /// <summary>
    /// Appends without checking for an existing step and without saving; persisting is left to the
    /// caller.
    /// </summary>
    public void insert(FinishReward finishReward)
    {
        this.finishRewards.Add(finishReward);
    }
}
