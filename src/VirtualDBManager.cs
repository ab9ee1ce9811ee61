/*
 * Keeps every loaded data set in memory by key and persists each one to PlayerPrefs as
 * AES-encrypted JSON. getAllDB must run first. For each key it returns the cached object, else
 * decrypts and deserializes the stored copy, else builds a new one through the type's create
 * method. Saves are batched: callers queue a key with addUpdateDB, and updateDB later writes each
 * queued set once and empties the queue. The index helpers all read the CommonDB entry, so they
 * need getAllDB to have loaded it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VirtualDBManager : SA_NonMonoSingleton<VirtualDBManager>
{
    /// <summary>
    /// Loaded data sets by key. Only the add methods fill it, and getDB reads from it.
    /// </summary>
    private Dictionary<String, VirtualDB> m_dbs = new Dictionary<string, VirtualDB>();
    /// <summary>
    /// Keys waiting to be written by updateDB. It is a HashSet, so a set changed many times between
    /// saves is written only once.
    /// </summary>
    private HashSet<String> m_updateDbs = new HashSet<String>();

    public long makeAquariumIdx()
    {
        VirtualCommonDB commondb = getDB<VirtualCommonDB>(VirtualDBKeys.CommonDB);
        return commondb.makeAquariumIdx();
    }

    public long makeWaterTankIdx()
    {
        VirtualCommonDB commondb = getDB<VirtualCommonDB>(VirtualDBKeys.CommonDB);
        return commondb.makeWaterTankIdx();
    }

    public long makeItemIdx()
    {
        VirtualCommonDB commondb = getDB<VirtualCommonDB>(VirtualDBKeys.CommonDB);
        return commondb.makeItemIdx();
    }

    public long makeGiftIdx()
    {
        VirtualCommonDB commondb = getDB<VirtualCommonDB>(VirtualDBKeys.CommonDB);
        return commondb.makeGiftIdx();
    }
    
    private void testAddDB<T>(string key, Action create)
    {
    }

    /// <summary>
    /// Returns the cached object when the key is already loaded; this also keeps Dictionary.Add
    /// from throwing on a repeated key, and the as cast yields null if the cached object is another
    /// type. Otherwise a stored copy is loaded and loadDone lets it rebuild state that JSON does
    /// not carry. Only when nothing is stored is create called with uidx.
    /// </summary>
    private T addDB<T>(int uidx, string key, Func<int, T> create) where T : VirtualDB
    {
        T db = null;

        if (m_dbs.ContainsKey(key))
        {
            return m_dbs[key] as T;
        }

        db = getPlayerPref<T>(key);

        if (db == null)
        {
            db = create(uidx);
        }
        else
        {
            db.loadDone();
        }

        m_dbs.Add(key, db);
        return db;
    }

    /// <summary>
    /// Same lookup order as the other overload, but passes lang to create for types whose new data
    /// takes a language.
    /// </summary>
    private T addDB<T>(int uidx, string lang, string key, Func<int, string, T> create) where T : VirtualDB
    {
        T db = null;

        if (m_dbs.ContainsKey(key))
        {
            return m_dbs[key] as T;
        }

        db = getPlayerPref<T>(key);

        if (db == null)
        {
            db = create(uidx, lang);
        }
        m_dbs.Add(key, db);
        return db;
    }

    /// <summary>
    /// The platform arguments are applied only when the set is created fresh. A stored copy keeps
    /// its saved platform values, and the arguments are ignored.
    /// </summary>
    private VirtualUserPlatformDB addUserPlatformDB(int uidx, string platform, int platform_id, string pf_name, string pf_img)
    {
        string key = VirtualDBKeys.UserPlatformDB;
        VirtualUserPlatformDB db = null;
        if (m_dbs.ContainsKey(key))
        {
            return m_dbs[key] as VirtualUserPlatformDB;
        }

        db = getPlayerPref<VirtualUserPlatformDB>(key);

        if (db == null)
        {
            db = VirtualUserPlatformDB.create(uidx);
            if (db != null)
            {
                db.setPlatform(platform, platform_id, pf_name, pf_img);
            }
        }
        m_dbs.Add(key, db);
        return db;
    }

    /// <summary>
    /// Returns null when the key has not been loaded or the stored object is not a T.
    /// </summary>
    public T getDB<T>(string key) where T : VirtualDB
    {
        VirtualDB db;
        if (m_dbs.TryGetValue(key, out db))
        {
            return db as T;
        }
        return null;
    }

    public void addUpdateDB(string key)
    {
        if (m_updateDbs.Contains(key))
        {
            return;
        }
        m_updateDbs.Add(key);
    }

    /// <summary>
    /// Writes each queued set with the update log label, then clears the queue, so the next call
    /// writes only keys queued after this one.
    /// </summary>
    public void updateDB()
    {
        foreach(var key in m_updateDbs)
        {
            var db = getDB<VirtualDB>(key);
            setPlayerPrefs<VirtualDB>(db, false);
        }
        m_updateDbs.Clear();
    }

    /// <summary>
    /// Calling this again does no harm, because every key already loaded returns early from its add
    /// method. CommonDB is loaded first; the index helpers read from it.
    /// </summary>
    public void getAllDB(int uidx, string lang, string platform, int platform_id, string pf_name, string pf_img)
    {
        addDB<VirtualCommonDB>(uidx, VirtualDBKeys.CommonDB, VirtualCommonDB.create);

        addDB<VirtualUserDB>(uidx, lang, VirtualDBKeys.UserDB, VirtualUserDB.create);

        addUserPlatformDB(uidx, platform, platform_id, pf_name, pf_img);

        addDB<VirtualUserGameDB>(uidx, VirtualDBKeys.UserGameDB, VirtualUserGameDB.create);

        addDB<VirtualUserNotificationDB>(uidx, lang, VirtualDBKeys.UserNotificationDB, VirtualUserNotificationDB.create);

        addDB<VirtualUserAquariumDB>(uidx, VirtualDBKeys.UserAquariumDB, VirtualUserAquariumDB.create);

        addDB<VirtualUserToolInventoryDB>(uidx, VirtualDBKeys.UserToolInventoryDB, VirtualUserToolInventoryDB.create);

        addDB<VirtualUserItemInventoryDB>(uidx, VirtualDBKeys.UserItemInventoryDB, VirtualUserItemInventoryDB.create);

        addDB<VirtualAttendanceEventDB>(uidx, VirtualDBKeys.AttendanceEventDB, VirtualAttendanceEventDB.create);

        addDB<VirtualEventTimeEventDB>(uidx, VirtualDBKeys.EventTimeEventDB, VirtualEventTimeEventDB.create);

        addDB<VirtualUserWaterTankDB>(uidx, VirtualDBKeys.UserWaterTankDB, VirtualUserWaterTankDB.create);

        addDB<VirtualUserGiftBoxDB>(uidx, VirtualDBKeys.UserGiftBoxDB, VirtualUserGiftBoxDB.create);

        addDB<VirtualFishBookDB>(uidx, VirtualDBKeys.FishBookDB, VirtualFishBookDB.create);

        addDB<VirtualUserTotalPaymentClassDB>(uidx, VirtualDBKeys.UserTotalPaymentClassDB, VirtualUserTotalPaymentClassDB.create);

        addDB<VirtualUserEvolutionMaterialDB>(uidx, VirtualDBKeys.UserEvolutionMaterialDB, VirtualUserEvolutionMaterialDB.create);

        addDB<VirtualCouponDB>(uidx, VirtualDBKeys.CouponDB, VirtualCouponDB.create);

        addDB<VirtualPackageDB>(uidx, VirtualDBKeys.PackageDB, VirtualPackageDB.create);

        addDB<VirtualLuckyBoxDB>(uidx, VirtualDBKeys.LuckyBoxDB, VirtualLuckyBoxDB.create);

        addDB<VirtualWeeklyFishesDB>(uidx, VirtualDBKeys.WeeklyFishesDB, VirtualWeeklyFishesDB.create);

        addDB<VirtualLogUserAttendanceRewardDB>(uidx, VirtualDBKeys.LogUserAttendanceRewardDB, VirtualLogUserAttendanceRewardDB.create);
        
        addDB<VirtualLogUserTutorialFinishRewardDB>(uidx, VirtualDBKeys.LogUserTutorialFinishRewardDB, VirtualLogUserTutorialFinishRewardDB.create);

        addDB<VirtualLogUserCaughtFishDB>(uidx, VirtualDBKeys.LogUserCaughtFishDB, VirtualLogUserCaughtFishDB.create);

        addDB<VirtualLogUserFishBookRewardDB>(uidx, VirtualDBKeys.LogUserFishBookRewardDB, VirtualLogUserFishBookRewardDB.create);

        addDB<VirtualLogUserAdsRewardDB>(uidx, VirtualDBKeys.LogUserAdsRewardDB, VirtualLogUserAdsRewardDB.create);

        addDB<VirtualLogUserSNSShareDB>(uidx, VirtualDBKeys.LogUserSNSShareDB, VirtualLogUserSNSShareDB.create);

        addDB<VirtualLogUserPaymentDB>(uidx, VirtualDBKeys.LogUserPaymentDB, VirtualLogUserPaymentDB.create);
    }

    /// <summary>
    /// Reads the string stored under key, decrypts it with the IV and key from AppSettings and
    /// deserializes it with JsonUtility. The add methods treat a null result as no stored data.
    /// JsonUtility fills only public or SerializeField fields, so any other field comes back at its
    /// default.
    /// </summary>
    public T getPlayerPref<T>(string key) where T : VirtualDB
    {
        string str = AES.Decode(PlayerPrefs.GetString(key)
                        , AppSettings.Instance.UserDBCryptoIV
                        , AppSettings.Instance.UserDBCrypotKey);

        return JsonUtility.FromJson<T>(str);
    }

    /// <summary>
    /// The PlayerPrefs key comes from db.dbKey, not from the key the object is cached under.
    /// PlayerPrefs.Save flushes to disk on every call, and isCreate only picks the log label.
    /// </summary>
    private void setPlayerPrefs<T>(T db, bool isCreate) where T : VirtualDB
    {
        string json = JsonUtility.ToJson(db, true);

        string str = AES.Encode(json
                        , AppSettings.Instance.UserDBCryptoIV
                        , AppSettings.Instance.UserDBCrypotKey);

        PlayerPrefs.SetString(db.dbKey, str);
        PlayerPrefs.Save();

        if (isCreate)
        {
            CDebug.logFormat("==========> Create DB[{0}], {1}", db.dbKey, json);
        }
        else
        {
            CDebug.logFormat("//////////> Update DB[{0}], {1}", db.dbKey, json);            
        }
    }

    /// <summary>
    /// Writes the object at once with the create log label, bypassing both the update queue and the
    /// cache.
    /// </summary>
    public void createDB<T>(T db) where T : VirtualDB
    {
        setPlayerPrefs(db, true);
    }
}
