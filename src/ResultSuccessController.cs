/*
 * Drives the result screen shown after a fish is landed: it fills labels, badges and best-record
 * rows from the throw data passed in the intent, then lets the player keep, sell, share or double
 * the catch. CreateContents resets the view, then branches on the game mode to Tour, Contest or
 * Test data; SetResultSuccess computes the displayed reward and enables the buttons. The button
 * handlers send packets whose callbacks apply the server reply and hide the view.
 * m_isCheckMaterial and m_isCheckShareClick carry state from the result setup and the share button
 * into those callbacks. In Test mode no packet is sent and the view hides at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenderex.Network;

public class ResultSuccessController : ViewSegmentController
{
    /// <summary>
    /// Each value is used as an index into m_ResultIconList, so the order of the icons in that list
    /// must match this order.
    /// </summary>
    private enum RecordIconType
    {
        Boss = 0,
        New,
        NewRecord,
        Special
    }

    /// <summary>
    /// Shown only when every counter sprite in m_successCountFishs is lit; see setSuccessFishCount.
    /// </summary>
    [SerializeField]
    private GameObject m_lastVictoryFishEffect;
    public UIButton m_uiInsertAquarium;
    public UIButton m_uiSell;
    public UIButton m_uiShare;
    public UIButton m_uiAdDoubleReward;
    [SerializeField]
    private UILabel m_adsRewardText;
    public UILabel m_uiFishRare;
    public UILabel m_uiFishName;
    public UILabel m_uiCurScore;
    public UILabel m_uiHighScore;
    public UILabel m_uiReward;
    public UILabel m_uiExp;
    public UILabel m_uiContestType;
    public UILabel m_uiInsertLabel;
    public UILabel m_uiShareLabel;
    public UILabel m_uiSellLabel;
    public UISprite m_uiFishGrade;

    public GameObject m_victoryReward;
    public GameObject m_rewardInfo;
    public UISprite m_uiRewardGauage;
    public UILabel m_uiRewardCount;
    public UILabel m_uiInfo01;
    public UILabel m_uiInfo02;
    public UILabel m_uiRewardFishRare;
    /// <summary>
    /// Counter sprites for the tour victory gauge; the count of this list is the cycle length in
    /// rerangedVictoryCount, so it must not be empty.
    /// </summary>
    public List<UISprite> m_successCountFishs = new List<UISprite>();

    public GameObject m_ContestRecord;
    public UILabel m_uiContestRecordInfo;
    public UILabel m_uiContestRecord;
    
    public TweenPosition m_bestRecordTweenPosition;

    public UILabel m_uiTitle01;
    public UILabel m_uiTitle02;
    
    /// <summary>
    /// Row objects filled by the best-record methods; each must hold children named as looked up
    /// there, and it needs at least as many rows as any best list passed in.
    /// </summary>
    public List<GameObject> m_bestRecordList = new List<GameObject>();

    public List<GameObject> m_ResultIconList = new List<GameObject>();

    public GameObject m_uiScreenShotTitle;


    // ----------------------------------------------------------

    private bool m_isCheckShareClick;
    /// <summary>
    /// Set by SetShareReward when the share reward table has a usable entry for the current share
    /// count.
    /// </summary>
    public bool m_isCheckShareReward = false;
    public bool m_isCheckShareRewardSuccess = false;

    /// <summary>
    /// True when the caught fish has type "m"; it lets the aquarium insert skip the tank-full check
    /// and makes sharing go through an insert first.
    /// </summary>
    private bool m_isCheckMaterial = false;

    /// <summary>
    /// Kept from the last throw data; m_fishIdx and m_fishSize are filled only in Tour mode, and
    /// m_fishSize feeds the ranking checks.
    /// </summary>
    private long m_fishGradeIdx;
    private long m_fishIdx;
    private long m_fishSize;

    /// <summary>
    /// True from SetResultSuccess until a keep or sell reply arrives or the view hides.
    /// </summary>
    public bool m_isCheckFishHandling = false;

    // ----------------------------------------------------------

    private AdCom.eAdCom m_adCom;

    /// <summary>
    /// Size compared with m_fishSize in OnRegistRanking; ranking registration goes ahead only when
    /// the new fish is larger.
    /// </summary>
    private int m_currentRankingFishSize;
    private bool m_isRankingResetting = false;

    /// <summary>
    /// Passed to Util.getDiffTimeZoneOffsetWithServer to shift the ranking reset window into local
    /// minutes.
    /// </summary>
    private int m_timeZoneOffset;

    /// <summary>
    /// Expected as three '|'-separated integers, parsed in openRankingResettingMsgBox.
    /// </summary>
    private string m_rankingResetTime;
    private int m_rankingWorldId;

    // ----------------------------------------------------------

    void Start()
    {
        // Button and info labels are localized once here; the labels that change per catch are set
        // in CreateContents and SetResultSuccess.
        m_uiShareLabel.text = TableManager.Instance.GetString("ingame_ui_result_succes_01");
        m_uiSellLabel.text = TableManager.Instance.GetString("mybag_item_common_button_04");

        m_uiContestRecordInfo.text = TableManager.Instance.GetString("contest_rank_01");

        setAdsRewardText();
    }

    private void setAdsRewardText()
    {
        // The table value is put into the advertising reward text through the string's format
        // arguments.
        int rewardTime = TableManager.Instance.GetGlobalInt("success_ads_exp_times");

        m_adsRewardText.text = TableManager.Instance.GetString("advertising_reward_01", rewardTime);
    }

    /// <summary>
    /// Follows the play map to its world and copies that world's ranking id; if either table lookup
    /// fails, m_rankingWorldId keeps its earlier value.
    /// </summary>
    private void findRankingWorldId()
    {
        TBMap map = TableManager.Instance.GetMap(AppController.Instance.PlayMapIdx);
        if (map == null)
            return;

        var worldIdx = map.WorldIdx;

        TBWorld world = TableManager.Instance.GetWorld(worldIdx);
        if (world == null)
            return;

        m_rankingWorldId = (int)world.rankingId;
    }

    public override void CreateContents(Dictionary<string, object> intent, OnIntentCallBack intentCallBack)
    {
        // The reset steps come first so that icons, best-record rows and titles from an earlier
        // catch are cleared before the mode branch fills them; SetBaseBestRecord blanks the titles
        // that SetResultSuccess then sets.
        base.CreateContents(intent, intentCallBack);

        SetResultIcon();

        SetBaseBestRecord();

        // These flags persist between uses of the view, so each new result starts them from false.
        m_isCheckShareRewardSuccess = false;
        m_isCheckMaterial = false;

        m_isCheckFishHandling = false;

        if(Intent != null)
        {
            GameMode gameMode = AppController.Instance.GameMode;
            switch(gameMode)
            {
                // Each mode reads its own intent key; if the key is absent the view keeps only the
                // reset state and m_isCheckFishHandling stays false.
                case GameMode.Tour :
                    {
                        if(Intent.ContainsKey("fishing_throw_data"))
                        {
                            FishingThrowData fishingThrowData = (FishingThrowData)Intent["fishing_throw_data"];
                            SetResultSuccess(fishingThrowData, null);
                            
                            // Only Tour shows the boss, new, new record and special badges.
                            SetTourResultIcon(fishingThrowData);
                            
                            m_fishGradeIdx = fishingThrowData.m_fishGradeIdx;
                            m_fishIdx = fishingThrowData.m_fishIdx;
                            m_fishSize = fishingThrowData.m_size;
                        }
                    }
                    break;
                case GameMode.Contest :
                    {
                        if(Intent.ContainsKey("contest_throw_data"))
                        {
                            ContestThrowData contestThrowData = (ContestThrowData)Intent["contest_throw_data"];
                            SetResultSuccess(null, contestThrowData);
                            // Contest fills the best-record rows from the contest best list that
                            // comes with the throw data.
                            SetContestBestRecord(contestThrowData.m_contestBest);
                            
                            m_fishGradeIdx = contestThrowData.m_fishGradeIdx;
                        }
                    }
                    break;
                case GameMode.Test :
                    {
                        if (Intent.ContainsKey("test_throw_data"))
                        {
                            TestThrowData testThrowData = (TestThrowData)Intent["test_throw_data"];
                            SetResultSuccess(null, null, testThrowData);
                            
                            m_fishGradeIdx = testThrowData.m_fishGradeIdx;
                        }
                    }
                    break;
            }
        }

        // Share is enabled for every new result; sharing and ad callbacks may disable it again.
        m_uiShare.isEnabled = true;
        m_uiScreenShotTitle.SetActive(false);

        // Runs after the mode branch, so the ranking world id comes from the current play map.
        findRankingWorldId();
    }

    /// <summary>
    /// Registers the caught fish and grade with the weekly fish list; the reply is handled in
    /// weeklyFishesRegistCallback.
    /// </summary>
    private void requestWeeklyFishesRegist(long fishIdx, long fishGrade)
    {
        long uIdx = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;
        Packet.WeeklyFishesRegist(uIdx, admitCode, this.gameObject, fishIdx, fishGrade, weeklyFishesRegistCallback);
    }
    private void weeklyFishesRegistCallback(IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            long idx = (long)json["fish_idx"];
            int status = Convert.ToInt32(json["status"]);
            // Only status 2 raises the two-part toast; other statuses are accepted without any
            // message.
            if (status == 2)
            {
                string msg = TableManager.Instance.GetString("my_weekly_fishes_alarm_1");
                string boldMsg = TableManager.Instance.GetString("my_weekly_fishes_alarm_2");
                ViewControllerManager.Instance.ShowToast(msg, Global.ToastType.two_msg, 2.0f, 0f, null, true, 0.5f, true, boldMsg);
            }
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Asks the server for the player's total caught fish count, which drives the one-time store
    /// review prompt.
    /// </summary>
    private void requestCaughtFishCount()
    {
        long uIdx = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;
        Packet.CaughtFishCount(uIdx, admitCode, this.gameObject, caughtFishCountCallback);
    }

    private void caughtFishCountCallback(IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            // The "review" pref is stored as 1 once the prompt has been shown, so later replies
            // return here.
            int tmp = PlayerPrefs.GetInt("review", 0);
            if (tmp == 1)
            {
                return;
            }
            long totalCaughtFishCount = (long)json["totalCaughtFishCount"];
            // The prompt fires only when the total is exactly 4; a reply of 3 or 5 does nothing.
            if (totalCaughtFishCount != 4)
            {
                return;
            }
            // The pref is saved before the box opens, so the prompt does not return even if the
            // player cancels it.
            PlayerPrefs.SetInt("review", 1);
            PlayerPrefs.Save();
            string title = TableManager.Instance.GetString("review_text_01");
            string message = TableManager.Instance.GetString("review_text");
            UIMessageBoxController.DelegateOk ok = delegate () {
                    Application.OpenURL(AppSettings.Instance.CurrentBuild.storeUrl);
            };
            UIMessageBoxController.DelegateCancel cancel = delegate () {
                
            };
            ViewControllerManager.Instance.ShowMessageBox(title, message, this.gameObject, ok, cancel, Global.MessageBoxType.message_default);
        }
        else
        {
            AppController.Instance.DefaultErrorHandler(json);
        }
    }


    /// <summary>
    /// Callers pass exactly one non-null data object; with all three null, the method hides the
    /// reward and contest panels, sets m_isCheckFishHandling and returns before writing any labels.
    /// </summary>
    private void SetResultSuccess(FishingThrowData fishingThrowData, ContestThrowData contestThrowData, TestThrowData testThrowData = null)
    {
        m_isCheckFishHandling = true;
        long gold = 0;
        long exp = 0;
        long size = 0;
        long fishGradeIdx = 0;
        string new_record_text = string.Empty;

        m_victoryReward.SetActive(false);
        m_ContestRecord.SetActive(false);
        m_uiContestType.gameObject.SetActive(false);

        // The reel's enchant entry supplies a percent bonus added to the shown gold and exp.
        EquipTool reel = AppController.Instance.GetEquipTool(Global.ItemType.reel.ToString());

        TBReelEnchant reelEnchant = TableManager.Instance.GetReelEnchant(reel.ItemIdx);
        
        long enchantGold = 0;
        long enchantExp = 0;
        if (fishingThrowData != null)
        {
            gold = fishingThrowData.m_gold;
            exp = fishingThrowData.m_exp;
            size = fishingThrowData.m_size;
            fishGradeIdx = fishingThrowData.m_fishGradeIdx;
            new_record_text = TableManager.Instance.GetString("ingame_ui_result_succes_07") + " " + Util.fishSizeToStandardUnit(fishingThrowData.m_best);
            m_uiTitle01.text = TableManager.Instance.GetString("ingame_ui_result_succes_05");
            m_uiTitle02.text = TableManager.Instance.GetString("ingame_ui_result_succes_06");
            SetTourVictoryReward();

        }
        else if (contestThrowData != null)
        {
            gold = contestThrowData.m_gold;
            exp = contestThrowData.m_exp;
            size = contestThrowData.m_size;
            fishGradeIdx = contestThrowData.m_fishGradeIdx;
            new_record_text = string.Empty;
            m_uiTitle01.text = TableManager.Instance.GetString("contest_rank_02");
            m_uiTitle02.text = TableManager.Instance.GetString("contest_rank_03");
        }
        else if (testThrowData != null)
        {
            // Test mode has no real size or best record, so a fixed size of 5000 and a best of 0
            // are shown; gold and exp stay 0.
            size =  5000;
            fishGradeIdx = testThrowData.m_fishGradeIdx;
            new_record_text = TableManager.Instance.GetString("ingame_ui_result_succes_07") + " " + Util.fishSizeToStandardUnit(0);
            m_uiTitle01.text = TableManager.Instance.GetString("ingame_ui_result_succes_05");
            m_uiTitle02.text = TableManager.Instance.GetString("ingame_ui_result_succes_06");
            SetTourVictoryReward();
        }
        else
        {
            return;
        }

        if (reelEnchant != null)
        {
            // Both options act as percents: gold 100 with OptionGold 10 gives Floor(100 * 10 *
            // 0.01) = 10, so the label reads "x 110".
            enchantGold = (long)Mathf.Floor(gold * reelEnchant.OptionGold * 0.01f);
            enchantExp = (long)Mathf.Floor(exp * reelEnchant.OptionExp * 0.01f);
        }

        m_uiReward.text = "x " + (gold + enchantGold).ToString();
        m_uiExp.text = "+ " + (exp + enchantExp).ToString();
        m_uiCurScore.text = Util.fishSizeToStandardUnit(size);
        m_uiHighScore.text = new_record_text;

        TBFishGrade fishGrade = TableManager.Instance.GetFishGrade(fishGradeIdx);
        if (fishGrade != null)
        {
            TBFish fish = TableManager.Instance.GetFish(fishGrade.FishIdx);
            if (fish != null)
            {
                m_uiFishRare.text = Util.GetRare((int)fish.Rare);
                m_uiFishName.text = TableManager.Instance.GetString(fish.NameCode);
                // The grade number is added to a fixed prefix to choose the grade icon sprite; for
                // grade 3 the name is "icon_grade_03".
                m_uiFishGrade.spriteName = "icon_grade_0" + fishGrade.Grade;
            }
            // Material fish ("m") can only be put in the aquarium: sell and double-reward are
            // disabled and the insert button gets a different label.
            if (fish.FishType == "m")
            {
                m_isCheckMaterial = true;

                m_uiInsertAquarium.isEnabled = true;
                m_uiSell.isEnabled = false;
                m_uiAdDoubleReward.isEnabled = false;
                m_uiInsertLabel.text = TableManager.Instance.GetString("ingame_ui_result_succes_03");
            }
            else
            {
                m_isCheckMaterial = false;

                m_uiInsertAquarium.isEnabled = true;
                m_uiSell.isEnabled = true;
                m_uiAdDoubleReward.isEnabled = true;
                m_uiInsertLabel.text = TableManager.Instance.GetString("ingame_ui_result_succes_02");
            }

            //==================================================
            // 주간 낚시 어종 등록 및 알림
            requestWeeklyFishesRegist(fishGrade.FishIdx, fishGrade.Grade);
            // 낚시 어종 카운트수 검사
            requestCaughtFishCount();

            // Temporary processing for unnecessary call during tutorial
            if (!TutorialManager.Instance.IsCheckTutorial)
            {
                // Size is reported divided by 100 and the grade as completed progress; both
                // reports are skipped while a tutorial is running.
                SocialDefaultManager.Instance.ReportScore(size / 100);
                SocialDefaultManager.Instance.ReportProgress(fishGrade.Grade, 100.0);
            }
        }
    }

    /// <summary>
    /// Fills one row per entry in order: a profile texture is downloaded when an image path is
    /// given, otherwise the default sprite is shown, and the name, formatted update time and size
    /// are written.
    /// </summary>
    private void SetTourBestRecord(List<FishingThrowData.TourBest> tourBestList)
    {//procfishing을 했을때 나타나는것.
        if(tourBestList.Count > 0)
        {
            for (int i = 0; i < tourBestList.Count; i++)
            {
                FishingThrowData.TourBest tourBest = tourBestList[i];

                string pfName = tourBest.PfName;
                string pfImg = tourBest.PfImg;
                string updated = tourBest.Updated;
                long size = tourBest.Size;

                UITexture texture = Util.GetComponentInChildren<UITexture>(m_bestRecordList[i], "Texture(Image)");
                UISprite sprite = Util.GetComponentInChildren<UISprite>(m_bestRecordList[i], "Sprite(DefaultImage)");
                UILabel Name = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Name)");
                UILabel Info = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Info)");
                UILabel Record = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Record)");
                
                if(string.IsNullOrEmpty(pfImg))
                {
                    sprite.gameObject.SetActive(true);
                    texture.gameObject.SetActive(false);
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                    texture.gameObject.SetActive(true);

                    SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(pfImg, texture);
                }

                Name.text = pfName;
                Info.text = Util.GetFormatStringTime(updated);
                Record.text = Util.fishSizeToStandardUnit(size);
            }
        }
    }

    /// <summary>
    /// Same row layout as the tour version, but the info label shows the player's level and the
    /// record label keeps the placeholder set by SetBaseBestRecord.
    /// </summary>
    private void SetContestBestRecord(List<ContestThrowData.ContestBest> contestBestList)
    {//procfishing을 했을때 나타나는것.
        if(contestBestList.Count > 0)
        {
            for (int i = 0; i < contestBestList.Count; i++)
            {
                ContestThrowData.ContestBest contestBest = contestBestList[i];

                string pfName = contestBest.PfName;
                string pfImg = contestBest.PfImg;
                long level = contestBest.Level;

                UITexture texture = Util.GetComponentInChildren<UITexture>(m_bestRecordList[i], "Texture(Image)");
                UISprite sprite = Util.GetComponentInChildren<UISprite>(m_bestRecordList[i], "Sprite(DefaultImage)");
                UILabel Name = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Name)");
                UILabel Info = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Info)");
                
                if(string.IsNullOrEmpty(pfImg))
                {
                    sprite.gameObject.SetActive(true);
                    texture.gameObject.SetActive(false);
                }
                else
                {
                    sprite.gameObject.SetActive(false);
                    texture.gameObject.SetActive(true);

                    SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(pfImg, texture);
                }

                Name.text = pfName;
                Info.text = TableManager.Instance.GetString("common_level_text") + level;
            }
        }
    }

    /// <summary>
    /// The share button is disabled first and re-enabled only when the reward entry for the current
    /// share count exists but is not usable.
    /// </summary>
    private void SetShareReward()
    {
        m_uiShare.isEnabled = false;

        long shareCount = AppController.Instance.ShareCount;
        long shareCountMax = AppController.Instance.ShareCountMax;

        // ShareCount is used as an index into ShareRewards, so it must be at least 0 and below
        // ShareCountMax; otherwise no share reward is flagged.
        if (shareCount >= 0 && shareCountMax > 0 && shareCount < shareCountMax)
        {
            try
            {
                // A missing entry or wrongly typed field throws here; the catch then clears the
                // flag and leaves the share button disabled.
                IDictionary sR = AppController.Instance.ShareRewards[(int)shareCount];

                string type = (string)sR["type"];
                long idx = (long)sR["idx"];
                long count = (long)sR["count"];

                // An entry counts as a reward only with a type, an idx above 0 and a count above
                // 0.
                if (! string.IsNullOrEmpty(type) && idx > 0 && count > 0)
                {
                    m_isCheckShareReward = true;
                }
                else
                {
                    m_isCheckShareReward = false;
                    m_uiShare.isEnabled = true;
                }
            }
            catch (Exception e)
            {
                m_isCheckShareReward = false;
                CDebug.log("Exception : " + e.ToString());
            }
        }
        else
        {
            m_isCheckShareReward = false;
        }
    }
    /// <summary>
    /// Walks the badge list by index and decides for each badge whether it applies to this throw;
    /// each shown badge grows in a little later than the one before it.
    /// </summary>
    void SetTourResultIcon(FishingThrowData fishingThrowData)
    {
        long fishGradeIdx = fishingThrowData.m_fishGradeIdx;

        long newFish = fishingThrowData.m_new;
        long newRecord = fishingThrowData.m_newRecord;
        long special = fishingThrowData.m_grade;

        float iconDelay = 0.0f;

        bool isPlaySound = false;

        for (int i=0; i<m_ResultIconList.Count; ++i)
        {
            bool enabled = false;

            // The boss badge applies when the current map's boss fish matches the caught grade's
            // fish; it also starts the delayed boss toast.
            if (i == (int)RecordIconType.Boss)
            {
                TBFishGrade tbFishGrade = TableManager.Instance.GetFishGrade(fishGradeIdx);
                if (tbFishGrade != null)
                {
                    TBMap tbMap = TableManager.Instance.GetMap(AppController.Instance.PlayMapIdx);
                    if (tbMap != null)
                    {
                        if (tbMap.BossFish == tbFishGrade.FishIdx)
                        {
                            enabled = true;
                            isPlaySound = true;
                            StartCoroutine(SetBossToast());
                        }
                    }
                }
            }
            else if (i == (int)RecordIconType.New)
            {
                if (newFish > 0)
                {
                    enabled = true;
                    isPlaySound = true;
                }
            }
            else if (i == (int)RecordIconType.NewRecord)
            {
                if (newRecord > 0)
                {
                    enabled = true;
                    isPlaySound = true;
                }
            }
            else if (i == (int)RecordIconType.Special)
            {
                // The special badge needs m_grade of 5 or more.
                if (special >= 5)
                {
                    enabled = true;
                    isPlaySound = true;
                }
            }

            m_ResultIconList[i].SetActive(enabled);
            if (enabled)
            {

                // The delay increases only for shown badges, so with the new and new record badges
                // on, they start at 0.1 s and 0.2 s.
                iconDelay = iconDelay + 0.1f;

                // Each shown badge starts at five times its size and bounces down to normal size
                // over one second.
                m_ResultIconList[i].transform.localScale = Vector3.one * 5.0f;

                Hashtable hash = new Hashtable();
                hash.Add("scale", Vector3.one);
                hash.Add("time", 1.0f);
                hash.Add("delay", iconDelay);
                hash.Add("easetype", iTween.EaseType.easeOutBounce);
                hash.Add("looptype", iTween.LoopType.none);
                iTween.ScaleTo(m_ResultIconList[i], hash);
            }
        }

        // The badge sound plays once, however many badges are shown.
        if (isPlaySound)
        {
            SoundManager.Instance.PlayOneShot("game_result_fish_badage");
        }

    }

    /// <summary>
    /// Waits one second so the boss toast appears after the badge animation has started.
    /// </summary>
    IEnumerator SetBossToast()
    {
        yield return new WaitForSeconds(1.0f);


        string tempMessage = TableManager.Instance.GetString("ingame_ui_succes_bossget_01");

        ViewControllerManager.Instance.ShowToast(tempMessage, Global.ToastType.reward_map_boss, 2.0f, 0, null, true, 0.1f, true);
    }

    /// <summary>
    /// Hides every badge; SetTourResultIcon later shows only those that apply.
    /// </summary>
    void SetResultIcon()
    {
        for(int i = 0; i < m_ResultIconList.Count; i++)
        {
            m_ResultIconList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Resets the slide-in tween and puts placeholder text and no texture into every best-record
    /// row, so rows without a matching entry never show data from an earlier result.
    /// </summary>
    void SetBaseBestRecord()
    {
        m_bestRecordTweenPosition.ResetToBeginning();

        for (int i = 0; i < m_bestRecordList.Count; i++)
        {
            UITexture texture = Util.GetComponentInChildren<UITexture>(m_bestRecordList[i], "Texture(Image)");
            UILabel Name = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Name)");
            UILabel Info = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Info)");
            UILabel Record = Util.GetComponentInChildren<UILabel>(m_bestRecordList[i], "Label(Record)");

            texture.mainTexture = null;
            Name.text = "---";
            Info.text = "---";
            Record.text = TableManager.Instance.GetString("ingame_ui_result_succes_11");
        }

        m_uiTitle01.text = string.Empty;
        m_uiTitle02.text = string.Empty;
    }


    // ========================================================

    private void SetTourVictoryReward()
    {
        m_victoryReward.SetActive(true);
        long currentVictoryCount = AppController.Instance.ThrowCount;
        float maxVictoryCount = 10;
        m_uiRewardGauage.fillAmount = 0;
        // The extra reward info appears only at counts 5 and 10, each with its own fixed rare
        // text; other counts hide it.
        if (currentVictoryCount == 5 || currentVictoryCount == 10)
        {
            m_rewardInfo.SetActive(true);
            m_uiInfo01.text = TableManager.Instance.GetString("ingame_ui_result_succes_08");
            m_uiInfo02.text = TableManager.Instance.GetString("ingame_ui_result_succes_09");

            if (currentVictoryCount == 5)
            {
                m_uiRewardFishRare.text = "111";
            }
            else if (currentVictoryCount == 10)
            {
                m_uiRewardFishRare.text = "1111";
            }
        }
        else
        {
            m_rewardInfo.SetActive(false);
        }

        long curTourVictoryCount = rerangedVictoryCount(currentVictoryCount);

        m_uiRewardCount.text = curTourVictoryCount.ToString() + TableManager.Instance.GetString("ingame_ui_result_succes_10");
        // The gauge fills over ten wins: a count of 7 gives 7 / 10 = 0.7.
        m_uiRewardGauage.fillAmount = currentVictoryCount / maxVictoryCount;

        setSuccessFishCount(currentVictoryCount);
    }

    /// <summary>
    /// Maps a count onto 1..N, where N is the number of counter sprites: with 5 sprites, 7 gives
    /// ((7 - 1) % 5) + 1 = 2 and 10 gives 5; a count of 0 gives 0.
    /// </summary>
    private long rerangedVictoryCount(long victoryCount)
    {
        return ((victoryCount - 1) % m_successCountFishs.Count) + 1;
    }

    /// <summary>
    /// Lights the first reranged-count sprites white and grays the rest; with 5 sprites and a count
    /// of 7, sprites 0 and 1 are white and 2 to 4 are gray.
    /// </summary>
    private void setSuccessFishCount(long victoryCount)
    {
        long reRangedVictoryCount = rerangedVictoryCount(victoryCount);

        Color colorWhite = Color.white;
        Color colorGray = Color.gray;
        int i = 0;
        for (; i < reRangedVictoryCount; i++)
        {
            // Stops lighting sprites at the end of the list, so the gray loop below starts from
            // the right index.
            if (i >= m_successCountFishs.Count)
            {
                break;
            }
            m_successCountFishs[i].color = colorWhite;
        }

        for (; i < m_successCountFishs.Count; i++)
        {
            m_successCountFishs[i].color = colorGray;
        }


        // The last-victory effect shows only when the cycle is full, for example counts 5 and 10
        // with 5 sprites.
        if (reRangedVictoryCount == m_successCountFishs.Count)
        {
            m_lastVictoryFishEffect.SetActive(true);
        }
        else
        {
            m_lastVictoryFishEffect.SetActive(false);
        }
    }

    // ========================================================

    public void OnInsertAquariumClick()
    {
        // The tank-full check applies only to non-material fish; in that case nothing is sent and
        // the player is offered the water tank panel instead.
        if(AppController.Instance.AquariumSpace <= 0 && ! m_isCheckMaterial)
        {
            UIMessageBoxController.DelegateOk ok = delegate()
            {// 옮기기
                ViewControllerManager.Instance.CreateViewController("Panel(UIWaterTank)", null, null);
            };

            UIMessageBoxController.DelegateCancel cancel = delegate()
            {

            };

            string title = TableManager.Instance.GetString("ingame_ui_ready_05");
            string message = TableManager.Instance.GetString("ingame_ui_tankfull_01");

            ViewControllerManager.Instance.ShowMessageBox(title, message, this.gameObject, ok, cancel);
            // Auto play is stopped so it does not keep going while this message box is open.
            if (AppController.Instance.IsAutoPlay)
            {
                AppController.Instance.IsAutoPlay = false;
            }
        }
        else
        {
            if (AppController.Instance.GameMode != GameMode.Test)
            {
                long uIdx = AppController.Instance.UIdx;
                string admitCode = AppController.Instance.AdmitCode;

                // Tour and Contest use different packets but share FishingWaterTankCallBack, which
                // hides the view once the reply arrives.
                if(AppController.Instance.GameMode == GameMode.Tour)
                {
                    Packet.FishingWaterTank(uIdx, admitCode, this.gameObject, FishingWaterTankCallBack);
                }
                else if (AppController.Instance.GameMode == GameMode.Contest)
                {
                    Packet.ContestWaterTank(uIdx, admitCode, this.gameObject, FishingWaterTankCallBack);
                }

                // The completion intent is set as soon as the request is sent, before the server
                // replies.
                Dictionary<string, object> intent = new Dictionary<string, object>();
                intent.Add("complete", "true");

                IntentReturn = intent;
            }
            else
            {
                // Test mode has no server step, so the view completes and hides at once.
                Dictionary<string, object> intent = new Dictionary<string, object>();
                intent.Add("complete", "true");

                IntentReturn = intent;

                HideContents();
            }
        }
    }

    private void FishingWaterTankCallBack(IDictionary json)
    {
        // The pending flag is cleared on both success and failure, so the catch no longer counts
        // as awaiting handling.
        m_isCheckFishHandling = false;
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            if(AppController.Instance.GameMode == GameMode.Tour)
            {
                AppController.Instance.RecvFishingWaterTank(json);
            }
            else if (AppController.Instance.GameMode == GameMode.Contest)
            {
                AppController.Instance.RecvFishingWaterTank(json);
            }


            float hideWaitTime = 0.0f;
            // When the insert started from the share button, the share sheet opens now and hiding
            // waits one second.
            if (m_isCheckShareClick)
            {
                hideWaitTime = 1.0f;

                m_isCheckShareClick = false;
                OpenImageShare();
            }
            else
            {
                hideWaitTime = 0;
            }
            StartCoroutine(coWaitHideContents(hideWaitTime));

            if (AppSettings.Instance.isVirtualServer)
            {
                ViewControllerManager.Instance.requestAllGifts(json, null, null);
            }
        }
        else
        {
            // On failure auto play stops before the error is shown, so it does not keep acting on
            // a failed catch.
            if (AppController.Instance.IsAutoPlay)
            {
                AppController.Instance.IsAutoPlay = false;
            }
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Hides the view after the given delay; a delay of 0 still waits until the next frame.
    /// </summary>
    IEnumerator coWaitHideContents(float waitTime = 0)
    {
        yield return new WaitForSeconds(waitTime);
        HideContents();
    }

    public void OnShareClick()
    {
        // A material fish is put in the aquarium first, and the share sheet opens from
        // FishingWaterTankCallBack through m_isCheckShareClick.
        if(m_isCheckMaterial)
        {
            m_isCheckShareClick = true;
            OnInsertAquariumClick();
        } else
        {
            OpenImageShare();
        }
    }

    /// <summary>
    /// Shows the screenshot title before the capture so it appears in the shared image;
    /// CaptureScreenShotCallBack hides it again.
    /// </summary>
    private void OpenImageShare()
    {
        string title = TableManager.Instance.GetString("facebook_rink_text_01");
        string subject = TableManager.Instance.GetString("facebook_rink_text_02");

        m_uiScreenShotTitle.gameObject.SetActive(true);
        SingletonMonoBehaviour<AppController>.Instance.ShareImage(AppSettings.Instance.CurrentBuild.storeUrl, title, subject, CaptureScreenShotCallBack);
    }

    /// <summary>
    /// After a share, the button stays disabled and the local share count is raised and reported to
    /// analytics.
    /// </summary>
    private void CaptureScreenShotCallBack()
    {
        m_uiShare.isEnabled = false;
        m_uiScreenShotTitle.gameObject.SetActive(false);

        AppController.Instance.ShareCount++;
        SingletonMonoBehaviour<AnalyticsManager>.Instance.ClickShare(AppController.Instance.ShareCount);
    }

    /// <summary>
    /// Handles a server reply for a share: success raises the share count and sets the reward
    /// success flag; failure re-enables the button so the player can try again.
    /// </summary>
    private void ShareSnsCallBack(IDictionary json)
    {
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            AppController.Instance.ShareCount++;
            m_isCheckShareRewardSuccess = true;
            SingletonMonoBehaviour<AnalyticsManager>.Instance.ClickShare(AppController.Instance.ShareCount);

            if (AppSettings.Instance.isVirtualServer)
            {
                ViewControllerManager.Instance.requestAllGifts(json, TableManager.Instance.GetDefaultOrString("reward_06"));
            }
        }
        else
        {
            m_uiShare.isEnabled = true;
            m_isCheckShareRewardSuccess = false;
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    private void FaceBookShareLinkCallBack(LanviZa.ISocialFriendsResult result)
    {
        // The button is disabled only for a completed share; a cancel or failure leaves it as it
        // was.
        if (result.Success && !result.Cancel)
        {
            m_uiShare.isEnabled = false;
        }
    }

    private void openRankingResettingMsgBox()
    {
        // The format is hour|start|end: "4|0|30" gives a window from 240 to 270 minutes, then both
        // ends are shifted by the server time zone difference.
        string[] tempValue = m_rankingResetTime.Split('|');

        int hour = Convert.ToInt32(tempValue[0]);
        int start = Convert.ToInt32(tempValue[1]);
        int end = Convert.ToInt32(tempValue[2]);

        int startTimeInMinute = hour * 60 + start;
        int endTimeInMinute = hour * 60 + end;

        int fixValue = Util.getDiffTimeZoneOffsetWithServer(m_timeZoneOffset);
        startTimeInMinute = startTimeInMinute + fixValue;
        endTimeInMinute = endTimeInMinute + fixValue;

        string startTimeStr = Util.minuteToStr(startTimeInMinute);
        string endTimeStr = Util.minuteToStr(endTimeInMinute);

        string title = TableManager.Instance.GetString("ingame_ui_ready_05");

        string message = TableManager.Instance.GetString("ranking_reset_time_2", startTimeStr, endTimeStr);
        message += "\n";
        message += TableManager.Instance.GetString("ranking_reset_time_later");

        ViewControllerManager.Instance.ShowMessageBox(title, message, this.gameObject, null, null);
    }

    /// <summary>
    /// Checks run in order: a running ranking reset blocks everything, then the minimum size, then
    /// the fish must be larger than the current ranking size before a reward ad is offered.
    /// </summary>
    public void OnRegistRanking()
    {
        if (m_isRankingResetting)
        {
            openRankingResettingMsgBox();
            return;
        }

        if (!isEnoughRegistRankingMinimumSize())
        {
            showNotEnoughRegistRankingMiniumSize();
            return;
        }

        if (m_currentRankingFishSize < m_fishSize)
        {
            // The app pause message box is suppressed while the ad runs and turned back on
            // whenever the ad did not start.
            SingletonMonoBehaviour<ViewControllerManager>.Instance.isDontShowApplicationPauseMessageBox = true;
            AdManager.eResult result = AdManager.Instance.showPackage(AdCom.eAdType.Reward, AdsRegistRankingCallback);
            if (result == AdManager.eResult.Exhausted)
            {
                MessageBoxHelper.ShowAdsExhaustedMessage(this.gameObject);
            }
            else if (result == AdManager.eResult.InternetNotRechable)
            {
                ViewControllerManager.Instance.ShowToast(TableManager.Instance.GetDefaultOrString("need_connect_internet"));
            }

            if (result != AdManager.eResult.Show)
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.isDontShowApplicationPauseMessageBox = false;
            }
        }
        else
        {
            string title = TableManager.Instance.GetString("ingame_ui_ready_05");
            string message = TableManager.Instance.GetString("ranking_regist_fishsize_smaller");

            ViewControllerManager.Instance.ShowMessageBox(title, message, this.gameObject, null, null);
        }
    }

    private bool isEnoughRegistRankingMinimumSize()
    {
        // The minimum is 10000 in the same units as m_fishSize, which is also the value shown in
        // the message below.
        return m_fishSize >= 10000;
    }

    private void showNotEnoughRegistRankingMiniumSize()
    {
        string title = TableManager.Instance.GetString("ingame_ui_ready_05");
        string message = TableManager.Instance.GetString("ranking_regist_minimum_size", Util.fishSizeToStandardUnit(10000));

        ViewControllerManager.Instance.ShowMessageBox(title, message, this.gameObject, null, null);
    }

    private void AdsRegistRankingCallback(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {

    }

    /// <summary>
    /// Shows a reward ad; only an InternetNotRechable result gets a toast here, and everything else
    /// is handled in adDoubleRewardCallBack.
    /// </summary>
    public void OnClickAdDoubleReward()
    {
        AdManager.eResult result = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Reward, adDoubleRewardCallBack);
        if(result == AdManager.eResult.InternetNotRechable)
        {
            ViewControllerManager.Instance.ShowToast(SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("Ads_nonetwork"));

        }
    }

    private void adDoubleRewardCallBack(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
    {
        // Only a finished ad (Done) leads to the sale; skipped or failed ads leave the result
        // screen as it is.
        if(result != AdCom.eCallBackResult.Done)
        {
            return;
        }

        long uIdx = AppController.Instance.UIdx;
        string admitCode = AppController.Instance.AdmitCode;
        // The true argument marks this as the ad double-reward sale, while OnSellClick passes
        // false.
        Packet.FishingSell(uIdx, admitCode, true, this.gameObject, FishingSellCallBack);

        Dictionary<string, object> intent = new Dictionary<string, object>();
        intent.Add("complete", "true");

        IntentReturn = intent;
    }

    public void OnSellClick()
    {
        // Tour sells through FishingSell and Contest through ContestSell; both replies go to
        // FishingSellCallBack, which hides the view.
        if (AppController.Instance.GameMode != GameMode.Test)
        {
            long uIdx = AppController.Instance.UIdx;
            string admitCode = AppController.Instance.AdmitCode;
            if(AppController.Instance.GameMode == GameMode.Tour)
                Packet.FishingSell(uIdx, admitCode, false, this.gameObject, FishingSellCallBack);
            else if (AppController.Instance.GameMode == GameMode.Contest)
                Packet.ContestSell(uIdx, admitCode, this.gameObject, FishingSellCallBack);

            Dictionary<string, object> intent = new Dictionary<string, object>();
            intent.Add("complete", "true");

            IntentReturn = intent;
        }
        else
        {
            Dictionary<string, object> intent = new Dictionary<string, object>();
            intent.Add("complete", "true");

            IntentReturn = intent;

            HideContents();
        }
    }

    /// <summary>
    /// Clears the pending flag first; on success the reply is applied and the view hides, on
    /// failure auto play stops and the error is shown.
    /// </summary>
    private void FishingSellCallBack(IDictionary json)
    {
        m_isCheckFishHandling = false;
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            if(AppController.Instance.GameMode == GameMode.Tour)
            {
                AppController.Instance.RecvFishingSell(json);
            }
            else if (AppController.Instance.GameMode == GameMode.Contest)
            {
                AppController.Instance.RecvFishingSell(json);
            }

            HideContents();

            if (AppSettings.Instance.isVirtualServer)
            {
                ViewControllerManager.Instance.requestAllGifts(json, null, null);
            }
        }
        else
        {
            if (AppController.Instance.IsAutoPlay)
            {
                AppController.Instance.IsAutoPlay = false;
            }
            // This error gets its own message box, with text looked up from "server_error_" plus
            // the code, and the code is added in debug builds.
            if (code == (long)eServerError.ERR_USER_NOT_CAUGHT_FISH_YET)
            {
                string key = "server_error_" + code.ToString();
                string title = TableManager.Instance.GetString("ingame_ui_ready_05");
                string message = TableManager.Instance.GetString(key);
                if (AppSettings.Instance.IsDebug)
                {
                    message = message + "\n\ncode : " + code.ToString();
                }
                UIMessageBoxController.DelegateOk ok = delegate () {

                };
                ViewControllerManager.Instance.ShowMessageBox(title, message, this.gameObject, ok, null);
            }
            else
            {
                AppController.Instance.DefaultErrorHandler(json);
            }
        }
    }
    /// <summary>
    /// Every path that closes this view also clears the pending-handling flag.
    /// </summary>
    public override void HideContents()
    {
        base.HideContents();

        m_isCheckFishHandling = false;
    }

    /// <summary>
    /// Auto play sells when selling is allowed and otherwise keeps the fish, which is the path
    /// material fish take, since their sell button is disabled.
    /// </summary>
    public void SetAutoPlayDefault()
    {
        if (m_uiSell.isEnabled)
        {
            OnSellClick();
        }
        else
        {
            OnInsertAquariumClick();
        }
    }

    /// <summary>
    /// Auto play path that always keeps the catch, and so shows the tank-full box when that check
    /// applies.
    /// </summary>
    public void SetAutoPlayWaterPut()
    {
        OnInsertAquariumClick();
    }
}
