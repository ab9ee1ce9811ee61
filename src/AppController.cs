/*
 * Keeps the player's account, currency, equipment and timer state in one persistent singleton, and
 * fills that state from server response dictionaries. The Recv methods cast JSON-style IDictionary
 * values straight to long or string and write them through the public properties, so Level's
 * setter also records the previous level. Equipment lives in fixed slot lists that InitEquip
 * rebuilds before SetEquipItem applies server data to them. Request events from GameServer drive
 * the loading indicator and the retry or quit dialogs, while the error handlers turn server codes
 * into localized message boxes. Scene changes go through a loading coroutine, and restarts clear
 * equipment and scheduler callbacks before returning to the Intro scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Zenderex.Network;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

/// <summary>
/// Other code reaches the one live instance through
/// SingletonMonoBehaviour&lt;AppController&gt;.Instance, and this class uses that same path in
/// several handlers instead of this.
/// </summary>
public class AppController : SingletonMonoBehaviour<AppController>
{
    /// <summary>
    /// PlayerPrefs key for the device id. Awake reuses the stored id on later launches instead of
    /// asking the system again, so the id stays fixed once it has been written.
    /// </summary>
    const string SAVE_DEVICE_UNIQUE_ID = "save_device_unique_id";

    [SerializeField]
    private string m_storeUrl;
    private string m_pluginCountryCode;
    /// <summary>
    /// Only this pass-through property reads or writes the backing field. Nothing else in this
    /// class reads the value.
    /// </summary>
    public string pluginCountryCode
    {
        get
        {
            return m_pluginCountryCode;
        }
        set
        {
            m_pluginCountryCode = value;
        }
    }
    [SerializeField]
    private GameMode m_gameMode = GameMode.Tour;
    [SerializeField]
    private bool m_isAutoPlay;
    [SerializeField]
    private bool m_isStartPackage;
    [SerializeField]
    long m_uidx;
    [SerializeField]
    string m_admitCode = string.Empty;
    [SerializeField]
    string m_pfName = string.Empty;
    [SerializeField]
    string m_pfImg = string.Empty;
    /// <summary>
    /// Only the Level setter writes this value. It holds whatever Level was just before the latest
    /// assignment, even when the new value is the same. Because RecvLobby, RecvFishingSell,
    /// RecvFishingWaterTank and RecvItemUseExp all assign Level, a level-up check must read
    /// oldLevel before the next of these responses arrives. For example, Level 4 followed by a sell
    /// response with level 5 leaves oldLevel at 4.
    /// </summary>
    public long oldLevel { get; set; }
    [SerializeField]
    long m_level;
    [SerializeField]
    long m_exp;
    [SerializeField]
    long m_maxExp;
    [SerializeField]
    long m_hook;
    [SerializeField]
    long m_maxHook;
    [SerializeField]
    long m_gold;
    [SerializeField]
    long m_cash;
    [SerializeField]
    long m_bagSize;
    [SerializeField]
    long m_vipLevel;
    [SerializeField]
    long m_vipExp;
    [SerializeField]
    long m_vipMaxExp;
    [SerializeField]
    long m_autoCount;
    [SerializeField]
    long m_MaxAutoCount;
    [SerializeField]
    long m_clearTicketCount;
    [SerializeField]
    long m_retryCount;
    [SerializeField]
    long m_aquariumSpace;
    [SerializeField]
    long m_giftCount;
    [SerializeField]
    long m_messageCount;
    [SerializeField]
    List<long> m_fishBookList = new List<long>();
    [SerializeField]
    long m_maxFish;
    [SerializeField]
    long m_userItemCount;
    [SerializeField]
    long m_userItemBoosterCount = 2;
    [SerializeField]
    long m_itemBoosterMax = 5;    
    [SerializeField]
    List<EquipItem> m_equipItems = new List<EquipItem>();
    [SerializeField]
    List<EquipItem> m_equipItemBoosters = new List<EquipItem>();
    [SerializeField]
    List<EquipTool> m_equipTools = new List<EquipTool>();
    [SerializeField]
    float m_rodAddDamagePercent;
    [SerializeField]
    float m_reelAddDamagePercent;
    [SerializeField]
    float m_feverSkillAddDamagePercent;
    [SerializeField]
    float m_powerSkillAddDamagePercent;
    [SerializeField]
    List<long> m_packageList = new List<long>();
    [SerializeField]
    long m_playMapIdx = 1;
    [SerializeField]
    long m_mapMul = 1;
    [SerializeField]
    long m_mapTide;
    [SerializeField]
    long m_contestGroupIdx;
    [SerializeField]
    long m_contestTicketNormal;
    [SerializeField]
    long m_contestTicketPremium;
    [SerializeField]
    string m_deviceId = string.Empty;
    [SerializeField]
    long m_throwCount = 0;
    [SerializeField]
    long m_tutorialStep = 2;
    [SerializeField]
    string m_serverTime = string.Empty;
    [SerializeField]
    long m_shareCount = -1;
    [SerializeField]
    long m_shareCountMax = -1;
    [SerializeField]
    List<System.Collections.IDictionary> m_shareRewards = new List<System.Collections.IDictionary>();
    [SerializeField]
    long m_attendanceFlag = 1;
    /// <summary>
    /// Lobby-only values: the free-gift flag comes as a number, and last-fishing is true only when
    /// the server sends 1.
    /// </summary>
    long m_activeFreeGift;
    bool m_isLastFishing;
    bool m_isFirstEnterLobby = true;
    [SerializeField]
    long m_pvpIdx = 1;
    [SerializeField]
    bool m_isPvpGamePlay;
    [SerializeField]
    long m_pvpShowChannel = -1;
    /// <summary>
    /// Created once and owned by this controller. The package and lucky box properties expose these
    /// same instances, and RecvLobby refills them in place, so references held elsewhere stay
    /// valid.
    /// </summary>
    Package m_package = new Package();
    LuckyBox m_luckyBox = new LuckyBox();
    /// <summary>
    /// Next-ad times are kept as the raw strings from the lobby response and are not parsed in this
    /// class.
    /// </summary>
    string m_adsNextGoldDate;
    string m_adsNextHookDate;
    string m_adsNextCashDate;
    string m_adsNextRouletteDate;
    /// <summary>
    /// adsShowResultCount is reloaded from the table by resetAdsShowResultCount. The current count
    /// is set by callers and reset to 0 by clearCurAdsShowResultCount.
    /// </summary>
    int m_adsShowResultCount = 0;
    int m_curAdsShowResultCount = 0;

    #region encapsulation
    public string StoreUrl
    {
        get
        {
            return m_storeUrl;
        }
        set
        {
            m_storeUrl = value;
        }
    }

    public GameMode GameMode
    {
        get
        {
            return m_gameMode;
        }
        set
        {
            m_gameMode = value;
        }
    }

    public bool IsAutoPlay
    {
        get
        {
            return m_isAutoPlay;
        }
        set
        {
            m_isAutoPlay = value;
        }
    }

    public bool IsStartPackage
    {
        get
        {
            return m_isStartPackage;
        }
        set
        {
            m_isStartPackage = value;
        }
    }

    public long UIdx
    {
        get
        {
            return m_uidx;
        }
        set
        {
            m_uidx = value;
        }
    }

    public string AdmitCode
    {
        get
        {
            return m_admitCode;
        }
        set
        {
            m_admitCode = value;
        }
    }

    public string PFName
    {
        get
        {
            return m_pfName;
        }
        set
        {
            m_pfName = value;
        }
    }

    public string PFImg
    {
        get
        {
            return m_pfImg;
        }
        set
        {
            m_pfImg = value;
        }
    }

    public long Level
    {
        get
        {
            return m_level;
        }
        set
        {
            // The old value is saved before the overwrite. Swapping these two assignments would
            // make oldLevel equal the new level.
            oldLevel = m_level;
            m_level = value;
        }
    }

    public long Exp
    {
        get
        {
            return m_exp;
        }
        set
        {
            m_exp = value;
        }
    }

    public long MaxExp
    {
        get
        {
            return m_maxExp;
        }
        set
        {
            m_maxExp = value;
        }
    }

    public long Hook
    {
        get
        {
            return m_hook;
        }
        set
        {
            m_hook = value;
        }
    }

    public long MaxHook
    {
        get
        {
            return m_maxHook;
        }
        set
        {
            m_maxHook = value;
        }
    }

    public long Gold
    {
        get
        {
            return m_gold;
        }
        set
        {
            m_gold = value;
        }
    }

    public long Cash
    {
        get
        {
            return m_cash;
        }
        set
        {
            m_cash = value;
        }
    }

    public long BagSize
    {
        get
        {
            return m_bagSize;
        }
        set
        {
            m_bagSize = value;
        }
    }

    public long VipLevel
    {
        get
        {
            return m_vipLevel;
        }
        set
        {
            m_vipLevel = value;
        }
    }

    public long VipExp
    {
        get
        {
            return m_vipExp;
        }
        set
        {
            m_vipExp = value;
        }
    }

    public long VipMaxExp
    {
        get
        {
            return m_vipMaxExp;
        }
        set
        {
            m_vipMaxExp = value;
        }
    }

    public long AutoCount
    {
        get
        {
            return m_autoCount;
        }
        set
        {
            m_autoCount = value;
        }
    }

    public long MaxAutoCount
    {
        get
        {
            return m_MaxAutoCount;
        }
        set
        {
            m_MaxAutoCount = value;
        }
    }

    public long ClearTicketCount
    {
        get
        {
            return m_clearTicketCount;
        }
        set
        {
            m_clearTicketCount = value;
        }
    }

    public long RetryCount
    {
        get
        {
            return m_retryCount;
        }
        set
        {
            m_retryCount = value;
        }
    }

    public long AquariumSpace
    {
        get
        {
            return m_aquariumSpace;
        }
        set
        {
            m_aquariumSpace = value;
        }
    }

    public long GiftCount
    {
        get
        {
            return m_giftCount;
        }
        set
        {
            m_giftCount = value;
        }
    }

    public long MessageCount
    {
        get
        {
            return m_messageCount;
        }
        set
        {
            m_messageCount = value;
        }
    }

    public List<long> FishBookList
    {
        get
        {
            return m_fishBookList;
        }
        set
        {
            m_fishBookList = value;
        }
    }

    public List<long> PackageList
    {
        get
        {
            return m_packageList;
        }
        set
        {
            m_packageList = value;
        }
    }

    public long MaxFish
    {
        get
        {
            return m_maxFish;
        }
        set
        {
            m_maxFish = value;
        }
    }

    public long UserItemCount
    {
        get
        {
            return m_userItemCount;
        }
        set
        {
            m_userItemCount = value;
        }
    }

    public long UserItemBoosterCount
    {
        get
        {
            return m_userItemBoosterCount;
        }
        set
        {
            m_userItemBoosterCount = value;
        }
    }

    public long ItemBoosterMax
    {
        get
        {
            return m_itemBoosterMax;
        }
        set
        {
            m_itemBoosterMax = value;
        }
    }

    public long PlayMapIdx
    {
        get
        {
            return m_playMapIdx;
        }
        set
        {
            m_playMapIdx = value;
        }
    }

    public long MapMul
    {
        get
        {
            return m_mapMul;
        }
        set
        {
            m_mapMul = value;
        }
    }

    public long MapTide
    {
        get
        {
            return m_mapTide;
        }
        set
        {
            m_mapTide = value;
        }
    }

    public long ContestGroupIdx
    {
        get
        {
            return m_contestGroupIdx;
        }
        set
        {
            m_contestGroupIdx = value;
        }
    }

    public long ContestTicketNormal
    {
        get
        {
            return m_contestTicketNormal;
        }
        set
        {
            m_contestTicketNormal = value;
        }
    }

    public long ContestTicketPremium
    {
        get
        {
            return m_contestTicketPremium;
        }
        set
        {
            m_contestTicketPremium = value;
        }
    }

    /// <summary>
    /// Read-only. Only Awake can set the id.
    /// </summary>
    public string DeviceId
    {
        get
        {
            return m_deviceId;
        }
    }

    public long ThrowCount
    {
        get
        {
            return m_throwCount;
        }
        set
        {
            m_throwCount = value;
        }
    }

    public long TutorialStep
    {
        get
        {
            return m_tutorialStep;
        }
        set
        {
            m_tutorialStep = value;
        }
    }

    /// <summary>
    /// Returns null when the index is outside the list rather than throwing, so callers must check
    /// for null. With the three default slots, valid indexes are 0 to 2.
    /// </summary>
    public EquipItem GetEquipItem(int index)
    {
        if (index < 0 || index > m_equipItems.Count - 1)
        {
            return null;
        }

        return m_equipItems[index];
    }

    /// <summary>
    /// Matches by exact, case-sensitive string equality with the enum name, for example
    /// Global.ItemType.fish_bait.ToString(). Returns the first match, or null if no slot has that
    /// type.
    /// </summary>
    public EquipItem GetEquipItem(string itemType)
    {
        for (int i = 0; i < m_equipItems.Count; i++)
        {
            if (m_equipItems[i].ItemType == itemType)
            {
                return m_equipItems[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Same bounds rule as GetEquipItem: with the default rod and reel slots, only 0 and 1 return a
    /// tool.
    /// </summary>
    public EquipTool GetEquipTool(int index)
    {
        if (index < 0 || index > m_equipTools.Count - 1)
        {
            return null;
        }

        return m_equipTools[index];
    }

    public EquipTool GetEquipTool(string itemType)
    {
        for (int i = 0; i < m_equipTools.Count; i++)
        {
            if (m_equipTools[i].ItemType == itemType)
            {
                return m_equipTools[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Walks the booster slots until the position equals index. It returns that slot, or null when
    /// index is negative or not below the slot count, which matches a plain bounds-checked lookup.
    /// </summary>
    public EquipItem GetEquipBooster(int index)
    {
        for (int i = 0; i < m_equipItemBoosters.Count; i++)
        {
            if (index == i)
            {
                return m_equipItemBoosters[i];
            }
        }

        return null;
    }

    /// <summary>
    /// These have getters only, so only this class can change the damage modifiers.
    /// </summary>
    public float RodAddDamagePercent
    {
        get
        {
            return m_rodAddDamagePercent;
        }
    }

    public float ReelAddDamagePercent
    {
        get
        {
            return m_reelAddDamagePercent;
        }
    }

    public float PowerSkillAddDamagePercent
    {
        get
        {
            return m_powerSkillAddDamagePercent;
        }
    }

    public float FeverSkillAddDamagePercent
    {
        get
        {
            return m_feverSkillAddDamagePercent;
        }
    }

    public string ServerTime
    {
        get
        {
            return m_serverTime;
        }
        set
        {
            m_serverTime = value;
        }
    }

    public long ShareCount
    {
        get
        {
            return m_shareCount;
        }
        set
        {
            m_shareCount = value;
        }
    }

    public long ShareCountMax
    {
        get
        {
            return m_shareCountMax;
        }
        set
        {
            m_shareCountMax = value;
        }
    }

    public List<System.Collections.IDictionary> ShareRewards
    {
        get
        {
            return m_shareRewards;
        }
        set
        {
            m_shareRewards = value;
        }
    }

    public long AttendanceFlag
    {
        get
        {
            return m_attendanceFlag;
        }
        set
        {
            m_attendanceFlag = value;
        }
    }

    public long PvpIdx
    {
        get
        {
            return m_pvpIdx;
        }
        set
        {
            m_pvpIdx = value;
        }
    }

    public bool IsPvpGamePlay
    {
        get
        {
            return m_isPvpGamePlay;
        }
        set
        {
            m_isPvpGamePlay = value;
        }
    }

    public long PvpShowChannel
    {
        get
        {
            return m_pvpShowChannel;
        }
        set
        {
            m_pvpShowChannel = value;
        }
    }

    public Package package
    {
        get
        {
            return m_package;
        }
    }

    public LuckyBox luckyBox
    {
        get
        {
            return m_luckyBox;
        }
    }

    public long ActiveFreeGift
    {
        get
        {
            return m_activeFreeGift;
        }

        set
        {
            m_activeFreeGift = value;
        }
    }

    public bool isLastFishing
    {
        get
        {
            return m_isLastFishing;
        }

        set
        {
            m_isLastFishing = value;
        }
    }

    public bool isFirstEnterLobby
    {
        set
        {
            m_isFirstEnterLobby = value;
        }
        get
        {
            return m_isFirstEnterLobby;
        }
    }

    public string adsNextGoldDate
    {
        get
        {
            return m_adsNextGoldDate;
        }

        set
        {
            m_adsNextGoldDate = value;
        }
    }

    public string adsNextHookDate
    {
        get
        {
            return m_adsNextHookDate;
        }

        set
        {
            m_adsNextHookDate = value;
        }
    }

    public string adsNextCashDate
    {
        get
        {
            return m_adsNextCashDate;
        }

        set
        {
            m_adsNextCashDate = value;
        }
    }

    public string adsNextRouletteDate
    {
        get
        {
            return m_adsNextRouletteDate;
        }

        set
        {
            m_adsNextRouletteDate = value;
        }
    }

    /// <summary>
    /// No setter; the value only changes through resetAdsShowResultCount.
    /// </summary>
    public int adsShowResultCount
    {
        get
        {
            return m_adsShowResultCount;
        }
    }

    public int curAdsShowResultCount
    {
        get
        {
            return m_curAdsShowResultCount;
        }

        set
        {
            m_curAdsShowResultCount = value;
        }
    }

    #endregion encapsulation

    #region Unity
    /// <summary>
    /// Each slot list is filled only when it is empty, so slots already serialized in the scene are
    /// kept as they are. The defaults match what InitEquip builds, so any later rebuild produces
    /// the same layout.
    /// </summary>
    void Awake()
    {
        if (m_equipItems.Count == 0)
        {
            m_equipItems.Add(new EquipItem(Global.ItemType.fish_line.ToString(), false));
            m_equipItems.Add(new EquipItem(Global.ItemType.fish_bait.ToString(), false));
            m_equipItems.Add(new EquipItem(Global.ItemType.ground_bait.ToString(), false));
        }

        if (m_equipTools.Count == 0)
        {
            m_equipTools.Add(new EquipTool(Global.ItemType.rod.ToString(), false));
            m_equipTools.Add(new EquipTool(Global.ItemType.reel.ToString(), false));
        }

        if (m_equipItemBoosters.Count == 0)
        {
            for (int i = 0; i < ItemBoosterMax; i++)
            {
                m_equipItemBoosters.Add(new EquipItem(Global.ItemType.boost.ToString(), false));
            }
        }

        // GetString returns the given default when the key is absent. In that case the system
        // identifier is used instead.
        string saved_unique_identifier = PlayerPrefs.GetString(SAVE_DEVICE_UNIQUE_ID, string.Empty);
        if (saved_unique_identifier != string.Empty)
        {
            m_deviceId = saved_unique_identifier;
        }
        else
        {            
            m_deviceId = SystemInfo.deviceUniqueIdentifier;
        }

        // The id is written back and saved on every launch, so the first identifier chosen becomes
        // permanent for this install.
        PlayerPrefs.SetString(SAVE_DEVICE_UNIQUE_ID, m_deviceId);
        PlayerPrefs.Save();

        // Debug builds log the stored id beside the live system id, which shows whether the
        // identifier reported by the system has changed since it was first saved.
        if (AppSettings.Instance.IsDebug)
        {
            Debug.Log("saved_unique_identifier: " + m_deviceId);
            Debug.Log("get_unique_identifier: " + SystemInfo.deviceUniqueIdentifier);
            if (m_deviceId == SystemInfo.deviceUniqueIdentifier)
            {
                Debug.Log("check_unique_identifier: equal");
            }
            else
            {
                Debug.Log("check_unique_identifier: not equal");
            }
        }
    }

    /// <summary>
    /// The GameServer request events are reached through the type name, so they are static. Every
    /// handler added here is removed in OnDestroy, so a destroyed controller is not kept alive or
    /// called.
    /// </summary>
    public void Start()
    {
        GameServer.onRequestStartCallBack += RequestStartCallBack;
        GameServer.onRequestEndCallBack += RequestEndCallBack;
        GameServer.onRequestWWWFailCallBack += RequestWWWFailCallBack;
    }

    public void OnDestroy()
    {
        GameServer.onRequestStartCallBack -= RequestStartCallBack;
        GameServer.onRequestEndCallBack -= RequestEndCallBack;
        GameServer.onRequestWWWFailCallBack -= RequestWWWFailCallBack;
    }
    #endregion Unity

    #region common
    /// <summary>
    /// Passes the server's showIndicator flag through unchanged. The view manager decides what a
    /// false value shows.
    /// </summary>
    public void RequestStartCallBack(bool showIndicator)
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowRequestIndicator(showIndicator);
    }

    public void RequestEndCallBack()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.StopRequestIndicator();
    }

    /// <summary>
    /// Shown when a web request fails at the transport level. OK retries the same request through
    /// GameServer, and Cancel goes to the quit flow. Debug builds put the raw error text above the
    /// localized reconnect text.
    /// </summary>
    public void RequestWWWFailCallBack(string error)
    {
        UIMessageBoxController.DelegateOk onOk = delegate ()
        {
            SingletonMonoBehaviour<GameServer>.Instance.RetryRequest();
        };

        UIMessageBoxController.DelegateCancel onQuit = delegate ()
        {
            SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
        };

        // 로컬 메세지
        string message_error = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string connect_description = string.Empty;
        if (AppSettings.Instance.IsDebug)
        {
            connect_description = error + "\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_recontect_01");
        }
        else
        {
            connect_description = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_recontect_01");
        }

        // The dialog is parented to this controller's GameObject and uses the error box style,
        // with both buttons wired.
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
            message_error,
            connect_description,
            gameObject,
            onOk,
            onQuit,
            Global.MessageBoxType.message_error,
            0,
            0,
            "Panel(MessageBox)");
    }
    #endregion common

    #region recv controller
    /// <summary>
    /// Used for server errors that should end the session. The description key is "server_error_"
    /// plus the code, so code 2005 looks up "server_error_2005". If the table returns null or empty
    /// text for that key, the generic default entry is used.
    /// </summary>
    public void CriticalErrorHandler(System.Collections.IDictionary json)
    {
        // An explicit cast of a boxed value to long requires the parser to box a long. A boxed int
        // or double would throw InvalidCastException here, and the same applies to every (long)
        // cast in this class.
        long code = (long)json["code"];

        string error_message_key = "server_error_" + code.ToString();
        string message_error = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string error_description = SingletonMonoBehaviour<TableManager>.Instance.GetString(error_message_key);
        if (string.IsNullOrEmpty(error_description))
        {
            error_description = SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_default");
        }

        // Code 1010 carries the event period. Both times are formatted with the same pattern and
        // joined with a tilde on its own line. The only button quits the app after blocking
        // content creation.
        if (code == 1010)
        {
            // 유효하지 않은 이벤트 기간
            string event_start = (string)json["start"];
            string event_end = (string)json["end"];
            System.Text.StringBuilder sb_date = new System.Text.StringBuilder();
            sb_date.Append(Util.GetDateTimeCheck(event_start, false).ToString("yyyy-MM-dd HH:mm:ss tt"));
            sb_date.Append("\n~\n");
            sb_date.Append(Util.GetDateTimeCheck(event_end, false).ToString("yyyy-MM-dd HH:mm:ss tt"));
            error_description = error_description + "\n\n" + sb_date.ToString();
            UIMessageBoxController.DelegateOk onOk = delegate ()
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
                SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                message_error,
                error_description,
                gameObject,
                onOk,
                null,
                Global.MessageBoxType.message_default,
                0,
                0,
                "Panel(MessageBox)");
        }
        else
        {
            // For any other code, OK restarts the app and Cancel quits it. Both go through
            // singleton lookups at the moment the button is pressed.
            UIMessageBoxController.DelegateOk onOk = delegate ()
            {
                SingletonMonoBehaviour<AppController>.Instance.ApplicationRestart();
            };

            UIMessageBoxController.DelegateCancel onQuit = delegate ()
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
                SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
            };
            // Debug builds keep the looked-up description and add the code and the system text.
            // Release builds replace the description with the system text followed by the code.
            if (AppSettings.Instance.IsDebug)
            {
                error_description = error_description + "\n\n" + "code : " + code.ToString();
                error_description = error_description + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_text_0002");
            }
            else
            {
                error_description = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_text_0002");
                error_description = error_description + "\n\n" + "code : " + code.ToString();
            }

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                message_error,
                error_description,
                gameObject,
                onOk,
                onQuit,
                Global.MessageBoxType.message_error,
                0,
                0,
                "Panel(MessageBox)");
        }
    }

    /// <summary>
    /// Result of linking a platform account. On success the app restarts, because the server has
    /// issued a new id and the current session cannot keep going. Code 1009 means the device and
    /// the platform account both hold data, so the user must choose which to keep. Any other code
    /// goes to DefaultErrorHandler.
    /// </summary>
    public void LinkPlatformCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            //Restart 서버에서 받은 id로 자동로그인이 불가능하므로 다시 시작.
            ApplicationRestart();
        }
        else if (code == 1009)
        {
            long level = (long)json["level"];
            // Reads the device id and the social user now. The dialog callbacks capture these
            // locals, so they use the values from when the dialog was shown.
            string deviceId = SingletonMonoBehaviour<AppController>.Instance.DeviceId;
            bool isSocialFriendManagerLogin = SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin;
            LanviZa.User local_user = null;
            // The friends-based login takes priority. The default social manager is asked only
            // when the friends manager is not logged in.
            if (isSocialFriendManagerLogin)
            {
                local_user = SingletonMonoBehaviour<SocialFriendsManager>.Instance.LocalUser;
            }
            else
            {
                bool isSocialDefaultManagerLogin = SingletonMonoBehaviour<SocialDefaultManager>.Instance.IsLogin;
                if (isSocialDefaultManagerLogin)
                {
                    local_user = SingletonMonoBehaviour<SocialDefaultManager>.Instance.LocalUser;
                }
            }
            // Cancel keeps the data on the current device, and OK keeps the data on the earlier
            // account. Each request's callback restarts the app on success.
            UIMessageBoxController.DelegateCancel onCancel = delegate ()
            {
                // 기기데이터 연동처리
                Packet.UserUseCur(deviceId, local_user.SocialType, local_user.Id, this.gameObject, UserUseCurCallBack);
            };

            UIMessageBoxController.DelegateOk onOk = delegate ()
            {
                // 계정데이터 연동 처리
                Packet.UserUsePrev(deviceId, local_user.SocialType, local_user.Id, this.gameObject, UserUsePrevCallBack);
            };

            // ["ok"] 기존 계정 데이터 사용
            // ["no"] 현재 계정 데이터 사용.
            // ["level"]는 현재 계정 Level.
            // 레벨이 높은 쪽으로 선택해야 불이익이 없고 낮은 쪽은 잘못된 정보가 될 수 있다고 알려줘야 함.
            string message_error = SingletonMonoBehaviour<TableManager>.Instance.GetString("userdate_londing_text_01");
            string user_date_loading_text_02 = SingletonMonoBehaviour<TableManager>.Instance.GetString("userdate_londing_text_02");
            // This overload takes the level as an argument, so the table text can show the current
            // account level next to the choice.
            string user_date_loading_text_03 = SingletonMonoBehaviour<TableManager>.Instance.GetString("userdate_londing_text_03", level);

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                message_error,
                user_date_loading_text_02 + user_date_loading_text_03,
                gameObject,
                onOk,
                onCancel,
                Global.MessageBoxType.message_default,
                0,
                0,
                "Panel(MessageBox)");
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Both choice callbacks work the same way: they restart so login runs again against the chosen
    /// data, or they pass a failed result to DefaultErrorHandler.
    /// </summary>
    private void UserUseCurCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            //Restart 로그인 다시 시작
            SingletonMonoBehaviour<AppController>.Instance.ApplicationRestart();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    private void UserUsePrevCallBack(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            //Restart 로그인 다시 시작
            SingletonMonoBehaviour<AppController>.Instance.ApplicationRestart();
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Used for recoverable errors. Unlike CriticalErrorHandler it falls back to
    /// "server_error_sumdefault", and outside code 1010 its OK button only blocks content creation
    /// and does not quit or restart.
    /// </summary>
    public void DefaultErrorHandler(System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        string error_message_key = "server_error_" + code.ToString();
        string message_error = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string error_description = SingletonMonoBehaviour<TableManager>.Instance.GetString(error_message_key);
        if (string.IsNullOrEmpty(error_description))
        {
            error_description = SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_sumdefault");
        }

        if (code == 1010)
        {
            // 유효하지 않은 이벤트 기간
            string event_start = (string)json["start"];
            string event_end = (string)json["end"];
            System.Text.StringBuilder sb_date = new System.Text.StringBuilder();
            sb_date.Append(Util.GetDateTimeCheck(event_start, false).ToString("yyyy-MM-dd HH:mm:ss tt"));
            sb_date.Append("\n~\n");
            sb_date.Append(Util.GetDateTimeCheck(event_end, false).ToString("yyyy-MM-dd HH:mm:ss tt"));
            error_description = error_description + "\n\n" + sb_date.ToString();
            UIMessageBoxController.DelegateOk onOk = delegate ()
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
                SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                message_error,
                error_description,
                gameObject,
                onOk,
                null,
                Global.MessageBoxType.message_default,
                0,
                0,
                "Panel(MessageBox)");
        }
        else
        {
            // Any code below 2000 uses the text under "server_error_1999" in place of the
            // looked-up text, with the bare code appended. For example, 1500 shows that text, a
            // blank line and "1500". Codes of 2000 or more keep their own text, and only debug
            // builds add "code : N".
            if (code < 2000)
            {
                error_description = SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_1999");
                error_description = error_description + "\n\n" + code.ToString();
            }
            else if (AppSettings.Instance.IsDebug)
            {
                error_description = error_description + "\n\n" + "code : " + code.ToString();
            }
            UIMessageBoxController.DelegateOk onOk = delegate ()
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(
                message_error,
                error_description,
                gameObject,
                onOk,
                null,
                Global.MessageBoxType.message_default,
                0,
                0,
                "Panel(MessageBox)");
        }
    }

    /// <summary>
    /// Runs the load as a coroutine on this controller, so it only progresses while this object
    /// stays active.
    /// </summary>
    public void LoadLevel(string levelName)
    {
        StartCoroutine(coLoadLevel(levelName));
    }

    /// <summary>
    /// The order matters. Sounds stop and the loading indicator appears first. Then unused assets
    /// are freed and the network manager is torn down before the scene loads. After the load,
    /// pooled objects are released and memory is collected again before the indicator is hidden.
    /// </summary>
    IEnumerator coLoadLevel(string levelName)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.StopAllEffect();
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowLoadingIndicator();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        if (NetworkManager.singleton != null)
        {
            // The teardown wait is capped at 5 seconds of game time. If Time.time is 12.0 when the
            // wait starts, the loop gives up once a frame reaches 17.0, even if the matchmaker has
            // not reported that it is destroyed.
            float timeOut = 5.0f;
            float breakTime = Time.time + timeOut;
            // A direct cast, so a network manager singleton of any other type throws
            // InvalidCastException here.
            ZenderexNetworkManager networkManager = (ZenderexNetworkManager)NetworkManager.singleton;
            if (networkManager != null)
            {
                networkManager.ForceDestroy();
                while (!networkManager.IsCheckDestoryMatchMaker)
                {
                    // The wait yields before checking the timeout, so each check comes after at
                    // least one frame has passed.
                    yield return null;
                    if (Time.time >= breakTime)
                    {
                        break;
                    }
                }
            }
        }

        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(levelName);
        // Yielding the AsyncOperation resumes the coroutine only once the new scene has finished
        // loading.
        yield return asyncOperation;

        // wait 한 프레임 후에 정리해야 제대로 정리된다. 그래서 한 프레임 쉽니다. 한 프레임 이상 기다려도 됩니다.
        yield return new WaitForSeconds(0.1f);
        SingletonMonoBehaviour<PoolManager>.Instance.UnloadAllGameObjects();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        SingletonMonoBehaviour<ViewControllerManager>.Instance.StopLoadingIndicator();
        yield return null;
    }
    #endregion recv controller

    #region common recv
    /// <summary>
    /// Applies the full lobby snapshot. It sets player stats, timers, counters, equipment, fish
    /// book, boosters, packages and the lucky box, and every key read without a Contains check must
    /// be present.
    /// </summary>
    public void RecvLobby(System.Collections.IDictionary dic)
    {
        System.Collections.IDictionary iDicGame = (System.Collections.IDictionary)dic["game"];
        Level = (long)iDicGame["level"];
        Exp = (long)iDicGame["exp"];
        MaxExp = (long)iDicGame["max_exp"];
        Hook = (long)iDicGame["hook"];
        MaxHook = (long)iDicGame["max_hook"];
        Gold = (long)iDicGame["gold"];
        Cash = (long)iDicGame["cash"];
        BagSize = (long)iDicGame["bag_size"];
        VipLevel = (long)iDicGame["vip_level"];
        VipExp = (long)iDicGame["vip_exp"];
        VipMaxExp = (long)iDicGame["vip_max_exp"];
        AutoCount = (long)iDicGame["auto_count"];
        RetryCount = (long)iDicGame["retry_count"];
        ActiveFreeGift = (long)iDicGame["activeFreeGift"];
        isLastFishing = ((long)iDicGame["isLastFishing"] == 1 ? true : false);
        adsNextGoldDate = (string)iDicGame["adsNextGoldDate"];
        adsNextHookDate = (string)iDicGame["adsNextHookDate"];
        adsNextCashDate = (string)iDicGame["adsNextCashDate"];
        adsNextRouletteDate = (string)iDicGame["adsNextRouletteDate"];

        // The hook timer is the charge interval minus the time already elapsed. For example,
        // hook_charge_time 300 and diff_time 120 give a HookTimer of 180. The interval is stored
        // first because the timer is derived from it.
        SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateHookTime = (long)dic["hook_charge_time"];
        long hook_chage_time = SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateHookTime;
        SingletonMonoBehaviour<ScheduleManager>.Instance.HookTimer = hook_chage_time - (long)iDicGame["diff_time"];
        ServerTime = (string)dic["server_time"];
        // Resets the flow comparison and enables it. InitEquip(true) turns the same flag off on
        // restart.
        SingletonMonoBehaviour<ScheduleManager>.Instance.FlowCompareServerTime = 0;
        SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckFlowCompareServerTime = true;

        AquariumSpace = (long)dic["aquarium_space"];
        GiftCount = (long)dic["gift_count"];
        MessageCount = (long)dic["message_count"];
        MaxFish = (long)dic["max_fish"];
        UserItemCount = (long)dic["user_item_count"];

        // Slots are rebuilt to the unused state first, so any slot missing from the equipped list
        // stays empty instead of keeping the previous session's item.
        InitEquip();
        System.Collections.IList listEquipment = (System.Collections.IList)dic["equipped"];
        for (int i = 0; i < listEquipment.Count; i++)
        {
            System.Collections.IDictionary iDicEquip = (System.Collections.IDictionary)listEquipment[i];
            long idx = (long)iDicEquip["idx"];
            long itemIdx = (long)iDicEquip["item_idx"];
            long itemCnt = (long)iDicEquip["item_count"];
            string type = (string)iDicEquip["item_type"];
            SetEquipItem(idx, itemIdx, itemCnt, type);
        }

        SetFishBookNew(dic);
        // The booster count goes back to its base of 2 before the boosters are applied, and the ad
        // counter is reloaded from the table.
        SetUserItemBoosterCount(2);
        SetEquipItemBooster(dic);
        resetAdsShowResultCount();

        m_package.recvLobby((System.Collections.IList)dic["packages"]);
        m_luckyBox.recvData((System.Collections.IDictionary)dic["luckybox"]);
    }

    /// <summary>
    /// Applies what is left after a cast. Here equipped is a dictionary of counts keyed by slot
    /// type, not the list form used by RecvLobby. Rod and reel values become Durability, and line
    /// and bait values become ItemCount, on whichever slots exist.
    /// </summary>
    public void RecvFishingThrow(System.Collections.IDictionary dic)
    {
        System.Collections.IDictionary equipped = (System.Collections.IDictionary)dic["equipped"];
        AutoCount = (long)equipped["auto_count"];
        RetryCount = (long)equipped["retry_count"];
        long rod = (long)equipped["rod"];
        long reel = (long)equipped["reel"];
        long fish_line = (long)equipped["fish_line"];
        long fish_bait = (long)equipped["fish_bait"];
        long ground_bait = (long)equipped["ground_bait"];
        RecvCommonCurrency(equipped);
        // The clear-ticket count is optional in this response and is kept when the key is absent.
        if (equipped.Contains("clear"))
        {
            ClearTicketCount = (long)equipped["clear"];
        }

        EquipTool equip_rod = GetEquipTool(Global.ItemType.rod.ToString());
        EquipTool equip_reel = GetEquipTool(Global.ItemType.reel.ToString());
        EquipItem equip_fish_line = GetEquipItem(Global.ItemType.fish_line.ToString());
        EquipItem equip_fish_bait = GetEquipItem(Global.ItemType.fish_bait.ToString());
        EquipItem equip_ground_bait = GetEquipItem(Global.ItemType.ground_bait.ToString());
        if (equip_rod != null)
        {
            equip_rod.Durability = rod;
        }

        if (equip_reel != null)
        {
            equip_reel.Durability = reel;
        }

        if (equip_fish_line != null)
        {
            equip_fish_line.ItemCount = fish_line;
        }

        if (equip_fish_bait != null)
        {
            equip_fish_bait.ItemCount = fish_bait;
        }

        if (equip_ground_bait != null)
        {
            equip_ground_bait.ItemCount = ground_bait;
        }

        System.Collections.IDictionary iFish = (System.Collections.IDictionary)dic["fish"];
        // Power and fever modifiers fall back to 1.0 on every throw. When fish data is present,
        // each server percentage is divided by 100, so 150 gives 1.5. Rod and reel modifiers are
        // only overwritten when fish data is present, so otherwise they keep their previous
        // values.
        m_powerSkillAddDamagePercent = 1.0f;
        m_feverSkillAddDamagePercent = 1.0f;
        if (iFish != null)
        {
            long power_skill = (long)iFish["power_skill"];
            long fever_skill = (long)iFish["fever_skill"];
            long rod_damage = (long)iFish["rod_damage"];
            long reel_damage = (long)iFish["reel_damage"];

            m_powerSkillAddDamagePercent = power_skill / 100.0f;
            m_feverSkillAddDamagePercent = fever_skill / 100.0f;
            m_rodAddDamagePercent = rod_damage / 100.0f;
            m_reelAddDamagePercent = reel_damage / 100.0f;
        }

        SetEquipItemBooster(dic);
    }

    /// <summary>
    /// Gift and message counts change only when present. The fish book is always cleared, and
    /// refilled only if the response includes fishBook.
    /// </summary>
    public void RecvFishingGo(System.Collections.IDictionary dic)
    {
        if (dic.Contains("gift_count"))
        {
            GiftCount = (long)dic["gift_count"];
        }

        if (dic.Contains("message_count"))
        {
            MessageCount = (long)dic["message_count"];
        }

        SetFishBookNew(dic);
    }

    public void RecvFishingGround(System.Collections.IDictionary dic)
    {
        if (dic.Contains("auto_count"))
        {
            AutoCount = (long)dic["auto_count"];
        }

        if (dic.Contains("retry_count"))
        {
            RetryCount = (long)dic["retry_count"];
        }

        // The auto timer is the auto charge interval minus the used time. For example, an interval
        // of 600 and a used_time of 45 give 555.
        if (dic.Contains("used_time"))
        {
            long charge_time = SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateAutoTime;
            long diff_time = charge_time - (long)dic["used_time"];
            SingletonMonoBehaviour<ScheduleManager>.Instance.AutoTimer = diff_time;
        }
    }

    /// <summary>
    /// Sets level, currency, VIP and play counts from a sale. Fields not in this response, such as
    /// MaxHook, keep their values.
    /// </summary>
    public void RecvFishingSell(System.Collections.IDictionary dic)
    {
        Level = (long)dic["level"];
        Exp = (long)dic["exp"];
        MaxExp = (long)dic["max_exp"];

        Hook = (long)dic["hook"];
        Gold = (long)dic["gold"];
        Cash = (long)dic["cash"];

        VipLevel = (long)dic["vip_level"];
        VipExp = (long)dic["vip_exp"];
        VipMaxExp = (long)dic["vip_max_exp"];

        AutoCount = (long)dic["auto_count"];
        RetryCount = (long)dic["retry_count"];
    }

    /// <summary>
    /// Same as a sale, plus AquariumSpace taken directly from the response rather than summed from
    /// the tanks by SetAquariumScale.
    /// </summary>
    public void RecvFishingWaterTank(System.Collections.IDictionary dic)
    {
        Level = (long)dic["level"];
        Exp = (long)dic["exp"];
        MaxExp = (long)dic["max_exp"];

        Hook = (long)dic["hook"];
        Gold = (long)dic["gold"];
        Cash = (long)dic["cash"];

        VipLevel = (long)dic["vip_level"];
        VipExp = (long)dic["vip_exp"];
        VipMaxExp = (long)dic["vip_max_exp"];

        AquariumSpace = (long)dic["aquarium_space"];

        AutoCount = (long)dic["auto_count"];
        RetryCount = (long)dic["retry_count"];
    }

    public void RecvGiftReceiveAll(System.Collections.IDictionary dic)
    {
        Cash = (long)dic["cash"];
        Gold = (long)dic["gold"];
        Hook = (long)dic["hook"];
    }

    /// <summary>
    /// A purchase can change what is equipped, so the slots are rebuilt from the full equipped list
    /// as in RecvLobby before the boosters are applied.
    /// </summary>
    public void RecvShopBuy(System.Collections.IDictionary dic)
    {
        Cash = (long)dic["cash"];
        Gold = (long)dic["gold"];
        Hook = (long)dic["hook"];
        UserItemCount = (long)dic["user_item_count"];

        InitEquip();
        System.Collections.IList listEquipment = (System.Collections.IList)dic["equipped"];
        for (int i = 0; i < listEquipment.Count; i++)
        {
            System.Collections.IDictionary iDicEquip = (System.Collections.IDictionary)listEquipment[i];
            long idx = (long)iDicEquip["idx"];
            long itemIdx = (long)iDicEquip["item_idx"];
            long itemCnt = (long)iDicEquip["item_count"];
            string type = (string)iDicEquip["item_type"];
            SetEquipItem(idx, itemIdx, itemCnt, type);
        }

        SetEquipItemBooster(dic);
    }

    /// <summary>
    /// Single-item responses send the slot id under "user_item_idx", while equipped list entries
    /// use "idx". Both end up in the slot's Idx through SetEquipItem.
    /// </summary>
    public void RecvToolRepair(System.Collections.IDictionary dic)
    {
        Cash = (long)dic["cash"];
        Gold = (long)dic["gold"];
        long idx = (long)dic["user_item_idx"];
        long itemIdx = (long)dic["item_idx"];
        long itemCnt = (long)dic["item_count"];
        string type = (string)dic["item_type"];
        SetEquipItem(idx, itemIdx, itemCnt, type);
    }

    public void RecvItemBuy(System.Collections.IDictionary dic)
    {
        Cash = (long)dic["cash"];
        Gold = (long)dic["gold"];
        long idx = (long)dic["user_item_idx"];
        long itemIdx = (long)dic["item_idx"];
        long itemCnt = (long)dic["item_count"];
        string type = (string)dic["item_type"];
        SetEquipItem(idx, itemIdx, itemCnt, type);
    }

    /// <summary>
    /// Sets only currency. It does not touch slots or item counts.
    /// </summary>
    public void RecvItemSell(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
    }

    public void RecvItemEquippedChange(System.Collections.IDictionary dic)
    {
        long idx = (long)dic["user_item_idx"];
        long itemIdx = (long)dic["item_idx"];
        long itemCnt = (long)dic["item_count"];
        string type = (string)dic["item_type"];
        SetEquipItem(idx, itemIdx, itemCnt, type);
    }

    /// <summary>
    /// Aquarium responses recompute free space from the tank list. Those that cost currency first
    /// apply whichever currency keys are present.
    /// </summary>
    public void RecvAquariums(System.Collections.IDictionary dic)
    {
        SetAquariumScale(dic);
    }

    public void RecvAquariumChangeMain(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
        SetAquariumScale(dic);
    }

    public void RecvAquariumBuy(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
        SetAquariumScale(dic);
    }

    public void RecvAquariumExtend(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
        SetAquariumScale(dic);
    }

    /// <summary>
    /// Equipping and releasing a booster both apply the currency keys that are present, then resync
    /// the booster slots from the response.
    /// </summary>
    public void RecvItemEquipBooster(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
        SetEquipItemBooster(dic);
    }

    public void RecvItemReleaseBooster(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
        SetEquipItemBooster(dic);
    }

    public void RecvItemUseExp(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);

        Level = (long)dic["level"];
        Exp = (long)dic["exp"];
        MaxExp = (long)dic["max_exp"];
        VipLevel = (long)dic["vip_level"];
        VipExp = (long)dic["vip_exp"];
        VipMaxExp = (long)dic["vip_max_exp"];
    }

    /// <summary>
    /// The reward list is cleared in place and refilled, and its size becomes the maximum share
    /// count. For example, three reward entries give a ShareCountMax of 3.
    /// </summary>
    public void RecvShareCountCallBack(System.Collections.IDictionary dic)
    {
        ShareCount = (long)dic["count"];
        ShareRewards.Clear();
        System.Collections.IList reward = (System.Collections.IList)dic["rewards"];
        for (int i = 0; i < reward.Count; i++)
        {
            System.Collections.IDictionary data = (System.Collections.IDictionary)reward[i];
            ShareRewards.Add(data);
        }

        ShareCountMax = ShareRewards.Count;
    }
    #endregion common recv

    #region recv common
    /// <summary>
    /// Sets only the currency keys that are present, so a partial response leaves the other
    /// balances as they were.
    /// </summary>
    public void RecvCommonCurrency(System.Collections.IDictionary dic)
    {
        if (dic.Contains("cash"))
        {
            Cash = (long)dic["cash"];
        }

        if (dic.Contains("gold"))
        {
            Gold = (long)dic["gold"];
        }

        if (dic.Contains("hook"))
        {
            Hook = (long)dic["hook"];
        }
    }

    /// <summary>
    /// A payment response must carry the VIP and count fields. Only currency is optional here.
    /// </summary>
    public void RecvInappPayment(System.Collections.IDictionary dic)
    {
        RecvCommonCurrency(dic);
        VipLevel = (long)dic["vip_level"];
        VipExp = (long)dic["vip_exp"];
        VipMaxExp = (long)dic["vip_max_exp"];
        AutoCount = (long)dic["auto_count"];
        RetryCount = (long)dic["retry_count"];
    }
    #endregion recv common

    #region recv local
    /// <summary>
    /// Free space is the total capacity minus the total used capacity across all tanks. For
    /// example, tanks with scale/cur_scale of 10/4 and 20/15 give 30 - 19 = 11. An empty list gives
    /// 0.
    /// </summary>
    void SetAquariumScale(System.Collections.IDictionary dic)
    {
        long totalScale = 0;
        long totalUsedScale = 0;
        System.Collections.IList aquariums = (System.Collections.IList)dic["aquariums"];
        for (int i = 0; i < aquariums.Count; i++)
        {
            System.Collections.IDictionary iDicAqua = (System.Collections.IDictionary)aquariums[i];
            long scale = (long)iDicAqua["scale"];
            long curScale = (long)iDicAqua["cur_scale"];
            totalScale += scale;
            totalUsedScale += curScale;
        }

        AquariumSpace = totalScale - totalUsedScale;
    }

    /// <summary>
    /// Routes one server item to its slot by type name. The update happens only if the table has a
    /// row for itemIdx and the slot exists; otherwise the slot is left unchanged. Tools store the
    /// count as Durability and consumables as ItemCount, and an updated slot is marked IsUse.
    /// Unknown types are ignored.
    /// </summary>
    public void SetEquipItem(long idx, long itemIdx, long itemCnt, string type)
    {
        if (type == Global.ItemType.rod.ToString())
        {
            TBRodEnchant rodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(itemIdx);
            if (rodEnchant != null)
            {
                EquipTool rod = GetEquipTool(Global.ItemType.rod.ToString());
                if (rod != null)
                {
                    rod.Idx = idx;
                    rod.ItemIdx = itemIdx;
                    rod.Durability = itemCnt;
                    rod.IsUse = true;
                }
            }
        }
        else if (type == Global.ItemType.reel.ToString())
        {
            TBReelEnchant reelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(itemIdx);
            if (reelEnchant != null)
            {
                EquipTool reel = GetEquipTool(Global.ItemType.reel.ToString());
                if (reel != null)
                {
                    reel.Idx = idx;
                    reel.ItemIdx = itemIdx;
                    reel.Durability = itemCnt;
                    reel.IsUse = true;
                }
            }
        }
        else if (type == Global.ItemType.fish_line.ToString())
        {
            TBFishLine tb = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(itemIdx);
            if (tb != null)
            {
                EquipItem fish_line = GetEquipItem(Global.ItemType.fish_line.ToString());
                if (fish_line != null)
                {
                    fish_line.Idx = idx;
                    fish_line.ItemIdx = itemIdx;
                    fish_line.ItemCount = itemCnt;
                    fish_line.IsUse = true;
                }
            }
        }
        else if (type == Global.ItemType.fish_bait.ToString())
        {
            TBFishBait tb = SingletonMonoBehaviour<TableManager>.Instance.GetFishBait(itemIdx);
            if (tb != null)
            {
                EquipItem fish_bait = GetEquipItem(Global.ItemType.fish_bait.ToString());
                if (fish_bait != null)
                {
                    fish_bait.Idx = idx;
                    fish_bait.ItemIdx = itemIdx;
                    fish_bait.ItemCount = itemCnt;
                    fish_bait.IsUse = true;
                }
            }
        }
        else if (type == Global.ItemType.ground_bait.ToString())
        {
            TBGroundBait tb = SingletonMonoBehaviour<TableManager>.Instance.GetGroundBait(itemIdx);
            if (tb != null)
            {
                EquipItem ground_bait = GetEquipItem(Global.ItemType.ground_bait.ToString());
                if (ground_bait != null)
                {
                    ground_bait.Idx = idx;
                    ground_bait.ItemIdx = itemIdx;
                    ground_bait.ItemCount = itemCnt;
                    ground_bait.IsUse = true;
                }
            }
        }
    }

    /// <summary>
    /// The default of 2 matches the initial field value, so calling this without an argument
    /// restores the starting count.
    /// </summary>
    public void SetUserItemBoosterCount(long baseBoosterCount = 2)
    {
        UserItemBoosterCount = baseBoosterCount;
    }

    /// <summary>
    /// Reads the required "boosters" list from the response.
    /// </summary>
    void SetEquipItemBooster(System.Collections.IDictionary dic)
    {
        System.Collections.IList iList = (System.Collections.IList)dic["boosters"];
        if (iList.Count > 0)
        {
            List<int> boosterSlots = new List<int>();
            for (int i = 0; i < iList.Count; i++)
            {
                System.Collections.IDictionary iDicBooster = (System.Collections.IDictionary)iList[i];
                string item_type = (string)iDicBooster["item_type"];
                if (item_type == Global.ItemType.boost.ToString())
                {
                }
            }

            // 여전히 사용안함.
            if (boosterSlots.Count > 0)
            {
                for (int i = 0; i < m_equipItemBoosters.Count; i++)
                {
                    bool slotItem = false;
                    for (int item = 0; item < boosterSlots.Count; item++)
                    {
                        if (boosterSlots[item] == i)
                        {
                            slotItem = true;
                            break;
                        }
                    }

                    if (!slotItem)
                    {
                        EquipItem equip_booster = GetEquipBooster(i);
                        if (equip_booster != null)
                        {
                            equip_booster.Idx = 0;
                            equip_booster.ItemIdx = 0;
                            equip_booster.ItemCount = 0;
                            equip_booster.IsUse = false;
                        }
                    }
                }
            }
        }
        else
        {
            // With an empty boosters list, every booster slot goes back to the idle state, with
            // ids and count at 0 and IsUse false.
            for (int i = 0; i < m_equipItemBoosters.Count; i++)
            {
                EquipItem equip_booster = GetEquipBooster(i);
                if (equip_booster != null)
                {
                    equip_booster.Idx = 0;
                    equip_booster.ItemIdx = 0;
                    equip_booster.ItemCount = 0;
                    equip_booster.IsUse = false;
                }
            }
        }
    }

    /// <summary>
    /// Always clears first, so a response without fishBook leaves the book empty. Each entry must
    /// be a boxed long.
    /// </summary>
    private void SetFishBookNew(System.Collections.IDictionary dic)
    {
        FishBookList.Clear();
        if (dic.Contains("fishBook"))
        {
            System.Collections.IList iList = (System.Collections.IList)dic["fishBook"];
            if (iList.Count > 0)
            {
                for (int i = 0; i < iList.Count; i++)
                {
                    long data = (long)iList[i];
                    FishBookList.Add(data);
                }
            }
        }
    }

    /// <summary>
    /// Adds rod and reel base damage, each boosted by its modifier, plus the fish line's base
    /// damage only. For example, rod damage 100 with RodAddDamagePercent 0.25 adds 100 + 25 = 125.
    /// The cast truncates, so a product of 25.5 adds 25. The slot lookups assume the default slots
    /// from Awake or InitEquip exist.
    /// </summary>
    public long GetEquipTotalDamage()
    {
        long totalDamage = 0;
        EquipTool equip_rod = GetEquipTool(Global.ItemType.rod.ToString());
        EquipTool equip_reel = GetEquipTool(Global.ItemType.reel.ToString());
        if (equip_rod.IsUse)
        {
            TBRodEnchant tb_rod_enchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(equip_rod.ItemIdx);
            if (tb_rod_enchant != null)
            {
                totalDamage += tb_rod_enchant.Damage;
                totalDamage += (long)(tb_rod_enchant.Damage * RodAddDamagePercent);
            }
        }

        if (equip_reel.IsUse)
        {
            TBReelEnchant tb_reel_enchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(equip_reel.ItemIdx);
            if (tb_reel_enchant != null)
            {
                totalDamage += tb_reel_enchant.Damage;
                totalDamage += (long)(tb_reel_enchant.Damage * ReelAddDamagePercent);
            }
        }

        EquipItem equip_fish_line = GetEquipItem(Global.ItemType.fish_line.ToString());
        if (equip_fish_line.IsUse)
        {
            TBFishLine tb_fish_line = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(equip_fish_line.ItemIdx);
            if (tb_fish_line != null)
            {
                totalDamage += tb_fish_line.Damage;
            }
        }

        return totalDamage;
    }

    /// <summary>
    /// Shows a quit toast and starts the restart half a second later, giving the toast time to
    /// appear before the scene changes.
    /// </summary>
    public void ApplicationRestart()
    {
        string message_quit = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_text_0001");
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(
            message_quit,
            Global.ToastType.toast_default,
            1.0f,
            0,
            null,
            true,
            0.1f,
            true,
            string.Empty);
        StartCoroutine(coApplicationRestart(0.5f));
    }

    /// <summary>
    /// Slots and scheduler callbacks are reset before the delay, and server state is cleared just
    /// before the Intro scene is loaded synchronously.
    /// </summary>
    public IEnumerator coApplicationRestart(float delay)
    {
        InitEquip(true);
        yield return new WaitForSeconds(delay);
        SingletonMonoBehaviour<GameServer>.Instance.ClearAll();
        SceneManager.LoadScene("Intro");
        yield return null;
    }

    /// <summary>
    /// Rebuilds every slot list to its default layout with nothing in use. When deviceIdReset is
    /// true, it also drops the auto-count, water-flow and event-package callbacks and turns off
    /// their flags. In every case it turns off auto play and releases the back-button lock unless a
    /// tutorial is running.
    /// </summary>
    void InitEquip(bool deviceIdReset = false)
    {
        m_equipItems.Clear();
        m_equipTools.Clear();
        m_equipItemBoosters.Clear();
        m_equipItems.Add(new EquipItem(Global.ItemType.fish_line.ToString(), false));
        m_equipItems.Add(new EquipItem(Global.ItemType.fish_bait.ToString(), false));
        m_equipItems.Add(new EquipItem(Global.ItemType.ground_bait.ToString(), false));
        m_equipTools.Add(new EquipTool(Global.ItemType.rod.ToString(), false));
        m_equipTools.Add(new EquipTool(Global.ItemType.reel.ToString(), false));
        for (int i = 0; i < ItemBoosterMax; i++)
        {
            m_equipItemBoosters.Add(new EquipItem(Global.ItemType.boost.ToString(), false));
        }

        if (deviceIdReset)
        {
            if (SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckAutoCount)
            {
                SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateAutoCallBack = null;
                SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckAutoCount = false;
            }

            if (SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckFlowCompareServerTime)
            {
                SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = null;
                SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckFlowCompareServerTime = false;
            }

            if (SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage)
            {
                SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
                SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage = false;
            }
        }

        if (SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
        {
            SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
        }

        // The back-button lock is kept while a tutorial is running, because the tutorial flow
        // relies on it.
        if (SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton)
        {
            if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
            }
        }
    }
    #endregion recv local

    /// <summary>
    /// A new share is ignored while a previous one is still running. In that case the callback is
    /// not invoked.
    /// </summary>
    public void ShareImage(string url, string title, string description, Action captureScreenShotCallBack)
    {
        if (!isProcessing)
        {
            StartCoroutine(coShareScreenshot(url, title, description, captureScreenShotCallBack));
        }
    }

    bool isProcessing = false;
    /// <summary>
    /// Waits for the end of the frame so ReadPixels copies the fully rendered frame. The same file
    /// name is written each time, overwriting the previous capture.
    /// </summary>
    IEnumerator coShareScreenshot(string url, string title, string description, Action captureScreenShotCallBack)
    {
        yield return new WaitForEndOfFrame();
        isProcessing = true;
        string destination = Application.persistentDataPath + "/game_play.png";
        CaptureScreenShot(destination);

        if (File.Exists(destination))
        {
            // The share sheet is only built outside the editor, because it uses Android Java
            // classes. In the editor the capture is still written and the callback still runs.
            if (!Application.isEditor)
            {
                try
                {
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

                    string AppId = context.Call<string>("getPackageName");
                    // The content URI authority is the package name plus ".fileprovider". On
                    // Android this must match a FileProvider declared in the app manifest, or
                    // getUriForFile throws.
                    string providerName = AppId + ".fileprovider";
                    AndroidJavaObject jfile = new AndroidJavaObject("java.io.File", destination);
                    AndroidJavaClass j = new AndroidJavaClass("android.support.v4.content.FileProvider");
                    AndroidJavaObject fileObject = j.CallStatic<AndroidJavaObject>("getUriForFile", context, providerName, jfile);

                    AndroidJavaClass jclass = new AndroidJavaClass("android.content.Intent");
                    // The intent is created with ACTION_VIEW and then switched to ACTION_SEND. It
                    // carries the image URI, the subject, and the description followed by the URL.
                    // The grant flags let the receiving app open the file through the content URI.
                    AndroidJavaObject jIntent = new AndroidJavaObject("android.content.Intent", jclass.GetStatic<string>("ACTION_VIEW"));
                    jIntent.Call<AndroidJavaObject>("setAction", jclass.GetStatic<string>("ACTION_SEND"));
                    jIntent.Call<AndroidJavaObject>("putExtra", jclass.GetStatic<string>("EXTRA_STREAM"), fileObject);
                    jIntent.Call<AndroidJavaObject>("putExtra", jclass.GetStatic<string>("EXTRA_SUBJECT"), title);
                    jIntent.Call<AndroidJavaObject>("putExtra", jclass.GetStatic<string>("EXTRA_TEXT"), description + " " + url);
                    jIntent.Call<AndroidJavaObject>("setDataAndType", fileObject, "image/png");
                    jIntent.Call<AndroidJavaObject>("addFlags", jclass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK"));
                    jIntent.Call<AndroidJavaObject>("addFlags", jclass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION"));
                    jIntent.Call<AndroidJavaObject>("addFlags", jclass.GetStatic<int>("FLAG_GRANT_WRITE_URI_PERMISSION"));

                    // The chooser lets the user pick the target app. Its title reuses the share
                    // title.
                    AndroidJavaObject jChooser = jclass.CallStatic<AndroidJavaObject>("createChooser", jIntent, title);
                    currentActivity.Call("startActivity", jChooser);
                }
                catch (System.Exception err)
                {
                    // Java or file errors are only logged. The method still clears the busy flag
                    // and invokes the callback below.
                    CDebug.errorFormat("coShareScreenshot, exception {0}", err.ToString());
                    UnityEngine.Debug.Log(err.ToString());
                }
            }
        }
        else
        {
            CDebug.logFormat("coShareScreenshot, not exist {0}", destination);
        }

        // Reached on every path, so the next share is allowed and the caller is notified whether
        // or not sharing succeeded.
        isProcessing = false;
        if (captureScreenShotCallBack != null)
        {
            captureScreenShotCallBack();
        }
        yield return null;
    }
    /// <summary>
    /// Captures the whole screen as RGB24 without mipmaps and writes it as PNG. A failure is logged
    /// and not rethrown, and the caller then checks whether the file exists.
    /// </summary>
    void CaptureScreenShot(string fullPathFileName)
    {
        try
        {
            Texture2D screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshotTexture.Apply();
            byte[] pngData = screenshotTexture.EncodeToPNG();

            File.WriteAllBytes(fullPathFileName, pngData);
        }
        catch (System.Exception err)
        {
            CDebug.errorFormat("Fail CaptureScreenShot, {0}", err.ToString());
        }
    }

    /// <summary>
    /// Loads the per-session ad result threshold from the global table and logs it. RecvLobby calls
    /// it on every lobby response.
    /// </summary>
    public void resetAdsShowResultCount()
    {
        m_adsShowResultCount = SingletonMonoBehaviour<TableManager>.Instance.GetGlobalRange("ads_show_result_count");
        CDebug.logFormat("resetAdsShowResultCount {0}", m_adsShowResultCount);
    }

    public void clearCurAdsShowResultCount()
    {
        m_curAdsShowResultCount = 0;
    }

    /// <summary>
    /// Returns false only when Unity reports no network path at all. Carrier and local-area
    /// connections both count as reachable, even if the server cannot be reached.
    /// </summary>
    public bool isInternetReachable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Copies the name and image URL from the default social manager's user, and leaves both
    /// unchanged when that user is null.
    /// </summary>
    public void updateSoicalUser()
    {
        LanviZa.User local_user = SingletonMonoBehaviour<SocialDefaultManager>.Instance.LocalUser;
        if (local_user != null)
        {
            PFName = local_user.Name;
            PFImg = local_user.ImageUrl;
        }
    }

    public bool isIphoneX()
    {
        return false;
    }

    /// <summary>
    /// Counts throws in a cycle of 1 to 10. From 10, the increment gives 11, which wraps back to 1.
    /// Starting from 0, the first call returns 1.
    /// </summary>
    public long incThrowCount()
    {
        ThrowCount++;

        if (ThrowCount > 10)
        {
            ThrowCount = 1;
        }

        return ThrowCount;
    }
}
