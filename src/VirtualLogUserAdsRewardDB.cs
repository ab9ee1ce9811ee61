/*
 * Records, as strings, when each kind of ad reward and each listed game entry next becomes
 * available. The five fixed dates start at the creation moment, and per-game dates live in
 * moreGames, looked up and upserted by idx. Neither createMoreGames nor setMoreGamesNextDate
 * saves; persisting is left to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class VirtualLogUserAdsRewardDB : VirtualDB
{
    public override string dbKey { get { return VirtualDBKeys.LogUserAdsRewardDB; } }

    public string nextGoldDate;
    public string nextHookDate;
    public string nextCashDate;
    public string nextRouletteDate;
    public string nextFreeGiftDate;

    public List<MoreGames> moreGames = new List<MoreGames>();

    [Serializable]
    public class MoreGames
    {
        public long idx;
        public string nextDate;
    }

    public static VirtualLogUserAdsRewardDB create(int uidx)
    {
        VirtualLogUserAdsRewardDB db = new VirtualLogUserAdsRewardDB();
        // DateTime.ToString uses the current culture's format, so code that parses these strings
        // must use the same culture.
        db.nextGoldDate = System.DateTime.Now.ToString();
        db.nextCashDate = System.DateTime.Now.ToString();
        db.nextHookDate = System.DateTime.Now.ToString();
        db.nextRouletteDate = System.DateTime.Now.ToString();
        db.nextFreeGiftDate = System.DateTime.Now.ToString();

        VirtualDB.create(db);

        return db;
    }

    public static VirtualLogUserAdsRewardDB get()
    {
        return VirtualDB.get<VirtualLogUserAdsRewardDB>(VirtualDBKeys.LogUserAdsRewardDB);
    }

    /// <summary>
    /// Allocates the list only when it is null. An existing list, empty or not, is kept.
    /// </summary>
    public void createMoreGames()
    {
        if(moreGames != null)
        {
            return;
        }
        moreGames = new List<MoreGames>();
    }

    private MoreGames getMoreGames(long idx)
    {
        var moreGame = moreGames.Where(d => d.idx == idx).FirstOrDefault();
        return moreGame;
    }

    public string getMoreGamesNextDate(long idx)
    {
        MoreGames moreGame = getMoreGames(idx);
        if(moreGame == null)
        {
            return null;
        }
        return moreGame.nextDate;
    }

    /// <summary>
    /// Updates the first entry with this idx or appends a new one. Example: on an empty list,
    /// setting idx 7 to A adds one entry, and setting 7 to B then changes that same entry.
    /// </summary>
    public void setMoreGamesNextDate(long idx, string nextDate)
    {
        MoreGames moreGame = getMoreGames(idx);
        if(moreGame == null)
        {
            moreGame = new MoreGames();
            moreGame.idx = idx;
            moreGames.Add(moreGame);
        }
        moreGame.nextDate = nextDate;
    }
}
