/*
 * Sends game events and purchase revenue to Google Analytics through a singleton MonoBehaviour.
 * Awake puts the build name and version into the analytics settings and turns on testing mode only
 * for the DEV server. Each event method checks IsUse and reads the player level from
 * AppController. It then builds a category, an action and a level label, and sends one event hit
 * inside a try block that logs any exception instead of throwing it. Shop purchases first resolve
 * a readable item name from TableManager. Official store purchases go out as an item hit rather
 * than an event.
 */
using UnityEngine;
using System;
using GoogleAnalyticsV4;

/// <summary>
/// Analytics manager.
/// 
/// https://developers.google.com/analytics/devguides/collection/unity/v3/sdk-api-features
/// </summary>
public class AnalyticsManager : SingletonMonoBehaviour<AnalyticsManager>
{
    public const string CATEGORY_TUTORIAL = "tutorial";
    public const string CATEGORY_TOUR = "tour";
    public const string CATEGORY_CONTEST = "contest";
    public const string ACTION_FAIL = "fail";
    /// <summary>
    /// Prefix of every event label, joined with the player level padded to three digits, so level
    /// 12 gives "user_level_012".
    /// </summary>
    public const string LABEL_LEVEL = "user_level";

    public const string CATEGORY_BUY_SHOP_ITEM = "buy_shop_item";
    /// <summary>
    /// The ad categories get the platform appended, so a platform of "ios" turns this into
    /// "show_reward_ads_ios".
    /// </summary>
    public const string CATEGORY_REWARD_ADS = "show_reward_ads";
    public const string CATEGORY_ADS = "show_ads";

    /// <summary>
    /// Shared by tour and contest retries; the two are told apart only by which index is placed
    /// first in the action.
    /// </summary>
    public const string CATEGORY_RETRY = "retry";

    public const string CATEGORY_ATTENDANCE = "attendance";
    public const string CATEGORY_SHARE = "share";

    /// <summary>
    /// Item names are looked up in this one language, so the same purchase logs the same name
    /// whatever language the player uses.
    /// </summary>
    SupportLanguage m_logLanguage = SupportLanguage.kr;

    #region private methods
    void Awake()
    {
        // The reported version is the build name and version joined by an underscore, so a build
        // "main" at version "1.2" reports "main_1.2".
        GoogleAnalyticsSettings.Instance.AppVersion = AppSettings.Instance.CurrentBuild.m_name + "_" + AppSettings.Instance.CurrentBuild.version;

        // Only the DEV environment turns testing mode on; every other environment sets it off
        // explicitly.
        if (AppSettings.Instance.GetServerEnvironment() == ServerEnvironment.DEV)
        {
            GoogleAnalyticsSettings.Instance.IsTestingModeEnabled = true;
        }
        else
        {
            GoogleAnalyticsSettings.Instance.IsTestingModeEnabled = false;
        }
    }
    #endregion

    //--------------------------------------------
    #region interface methods
    bool IsUse()
    {
        // Fixed at true, so the IsUse guards in the methods below never return early as written.
        return true;
    }


    /// <summary>
    /// Log 만 관리. SendEventHit 의 value 는 숫자여만 하기 때문에 label 에 값을 찍어주어 구분하여 관리하도록 한다
    /// </summary>    
    public void Tutorial(string action, long level)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The action carries the map index padded to three digits. Tour("clear", 5) at level 12 sends
    /// action "clear_005" with label "user_level_012". Indexes over 999 keep all their digits, as
    /// in "clear_1234".
    /// </summary>
    public void Tour(string action, long playMapIdx)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            // Read inside the try, so an exception from the level lookup is logged the same way as
            // a failed send.
            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_TOUR,
                action + "_" + playMapIdx.ToString("D3"),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// Same shape as Tour, with the contest group index padded into the action under the contest
    /// category.
    /// </summary>
    public void Contest(string action, long contestGroupIdx)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_CONTEST,
                action + "_" + contestGroupIdx.ToString("D3"),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The action puts the map index before the fish grade, so RetryTour(3, 21) sends action
    /// "021_003".
    /// </summary>
    public void RetryTour(long fishGradeIdx, long playMapIdx)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }
            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
            CATEGORY_RETRY,
            playMapIdx.ToString("D3") + "_" + fishGradeIdx.ToString("D3"),
            LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
            -1,
                false
            );
    }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// Uses the same retry category as RetryTour with the contest group index first, so
    /// RetryContest(3, 21) also yields "021_003".
    /// </summary>
    public void RetryContest(long fishGradeIdx, long contestGroupIdx)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }
            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_RETRY,
                contestGroupIdx.ToString("D3") + "_" + fishGradeIdx.ToString("D3"),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The item name doubles as the action, so its format decides how purchases group in the
    /// reports.
    /// </summary>
    public void BuyShopItem(string itemType, long itemIdx, long itemCount)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            string name = GetShopBuyItemName(itemType, itemIdx, itemCount);

            // Nothing is sent when the name is empty. That happens for boost items, unrecognized
            // types and table rows that are not found.
            if (string.IsNullOrEmpty(name) == false)
            {
                GoogleAnalytics.Client.SendEventHit(
                CATEGORY_BUY_SHOP_ITEM,
                name,
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
                );
            }
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The count is not padded, so itemType "gold" with count 50 gives action "gold_50".
    /// </summary>
    public void ShowRewardAds(string platform, string itemType, long count)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_REWARD_ADS + "_" + platform,
                itemType + "_" + count.ToString(),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// Differs from ShowRewardAds only by the "_double" suffix on the category, as in
    /// "show_reward_ads_ios_double".
    /// </summary>
    public void ShowDoubleRewardAds(string platform, string itemType, long count)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_REWARD_ADS + "_" + platform + "_double",
                itemType + "_" + count.ToString(),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The ad network name is sent unchanged as the action.
    /// </summary>
    public void ShowAds(string platform, string adCom)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_ADS + "_" + platform,
                adCom,
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The day goes into the action unpadded, so day 7 gives "day_7".
    /// </summary>
    public void ClickAttandanceEvent(long day)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_ATTENDANCE,
                "day_" + day.ToString(),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// The share count goes into the action unpadded, so 3 gives "sharecount_3".
    /// </summary>
    public void ClickShare(long shareCount)
    {
        try
        {
            if (IsUse() == false)
            {
                return;
            }

            long commanderLevel = SingletonMonoBehaviour<AppController>.Instance.Level;

            GoogleAnalytics.Client.SendEventHit(
                CATEGORY_SHARE,
                "sharecount_" + shareCount.ToString(),
                LABEL_LEVEL + "_" + commanderLevel.ToString("D3"),
                -1,
                false
            );
        }
        catch (Exception e)
        {
            CDebug.error(e.ToString());
        }
    }

    /// <summary>
    /// Matches itemType against the enum names of Global.ItemType. Rods and reels are found through
    /// their enchant row first, then the base item, and get the enchant level as a prefix; other
    /// types use their own row. For example, a rod at enchant level 2 whose name string is "Pole",
    /// bought once, gives "+2Pole_1". A missing row leaves the result empty.
    /// </summary>
    string GetShopBuyItemName(string itemType, long itemIdx, long itemCount)
    {
        string ret = string.Empty;

        if (itemType == Global.ItemType.rod.ToString())
        {
            TBRodEnchant enchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
            if (enchant != null)
            {
                TBRod rod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(enchant.RodIdx);
                if (rod != null)
                {
                    ret = "+" + enchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(rod.NameCode, m_logLanguage);
                    string count = "_" + itemCount.ToString();
                    ret = ret + count;
                }
            }

        }
        else if (itemType == Global.ItemType.reel.ToString())
        {
            TBReelEnchant enchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
            if (enchant != null)
            {
                TBReel reel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(enchant.ReelIdx);
                if (reel != null)
                {
                    ret = "+" + enchant.Level.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString(reel.NameCode, m_logLanguage);
                    string count = "_" + itemCount.ToString();
                    ret = ret + count;
                }
            }

        }
        else if (itemType == Global.ItemType.fish_line.ToString())
        {
            TBFishLine tb = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
            if (tb != null)
            {
                ret = SingletonMonoBehaviour<TableManager>.Instance.GetString(tb.NameCode, m_logLanguage);
                string count = "_" + itemCount.ToString();
                ret = ret + count;
            }

        }
        else if (itemType == Global.ItemType.fish_bait.ToString())
        {
            TBFishBait tb = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
            if (tb != null)
            {
                ret = SingletonMonoBehaviour<TableManager>.Instance.GetString(tb.NameCode, m_logLanguage);
                string count = "_" + itemCount.ToString();
                ret = ret + count;
            }

        }
        else if (itemType == Global.ItemType.ground_bait.ToString())
        {
            TBGroundBait tb = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
            if (tb != null)
            {
                ret = SingletonMonoBehaviour<TableManager>.Instance.GetString(tb.NameCode, m_logLanguage);
                string count = "_" + itemCount.ToString();
                ret = ret + count;
            }

        }
        else if (itemType == Global.ItemType.ticket.ToString())
        {
            TBTicket tb = SingletonMonoBehaviour<TableManager>.Instance.GetTicket(itemIdx);
            if (tb != null)
            {
                ret = SingletonMonoBehaviour<TableManager>.Instance.GetString(tb.NameCode, m_logLanguage);
                string count = "_" + itemCount.ToString();
                ret = ret + count;
            }

        }
        else if (itemType == Global.ItemType.boost.ToString())
        {
        }

        return ret;
    }

    /// <summary>
    /// Sends one item hit with quantity 1 and an empty category. It has no try block, so an
    /// exception goes back to the caller; InappPaymentCallBack catches it in its own try.
    /// </summary>
    public void BuyOfficial(string transactionId, string name, string SKU, float price, string currencyCode)
    {
        if (IsUse() == false)
        {
            return;
        }

        GoogleAnalytics.Client.SendItemHit(
            transactionId,
            name,
            SKU,
             price,
            1,
            string.Empty,
            currencyCode
            );
    }

    #endregion
    //--------------------------------------------
    #region mono event methods
    void OnEnable()
    {

    }

    void OnDisable()
    {
    }

    void ChangedTopControllerCallBack(ViewController topController)
    {

    }
    #endregion
    //--------------------------------------------
}
