/*
 * Defines the string keys that name each persisted data set. Each value is also the PlayerPrefs
 * key that set is saved and loaded under, because VirtualDBManager writes with db.dbKey and reads
 * by these keys. getDBKeys hands out a subset of them as a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualDBKeys
{
    /// <summary>
    /// Changing any of these values makes previously saved data unreachable, since the string
    /// itself is the storage key.
    /// </summary>
    public const string CommonDB = "CommonDB";
    public const string UserDB = "UserDB";
    public const string UserGameDB = "UserGameDB";
    public const string UserPlatformDB = "UserPlatformDB";
    public const string UserNotificationDB = "UserNotificationDB";
    public const string UserAquariumDB = "UserAquariumDB";
    public const string UserToolInventoryDB = "UserToolInventoryDB";
    public const string UserItemInventoryDB = "UserItemInventoryDB";
    public const string UserWaterTankDB = "UserWaterTankDB";
    public const string AttendanceEventDB = "AttendanceEventDB";
    public const string EventTimeEventDB = "EventTimeEventDB";
    public const string UserGiftBoxDB = "UserGiftBoxDB";
    public const string FishRareProbabilityDB = "FishRareProbabilityDB";
    public const string FishBookDB = "FishBookDB";
    public const string UserTotalPaymentClassDB = "UserTotalPaymentClassDB";
    public const string UserEvolutionMaterialDB = "UserEvolutionMaterialDB";
    public const string CouponDB = "CouponDB";
    public const string PackageDB = "PackageDB";
    public const string LuckyBoxDB = "LuckyBoxDB";
    public const string WeeklyFishesDB = "WeeklyFishesDB";
    public const string LogUserAttendanceRewardDB = "LogUserAttendanceRewardDB";
    public const string LogUserTutorialFinishRewardDB = "LogUserTutorialFinishRewardDB";
    public const string LogUserCaughtFishDB = "LogUserCaughtFishDB";
    public const string LogUserFishBookRewardDB = "LogUserFishBookRewardDB";
    public const string LogUserAdsRewardDB = "LogUserAdsRewardDB";
    public const string LogUserSNSShareDB = "LogUserSNSShareDB";
    public const string LogUserPaymentDB = "LogUserPaymentDB";
    
    /// <summary>
    /// Builds a new list on each call, so a caller can change it without affecting other callers.
    /// It leaves out CommonDB and most Log keys, so it is not the set of keys getAllDB loads.
    /// </summary>
    public static List<string> getDBKeys()
    {
        return new List<string>()
        {
              UserDB
            , UserGameDB
            , UserPlatformDB
            , UserNotificationDB
            , UserAquariumDB
            , UserToolInventoryDB
            , UserItemInventoryDB
            , UserWaterTankDB
            , LogUserAttendanceRewardDB
            , AttendanceEventDB
            , EventTimeEventDB
            , UserGiftBoxDB
            , LogUserAttendanceRewardDB
            , LogUserTutorialFinishRewardDB
        };
    }
}
