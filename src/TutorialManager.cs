/*
 * Runs the game's step-by-step tutorial overlay as a singleton component. ShowTutorial builds the
 * overlay panel once from a prefab, caches its child widgets and wires its buttons. It then sets
 * the current state and calls TutorialStep, which hides every overlay piece with SetDefault and
 * calls the one method that shows that state's text, highlight or countdown. The player moves
 * forward through NextStep, which usually adds one to the state value and has separate branches
 * for the fishing results. Starting, skipping and finishing each send the player's progress to the
 * server, and their callbacks end in TutorialDestroy, which records the finish step and removes
 * the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
    #region Private Field

    /// <summary>
    /// Tag of the UI root object; ShowTutorial parents the overlay panel under the UICamera found
    /// among that object's children.
    /// </summary>
    private const string UIROOT_TUTORIAL = "UirootCommon";
    /// <summary>
    /// Prefab name, loaded from the "UI/" folder under Resources when the panel does not exist yet.
    /// </summary>
    private const string TUTORIAL_MAIN = "Panel(Tutorial)";

    /// <summary>
    /// 튜토리얼 단계
    /// </summary>
    public enum TutorialStates
    {
        /// <summary>
        /// 시작하기
        /// </summary>
        StartClick = 0,

        /// <summary>
        /// 시작 실행에 필요한 설명들
        /// </summary>
        ReadyEquipStart = 1,
        /// <summary>
        /// Member order matters: NextStep finds the next step by adding one to the numeric value,
        /// so inserting or reordering members changes which step follows which.
        /// </summary>
        ReadyEquipItem = 2,
        ReadyEquipAuto = 3,
        ReadyEquipButtonInfo = 4,
        StartButtonClick = 5,

        /// <summary>
        /// 낚시 시작
        /// </summary>
        FishingThrowInfo = 6,
        FishingThrowTab = 7,

        FishingHookInfo = 8,

        FishingFightInfo = 9,
        FishingTentionInfo = 10,
        FishingFeverInfo = 11,
        FishInfo = 12,
        FishStateInfo = 13,
        FightSkillInfo = 14,
        FightInfoFinish = 15,
        /// <summary>
        /// Countdown state; SetDefault leaves the full-screen blocker off here so the countdown in
        /// Update is not covered by it.
        /// </summary>
        FinishWait = 16,
        /// <summary>
        /// Entered from NextStep after a failed result while restarts remain, or by advancing from
        /// FinishWait; SetDefault also leaves the full-screen blocker off here.
        /// </summary>
        ResultFailRestart = 17,
        FishingResultFailInfo = 18,

        FishingResultSuccessInfo = 19,

        /// <summary>
        /// TutorialStep has no case for this value, so dispatching on it falls to the default
        /// branch and ends the tutorial; NextStep assigns it before loading the lobby and does not
        /// dispatch it.
        /// </summary>
        ChangeLobbyPoint = 20,
        FaceBookButtonInfo = 21,

        TutorialFinish = 22,
        TutorialFinishPoint = 23,
        /// <summary>
        /// Has no case in TutorialStep either; advancing past TutorialFinishPoint lands here and
        /// takes the default branch.
        /// </summary>
        max = 24,
    };
    /// <summary>
    /// Current step. ShowTutorial, NextStep and the skip confirmation write it, and TutorialStep
    /// reads it to choose what to display.
    /// </summary>
    public TutorialStates m_tutorialStates;

    [SerializeField]
    private bool m_isCheckTutorial;

    [SerializeField]
    private long m_proceedingCount = 1;

    /// <summary>
    /// Number of failed results so far; FishingResultFailInfo increments it and NextStep compares
    /// it with m_resultFailCompareCount.
    /// </summary>
    private long m_resultFailCount = 0;
    /// <summary>
    /// Failures up to and including this count allow a restart; any failure after that sends the
    /// player to the lobby.
    /// </summary>
    private long m_resultFailCompareCount = 5;

    [SerializeField]
    private long m_finishTutorialCount = 2;

    [SerializeField]
    private long m_tutorialFishGradeIdx = 20001;

    #endregion

    #region Public Field

    [SerializeField]
    public GameObject m_tutorialPanel;

    /// <summary>
    /// Full-screen input blocker. SetDefault turns it on, and each step method turns it off as its
    /// last action.
    /// </summary>
    public GameObject m_allBlock;
    /// <summary>
    /// Blocker shown behind plain information steps that have no focus highlight.
    /// </summary>
    public GameObject m_block;
    /// <summary>
    /// Object holding the "next" button; its click calls NextStep.
    /// </summary>
    public GameObject m_touchNext;
    /// <summary>
    /// Object holding the start button; its click calls TouchStart. SetDefault never hides it, so
    /// only TouchStart does.
    /// </summary>
    private GameObject m_touchStart;

    public GameObject m_tutorialPopup;

    public UILabel m_uiTitle;
    public UILabel m_uiInfo;
    public UILabel m_uiStart;
    public UILabel m_uiSkip;

    public GameObject m_tutorialInfoType01;
    public UILabel m_uiInfoType01;
    public UILabel m_uiTouchText01;
    public TypewriterEffect m_typewriterEffect01;
    /// <summary>
    /// Set true when a reveal restarts on the matching label and cleared by that typewriter's
    /// onFinished callback; the same holds for the 02 and 03 flags.
    /// </summary>
    public bool m_isTypeWriterEffectFinishCheck01 = false;

    public GameObject m_koreaModel01;
    public GameObject m_globalModel01;

    public GameObject m_tutorialInfoType02;
    public UILabel m_uiInfoType02;
    public UILabel m_uiTouchText02;
    public TypewriterEffect m_typewriterEffect02;
    public bool m_isTypeWriterEffectFinishCheck02 = false;

    public GameObject m_koreaModel02;
    public GameObject m_globalModel02;

    public GameObject m_tutorialInfoType03;
    public UILabel m_uiInfoType03;
    public UILabel m_uiTouchText03;
    public TypewriterEffect m_typewriterEffect03;
    public bool m_isTypeWriterEffectFinishCheck03 = false;

    public GameObject m_koreaModel03;
    public GameObject m_globalModel03;

    public GameObject m_fishingThrowInfo;
    public UILabel m_uiFishingThrowInfo01;
    public UILabel m_uiFishingThrowInfo02;
    public UILabel m_uiFishingThrowInfo03;

    public GameObject m_fishInfo;

    public GameObject m_fishStateInfo;
    public UILabel m_uiCrazy;
    public UILabel m_uiHardCrazy;
    public UILabel m_uiRun;
    public UILabel m_uiStun;
    public UILabel m_uiGroggy;
    public UILabel m_uiProvocation;
    public UILabel m_uiKeep;
    public UILabel m_uiDive;
    public UILabel m_uiSlow;
    public UILabel m_uiSplashWater;
    public UILabel m_uiJump;

    public GameObject m_uiToast;
    public UILabel m_uiToastMessage;

    /// <summary>
    /// Unscaled seconds since the last countdown tick; Update accumulates it.
    /// </summary>
    private float m_nextDeltaTime;

    /// <summary>
    /// Ticks shown so far in the FinishWait countdown.
    /// </summary>
    private int m_restartCount;
    /// <summary>
    /// While true, Update runs the countdown; FinishWait sets it and Update clears it when the
    /// countdown ends.
    /// </summary>
    private bool m_startCount = false;

    /// <summary>
    /// Root of the highlight frame that SetFocusSprite moves and sizes around a target widget.
    /// </summary>
    public GameObject m_focus;
    public GameObject m_touchBlock;
    public UIWidget m_uiFocus;
    public UIWidget m_uiLine;
    public UIWidget m_uiFocusDown;
    public UIWidget m_uiFocusUp;
    public UIWidget m_uiFocusLeft;
    public UIWidget m_uiFocusRight;
    /// <summary>
    /// Set true when the FinishWait countdown ends; nothing in this class sets it back to false.
    /// </summary>
    public bool m_isCheckFishingWait = false;

    #endregion

    #region Private Field

    /// <summary>
    /// Game screen controller, cached by SetGameRootViewController during ReadyEquipStart;
    /// TouchStart, NextStep and the fight steps use it and need that step to have run first.
    /// </summary>
    private GameRootViewController m_gameRootViewController;

    #endregion

    #region Public

    /// <summary>
    /// TutorialStep overwrites this value from AppController.TutorialStep, so a value set from
    /// outside lasts only until the next step is dispatched.
    /// </summary>
    public bool IsCheckTutorial
    {
        get { return m_isCheckTutorial; }
        set { m_isCheckTutorial = value; }
    }

    #endregion

    #region Common Method

    private void Start ()
    {
        // Replaces the serialized finish step with the table's "tutorial_finish_step" value before
        // any skip or finish request is sent.
        m_finishTutorialCount = TableManager.Instance.GetGlobalInt("tutorial_finish_step");
    }

    /// <summary>
    /// Looks up the controller once. The top view controller is cast directly, so it must be a
    /// GameRootViewController when this runs or the cast throws.
    /// </summary>
    private void SetGameRootViewController ()
    {
        if(m_gameRootViewController == null)
        {
            m_gameRootViewController = (GameRootViewController)ViewControllerManager.Instance.GetTopViewController();
            // The test throw then uses the tutorial's fixed fish grade instead of a normal one.
            m_gameRootViewController.m_testThrowData.m_fishGradeIdx = m_tutorialFishGradeIdx;
        }
    }

    /// <summary>
    /// Returns the overlay to a blank state before each step. Every step method then turns on only
    /// the pieces it needs.
    /// </summary>
    public void SetDefault ()
    {
        // The two countdown and restart states keep the full-screen blocker off; every other state
        // starts with it on until its step method clears it.
        if(m_tutorialStates == TutorialStates.FinishWait || m_tutorialStates == TutorialStates.ResultFailRestart)
        {
            m_allBlock.SetActive(false);
        }
        else
        {
            m_allBlock.SetActive(true);
        }
        m_block.SetActive(false);
        m_touchNext.SetActive(false);
        m_tutorialPopup.SetActive(false);
        m_tutorialInfoType01.SetActive(false);
        m_tutorialInfoType02.SetActive(false);
        m_tutorialInfoType03.SetActive(false);
        m_fishingThrowInfo.SetActive(false);
        m_fishInfo.SetActive(false);
        m_fishStateInfo.SetActive(false);
        m_uiToast.SetActive(false);
        // m_touchBlock and m_touchStart are not reset here, so they stay as the last step left
        // them.
        m_focus.SetActive(false);
    }

    /// <summary>
    /// Handler for the popup's start button. A stored step of 0 or 1 loads the game scene at once;
    /// any higher stored step first reports m_proceedingCount to the server.
    /// </summary>
    public void OnTutorialStartClick ()
    {
        long tempTutorialStep = AppController.Instance.TutorialStep;
        if (tempTutorialStep <= 1)
        {
            SetDefault();
            // The game scene is entered in test mode so the tutorial's fixed fish grade is used.
            AppController.Instance.GameMode = GameMode.Test;
            AppController.Instance.LoadLevel("Game");
        }
        else
        {
            long uidx = AppController.Instance.UIdx;
            string session = AppController.Instance.AdmitCode;
            Zenderex.Network.Packet.Tutorial(uidx, session, m_proceedingCount, gameObject, StartTutorialCallBack);
        }    
    }

    private void StartTutorialCallBack (System.Collections.IDictionary json)
    {
        // The JSON "code" value must be a boxed long; unboxing any other numeric type throws
        // InvalidCastException.
        long code = (long)json["code"];

        // On success this does the same as the direct path in OnTutorialStartClick; on failure the
        // tutorial is removed and the game scene is not loaded.
        if(code == (long)NetTable.ResultInfo.success)
        {
            SetDefault();
            AppController.Instance.GameMode = GameMode.Test;
            AppController.Instance.LoadLevel("Game");
        }
        else
        {
            TutorialDestroy();
        }
    }

    /// <summary>
    /// Shared by the skip button, the cancel button and the default branch of TutorialStep; it
    /// reports the finish step so the server treats the tutorial as done.
    /// </summary>
    public void OnTutorialSkipClick ()
    {
        Zenderex.Network.Packet.Tutorial(AppController.Instance.UIdx, AppController.Instance.AdmitCode, m_finishTutorialCount, gameObject, SkipTutorialCallBack);
    }

    /// <summary>
    /// Both branches remove the tutorial, so skipping ends it whatever the server answers.
    /// </summary>
    private void SkipTutorialCallBack (System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if (code == (long)NetTable.ResultInfo.success)
        {
            TutorialDestroy();
        }
        else
        {
            TutorialDestroy();
        }
    }

    /// <summary>
    /// First call of the finish chain: report the finish step, then request the reward, then remove
    /// the panel.
    /// </summary>
    private void TutorialRewardFinish ()
    {        
        Zenderex.Network.Packet.Tutorial(AppController.Instance.UIdx, AppController.Instance.AdmitCode, m_finishTutorialCount, gameObject, TutorialRewardFinishCallBack);
    }

    private void TutorialRewardFinishCallBack (System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if(code == (long)NetTable.ResultInfo.success)
        {
            // The reward is requested only after the finish step has been accepted; if it is
            // rejected, the tutorial ends with no reward request.
            Zenderex.Network.Packet.TutorialReward(AppController.Instance.UIdx, AppController.Instance.AdmitCode, gameObject, TutorialRewardCallBack);
        }
        else
        {
            TutorialDestroy();
        }
    }

    /// <summary>
    /// Either branch removes the tutorial. A failure also passes the response to the default error
    /// handler.
    /// </summary>
    private void TutorialRewardCallBack (System.Collections.IDictionary json)
    {
        long code = (long)json["code"];

        if(code == (long)NetTable.ResultInfo.success)
        {
            TutorialDestroy();
            // On the virtual server, the reward response goes straight into the gift request using
            // the "reward_02" text.
            if (AppSettings.Instance.isVirtualServer)
            {
                ViewControllerManager.Instance.requestAllGifts(json, TableManager.Instance.GetDefaultOrString("reward_02"), null);
            }
        }
        else
        {
            TutorialDestroy();
            AppController.Instance.DefaultErrorHandler(json);
        }
    }

    /// <summary>
    /// Single exit point for every path that ends the tutorial. It allows the Android back button
    /// again, stores the finish step locally and destroys the panel.
    /// </summary>
    private void TutorialDestroy ()
    {
        ViewControllerManager.Instance.IsCheckDontAndroidBackButton = false;
        // With the finish step stored, later SetCheckTutorial calls see a stored step of at least
        // m_finishTutorialCount; when that is 2 or more, they report the tutorial as over.
        AppController.Instance.TutorialStep = m_finishTutorialCount;
        m_tutorialPanel.SetActive(false);
        IsCheckTutorial = false;

        if(m_tutorialPanel != null)
        {
            // Once the destruction takes effect, Unity's overloaded null check treats
            // m_tutorialPanel as null, so a later ShowTutorial builds a fresh panel.
            Destroy(m_tutorialPanel);
        }
    }

    /// <summary>
    /// The tutorial counts as active only while the stored step is below 2; for example, step 1
    /// gives true and step 2 gives false.
    /// </summary>
    public void SetCheckTutorial ()
    {
        long tempTutorialStep = AppController.Instance.TutorialStep;
        if(tempTutorialStep < 2)
        {
            IsCheckTutorial = true;
        }
        else
        {
            IsCheckTutorial = false;
        }
    }

    /// <summary>
    /// Uses the same threshold as SetCheckTutorial and blocks the Android back button while the
    /// tutorial is active.
    /// </summary>
    public void SetCheckTutorialAndroidBackButton ()
    {
        long tempTutorialStep = AppController.Instance.TutorialStep;
        if (tempTutorialStep < 2)
        {
            ViewControllerManager.Instance.IsCheckDontAndroidBackButton = true;
        }
        else
        {
            ViewControllerManager.Instance.IsCheckDontAndroidBackButton = false;
        }
    }    

    /// <summary>
    /// Passes the tutorial's start tap to the game screen and hides the start button so it cannot
    /// fire twice.
    /// </summary>
    public void TouchStart ()
    {
        m_gameRootViewController.OnStartPressEvent();

        m_touchStart.SetActive(false);
    }

    /// <summary>
    /// Handler of the "next" button. Most states move to the following enum value; the two
    /// result-info states branch instead and return early.
    /// </summary>
    public void NextStep ()
    {
        if (m_tutorialStates == TutorialStates.FishingResultFailInfo)
        {
            // FishingResultFailInfo has already incremented the counter, so this uses the same
            // comparison as the text it chose. With a limit of 5, failures 1 to 5 restart and
            // failure 6 goes to the lobby.
            if(m_resultFailCount <= m_resultFailCompareCount)
            {
                // The game screen is told to change state before the overlay shows the restart
                // step.
                m_gameRootViewController.TutorialChangeStateEvent();
                ShowTutorial(TutorialStates.ResultFailRestart);
            }
            else
            {
                // The state is set without dispatching; if NextStep runs again from here, it
                // advances to FaceBookButtonInfo.
                m_tutorialStates = TutorialStates.ChangeLobbyPoint;
                AppController.Instance.LoadLevel("Lobby");
            }
            return;
        }

        if (m_tutorialStates == TutorialStates.FishingResultSuccessInfo)
        {
            m_tutorialStates = TutorialStates.ChangeLobbyPoint;
            AppController.Instance.LoadLevel("Lobby");
            return;
        }

        // Plain advance through the int value; for example FightInfoFinish (15) becomes FinishWait
        // (16).
        int tempTutorialStates = (int)m_tutorialStates;
        ++tempTutorialStates;
        m_tutorialStates = (TutorialStates)tempTutorialStates;
        
        TutorialStep();
    }

    /// <summary>
    /// Builds the panel on first use, picks the model images for the current language and then
    /// dispatches the given state, which defaults to the opening popup.
    /// </summary>
    public void ShowTutorial (TutorialStates tutorialStates = TutorialStates.StartClick)
    {
        if (m_tutorialPanel == null)
        {
            // The prefab is loaded from Resources on every call that finds no panel, including
            // after TutorialDestroy has removed the old one.
            m_tutorialPanel = Instantiate(Resources.Load("UI/" + TUTORIAL_MAIN), Vector3.zero, Quaternion.identity) as GameObject;
            // FindGameObjectWithTag returns null when no object carries the tag, and the chained
            // GetComponentInChildren call then throws.
            Transform mainCamera = GameObject.FindGameObjectWithTag(UIROOT_TUTORIAL).GetComponentInChildren<UICamera>().transform;
            // After reparenting, position and scale are reset so the panel sits at the camera's
            // origin at unit size.
            m_tutorialPanel.transform.parent = mainCamera;
            m_tutorialPanel.transform.localPosition = Vector3.zero;
            m_tutorialPanel.transform.localScale = Vector3.one;

            m_allBlock = Util.GetGameObjectInChildren(m_tutorialPanel, "AllBlock");

            m_block = Util.GetGameObjectInChildren(m_tutorialPanel, "Sprite(Block)");

            m_touchNext = Util.GetGameObjectInChildren(m_tutorialPanel, "TouchNext");
            UIButton tempTouchNextButton = Util.GetComponentInChildren<UIButton>(m_tutorialPanel, "TouchNext");
            // Button delegates are added only while the panel is being built, so each fresh panel
            // receives one set of handlers.
            EventDelegate.Add(tempTouchNextButton.onClick, NextStep);

            m_touchStart = Util.GetGameObjectInChildren(m_tutorialPanel, "TouchStart");
            UIButton tempTouchStartButton = Util.GetComponentInChildren<UIButton>(m_tutorialPanel, "TouchStart");
            EventDelegate.Add(tempTouchStartButton.onClick, TouchStart);

            m_tutorialPopup = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(TutorialPopup)");
            m_uiTitle = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Title)");
            m_uiInfo = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Info)");
            m_uiStart = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Start)");
            m_uiSkip = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Skip)");

            UIButton tempStartButton = Util.GetComponentInChildren<UIButton>(m_tutorialPanel, "Button(TutorialStart)");
            UIButton tempSkipButton = Util.GetComponentInChildren<UIButton>(m_tutorialPanel, "Button(TutorialSkip)");
            UIButton tempCancelButton = Util.GetComponentInChildren<UIButton>(m_tutorialPanel, "Button(Cancel)");
            // The cancel button is wired to the same skip handler as the skip button.
            EventDelegate.Add(tempStartButton.onClick, OnTutorialStartClick);
            EventDelegate.Add(tempSkipButton.onClick, OnTutorialSkipClick);
            EventDelegate.Add(tempCancelButton.onClick, OnTutorialSkipClick);

            m_tutorialInfoType01 = Util.GetGameObjectInChildren(m_tutorialPanel, "TutorialInfoType01");
            m_uiInfoType01 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(InfoType01)");
            m_uiTouchText01 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Touch01)");
            m_typewriterEffect01 = Util.GetComponentInChildren<TypewriterEffect>(m_tutorialPanel, "Label(InfoType01)");
            // Each of the three info boxes has its own skip button, found under that box; all
            // three open the same confirmation in OnInfoSkipClick.
            UIButton tempskipButton01 = Util.GetComponentInChildren<UIButton>(m_tutorialInfoType01, "Sprite(SkipButton)");
            m_koreaModel01 = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(KoreaModel01)");
            m_globalModel01 = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(GlobalModel01)");

            m_tutorialInfoType02 = Util.GetGameObjectInChildren(m_tutorialPanel, "TutorialInfoType02");
            m_uiInfoType02 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(InfoType02)");
            m_uiTouchText02 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Touch02)");
            m_typewriterEffect02 = Util.GetComponentInChildren<TypewriterEffect>(m_tutorialPanel, "Label(InfoType02)");
            UIButton tempskipButton02 = Util.GetComponentInChildren<UIButton>(m_tutorialInfoType02, "Sprite(SkipButton)");
            m_koreaModel02 = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(KoreaModel02)");
            m_globalModel02 = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(GlobalModel02)");

            m_tutorialInfoType03 = Util.GetGameObjectInChildren(m_tutorialPanel, "TutorialInfoType03");
            m_uiInfoType03 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(InfoType03)");
            m_uiTouchText03 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Touch03)");
            m_typewriterEffect03 = Util.GetComponentInChildren<TypewriterEffect>(m_tutorialPanel, "Label(InfoType03)");
            UIButton tempskipButton03 = Util.GetComponentInChildren<UIButton>(m_tutorialInfoType03, "Sprite(SkipButton)");
            m_koreaModel03 = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(KoreaModel03)");
            m_globalModel03 = Util.GetGameObjectInChildren(m_tutorialPanel, "Texture(GlobalModel03)");

            m_fishingThrowInfo = Util.GetGameObjectInChildren(m_tutorialPanel, "TutorialInfoType03");
            m_uiFishingThrowInfo01 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Info01)");
            m_uiFishingThrowInfo02 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Info02)");
            m_uiFishingThrowInfo03 = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Info03)");

            m_fishInfo = Util.GetGameObjectInChildren(m_tutorialPanel, "FishInfo");

            m_fishStateInfo = Util.GetGameObjectInChildren(m_tutorialPanel, "FishStateInfo");
            m_uiCrazy = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Crazy)");
            m_uiHardCrazy = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(HardCrazy)");
            m_uiRun = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Run)");
            m_uiStun = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Stun)");
            m_uiGroggy = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Groggy)");
            m_uiProvocation = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Provocation)");
            m_uiKeep = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Keep)");
            m_uiDive = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Dive)");
            m_uiSlow = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Slow)");
            m_uiSplashWater = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(SplashWater)");
            m_uiJump = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Jump)");

            m_uiToast = Util.GetGameObjectInChildren(m_tutorialPanel, "Toast");
            m_uiToastMessage = Util.GetComponentInChildren<UILabel>(m_tutorialPanel, "Label(Message)");

            m_focus = Util.GetGameObjectInChildren(m_tutorialPanel, "Focus");
            m_touchBlock = Util.GetGameObjectInChildren(m_tutorialPanel, "TouchBlock");
            m_uiFocus = Util.GetComponentInChildren<UIWidget>(m_tutorialPanel, "Sprite(Focus)");
            m_uiLine = Util.GetComponentInChildren<UIWidget>(m_tutorialPanel, "Sprite(Line)");
            m_uiFocusDown = Util.GetComponentInChildren<UIWidget>(m_tutorialPanel, "Sprite(Down)");
            m_uiFocusUp = Util.GetComponentInChildren<UIWidget>(m_tutorialPanel, "Sprite(Up)");
            m_uiFocusLeft = Util.GetComponentInChildren<UIWidget>(m_tutorialPanel, "Sprite(Left)");
            m_uiFocusRight = Util.GetComponentInChildren<UIWidget>(m_tutorialPanel, "Sprite(Right)");
            // All three info boxes show the same touch prompt text.
            m_uiTouchText01.text = TableManager.Instance.GetString("tutorial_text_29");
            m_uiTouchText02.text = TableManager.Instance.GetString("tutorial_text_29");
            m_uiTouchText03.text = TableManager.Instance.GetString("tutorial_text_29");

            // The typewriter finish callbacks clear the matching "still typing" flags.
            EventDelegate.Add(m_typewriterEffect01.onFinished, typewriterEffect01CallBack);
            EventDelegate.Add(m_typewriterEffect02.onFinished, typewriterEffect02CallBack);
            EventDelegate.Add(m_typewriterEffect03.onFinished, typewriterEffect03CallBack);
            EventDelegate.Add(tempskipButton01.onClick, OnInfoSkipClick);
            EventDelegate.Add(tempskipButton02.onClick, OnInfoSkipClick);
            EventDelegate.Add(tempskipButton03.onClick, OnInfoSkipClick);
        }

        // SetModel runs on every call, not only when the panel is built.
        SetModel();
        m_tutorialPanel.SetActive(true);
        // The state is stored before TutorialStep so the dispatch uses the value passed in.
        m_tutorialStates = tutorialStates;
        TutorialStep();
    }

    /// <summary>
    /// The lowercased language setting is compared with the name of SupportLanguage.kr. A match
    /// hides the three global model images; any other language hides the three Korean ones.
    /// </summary>
    private void SetModel ()
    {
        string temp = AppSettings.Instance.Language.ToString().ToLower();
        if (temp == SupportLanguage.kr.ToString())
        {
            if (m_koreaModel01 != null && m_koreaModel02 != null && m_koreaModel03 != null)
            {
            }

            if (m_globalModel01 != null && m_globalModel02 != null && m_globalModel03 != null)
            {
                m_globalModel01.SetActive(false);
                m_globalModel02.SetActive(false);
                m_globalModel03.SetActive(false);
            }
        }
        else
        {
            if (m_koreaModel01 != null && m_koreaModel02 != null && m_koreaModel03 != null)
            {
                m_koreaModel01.SetActive(false);
                m_koreaModel02.SetActive(false);
                m_koreaModel03.SetActive(false);
            }

            if (m_globalModel01 != null && m_globalModel02 != null && m_globalModel03 != null)
            {
            }
        }
    }

    /// <summary>
    /// Runs when the first box's text has been fully revealed.
    /// </summary>
    private void typewriterEffect01CallBack ()
    {
        m_isTypeWriterEffectFinishCheck01 = false;
    }

    private void typewriterEffect02CallBack ()
    {
        m_isTypeWriterEffectFinishCheck02 = false;
    }

    /// <summary>
    /// Also hides the next button if this box's reveal finishes while the state is FishingThrowTab.
    /// </summary>
    private void typewriterEffect03CallBack ()
    {
        m_isTypeWriterEffectFinishCheck03 = false;

        if (m_tutorialStates == TutorialStates.FishingThrowTab)
        {
            m_touchNext.SetActive(false);
        }
    }

    /// <summary>
    /// Dispatches the current state. It recomputes whether the tutorial is active, logs the step to
    /// analytics, resets the overlay and then calls the step method.
    /// </summary>
    private void TutorialStep ()
    {
        SetCheckTutorial();
        SetCheckTutorialAndroidBackButton();

        // Once the stored step shows the tutorial is over, no step is shown or logged.
        if (IsCheckTutorial == false)
        {
            return;
        }

        // Sends the state's enum name and the player's level for each dispatched step.
        SingletonMonoBehaviour<AnalyticsManager>.Instance.Tutorial(m_tutorialStates.ToString(), AppController.Instance.Level);

        SetDefault();

        switch (m_tutorialStates)
        {
            case TutorialStates.StartClick:
                {
                    StartClick();
                    break;
                }
            case TutorialStates.ReadyEquipStart:
                {
                    ReadyEquipStart();
                    break;
                }
            case TutorialStates.ReadyEquipItem:
                {
                    ReadyEquipItem();
                    break;
                }
            case TutorialStates.ReadyEquipAuto:
                {
                    ReadyEquipAuto();
                    break;
                }
            case TutorialStates.ReadyEquipButtonInfo:
                {
                    ReadyEquipButtonInfo();
                    break;
                }
            case TutorialStates.StartButtonClick:
                {
                    StartButtonClick();
                    break;
                }
            case TutorialStates.FishingThrowInfo:
                {
                    FishingThrowInfo();
                    break;
                }
            case TutorialStates.FishingThrowTab:
                {
                    FishingThrowTab();
                    break;
                }
            case TutorialStates.FishingHookInfo:
                {
                    FishingHookInfo();
                    break;
                }
            case TutorialStates.FishingFightInfo:
                {
                    FishingFightInfo();
                    break;
                }
            case TutorialStates.FishingTentionInfo:
                {
                    FishingTentionInfo();
                    break;
                }
            case TutorialStates.FishingFeverInfo:
                {
                    FishingFeverInfo();
                    break;
                }
            case TutorialStates.FishInfo:
                {
                    FishInfo();
                    break;
                }
            case TutorialStates.FishStateInfo:
                {
                    FishStateInfo();
                    break;
                }
            case TutorialStates.FightSkillInfo:
                {
                    FightSkillInfo();
                    break;
                }
            case TutorialStates.FightInfoFinish:
                {
                    FightInfoFinish();
                    break;
                }
            case TutorialStates.FinishWait:
                {
                    FinishWait();
                    break;
                }
            case TutorialStates.ResultFailRestart:
                {
                    ResultFailRestart();
                    break;
                }
            case TutorialStates.FishingResultFailInfo:
                {
                    FishingResultFailInfo();
                    break;
                }
            case TutorialStates.FishingResultSuccessInfo:
                {
                    FishingResultSuccessInfo();
                    break;
                }
            case TutorialStates.FaceBookButtonInfo:
                {
                    FaceBookButtonInfo();
                    break;
                }
            case TutorialStates.TutorialFinish:
                {
                    TutorialFinish();
                    break;
                }
            case TutorialStates.TutorialFinishPoint:
                {
                    TutorialFinishPoint();
                    break;
                }
            // Covers ChangeLobbyPoint, max and any value without a case; all of them end the
            // tutorial through the skip request.
            default:
                {
                    SetDefaultTutorialEnd();
                    break;
                }
        }
    }

    /// <summary>
    /// Moves and sizes the highlight frame around the active object whose tag equals the given
    /// name. TutorialStep's callers pass the state name, so a tagged object must exist for each
    /// highlighted step.
    /// </summary>
    public void SetFocusSprite (string tutorialState)
    {
        // Unity throws when the tag is not defined in the project, and returns null when it is
        // defined but no active object carries it.
        GameObject temp = GameObject.FindGameObjectWithTag(tutorialState);

        if (temp != null)
        {
            // An object that is found but inactive is skipped with no retry, so the frame keeps
            // its previous place.
            if(temp.activeSelf == true)
            {
                UIWidget temp_uiWidget = temp.GetComponent<UIWidget>();
                // drawingDimensions holds left, bottom, right and top, so z−x is the width and w−y
                // is the height.
                int temp_wight = (int)(temp_uiWidget.drawingDimensions.z - temp_uiWidget.drawingDimensions.x);
                int temp_height = (int)(temp_uiWidget.drawingDimensions.w - temp_uiWidget.drawingDimensions.y);

                Vector3 temp_position = temp_uiWidget.transform.position;
                m_focus.transform.position = temp_position;

                // Sizes are clamped to at least 100. For example, a 200×80 widget becomes 200×100.
                if (temp_wight < 100)
                {
                    temp_wight = 100;
                }

                if (temp_height < 100)
                {
                    temp_height = 100;
                }

                m_uiLine.SetDimensions(temp_wight, temp_height);

                // The outer frame grows by a tenth of the size above 120. For 200×100 that gives
                // 250+8 = 258 by 250+(−20)/10 = 248, with integer division truncating toward zero.
                int temp_wightLength = 250 + (temp_wight - 120) / 10;
                int temp_heightLength = 250 + (temp_height - 120) / 10;
                m_uiFocus.SetDimensions(temp_wightLength, temp_heightLength);

                // Side pieces are pushed out by half the width above 120; a width of 200 gives
                // 560+40 = 600 and a width of 100 gives 560−10 = 550.
                float temp_addX = 560 + (temp_wight - 120) / 2;
                m_uiFocusLeft.gameObject.transform.localPosition = new Vector3(-temp_addX, 0, 0);
                m_uiFocusRight.gameObject.transform.localPosition = new Vector3(temp_addX, 0, 0);

                // The up and down pieces use base 809 with the same half-of-excess term as the
                // sides.
                float temp_addY = 809 + (temp_wight - 120) / 2;
                m_uiFocusDown.gameObject.transform.localPosition = new Vector3(0, -temp_addY, 0);
                m_uiFocusUp.gameObject.transform.localPosition = new Vector3(0, temp_addY, 0);
            }
        }
        else
        {
            // Stopping by name first leaves at most one retry pending for this component.
            StopCoroutine("coFindFouce");
            StartCoroutine("coFindFouce", tutorialState);
        }
    }

    /// <summary>
    /// Waits 0.2 seconds and tries SetFocusSprite again; that call schedules another retry if the
    /// tag is still not found.
    /// </summary>
    IEnumerator coFindFouce (string tutorialState)
    {
        // WaitForSeconds counts scaled game time.
        yield return new WaitForSeconds(0.2f);
        SetFocusSprite(tutorialState);
        yield return null;
    }
    #endregion

    #region TutorialAboutMethod

    /// <summary>
    /// Opening popup offering start or skip; its texts are filled from the string table on each
    /// dispatch.
    /// </summary>
    private void StartClick ()
    {
        m_uiTitle.text = TableManager.Instance.GetString("tutorial_start_02");
        m_uiInfo.text = TableManager.Instance.GetString("tutorial_text_01");
        m_uiStart.text = TableManager.Instance.GetString("tutorial_start_01");
        m_uiSkip.text = TableManager.Instance.GetString("lobby_profile_03");

        m_tutorialPopup.SetActive(true);
        m_block.SetActive(true);
        // Turned off so the popup buttons can receive input.
        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Slides the first info box in from the left over 0.2 seconds and starts its text reveal.
    /// </summary>
    private void StartTutorial ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);
        
        m_tutorialInfoType01.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType01, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;

        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_02");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// First equipment step. It also caches the game screen controller, which TouchStart, NextStep
    /// and the fight steps use later.
    /// </summary>
    private void ReadyEquipStart ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_03");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);

        SetGameRootViewController();
    }

    /// <summary>
    /// Highlights the object tagged "ReadyEquipItem" and slides the second info box up from below.
    /// </summary>
    private void ReadyEquipItem ()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType02, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(0, -410, 0);
        tempTweenPosition.to = Vector3.zero;
        // The tag searched for is the enum name, so renaming a member also requires renaming the
        // scene tag.
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_04");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Shows the second box with a highlight found by the current state's name and the boost text.
    /// </summary>
    private void ReadyEquipBoost()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_05");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Shows the second box and focus frame without moving the highlight, so it stays where the
    /// previous step placed it.
    /// </summary>
    private void ReadyEquipBoostInfo()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_06");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Uses the third info box while highlighting the object tagged with the current state's name.
    /// </summary>
    private void ReadyEquipAuto()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        m_touchBlock.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_07");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Second box with follow-up text; the highlight is not moved.
    /// </summary>
    private void ReadyEquipAutoInfo()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_08");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Highlights the object tagged "ReadyEquipButtonInfo" with the second box's text.
    /// </summary>
    private void ReadyEquipButtonInfo()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_09");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Hides the next button and shows the start button, so the player can only go on by pressing
    /// start, which calls TouchStart.
    /// </summary>
    private void StartButtonClick ()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(false);
        m_touchStart.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        m_touchBlock.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_10");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Fills the three casting labels with the same prefix and the table's miss, good and perfect
    /// percentages, then shows them with the third box.
    /// </summary>
    private void FishingThrowInfo ()
    {
        m_uiFishingThrowInfo01.text = TableManager.Instance.GetString("ingame_ui_text_09") + " " + TableManager.Instance.GetGlobalInt("casting_miss").ToString() + "%";
        m_uiFishingThrowInfo02.text = TableManager.Instance.GetString("ingame_ui_text_09") + " " + TableManager.Instance.GetGlobalInt("casting_good").ToString() + "%";
        m_uiFishingThrowInfo03.text = TableManager.Instance.GetString("ingame_ui_text_09") + " " + TableManager.Instance.GetGlobalInt("casting_perfect").ToString() + "%";

        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType03, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;

        m_fishingThrowInfo.SetActive(true);

        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_11");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;        

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Shows no box or button, so the overlay stays empty here until NextStep is called again.
    /// </summary>
    private void FishingThrowTab ()
    {
        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Pauses the game while the hook is explained. Game time stays at 0 until FinishWait's
    /// countdown ends, ResultFailRestart runs or the skip is confirmed.
    /// </summary>
    private void FishingHookInfo ()
    {        
        Time.timeScale = 0f;
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        m_touchBlock.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_13");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Slides the third box in from the left and highlights the object tagged "FishingFightInfo".
    /// </summary>
    private void FishingFightInfo ()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        m_touchBlock.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType03, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_14");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// This step and the next reuse the highlight position from the previous step and only change
    /// the text.
    /// </summary>
    private void FishingTentionInfo ()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        m_touchBlock.SetActive(true);

        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_15");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;

        m_allBlock.SetActive(false);
    }

    private void FishingFeverInfo ()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        m_touchBlock.SetActive(true);

        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_16");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Shows the fish information panel together with the third box.
    /// </summary>
    private void FishInfo ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        m_fishInfo.SetActive(true);
        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_17");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Fills all eleven fish-state labels from the table each time this step is shown.
    /// </summary>
    private void FishStateInfo ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType03.SetActive(true);
        m_fishStateInfo.SetActive(true);
        m_uiCrazy.text = TableManager.Instance.GetString("tutorial_fishfeel_01");
        m_uiHardCrazy.text = TableManager.Instance.GetString("tutorial_fishfeel_02");
        m_uiRun.text = TableManager.Instance.GetString("tutorial_fishfeel_03");
        m_uiStun.text = TableManager.Instance.GetString("tutorial_fishfeel_04");
        m_uiGroggy.text = TableManager.Instance.GetString("tutorial_fishfeel_05");
        m_uiProvocation.text = TableManager.Instance.GetString("tutorial_fishfeel_06");
        m_uiKeep.text = TableManager.Instance.GetString("tutorial_fishfeel_07");
        m_uiDive.text = TableManager.Instance.GetString("tutorial_fishfeel_08");
        m_uiSlow.text = TableManager.Instance.GetString("tutorial_fishfeel_09");
        m_uiSplashWater.text = TableManager.Instance.GetString("tutorial_fishfeel_10");
        m_uiJump.text = TableManager.Instance.GetString("tutorial_fishfeel_11");

        m_uiInfoType03.text = TableManager.Instance.GetString("tutorial_text_18");
        m_typewriterEffect03.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck03 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Shows the power-skill slide control on the game screen so it can be highlighted;
    /// FightInfoFinish hides it again.
    /// </summary>
    private void FightSkillInfo ()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        m_touchBlock.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType01, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;

        m_gameRootViewController.m_uiPowerSkillSlideLeft.gameObject.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_19");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Hides the slide control that FightSkillInfo showed; it needs the cached game screen
    /// controller.
    /// </summary>
    private void FightInfoFinish ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        m_gameRootViewController.m_uiPowerSkillSlideLeft.gameObject.SetActive(false);
        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_21");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Starts the on-screen countdown that Update runs while the game is paused.
    /// </summary>
    private void FinishWait ()
    {
        Time.timeScale = 1f;
        m_uiToast.SetActive(true);

        m_restartCount = 0;
        m_nextDeltaTime = 0;

        // Game time is 0 when this returns, so the countdown relies on unscaled time.
        Time.timeScale = 0f;
        m_uiToastMessage.text = TableManager.Instance.GetString("tutorial_refight_01");
        m_block.SetActive(true);
        m_allBlock.SetActive(false);

        // Update picks up the countdown from the next frame onward.
        m_startCount = true;
    }

    /// <summary>
    /// Resumes game time for the replayed fight.
    /// </summary>
    private void ResultFailRestart ()
    {
        Time.timeScale = 1f;
        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Counts this failure, then picks restart text while failures remain at or below the limit and
    /// final text once they go past it.
    /// </summary>
    private void FishingResultFailInfo ()
    {
        ++m_resultFailCount;

        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType01, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;

        if(m_resultFailCount <= m_resultFailCompareCount)
        {
            m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_22");
        }
        else
        {
            m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_23");
        }

        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Success message; pressing next from here goes to the lobby.
    /// </summary>
    private void FishingResultSuccessInfo ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType01, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;
        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_24");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Slides the second box in from the left and highlights the object tagged with the current
    /// state's name.
    /// </summary>
    private void WaterFlowInfo()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType02, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_25");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Second box with detail text and no highlight move.
    /// </summary>
    private void WaterFlowDetailInfo()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_26");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Highlights the object tagged "FaceBookButtonInfo" and explains it in the second box.
    /// </summary>
    private void FaceBookButtonInfo()
    {
        m_focus.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType02.SetActive(true);
        m_touchBlock.SetActive(true);
        SetFocusSprite(m_tutorialStates.ToString());

        m_uiInfoType02.text = TableManager.Instance.GetString("tutorial_text_27");
        m_typewriterEffect02.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck02 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Final message; pressing next moves to TutorialFinishPoint, which starts the finish and
    /// reward requests.
    /// </summary>
    private void TutorialFinish ()
    {
        m_block.SetActive(true);
        m_touchNext.SetActive(true);

        m_tutorialInfoType01.SetActive(true);
        TweenPosition tempTweenPosition = TweenPosition.Begin(m_tutorialInfoType01, 0.2f, Vector3.zero);
        tempTweenPosition.from = new Vector3(-720, 0, 0);
        tempTweenPosition.to = Vector3.zero;
        m_uiInfoType01.text = TableManager.Instance.GetString("tutorial_text_28");
        m_typewriterEffect01.ResetToBeginning();
        m_isTypeWriterEffectFinishCheck01 = true;

        m_allBlock.SetActive(false);
    }

    /// <summary>
    /// Final step: shows nothing and starts the server finish chain.
    /// </summary>
    private void TutorialFinishPoint ()
    {
        // Reset by the next TutorialStep, which recomputes the flag from the stored step.
        IsCheckTutorial = false;
        m_allBlock.SetActive(false);

        TutorialRewardFinish();
    }

    /// <summary>
    /// Hides the panel and reports the finish step through the skip request, whose callback
    /// destroys the panel.
    /// </summary>
    private void SetDefaultTutorialEnd ()
    {
        m_tutorialPanel.SetActive(false);
        IsCheckTutorial = false;
        OnTutorialSkipClick();
    }

    #endregion

    /// <summary>
    /// Runs the FinishWait countdown on unscaled time. Each tick comes after slightly more than one
    /// second and shows 3, 2 and then 1; about one second after "1", game time and input come back.
    /// </summary>
    private void Update ()
    {
        if (m_startCount == true)
        {
            // After three ticks, the next interval over one second ends the countdown and does not
            // reset the timer.
            if(m_restartCount >= 3)
            {
                if(m_nextDeltaTime > 1f)
                {
                    m_isCheckFishingWait = true;
                    m_startCount = false;
                    m_block.SetActive(false);
                    Time.timeScale = 1f;
                    m_uiToast.SetActive(false);
                }
            }
            else
            {                
                if (m_nextDeltaTime > 1f)
                {
                    ++m_restartCount;
                    // Shows 4 minus the tick count: tick 1 shows 3 and tick 3 shows 1.
                    m_uiToastMessage.text = (4 - m_restartCount).ToString();
                    m_nextDeltaTime = 0;
                }
            }

            // Added after the checks, so the first frame of the countdown compares 0.
            m_nextDeltaTime += Time.unscaledDeltaTime;
        }
    }

    /// <summary>
    /// Opens a confirmation box for leaving the tutorial early. Confirming resumes time, loads the
    /// lobby and runs the finish and reward chain.
    /// </summary>
    public void OnInfoSkipClick ()
    {
        UIMessageBoxController.DelegateOk tempOk = () =>
        {
            Time.timeScale = 1f;
            AppController.Instance.LoadLevel("Lobby");
            // Dispatching TutorialFinishPoint reaches TutorialRewardFinish only while the stored
            // step still counts as in the tutorial.
            m_tutorialStates = TutorialStates.TutorialFinishPoint;
            TutorialStep();
        };

        // Cancelling only sets the manager's do-not-create-contents flag; the tutorial state is
        // left as it was.
        UIMessageBoxController.DelegateCancel tempCancel = () =>
        {
            ViewControllerManager.Instance.IsCheckDontCreateContents = true;
        };

        string temp = TableManager.Instance.GetDefaultOrString(TableManager.Instance.GetDefaultOrString("tutorial_skip"));
        string tempOk_text = TableManager.Instance.GetDefaultOrString(TableManager.Instance.GetDefaultOrString("tutorial_skip_ok"));
        ViewController tempViewController = ViewControllerManager.Instance.ShowMessageBox(temp, tempOk_text, gameObject, tempOk, tempCancel, Global.MessageBoxType.message_default);
        if (null != tempViewController)
        {
            UIPanel tempUIPanel = tempViewController.RootView.GetComponent<UIPanel>();
            // The message box panel is set to depth 50, so in NGUI it draws over panels with lower
            // depth.
            tempUIPanel.depth = 50;
        }
    }
}
