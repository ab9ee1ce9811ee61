/*
 * Tracks lucky box limits: how many free ad opens remain for the day, and when the next free open
 * is allowed. Both times are stored as long ticks, which JsonUtility serializes where it cannot
 * serialize DateTime. checkData refreshes the daily count, isFreeOpen and isAdsOpen report
 * availability, and setNextFreeOpenDate and useAdsFreeCount change state and save it.
 */
using System;
using UnityEngine;

/// <summary>
/// DB에는 광고 시청 횟수와 무료 사용가능 횟수를 카운팅함
/// 뽑기 마다 광고 시청 횟수 갱신
/// </summary>

[Serializable]
public class VirtualLuckyBoxDB : VirtualDB
{
    public override string dbKey { get { return VirtualDBKeys.LuckyBoxDB; } }

    public int lastFreeAdsCount;
    public long freeAdsResetDateTick;
    public long nextFreeOpenDateTick;
    
    public static VirtualLuckyBoxDB create(int uidx)
    {
        VirtualLuckyBoxDB db = new VirtualLuckyBoxDB();
        db.lastFreeAdsCount = TableManager.Instance.GetGlobalInt("luckybox_free_ads_count");
        db.freeAdsResetDateTick = DateTime.Now.Ticks;
        db.setNextFreeOpenDate();

        VirtualDB.create(db);

        return db;
    }

    public static VirtualLuckyBoxDB get()
    {
        return VirtualDB.get<VirtualLuckyBoxDB>(VirtualDBKeys.LuckyBoxDB);
    }

    public void checkData()
    {
        checkResetAdsCount();
    }

    private void checkFreeOpenDate()
    {
        DateTime nextFreeOpenDate = new DateTime(nextFreeOpenDateTick);
        if(nextFreeOpenDate <= DateTime.Now)
        {
            setNextFreeOpenDate();
        }
    }

    /// <summary>
    /// Compares calendar dates, not elapsed time. A tick saved at 23:50 and a check at 00:05 the
    /// next day differ, so the count is restored from luckybox_free_ads_count and saved.
    /// </summary>
    private void checkResetAdsCount()
    {
        DateTime date = new DateTime(freeAdsResetDateTick);
        DateTime savedDay = date.Date;
        DateTime nowDay = DateTime.Now.Date;
        if (savedDay != nowDay)
        {
            freeAdsResetDateTick = DateTime.Now.Ticks;
            lastFreeAdsCount = TableManager.Instance.GetGlobalInt("luckybox_free_ads_count");
            VirtualDB.update(this);
        }
    }

    public bool isFreeOpen()
    {
        DateTime nextFreeOpenDate = new DateTime(nextFreeOpenDateTick);
        return (nextFreeOpenDate <= DateTime.Now);
    }

    public bool isAdsOpen()
    {
        return 0 < lastFreeAdsCount;
    }

    /// <summary>
    /// Sets the next free open to now plus the interval in seconds. An interval of 3600 puts it one
    /// hour ahead.
    /// </summary>
    public void setNextFreeOpenDate()
    {
        int interval = TableManager.Instance.GetGlobalInt("luckybox_free_open_interval");
        nextFreeOpenDateTick = DateTime.Now.AddSeconds(interval).Ticks;
        VirtualDB.update(this);
    }

    /// <summary>
    /// Clamped at zero: with a count of 0, Max(0, -1) keeps it at 0.
    /// </summary>
    public void useAdsFreeCount()
    {
        lastFreeAdsCount = Mathf.Max(0, lastFreeAdsCount - 1);
        VirtualDB.update(this);
    }
}
