/*
 * Runs one fishing round as a state machine. The round goes through setup (Load, Idle), a timed
 * casting dial and an optional ground-bait dial, a server throw request, a bite delay, a hook
 * window, a reeling fight, and a success or fail result. Methods named after a state with _Enter,
 * _Update or _Exit hold that state's logic, and input handlers act only when GetState() matches.
 * The throw response fills m_fishingThrowData or m_contestThrowData, and CreateFish, the hint
 * icons and the result screens read the one matching the game mode. During the fight, Fight_Update
 * moves the gauges, deals tackle damage, moves the fish and decides landing or failure, while
 * FishStateChangedCallBack reshapes the allowed tension band.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Public and serialized fields are scene references set in the inspector. Most are used without
/// null checks, so each must be assigned before Start runs.
/// </summary>
public class GameRootViewController : ViewStateController
{
    /// <summary>
    /// Normal order is Load, Idle, CastingUserInput, CastingShoot, optionally ThrowBaitUserInput
    /// and ThrowBaitShoot, SendPacketThrow (skipped in Test mode), HookDelay, Hook, Fight, then
    /// ResultSuccess or ResultFail. The last four values serve the tutorial restart, the retry
    /// throw and the server-error result screen.
    /// </summary>
    public enum States
    {
        Load,
        Idle,
        CastingUserInput,
        CastingShoot,
        ThrowBaitUserInput,
        ThrowBaitShoot,
        SendPacketThrow,
        HookDelay,
        Hook,
        Fight,
        ResultSuccess,
        ResultFail,

        TutorialReStartFight,
        TutorialFightInfo,
        GoRetry,
        RetryServerError,
    }

    /// <summary>
    /// Result of a dial press. SendPacketThrow turns it into the one-letter casting codes of the
    /// throw packet and resets it to Miss after each send.
    /// </summary>
    public enum Score
    {
        Miss,
        Good,
        Perfect,
    }

    /// <summary>
    /// Set when a round fails and turned into the fail text by SetFishingFailType. max is the unset
    /// value, for which the generic fail string is shown.
    /// </summary>
    public enum FishingFailType
    {
        TentionLimit,
        DistanceLimit,
        HookFail,

        max,
    }

    public GameObject m_uiRootLevel = null;
    public UILabel m_uiLevel = null;
    public UISprite m_uiExp = null;
    public UILabel m_uiGaugePercent = null;

    public GameObject m_uiRootStart = null;
    public GameObject m_uiRootReel = null;

    public GameObject m_uiRootReelButton = null;
    public GameObject m_uiReelTapText = null;

    public GameObject m_uiRootGroundBaitSpoon = null;

    public GameObject m_uiRootCastingZone = null;
    public GameObject m_uiRootCastingPin = null;
    public GameObject m_uiRootThrowBaitZone = null;
    public GameObject m_uiRootThrowBaitPin = null;

    public GameObject m_uiRootFishTackleGauage = null;
    public TweenPosition m_uiTweenPositionFishTackle = null;
    public TweenPosition m_uiTweenPositionShakeXDummy = null;
    public TweenPosition m_uiTweenPositionShakeYDummy = null;

    public UITexture m_uiTensionGauage = null;
    public GameObject m_uiTensionGauageShakeDummy = null;
    public UITexture m_uiFeverGauage = null;
    public GameObject m_uiRootFeverEndPoint = null;

    public UITexture m_uiDiveNormal = null;
    public UITexture m_uiDiveInvert = null;
    public UITexture m_uiFeverSkillSlide = null;
    public UITexture m_uiPowerSkillSlideLeft = null;
    public UITexture m_uiPowerSkillSlideRight = null;
    public GameObject m_rootHookMark = null;

    public GameObject m_uiRootMissText = null;
    public GameObject m_uiRootGoodText = null;
    public GameObject m_uiRootPerfectText = null;

    public Transform m_dummyCastingPosition = null;
    public Transform m_dummySuccessFishPosition = null;
    public Transform m_dummyTacklePosition = null;
    public Transform m_dummyGroundBaitPosition = null;
    public Transform m_dummyFishRunPosition = null;

    public GameObject m_tensionWarningRoot;
    public UILabel m_tensionWarningLabel;
    [SerializeField]
    UIReelGuageTip m_reelGuageTip;

    /// <summary>
    /// Indexed directly by the fever level that the tension fever checker reports in
    /// feverAmountUpdate, so it needs one entry for every level that checker can return.
    /// </summary>
    public List<GameObject> m_uiFeverAddEffects = new List<GameObject>();

    /// <summary>
    /// Metres per world unit along z. Distances taken from world positions are multiplied by it for
    /// the readout and the line-length check, and fish speed is divided by it before the fish is
    /// moved.
    /// </summary>
    private const float REAL_VIEW_SCALE = 10f;
    /// <summary>
    /// World-z offset in front of the tackle where the fish lands. Fight_Update measures line
    /// distance from this point and declares success once the fish's world z is at or below this
    /// value.
    /// </summary>
    private const float LANDING_Z_DISTANCE = 4f;

    public Vector2 m_castingZoneSpawnMinMax = new Vector2(-16f, 16f);   // u frame
    public float m_castingPinSpeed = 60f; // u frame
    public Vector2 m_throwBaitZoneSpawnMinMax = new Vector2(-16f, 16f);
    public float m_throwBaitPinSpeed = 60f;

    /// <summary>
    /// Offsets in degrees around the random zone angle. A pin strictly inside ±4 of the zone scores
    /// Perfect, strictly inside ±22 scores Good, and anything else is Miss.
    /// </summary>
    private Vector2 m_castingPerfectMinMax = new Vector2(-4f, 4f);
    private Vector2 m_castingGoodMinMax = new Vector2(-22f, 22f);
    private float m_castingZoneAngle = 0.0f;
    private float m_castingPinAngle = 0.0f;
    private bool m_castingPinClockWise = false;

    /// <summary>
    /// Same banding for the ground-bait dial, with ±8 for Perfect and ±22.5 for Good.
    /// </summary>
    private Vector2 m_throwBaitPerfectMinMax = new Vector2(-8f, 8f);
    private Vector2 m_throwBaitGoodMinMax = new Vector2(-22.5f, 22.5f);
    private float m_throwBaitZoneAngle = 0.0f;
    private float m_throwBaitPinAngle = 0.0f;
    private bool m_throwBaitPinClockWise = false;

    /// <summary>
    /// Seconds since the hook began. Hook_Update warns from half of m_hookLimitTime and fails the
    /// round at the full limit.
    /// </summary>
    private float m_hookElapsedTime = 0.0f;
    private float m_hookLimitTime = 2.0f; // u second

    /// <summary>
    /// Raw tension range, which is also the fill range of the tension gauge. Fight_Update clamps
    /// raw tension to 0.1..0.9, and the normalized helpers map that range to 0..1, so raw 0.5 is
    /// normalized 0.5 and raw 0.34 is normalized 0.3.
    /// </summary>
    private Vector2 m_tensionMinMax = new Vector2(0.1f, 0.9f);
    /// <summary>
    /// Raw tension set on entering Hook, Fight and the tutorial fight info.
    /// </summary>
    private float m_tensionStartAmount = 0.5f;
    private float m_tensionCurAmount = 0.0f;
    /// <summary>
    /// Base tension while the current fish state shakes the gauge. The displayed raw tension is
    /// this base plus the shake dummy's x offset, and the base keeps moving by the state's up or
    /// down speed.
    /// </summary>
    private float m_tensionShakeSavedAmount = 0.0f;
    /// <summary>
    /// Lower normalized tension limit of the fight; reaching it sends Under to the fail checker.
    /// ReverseDive states raise it to 0.4, and the next fish state change or Fight_Exit puts it
    /// back to 0.
    /// </summary>
    private float m_tensionNormalizedMin = 0.0f;
    /// <summary>
    /// Maps raw tension to a fever gain and level in feverAmountUpdate. It is initialized once in
    /// Start.
    /// </summary>
    GamePlayTensionNormalizedFevers m_tensionNormalizedFevers =
        new GamePlayTensionNormalizedFevers();

    /// <summary>
    /// Read-only view of the upper normalized limit, used by the tension warning band in
    /// Fight_Update.
    /// </summary>
    public float TensionNormalizedMax
    {
        get
        {
            return m_tensionNormalizedMax;
        }
    }

    public FishController FishController
    {
        get
        {
            return m_fishController;
        }
    }

    /// <summary>
    /// Upper normalized tension limit; reaching it sends Over to the fail checker. Dive states
    /// lower it to 0.6, and the next fish state change or Fight_Exit puts it back to 1.
    /// </summary>
    private float m_tensionNormalizedMax = 1.0f;

    /// <summary>
    /// Fever gauge fill range: 0.18 is empty and 0.855 is full. Reaching full enables the fever
    /// drag. That drag sets the amount to 0, and the next clamp brings it back to 0.18.
    /// </summary>
    private Vector2 m_feverGauageMinMax = new Vector2(0.18f, 0.855f);
    private float m_feverCurAmount = 0.0f;
    /// <summary>
    /// Set by a valid fever drag in OnDragOutEvent. Fight_Update consumes it once: it deals the
    /// fever hit and clears the flag.
    /// </summary>
    private bool m_isFeverDamage = false;

    /// <summary>
    /// Side the player must drag toward after a fish jump; None means no window is open. The window
    /// closes after m_powerSkillLimitedTime seconds or when Fight_Update consumes a successful
    /// drag.
    /// </summary>
    private PowerSkillType m_powerSkillType = PowerSkillType.None;
    private float m_powerSkillElapsedTime = 0.0f;
    private float m_powerSkillLimitedTime = 1.0f;
    private bool m_isPowerDamage = false;

    /// <summary>
    /// Same drag-window mechanism for the steal-hook jump, with a 2-second limit and a wider drag
    /// threshold. If the window expires, m_fishStealHookFail is set and Fight_Update fails the
    /// round as DistanceLimit.
    /// </summary>
    private PowerSkillType m_fishStealHookType = PowerSkillType.None;
    private float m_fishStealHookElapsedTime;
    private float m_fishStealHookLimitedTime = 2.0f;
    private bool m_fishStealHookFail = false;

    /// <summary>
    /// Set when the player accepts a retry on the fail screen. It skips the casting dial and the
    /// ground bait and selects the retry packets. A successful throw response or the server-error
    /// OK clears it.
    /// </summary>
    private bool m_isThrowRetry = false;

    /// <summary>
    /// Reel timers. Total reel time gives a critical hit at 5 s and is zeroed on release. Attack
    /// time gives a normal hit each second. Vibration time pulses the device every
    /// m_reelVibrationTimeStep, which is 0.5 s normally and 0.2 s while fever is being gained.
    /// </summary>
    private float m_reelTotalElapsedTime = 0.0f;
    private float m_reelAttackElapsedTime = 0.0f;
    private float m_reelVibrationElapsedTime = 0.0f;
    private float m_reelVibrationTimeStep = 0.5f;
    /// <summary>
    /// True between a tap press and its release during Fight. OnTapPressEvent also sets it when the
    /// hook is taken, so reeling starts on that same tap.
    /// </summary>
    private bool m_isReel = false;

    // controller
    private TackleController m_tackleController = null;
    private FishController m_fishController = null;
    public FishTargetController m_fishTargetController = null;
    public EnvironmentController m_environmentController = null;
    public EffectController m_effectController = null;
    public ReadyEquipController m_readyEquipController = null;
    public ResultSuccessController m_resultSuccessController = null;
    public ResultFailController m_resultFailController = null;
    public GameObject m_rootHintIcon = null;
    public AutoPlayController m_autoPlayController = null;
    /// <summary>
    /// Tension speeds for the fish's current state, looked up on each fish state change. It stays
    /// null until the first change that has a matching entry, and while it is null Fight_Update
    /// leaves the tension unchanged.
    /// </summary>
    [SerializeField]
    FishStateTension m_curFishStateTension = null;

    /// <summary>
    /// Per-hit base damage, replaced in Fight_Enter by the equipment total. Normal hits deal it
    /// once, critical hits 1.5 times, and fever and power hits twice plus their bonus.
    /// </summary>
    [SerializeField]
    private float m_tackleTotalDamage = 10000.0f;

    // packet
    public FishingThrowData m_fishingThrowData = new FishingThrowData();
    /// <summary>
    /// The Tour data above and this Contest data are filled from the throw responses. Test data is
    /// used only in Test mode; every reader picks the one matching the current game mode.
    /// </summary>
    public ContestThrowData m_contestThrowData = new ContestThrowData();
    public TestThrowData m_testThrowData = new TestThrowData();
    /// <summary>
    /// Fish state seen on the previous change. FishStateChangedCallBack uses it to undo the tension
    /// limits of that state before applying the new one's.
    /// </summary>
    private FishController.States m_fishOldState = FishController.States.Idle;

    /// <summary>
    /// Starts at max (unset), which SetFishingFailType shows as the generic fail text.
    /// </summary>
    public FishingFailType m_fishingFailType = FishingFailType.max;

    public List<GameObject> m_HintIconList = new List<GameObject>();

    /// <summary>
    /// Values double as indices into m_HintIconList, so the list must be in the order Boss, New,
    /// NewRecord, Special.
    /// </summary>
    public enum HintType
    {
        Boss = 0,
        New,
        NewRecord,
        Special,
    }

    /// <summary>
    /// Shown for the whole fight by Fight_Enter and hidden again by Idle_Enter.
    /// </summary>
    public List<GameObject> m_feverLines = new List<GameObject>();

    /// <summary>
    /// Inspector table of tension behaviour per fish state. GetFishStateTension returns the first
    /// entry for a state, so later duplicates are never read.
    /// </summary>
    [SerializeField]
    private List<FishStateTension> m_fishStateTensions = new List<FishStateTension>();
    /// <summary>
    /// Tracks under and over tension and drives the warning label. It is reset at each Fight_Enter
    /// and updated every fight frame with this controller and the current limits.
    /// </summary>
    private GamePlayTensionFailChecker m_tensionFailChecker = 
        new GamePlayTensionFailChecker();
    private GamePlayTensionAmountChecker m_tensionAmountChecker =
        new GamePlayTensionAmountChecker();

    /// <summary>
    /// Drag direction for both the power-skill and the steal-hook windows. Right is chosen when the
    /// fish line end is left of world x = -2, otherwise Left.
    /// </summary>
    public enum PowerSkillType
    {
        None,
        Right,
        Left,
    }

    /// <summary>
    /// Enters Load at once, so the scene is built on the first frame, then registers this
    /// controller with the view manager. The auto-play controller gets both result controllers, and
    /// the schedule manager is told to call ResetAutoCount when it updates the auto count.
    /// </summary>
    void Start()
    {
        Initialize<States>();
        ChangeState(States.Load);

        SingletonMonoBehaviour<ViewControllerManager>.Instance.PushBackViewController(this);

        // Auto Play Event - Start
        m_autoPlayController.Create(this, m_resultSuccessController, m_resultFailController);
        SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckAutoCount = true;
        SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateAutoCallBack = ResetAutoCount;
        
        // Gaem HUD Setting - Start
        m_tensionNormalizedFevers.initialize();
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Rebuilds the environment, tackle and effects in the same steps as GoRetry_Enter, hides the
    /// fail screen and jumps straight to CastingShoot, skipping the casting dial.
    /// </summary>
    void TutorialReStartFight_Enter()
    {
        if (m_fishController != null)
        {
            m_fishController.UnLoad();
        }

        if (m_tackleController != null)
        {
            m_tackleController.Unload();
        }

        m_uiRootStart.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);
        m_uiRootCastingZone.SetActive(true);
        m_uiRootCastingPin.SetActive(true);

        CreateEnvironment();

        m_tackleController = CreateTackle();
        m_effectController.Create(this);

        m_uiRootReel.SetActive(true);
        m_uiRootLevel.SetActive(false);

        m_resultFailController.HideContents();

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(false);

        ChangeState(States.CastingShoot);
    }


    /// <summary>
    /// Public entry the tutorial uses to restart the fight.
    /// </summary>
    public void TutorialChangeStateEvent()
    {
        ChangeState(States.TutorialReStartFight);
    }

    /// <summary>
    /// Refreshes cash and level display whenever the view's contents are created. In Idle or after
    /// a fail it also rebuilds the ready-equip panel, recreates the tackle so changed rod, reel or
    /// line take effect, and restarts auto play. The tackle is replaced only if one already exists.
    /// </summary>
    public override void CreateContents()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_game_start");

        // Ready Ui
        SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
        SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateLevelGauage(m_uiLevel, m_uiExp, m_uiGaugePercent);

        if (GetState() == States.Idle || GetState() == States.ResultFail)
        {
            if (m_readyEquipController != null)
            {
                m_readyEquipController.CreateContents(null, null);
            }

            if (m_tackleController != null)
            {
                m_tackleController.Unload();
                m_tackleController = CreateTackle();
            }

            m_autoPlayController.RestartEvent();
        }

        m_reelGuageTip.clear();

        // Tutorial Setting
        SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorial();
        SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorialAndroidBackButton();

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.ReadyEquipStart);
        }
    }
 
    /// <summary>
    /// Full reset of a round. It unloads the previous fish and tackle, rebuilds the ready-equip
    /// panel, environment, tackle and effects, restores the casting UI and moves on to Idle. It
    /// runs from Start, after give-up or completion, and after non-retry server errors.
    /// </summary>
    void Load_Enter()
    {
        if (m_fishController != null)
        {
            m_fishController.UnLoad();
        }

        if (m_tackleController != null)
        {
            m_tackleController.Unload();
        }

        if (m_readyEquipController != null)
        {
            m_readyEquipController.CreateContents(null, null);
        }

        m_uiRootStart.SetActive(false);
        m_uiRootReelButton.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);
        m_uiRootCastingZone.SetActive(true);
        m_uiRootCastingPin.SetActive(true);

        CreateEnvironment();

        m_tackleController = CreateTackle();
        m_effectController.Create(this);

        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_game_start");
        ChangeState(States.Idle);
    }

    /// <summary>
    /// Shows the start button and resets the gauges for a new round. Tension fill goes to 0, fever
    /// to its empty value 0.18, the fever lines and end point are hidden, and the reel bail goes
    /// back to its idle swing.
    /// </summary>
    void Idle_Enter()
    {
        m_uiRootReel.SetActive(true);
        m_uiRootReelButton.SetActive(false);
        m_uiReelTapText.SetActive(true);
        m_uiRootStart.SetActive(true);
        m_uiRootFishTackleGauage.SetActive(false);
        m_uiTensionGauage.fillAmount = 0.0f;
        m_effectController.CameraAnimation(EffectController.AnimationName.Start);
        m_effectController.StopBlurEffect();
        m_readyEquipController.EnableToggle(true);
        m_readyEquipController.UpdateToggle(true);
        StopBail();

        m_feverCurAmount = m_feverGauageMinMax.x;
        m_uiFeverGauage.fillAmount = m_feverCurAmount;
        m_uiRootFeverEndPoint.SetActive(false);
        m_feverLines.ForEach((GameObject x) =>
        {
            x.SetActive(false);
        });
    }

    /// <summary>
    /// While the player waits, keeps the ready panel's auto time updated. This is skipped during
    /// auto play.
    /// </summary>
    void Idle_Update()
    {
        if (!SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
        {
            m_readyEquipController.SetEquipAutoTime();
        }
    }

    /// <summary>
    /// Leaving Idle for any state hides the start button, the top controller and the level display.
    /// </summary>
    void Idle_Exit()
    {
        m_uiRootStart.SetActive(false);
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(false);
        m_uiRootLevel.SetActive(false);
    }

    /// <summary>
    /// Start button handler; the result of the check is not needed here.
    /// </summary>
    public void OnStartPressEvent()
    {
        CheckWhetherGamePlay();
    }

    /// <summary>
    /// Checks whether play can start and starts casting if so. It returns true when play cannot
    /// start: closed contest, a missing or used-up item, or no hooks. Items are checked in the
    /// order rod, reel, line, bait, so only the first missing one is reported. Unless autoPurchase
    /// is true, that item's equip dialog opens. The hook case instead offers the hook store and
    /// sets isValid, which skips the equip dialog.
    /// </summary>
    public bool CheckWhetherGamePlay(bool autoPurchase = false)
    {
		// m_isOpen comes from the last contest throw response; 0 or below means the contest is
		// closed. OK on this box ends auto play, restores time scale and loads the lobby.
		if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Contest && m_contestThrowData.m_isOpen <= 0)
		{
			if (SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay)
			{
				SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
			}

			UIMessageBoxController.DelegateOk okHandler = () =>
			{
				SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckAutoCount = false;
				SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateAutoCallBack = null;
				SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
				Time.timeScale = 1.0f;
				SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
			};

			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_text_02");

			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, okHandler);
			return true;
		}

		EquipTool equipRod = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
        EquipTool equipReel = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
        EquipItem equipFishLine = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());
        EquipItem equipBait = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_bait.ToString());
        long hook = SingletonMonoBehaviour<AppController>.Instance.Hook;

        bool isWrongWay = false;
        bool isValid = false;
        Global.ItemType wrongWay = Global.ItemType.rod;

        // Rod and reel need to be in use with positive durability; line and bait need to be in use
        // with a positive count.
        if (equipRod.IsUse == false || equipRod.Durability <= 0)
        {
            isWrongWay = true;

            wrongWay = Global.ItemType.rod;
        }
        else if (equipReel.IsUse == false || equipReel.Durability <= 0)
        {
            isWrongWay = true;

            wrongWay = Global.ItemType.reel;
        }
        else if (equipFishLine.IsUse == false || equipFishLine.ItemCount <= 0)
        {
            isWrongWay = true;

            wrongWay = Global.ItemType.fish_line;
        }
        else if (equipBait.IsUse == false || equipBait.ItemCount <= 0)
        {
            isWrongWay = true;

            wrongWay = Global.ItemType.fish_bait;
        }
        else if (hook <= 0)
        {
            // No hooks left: the box offers the hook store on OK and marks
            // IsCheckDontCreateContents. Cancel does nothing.
            isWrongWay = true;
            isValid = true;

            string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            string itemName = SingletonMonoBehaviour<TableManager>.Instance.GetString("name_item_currency_hook");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_emety", new object[] { itemName }) + "\n\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("system_message_qucikgoing");

            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIHookStore)");
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
            };

            UIMessageBoxController.DelegateCancel cancelHandler = () =>
            {
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, okHandler, cancelHandler, Global.MessageBoxType.message_ads_hook);
        }
        else
        {
            isWrongWay = false;
            isValid = true;

			// Manual play casts unless a retry is pending; auto play casts only while clear
			// tickets remain. An auto round with no tickets changes no state but still returns
			// false.
			if (SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay == false && m_isThrowRetry == false)
			{
				ChangeState(States.CastingUserInput);
			}

			if (SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay == true && SingletonMonoBehaviour<AppController>.Instance.ClearTicketCount > 0)
			{
				ChangeState(States.CastingUserInput);
			}

			if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
            {
                SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FishingThrowInfo);
            }
        }

        // Only item shortages reach here. The closed-contest case has already returned, and the
        // hook case has isValid set.
        if (autoPurchase == false && isWrongWay == true && isValid == false)
        {
            m_readyEquipController.OnEquipItemClick((int)wrongWay, true);
        }

        return isWrongWay;
    }

    //--------------------------------------------------------------------------------

    void CastingUserInput_Enter()
    {
        // Opens the casting dial: equipment toggles are locked, the dial is shown, the zone turns
        // to a random angle within m_castingZoneSpawnMinMax, and the pin starts at 0 in a random
        // direction.
        m_readyEquipController.EnableToggle(false);
        m_readyEquipController.UpdateToggle(false);

        m_uiRootFishTackleGauage.SetActive(true);
        m_uiRootCastingZone.SetActive(true);
        m_uiRootCastingPin.SetActive(true);
        m_uiRootThrowBaitZone.SetActive(false);
        m_uiRootThrowBaitPin.SetActive(false);
        m_uiRootReelButton.SetActive(true);

		// 조준점
		m_castingZoneAngle = UnityEngine.Random.Range(m_castingZoneSpawnMinMax.x, m_castingZoneSpawnMinMax.y);
        m_uiRootCastingZone.transform.localEulerAngles = new Vector3(0f, 0f, -m_castingZoneAngle);

        // Random.Range(0, 100) returns 0 to 99, so 51 to 99 (49 of 100 values) start clockwise.
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand > 50)
        {
            m_castingPinClockWise = true;
        }
        else
        {
            m_castingPinClockWise = false;
        }

        // The pin resets to 0 on every entry, so each swing starts from the centre regardless of
        // the last round.
        m_uiRootCastingPin.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        m_castingPinAngle = 0f;
    }

    /// <summary>
    /// Swings the pin at m_castingPinSpeed degrees per second and reverses it past the widest
    /// reachable Good edge, 16 + 22 = 38 degrees either side with the defaults. At 60 degrees per
    /// second, one end-to-end sweep of 76 degrees takes about 1.27 s. A frame can overshoot the
    /// edge by one step before it turns.
    /// </summary>
    void CastingUserInput_Update()
    {
        if (m_castingPinClockWise == true)
        {
            m_castingPinAngle += m_castingPinSpeed * Time.deltaTime;
            m_uiRootCastingPin.transform.localEulerAngles = new Vector3(0f, 0f, -m_castingPinAngle);

            float max = m_castingZoneSpawnMinMax.y + m_castingGoodMinMax.y;
            if (m_castingPinAngle > max)
            {
                m_castingPinClockWise = false;
            }
        }
        else
        {
            m_castingPinAngle -= m_castingPinSpeed * Time.deltaTime;
            m_uiRootCastingPin.transform.localEulerAngles = new Vector3(0f, 0f, -m_castingPinAngle);

            float min = m_castingZoneSpawnMinMax.x + m_castingGoodMinMax.x;
            if (m_castingPinAngle < min)
            {
                m_castingPinClockWise = true;
            }
        }
    }

    //--------------------------------------------------------------------------------

    // 던지기
    public void OnTapPressEvent()
    {
        // One tap handler for three states. On the casting dial it scores the press and starts the
        // throw. In Hook it takes the hook and starts reeling, or, at the early tutorial steps,
        // opens the fight tutorial. In Fight it starts reeling until release.
        if (GetState() == States.CastingUserInput)
        {
            // The shown percentage is looked up from the global table for the score, and the same
            // throw sound plays for all three scores.
            m_scoreCasting = GetScoreCasting();
            string debugMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_09") + " ";
            if (m_scoreCasting == Score.Miss)
            {
                debugMessage += SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_miss").ToString() + "%";
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting");
            }
            else if (m_scoreCasting == Score.Good)
            {
                debugMessage += SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_good").ToString() + "%";
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting");
            }
            else if (m_scoreCasting == Score.Perfect)
            {
                debugMessage += SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_perfect").ToString() + "%";
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting");
            }

            StartScoreText(m_scoreCasting, debugMessage);
            ChangeState(States.CastingShoot);
        }
        else if (GetState() == States.Hook)
        {
            m_reelGuageTip.run();

            if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
            {
                // At these tutorial steps the fight waits for TutorialFightInfo, and m_isReel
                // stays false until the player taps again in Fight.
                if (SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates == TutorialManager.TutorialStates.FishingHookInfo ||
                    SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates == TutorialManager.TutorialStates.FishingThrowTab)
                {
                    ChangeState(States.TutorialFightInfo);
                }
                else
                {
                    m_isReel = true;

                    if (GetState() == States.Hook)
                    {
                        ChangeState(States.Fight);
                    }
                }
            }
            else
            {
                m_isReel = true;

                if (GetState() == States.Hook)
                {
                    ChangeState(States.Fight);
                }
            }
        }
        else if (GetState() == States.Fight)
        {
            m_isReel = true;
        }
    }

    /// <summary>
    /// Release stops reeling only during Fight; a release in Hook or another state changes nothing.
    /// </summary>
    public void OnTapReleaseEvent()
    {
        if (GetState() == States.Fight)
        {
            m_isReel = false;
        }
    }

    /// <summary>
    /// Starts the line flight on the tackle. The landing arrives later through FishLineFlyEndEvent,
    /// not from this coroutine. The camera follows the line end, and focus starts 0.5 s in.
    /// </summary>
    IEnumerator CastingShoot_Enter()
    {
        m_uiReelTapText.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);
        m_tackleController.ThrowFishLineEvent();
        PlayBail(true);
        StartCoroutine(coCastingVibration());
        m_effectController.CameraAnimation(EffectController.AnimationName.Casting, m_tackleController.GetFishLineEnd());

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting_fly");

        yield return new WaitForSeconds(0.5f);
        m_effectController.StartFocus();

        yield return null;
    }

    /// <summary>
    /// Six low vibration pulses 0.3 s apart, about 1.8 s of vibration during the cast.
    /// </summary>
    IEnumerator coCastingVibration()
    {
        int count = 0;
        while(count < 6)
        {
            m_effectController.StartVibration(EffectController.VibrationIntensity.Low);
            yield return new WaitForSeconds(0.3f);

            count++;
        }

        yield return null;
    }


    /// <summary>
    /// Called when the cast line lands and ignored outside CastingShoot. With ground bait in stock
    /// and no retry pending, the ground-bait dial follows. Otherwise Test mode skips the server and
    /// goes to HookDelay, and the other modes send the throw.
    /// </summary>
    public void FishLineFlyEndEvent()
    {
        if (GetState() == States.CastingShoot)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting_fall");
            StopBail();

            EquipItem equipGroundBaitt = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.ground_bait.ToString());
            if (equipGroundBaitt.ItemCount > 0 && m_isThrowRetry == false)
            {
                ChangeState(States.ThrowBaitUserInput);
            }
            else
            {
                if (SingletonMonoBehaviour<AppController>.Instance.GameMode != GameMode.Test)
                {
                    ChangeState(States.SendPacketThrow);
                }
                else
                {
                    ChangeState(States.HookDelay);
                }
            }
        }
    }

    //--------------------------------------------------------------------------------

    public void ThrowBaitUserInput_Enter()
    {
		// Dims the reel panel to 0.3 alpha while the ground-bait dial is up; HookDelay_Enter
		// restores it to 1.
		m_uiRootReel.GetComponent<UIPanel>().alpha = 0.3f;

		m_uiRootCastingZone.SetActive(false);
        m_uiRootCastingPin.SetActive(false);
        m_uiRootThrowBaitZone.SetActive(true);
        m_uiRootThrowBaitPin.SetActive(true);

        // Same random zone and pin set-up as the casting dial, with the ground-bait ranges.
        m_throwBaitZoneAngle = UnityEngine.Random.Range(m_throwBaitZoneSpawnMinMax.x, m_throwBaitZoneSpawnMinMax.y);
        m_uiRootThrowBaitZone.transform.localEulerAngles = new Vector3(0f, 0f, -m_throwBaitZoneAngle);

        // pin 
        int rand = UnityEngine.Random.Range(0, 100);
        if (rand > 50)
        {
            m_throwBaitPinClockWise = true;
        }
        else
        {
            m_throwBaitPinClockWise = false;
        }

        m_uiRootThrowBaitPin.transform.eulerAngles = new Vector3(0f, 0f, 0f);
        m_throwBaitPinAngle = 0f;
    }

    /// <summary>
    /// Swings the pin like the casting dial, ±38.5 degrees with the defaults (16 + 22.5). There is
    /// no tap here: the dial resolves on the first frame where the pin's ground-bait score equals
    /// the casting score. For example, after a Good cast with the zone at 0, the pin starts inside
    /// the ±8 Perfect band and resolves once it passes 8 degrees.
    /// </summary>
    public void ThrowBaitUserInput_Update()
    {
        if (m_throwBaitPinClockWise == true)
        {
            m_throwBaitPinAngle += m_throwBaitPinSpeed * Time.deltaTime;
            m_uiRootThrowBaitPin.transform.localEulerAngles = new Vector3(0f, 0f, -m_throwBaitPinAngle);

            float max = m_throwBaitZoneSpawnMinMax.y + m_throwBaitGoodMinMax.y;
            if (m_throwBaitPinAngle > max)
            {
                m_throwBaitPinClockWise = false;
            }
        }
        else
        {
            m_throwBaitPinAngle -= m_throwBaitPinSpeed * Time.deltaTime;
            m_uiRootThrowBaitPin.transform.localEulerAngles = new Vector3(0f, 0f, -m_throwBaitPinAngle);

            float min = m_throwBaitZoneSpawnMinMax.x + m_throwBaitGoodMinMax.x;
            if (m_throwBaitPinAngle < min)
            {
                m_throwBaitPinClockWise = true;
            }
        }

        // GetScoreThrowGroundBait is evaluated again for the stored value, with the same pin and
        // zone angles, so it gives the score just compared.
        if (m_scoreCasting == GetScoreThrowGroundBait())
        {
            m_scoreThrowGroundBait = GetScoreThrowGroundBait();

            Debug.Log("throw_groundbait_result:" + m_scoreThrowGroundBait.ToString());

            string debugMessage = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_10") + " ";
            if (m_scoreThrowGroundBait == Score.Miss)
            {
                debugMessage += SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_miss").ToString() + "%";
            }
            else if (m_scoreThrowGroundBait == Score.Good)
            {
                debugMessage += SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_good").ToString() + "%";
            }
            else if (m_scoreThrowGroundBait == Score.Perfect)
            {
                debugMessage += SingletonMonoBehaviour<TableManager>.Instance.GetGlobalInt("casting_perfect").ToString() + "%";
            }

            StartScoreText(m_scoreThrowGroundBait, debugMessage);

            ChangeState(States.ThrowBaitShoot);
        }
    }

    /// <summary>
    /// Calls the landing handler immediately, so the state moves on within its own enter call.
    /// </summary>
    void ThrowBaitShoot_Enter()
    {
        m_uiReelTapText.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);

        GroundBaitFlyEndEvent();
    }

    /// <summary>
    /// Ignored outside ThrowBaitShoot. Test mode skips the server exactly as FishLineFlyEndEvent
    /// does.
    /// </summary>
    public void GroundBaitFlyEndEvent()
    {
        if (GetState() == States.ThrowBaitShoot)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_casting_fall");

            if (SingletonMonoBehaviour<AppController>.Instance.GameMode != GameMode.Test)
            {
                ChangeState(States.SendPacketThrow);
            }
            else
            {
                ChangeState(States.HookDelay);
            }
        }
    }

    /// <summary>
    /// Sends the throw for the current mode and play type, coding each dial score as m, g or p for
    /// Miss, Good and Perfect. Tour first throws send the map multiplier, the tide and a throw
    /// count. Contest first throws send only the scores. Retries send only the user and admit code.
    /// Test mode matches no branch. Both scores are reset to Miss after this call.
    /// </summary>
    void SendPacketThrow_Enter()
    {
        long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
        string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
        string casting = "m";
        string throwGround = "m";

        // option
        if (m_scoreCasting == Score.Good)
        {
            casting = "g";
        }
        else if (m_scoreCasting == Score.Perfect)
        {
            casting = "p";
        }

        if (m_scoreThrowGroundBait == Score.Good)
        {
            throwGround = "g";
        }
        else if (m_scoreThrowGroundBait == Score.Perfect)
        {
            throwGround = "p";
        }

        GameMode curGameMode = SingletonMonoBehaviour<AppController>.Instance.GameMode;
        bool isAuto = SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay;

        if (curGameMode == GameMode.Tour && m_isThrowRetry == false && isAuto == false)
        {
            // send Tour Throw packet
            long mapMul = SingletonMonoBehaviour<AppController>.Instance.MapMul;
            long mapTide = SingletonMonoBehaviour<AppController>.Instance.MapTide;
            // The throw count comes from incThrowCount for every Tour first throw, manual or auto.
            long throwCount = SingletonMonoBehaviour<AppController>.Instance.incThrowCount();

            Zenderex.Network.Packet.FishingThrow(
                uidx,
                admitCode,
                mapMul,
                mapTide,
                casting,
                throwGround,
                throwCount,
                gameObject,
                FishingThrowCallBack);
        }
        else if (curGameMode == GameMode.Tour && m_isThrowRetry == false && isAuto == true  )
        {
            // send Tour Throw packet
            long mapMul = SingletonMonoBehaviour<AppController>.Instance.MapMul;
            long mapTide = SingletonMonoBehaviour<AppController>.Instance.MapTide;
            long throwCount = SingletonMonoBehaviour<AppController>.Instance.incThrowCount();

            Zenderex.Network.Packet.FishingAuto(
                uidx,
                admitCode,
                mapMul,
                mapTide,
                casting,
                throwGround,
                throwCount,
                gameObject,
                FishingThrowCallBack);
        }
        //---------------
        else if (curGameMode == GameMode.Contest && m_isThrowRetry == false && isAuto == false)
        {
            // send Contest Throw packet
            Zenderex.Network.Packet.ContestThrow(
                uidx,
                admitCode,
                casting,
                throwGround,
                gameObject,
                FishingContestThrowCallBack);
        }
        else if (curGameMode == GameMode.Contest && m_isThrowRetry == false && isAuto == true)
        {
            // send Contest Throw packet
            Zenderex.Network.Packet.ContestAuto(
                uidx,
                admitCode,
                casting,
                throwGround,
                gameObject,
                FishingContestThrowCallBack);
        }
        //----------------
        else if (curGameMode == GameMode.Tour && m_isThrowRetry == true)
        {
            // send Tour reThrow packet
            Zenderex.Network.Packet.FishingThrowRetry(
                uidx,
                admitCode,
                gameObject,
                FishingThrowCallBack);
        }
        else if (curGameMode == GameMode.Contest && m_isThrowRetry == true)
        {
            // send Contest reThrow packet
            Zenderex.Network.Packet.ContestThrowRetry(
                uidx,
                admitCode,
                gameObject,
                FishingContestThrowCallBack);
        }

        // Resetting here means a cast entered without the dial, as in GoRetry and the tutorial
        // restart, carries Miss.
        m_scoreCasting = Score.Miss;
        m_scoreThrowGroundBait = Score.Miss;
    }

    /// <summary>
    /// Dial results carried from the casting and ground-bait states into SendPacketThrow.
    /// ThrowBaitUserInput_Update also compares against m_scoreCasting.
    /// </summary>
    Score m_scoreCasting = Score.Miss;
    Score m_scoreThrowGroundBait = Score.Miss;

    /// <summary>
    /// Handles Tour throw and retry responses. Responses that arrive after the state has moved on
    /// are dropped. On success it copies the fish fields and the tour best list into
    /// m_fishingThrowData, passes the full response to AppController and moves to HookDelay.
    /// Shortage codes show an error box, and any other code goes to the critical error handler.
    /// </summary>
    void FishingThrowCallBack(IDictionary json)
    {
        if (GetState() != States.SendPacketThrow)
        {
            return;
        }

        // Numeric fields are unboxed straight to long, so each must arrive boxed as a long. A
        // missing key or a different numeric type throws at the cast.
        long result = (long)json["code"];
        if (result == (long)NetTable.ResultInfo.success)
        {

            IDictionary fishInfo = (IDictionary)json["fish"];
            m_fishingThrowData.m_fishGradeIdx = (long)fishInfo["fish_grade_idx"];
            m_fishingThrowData.m_fishIdx = (long)fishInfo["fish_idx"];
            m_fishingThrowData.m_fishType = (string)fishInfo["fish_type"];
            m_fishingThrowData.m_grade = (long)fishInfo["grade"];
            m_fishingThrowData.m_exp = (long)fishInfo["exp"];
            m_fishingThrowData.m_gold = (long)fishInfo["gold"];
            m_fishingThrowData.m_size = (long)fishInfo["size"];
            m_fishingThrowData.m_mapIdx = (long)fishInfo["map_idx"];
            m_fishingThrowData.m_powerSkill = (long)fishInfo["power_skill"];
            m_fishingThrowData.m_feverSkill = (long)fishInfo["fever_skill"];
            // The virtual-server response carries the new-fish flag under a different key.
            if (AppSettings.Instance.isVirtualServer)
            {
                m_fishingThrowData.m_new = (long)fishInfo["new_"];
            }
            else
            { 
                m_fishingThrowData.m_new = (long)fishInfo["new"];
            }
            m_fishingThrowData.m_newRecord = (long)fishInfo["new_record"];
            m_fishingThrowData.m_best = (long)fishInfo["best"];

            // The best list is cleared and rebuilt on every success, so an empty response list
            // leaves it empty.
            IList tourBests = (IList)json["best"];
            m_fishingThrowData.m_tourBest.Clear();
            if (tourBests.Count > 0)
            {
                for (int i = 0; i < tourBests.Count; i++)
                {
                    FishingThrowData.TourBest tb = new FishingThrowData.TourBest();
                    IDictionary item = (IDictionary)tourBests[i];
                    tb.UserIdx = (long)item["user_idx"];
                    tb.FishIdx = (long)item["fish_idx"];
                    tb.Grade = (long)item["grade"];
                    tb.FishGradeIdx = (long)item["fish_grade_idx"];
                    tb.Size = (long)item["size"];
                    tb.Updated = (string)item["updated"];
                    tb.PfName = (string)item["pf_name"];
                    tb.PfImg = (string)item["pf_img"];
                    tb.Level = (long)item["level"];
                    m_fishingThrowData.m_tourBest.Add(tb);
                }
            }

            // Recv Tour Update
            SingletonMonoBehaviour<AppController>.Instance.RecvFishingThrow(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

            // Change State
            ChangeState(States.HookDelay);

            // Analytics
            if (m_isThrowRetry == true)
            {
                // A successful retry clears the flag and reports the retry with the new fish grade
                // and the played map.
                m_isThrowRetry = false;

                SingletonMonoBehaviour<AnalyticsManager>.Instance.RetryTour(
               m_fishingThrowData.m_fishGradeIdx,
               SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
            }
        }
        else if (result == (long)eServerError.ERR_USER_ROD_NOT_ENOUGH || result == (long)eServerError.ERR_NOT_ENOUGH_HOOK || result == (long)eServerError.ERR_USER_REEL_NOT_ENOUGH || result == (long)eServerError.ERR_USER_FISH_LINE_NOT_ENOUGH || result == (long)eServerError.ERR_USER_FISH_BAIT_NOT_ENOUGH || result == (long)eServerError.ERR_USER_GROUND_BAIT_NOT_ENOUGH)
        {
            CheckServerStream(result);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.CriticalErrorHandler(json);
        }
    }
      
    /// <summary>
    /// Contest counterpart of FishingThrowCallBack. It also stores whether the contest is still
    /// open, passes that to the fail screen, and stores the player's own size and count plus the
    /// contest best list.
    /// </summary>
    void FishingContestThrowCallBack(IDictionary json)
    {
        if (GetState() != States.SendPacketThrow)
        {
            return;
        }

        long result = (long)json["code"];
        if (result == (long)NetTable.ResultInfo.success)
        {
            // CheckWhetherGamePlay reads this value before the next throw to stop play once the
            // contest closes.
            m_contestThrowData.m_isOpen = (long)json["is_open"];

            if (m_resultFailController != null)
            {
                m_resultFailController.IsContestOpen = m_contestThrowData.m_isOpen;
            }

            IDictionary fishInfo = (IDictionary)json["fish"];
            m_contestThrowData.m_fishGradeIdx = (long)fishInfo["fish_grade_idx"];
            m_contestThrowData.m_fishIdx = (long)fishInfo["fish_idx"];
            m_contestThrowData.m_fishType = (string)fishInfo["fish_type"];
            m_contestThrowData.m_grade = (long)fishInfo["grade"];
            m_contestThrowData.m_exp = (long)fishInfo["exp"];
            m_contestThrowData.m_gold = (long)fishInfo["gold"];
            m_contestThrowData.m_size = (long)fishInfo["size"];
            m_contestThrowData.m_powerSkill = (long)fishInfo["power_skill"];
            m_contestThrowData.m_feverSkill = (long)fishInfo["fever_skill"];

            IDictionary myContest = (IDictionary)json["my"];
            m_contestThrowData.m_mySize = (long)myContest["size"];
            m_contestThrowData.m_myCount = (long)myContest["count"];

            IList contestBests = (IList)json["best"];
            m_contestThrowData.m_contestBest.Clear();
            if (contestBests.Count > 0)
            {
                for (int i = 0; i < contestBests.Count; i++)
                {
                    ContestThrowData.ContestBest cb = new ContestThrowData.ContestBest();
                    IDictionary item = (IDictionary)contestBests[i];
                    cb.UserIdx = (long)item["user_idx"];
                    cb.Size = (long)item["size"];
                    cb.Count = (long)item["count"];
                    cb.PfName = (string)item["pf_name"];
                    cb.PfImg = (string)item["pf_img"];
                    cb.Level = (long)item["level"];
                    m_contestThrowData.m_contestBest.Add(cb);
                }
            }

            // Recv Contest Update
            SingletonMonoBehaviour<AppController>.Instance.RecvFishingThrow(json);
            SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();

            // Change State
            ChangeState(States.HookDelay);

            // Analytics
            if (m_isThrowRetry == true)
            {
                m_isThrowRetry = false;

                SingletonMonoBehaviour<AnalyticsManager>.Instance.RetryContest(
                m_contestThrowData.m_fishGradeIdx,
                SingletonMonoBehaviour<AppController>.Instance.ContestGroupIdx);
            }
        }
        else if (result == (long)eServerError.ERR_USER_ROD_NOT_ENOUGH || result == (long)eServerError.ERR_NOT_ENOUGH_HOOK || result == (long)eServerError.ERR_USER_REEL_NOT_ENOUGH || result == (long)eServerError.ERR_USER_FISH_LINE_NOT_ENOUGH || result == (long)eServerError.ERR_USER_FISH_BAIT_NOT_ENOUGH || result == (long)eServerError.ERR_USER_GROUND_BAIT_NOT_ENOUGH)
        {
            CheckServerStream(result);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.CriticalErrorHandler(json);
        }
    }

    /// <summary>
    /// Shows the localized text for a shortage code, keyed as server_error_ followed by the code,
    /// with the raw code appended in debug builds. After OK, a pending retry is cleared and the
    /// fail screen is rebuilt through RetryServerError. Otherwise the round resets to Load, and
    /// auto play is notified first.
    /// </summary>
    void CheckServerStream(long resultCode)
    {
        string key = "server_error_" + resultCode.ToString();
        string pupupTitle = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string pupupComent = SingletonMonoBehaviour<TableManager>.Instance.GetString(key);

        if (AppSettings.Instance.IsDebug)
        {
            pupupComent = pupupComent + "\n\ncode : " + resultCode.ToString();
        }

        UIMessageBoxController.DelegateOk okHandler = () =>
        {
            bool isAuto = SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay;

            if (m_isThrowRetry == true)
            {
                m_isThrowRetry = false;
                // go to popup

                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(true);
                ChangeState(States.RetryServerError);
            }
            else if (isAuto == true)
            {
                m_autoPlayController.CheckAutoServerStream();

                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(true);
                ChangeState(States.Load);
            }
            else
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(true);
                ChangeState(States.Load);
            }
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(pupupTitle, pupupComent, gameObject, okHandler);
    }

    /// <summary>
    /// Waits a random bite time, then spawns the fish and enters Hook. The default is 2 to 4
    /// seconds. In Tour, the water-scale row of the played map gives the range when both the map
    /// and water-scale rows exist. The fish's initial state is recorded so the first state-change
    /// callback has an old state to undo.
    /// </summary>
    IEnumerator HookDelay_Enter()
    {
        m_uiRootReel.GetComponent<UIPanel>().alpha = 1.0f;
        m_uiRootThrowBaitPin.SetActive(false);
        m_uiRootThrowBaitZone.SetActive(false);
        m_uiRootGroundBaitSpoon.SetActive(false);

        float biteTime = UnityEngine.Random.Range(2.0f, 4.0f);
        if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Tour)
        {
            TBMap tbMap = SingletonMonoBehaviour<TableManager>.Instance.GetMap(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
            if (tbMap != null)
            {
                TBWaterScale tbWaterScale = SingletonMonoBehaviour<TableManager>.Instance.GetWaterScale(tbMap.Idx);
                if (tbWaterScale != null)
                {
                    biteTime = UnityEngine.Random.Range(tbWaterScale.MinBitTime, tbWaterScale.MaxBitTime);
                }
            }
        }
        else if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Contest)
        {
            biteTime = UnityEngine.Random.Range(2.0f, 4.0f);
        }

        // WaitForSeconds runs on scaled time, so a paused game (time scale 0) also holds the bite.
        yield return new WaitForSeconds(biteTime);

        m_fishController = CreateFish();
        m_fishOldState = m_fishController.GetState();

        SetHintIcon(false);

        ChangeState(States.Hook);
    }

    /// <summary>
    /// Resets tension to the start value, plays the hook cue and, in Tour, the hint icons for the
    /// thrown fish. It then starts the hook timer read by Hook_Update and the hook events on fish
    /// and tackle. The tutorial step appears 0.05 s after those events.
    /// </summary>
    IEnumerator Hook_Enter()
    {
        m_tensionCurAmount = m_tensionStartAmount;

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_hook_voice");

        if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Tour)
        {
            StartCoroutine(ShowHintIcon(m_fishingThrowData));
        }

        m_effectController.StartFocus();
        StartCoroutine(coHookCameraEffect());
        m_rootHookMark.SetActive(true);
        m_uiReelTapText.SetActive(true);
        m_hookElapsedTime = 0.0f;
        m_fishController.HookStartEvent();
        m_tackleController.HookStartEvent();
        yield return new WaitForSeconds(0.05f); 
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            // FishingHookInfo tutorial은 FishingThrowTab 다음 넘어옴.
            if (SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates == TutorialManager.TutorialStates.FishingThrowTab)
            {
                SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FishingHookInfo);
            }
        }
        m_effectController.StartVibration(EffectController.VibrationIntensity.Mid);
        yield return null;
    }

    /// <summary>
    /// Jolts the main camera 0.2 units forward over 0.1 s, holds for 0.1 s and returns over 0.1 s.
    /// Both legs lerp between the positions captured at the start, so the camera ends exactly where
    /// it began.
    /// </summary>
    IEnumerator coHookCameraEffect()
    {
        m_effectController.StartVibration(EffectController.VibrationIntensity.Low);
        
        var camera = Camera.main;
        float moveLen = 0.2f;
        float moveTime = 0.1f;

        Vector3 startCameraPos = camera.transform.position;
        Vector3 endCameraPos = startCameraPos + camera.transform.forward * moveLen;

        float elapsedTime = 0.0f;
        
        while(elapsedTime < moveTime)
        {
            elapsedTime += Time.deltaTime;
            // Capping nt at 1 puts the last frame exactly on the target even when deltaTime
            // overshoots the move time.
            float nt = elapsedTime / moveTime;
            nt = Mathf.Min(1.0f, nt);

            camera.transform.position = Vector3.Lerp(startCameraPos, endCameraPos, nt);

            yield return null;
        }

        yield return new WaitForSeconds(0.1f);

        elapsedTime = 0.0f;
        while (elapsedTime < moveTime)
        {
            elapsedTime += Time.deltaTime;
            float nt = elapsedTime / moveTime;
            nt = Mathf.Min(1.0f, nt);

            camera.transform.position = Vector3.Lerp(endCameraPos, startCameraPos, nt);

            yield return null;
        }
    }

    /// <summary>
    /// With the default 2 s limit the warning starts at 1 s and is re-triggered every frame until a
    /// tap. At 2 s the hook fails and the round ends as HookFail.
    /// </summary>
    void Hook_Update()
    {
        m_hookElapsedTime += Time.deltaTime;

        if (m_hookElapsedTime >= m_hookLimitTime / 2.0f)
        {
            m_effectController.StartWarning();
        }
        if (m_hookElapsedTime >= m_hookLimitTime)
        {
            m_rootHookMark.SetActive(false);
            m_tackleController.HookFailEvent();
            m_fishingFailType = FishingFailType.HookFail;
            ChangeState(States.ResultFail);
        }
    }

    /// <summary>
    /// Runs on both outcomes, tap or timeout, hiding the hook mark and tap text. In the tutorial it
    /// also returns the tutorial manager to its default.
    /// </summary>
    void Hook_Exit()
    {
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.SetDefault();
        }

        m_rootHookMark.SetActive(false);
        m_uiReelTapText.SetActive(false);
    }

    /// <summary>
    /// Opens the power-skill drag window 0.4 s after a jump, if the fight is still on. A line end
    /// left of x = -2 asks for a drag to the right, otherwise to the left, and the arrow is tinted
    /// white. Fight_Update closes the window after m_powerSkillLimitedTime.
    /// </summary>
    IEnumerator coFishJumpShowPowerSkill()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fish_jump");
        yield return new WaitForSeconds(0.4f); // fish jump animation 0.35f

        if (GetState() == States.Fight)
        {
            // Fish View Check
            if (m_tackleController.GetFishLineEnd().position.x < -2.0f)
            {
                m_powerSkillType = PowerSkillType.Right;
                m_uiPowerSkillSlideRight.gameObject.SetActive(true);

                UITexture powerSkillSlideRight = ((UITexture)m_uiPowerSkillSlideRight.GetComponent<UITexture>());
                if (powerSkillSlideRight != null)
                {
                    powerSkillSlideRight.color = Color.white;
                }
            }
            else
            {
                m_powerSkillType = PowerSkillType.Left;
                m_uiPowerSkillSlideLeft.gameObject.SetActive(true);
                UITexture powerSkillSlideLeft = ((UITexture)m_uiPowerSkillSlideLeft.GetComponent<UITexture>());
                if (powerSkillSlideLeft != null)
                {
                    powerSkillSlideLeft.color = Color.white;
                }
            }

            m_powerSkillElapsedTime = 0.0f;
        }

        yield return null;
    }

    /// <summary>
    /// Same as the power-skill jump, but it opens the steal-hook window with the arrow tinted red
    /// (1, 0.25, 0.25). If this window expires, the round fails.
    /// </summary>
    IEnumerator coFishStrealHookJump()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fish_jump");
        yield return new WaitForSeconds(0.4f); // fish jump animation 0.35f

        if (GetState() == States.Fight)
        {
            // Fish View Check
            if (m_tackleController.GetFishLineEnd().position.x < -2.0f)
            {
                m_fishStealHookType = PowerSkillType.Right;
                m_uiPowerSkillSlideRight.gameObject.SetActive(true);

                UITexture powerSkillSlideRight = ((UITexture)m_uiPowerSkillSlideRight.GetComponent<UITexture>());
                if (powerSkillSlideRight != null)
                {
                    powerSkillSlideRight.color = new Color(1f,0.25f,0.25f);
                }
            }
            else
            {
                m_fishStealHookType = PowerSkillType.Left;
                m_uiPowerSkillSlideLeft.gameObject.SetActive(true);
                UITexture powerSkillSlideLeft = ((UITexture)m_uiPowerSkillSlideLeft.GetComponent<UITexture>());
                if (powerSkillSlideLeft != null)
                {
                    powerSkillSlideLeft.color = new Color(1f, 0.25f, 0.25f);
                }
            }

            m_fishStealHookElapsedTime = 0.0f;
        }

        yield return null;
    }

    /// <summary>
    /// Drag handler for the three fight skills, each checked on its own. Fever fires when the gauge
    /// is full and the drag ends above y = -0.4 in event coordinates. Power needs the drag's world
    /// x beyond ±0.03 and steal-hook beyond ±0.07, on the requested side. Fever and power only set
    /// flags that Fight_Update turns into damage; a successful steal-hook drag just closes its
    /// window.
    /// </summary>
    public void OnDragOutEvent()
    {
        if (GetState() == States.Fight)
        {
            if (m_feverCurAmount >= m_feverGauageMinMax.y)
            {
                if (UICamera.lastEventPosition.y > -0.4f)
                {
                    // Set to 0 here; the next Fight_Update clamps it to the 0.18 minimum, emptying
                    // the gauge.
                    m_feverCurAmount = 0.0f;
                    m_uiFeverSkillSlide.gameObject.SetActive(false);
                    m_isFeverDamage = true;
                }
            }

            if (m_powerSkillType != PowerSkillType.None)
            {
                if (m_powerSkillType == PowerSkillType.Right)
                {
                    if (UICamera.lastWorldPosition.x > 0.03f)
                    {
                        // m_powerSkillType stays set until Fight_Update consumes this flag, so
                        // further drags in the same window only set the flag again.
                        m_isPowerDamage = true;
                        m_uiPowerSkillSlideRight.gameObject.SetActive(false);
                        SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect(
                            "skill_power",
                            new Vector3(0.0f, 0.0f, 5.0f),
                            Quaternion.Euler(new Vector3(0.0f, -90.0f, 0.0f)));
                    }
                }
                else if (m_powerSkillType == PowerSkillType.Left)
                {
                    if (UICamera.lastWorldPosition.x < -0.03f)
                    {
                        m_isPowerDamage = true;
                        m_uiPowerSkillSlideLeft.gameObject.SetActive(false);
                        SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect(
                            "skill_power",
                            new Vector3(0.0f, 0.0f, 5.0f),
                            Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f)));
                    }
                }
            }

            // Clearing the steal-hook type stops its timer in Fight_Update, so m_fishStealHookFail
            // is never raised for this window.
            if (m_fishStealHookType != PowerSkillType.None)
            {
                if (m_fishStealHookType == PowerSkillType.Right)
                {
                    if (UICamera.lastWorldPosition.x > 0.07f)
                    {
                        m_uiPowerSkillSlideRight.gameObject.SetActive(false);
                        SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect(
                            "skill_power",
                            new Vector3(0.0f, 0.0f, 5.0f),
                            Quaternion.Euler(new Vector3(0.0f, -90.0f, 0.0f)));

                        m_fishStealHookType = PowerSkillType.None;
                    }
                }
                else if (m_fishStealHookType == PowerSkillType.Left)
                {
                    if (UICamera.lastWorldPosition.x < -0.07f)
                    {
                        m_uiPowerSkillSlideLeft.gameObject.SetActive(false);
                        SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect(
                            "skill_power",
                            new Vector3(0.0f, 0.0f, 5.0f),
                            Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f)));

                        m_fishStealHookType = PowerSkillType.None;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear search of the inspector table; returns the first entry for the state, or null when
    /// the state has none.
    /// </summary>
    private FishStateTension GetFishStateTension(FishController.States curState)
    {
        for (int i = 0; i < m_fishStateTensions.Count; i++)
        {
            if (m_fishStateTensions[i].FishState == curState)
            {
                return m_fishStateTensions[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Reacts to fish state changes during Fight only. It loads the tension speeds for the new
    /// state and starts the gauge shake if that state asks for it. It undoes the limits set by the
    /// previous state, then applies the new state's: Jump and StealHook open drag windows; Dive and
    /// HardDive cap tension at 0.6; ReverseDive floors it at 0.4; DiveAndReverseDive does both.
    /// States without a table entry change nothing, including the remembered old state.
    /// </summary>
    private void FishStateChangedCallBack(System.Enum state)
    {
        if (GetState() == States.Fight)
        {
            m_curFishStateTension = GetFishStateTension((FishController.States)state);

            if (m_curFishStateTension != null)
            {
                if (m_curFishStateTension.TensionUpShake == true)
                {
					m_uiTensionGauageShakeDummy.SetActive(true);
                    UITweener uiTweener = m_uiTensionGauageShakeDummy.GetComponent<UITweener>();

                    if (uiTweener != null)
                    {
                        uiTweener.enabled = true;
                        uiTweener.ResetToBeginning();
                        uiTweener.PlayForward();
                    }

                    // Fight_Update adds the shake dummy's offset to this saved value, starting
                    // from the tension at the moment of the change.
                    m_tensionShakeSavedAmount = m_tensionCurAmount;
                }
                else
                {
                    m_uiTensionGauageShakeDummy.SetActive(false);
                }

                //---------------------------------------------
                if (m_fishOldState == FishController.States.Dive)
                {
                    // Undo step: the old state's cap or floor is lifted and its overlay hidden
                    // before the new state's limits are applied below.
                    m_tensionNormalizedMax = 1.0f;
                    m_uiDiveInvert.gameObject.SetActive(false);
                }
                else if (m_fishOldState == FishController.States.HardDive)
                {
                    m_tensionNormalizedMax = 1.0f;
                    m_uiDiveInvert.gameObject.SetActive(false);
                }
                else if (m_fishOldState == FishController.States.ReverseDive)
                {
                    m_tensionNormalizedMin = 0.0f;
                    m_uiDiveNormal.gameObject.SetActive(false);
                }
                else if (m_fishOldState == FishController.States.DiveAndReverseDive)
                {
                    m_tensionNormalizedMin = 0.0f;
                    m_tensionNormalizedMax = 1.0f;
                    m_uiDiveNormal.gameObject.SetActive(false);
                    m_uiDiveInvert.gameObject.SetActive(false);
                }
                else if (m_fishOldState == FishController.States.SplashWater)
                {

                }
                else if (m_fishOldState == FishController.States.HardSplashWater)
                {
                }
                //---------------------------------------------

                if (FishController.States.Jump == (FishController.States)state)
                {
                    StartCoroutine(coFishJumpShowPowerSkill());
                }
                else if(FishController.States.StealHook == (FishController.States)state)
                {
                    StartCoroutine(coFishStrealHookJump());
                }
				else if (FishController.States.Dive == (FishController.States)state)
				{
					// Normalized 0.3 sets raw tension to 0.3 × 0.8 + 0.1 = 0.34. The invert
					// overlay then fills 1 − (0.6 × 0.8 + 0.1) = 0.42, the part of the gauge above
					// raw 0.58.
					SetTensionNormalizedAmount (0.3f);


					m_tensionNormalizedMax = 0.6f;
					m_uiDiveInvert.fillAmount = 1.0f - GetTensionNormalizedAmountToUI(m_tensionNormalizedMax);
					m_uiDiveInvert.gameObject.SetActive(true);
					UITweener[] uiTweeners = m_uiDiveInvert.gameObject.GetComponentsInChildren<UITweener>();
					for (int i = 0; i < uiTweeners.Length; i++)
					{
						uiTweeners[i].ResetToBeginning();
						uiTweeners[i].PlayForward();
					}
				}
				else if (FishController.States.HardDive == (FishController.States)state)
				{
					SetTensionNormalizedAmount(0.3f);

					m_tensionNormalizedMax = 0.6f;
					m_uiDiveInvert.fillAmount = 1.0f - GetTensionNormalizedAmountToUI(m_tensionNormalizedMax);
					m_uiDiveInvert.gameObject.SetActive(true);
					UITweener[] uiTweeners = m_uiDiveInvert.gameObject.GetComponentsInChildren<UITweener>();
					for (int i = 0; i < uiTweeners.Length; i++)
					{
						uiTweeners[i].ResetToBeginning();
						uiTweeners[i].PlayForward();
					}
				}
				else if (FishController.States.ReverseDive == (FishController.States)state)
				{
					SetTensionNormalizedAmount(0.7f);

					// Normalized 0.7 is raw 0.66, and the floor overlay fills 0.4 × 0.8 + 0.1 =
					// 0.42.
					m_tensionNormalizedMin = 0.4f;
					m_uiDiveNormal.fillAmount = GetTensionNormalizedAmountToUI(m_tensionNormalizedMin);
					m_uiDiveNormal.gameObject.SetActive(true);
					UITweener[] uiTweeners = m_uiDiveNormal.gameObject.GetComponentsInChildren<UITweener>();
					for (int i = 0; i < uiTweeners.Length; i++)
					{
						uiTweeners[i].ResetToBeginning();
						uiTweeners[i].PlayForward();
					}
				}
				else if (FishController.States.DiveAndReverseDive == (FishController.States)state)
				{
					// Centred start (raw 0.5) with both overlays, leaving a band of normalized 0.4
					// to 0.6 and raw 0.42 to 0.58.
					SetTensionNormalizedAmount(0.5f);

					m_tensionNormalizedMin = 0.4f;
					m_tensionNormalizedMax = 0.6f;
					m_uiDiveNormal.fillAmount = GetTensionNormalizedAmountToUI(m_tensionNormalizedMin);
					m_uiDiveNormal.gameObject.SetActive(true);
					UITweener[] uiTweeners = m_uiDiveNormal.gameObject.GetComponentsInChildren<UITweener>();
					for (int i = 0; i < uiTweeners.Length; i++)
					{
						uiTweeners[i].ResetToBeginning();
						uiTweeners[i].PlayForward();
					}
					m_uiDiveInvert.fillAmount = 1.0f - GetTensionNormalizedAmountToUI(m_tensionNormalizedMax);
					m_uiDiveInvert.gameObject.SetActive(true);
					uiTweeners = m_uiDiveInvert.gameObject.GetComponentsInChildren<UITweener>();
					for (int i = 0; i < uiTweeners.Length; i++)
					{
						uiTweeners[i].ResetToBeginning();
						uiTweeners[i].PlayForward();
					}
				}
				else if (FishController.States.SplashWater == (FishController.States)state)
				{
				}
				else if (FishController.States.HardSplashWater == (FishController.States)state)
				{
				}

				// Stored only when a table entry exists, so the undo above always refers to the
				// last state that had one.
				m_fishOldState = (FishController.States)state;
			}
        }
    }

    // tutorial
    void TutorialFightInfo_Enter()
    {
        // Shows the fight gauges at their start values and opens the fight tutorial. Fight_Enter
        // runs later and sets the same values again.
        m_uiRootFishTackleGauage.SetActive(true);
        m_uiRootCastingZone.SetActive(false);
        m_uiRootCastingPin.SetActive(false);

        m_tensionCurAmount = m_tensionStartAmount;
        m_uiTensionGauage.fillAmount = m_tensionCurAmount;
        m_feverCurAmount = m_feverGauageMinMax.x;
        m_uiFeverGauage.fillAmount = m_feverCurAmount;

        SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FishingFightInfo);
    }

    // tutorial
    void TutorialFightInfo_Update()
    {
        // Waits for the tutorial manager to raise its fishing-wait flag, consumes it and starts
        // the fight.
        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            if (SingletonMonoBehaviour<TutorialManager>.Instance.m_isCheckFishingWait)
            {
                SingletonMonoBehaviour<TutorialManager>.Instance.m_isCheckFishingWait = false;

                ChangeState(States.Fight);
            }
        }
    }

    /// <summary>
    /// Clears the skill windows, starts the fish target display with the line length, and starts
    /// the fight on tackle and fish. Tension restarts at 0.5 and fever at 0.18. Fish state changes
    /// drive the tension speeds from here on. The BGM depends on rarity, with 4 or more getting the
    /// stronger track, and the damage base is read from the equipment.
    /// </summary>
    void Fight_Enter()
    {
        m_fishStealHookFail = false;
        m_fishStealHookType = PowerSkillType.None;
        m_powerSkillType = PowerSkillType.None;

        m_fishTargetController.Create(m_fishController, m_tackleController.GetFishLineLength());
        m_tackleController.FightStartEvent();
        m_fishController.FightStartEvent();

        m_uiRootFishTackleGauage.SetActive(true);
        m_uiRootCastingZone.SetActive(false);
        m_uiRootCastingPin.SetActive(false);

        m_tensionCurAmount = m_tensionStartAmount;
        m_uiTensionGauage.fillAmount = m_tensionCurAmount;
        m_feverCurAmount = m_feverGauageMinMax.x;
        m_uiFeverGauage.fillAmount = m_feverCurAmount;

        // Subscribed on every Fight_Enter; the callback ignores changes outside Fight.
        m_fishController.stateMachine.Changed += FishStateChangedCallBack;

		m_effectController.ChaseStartEvent(m_fishController.transform);

        // Fever Skill All Line
        m_uiTweenPositionFishTackle.enabled = true;
        m_uiRootFeverEndPoint.SetActive(true);
        m_feverLines.ForEach((GameObject x) =>
        {
            x.SetActive(true);
        });

        if (m_fishController != null)
        {
            if (m_fishController.Rare >= 4)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_game_fighting_4rare_greater");
            }
            else
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_game_fighting_1_3rare");
            }
        }

        // total damage
        m_tackleTotalDamage = SingletonMonoBehaviour<AppController>.Instance.GetEquipTotalDamage();

        // Vibration pace starts at 0.5 s, and feverAmountUpdate shortens it to 0.2 s while fever
        // is gained.
        m_reelVibrationTimeStep = 0.5f;
        m_tensionFailChecker.initialize(m_tensionWarningRoot, m_tensionWarningLabel);

        m_tensionAmountChecker.initialize();
    }

    /// <summary>
    /// Per-frame fight loop, in this order: clamp and draw the gauges, update the fail checker,
    /// move the tackle UI, expire skill windows, and change tension from the fish state and
    /// reeling. It then deals reel and skill damage, sets fish speed, checks distance and tension
    /// warnings, and drives the fever gauge. Last, it moves the fish and decides landing, tension
    /// limits or line failure.
    /// </summary>
    void Fight_Update()
    {
        // Tension and fever are clamped at the start of each frame, so values pushed past their
        // ranges in the previous frame are drawn and judged clamped.
        m_tensionCurAmount = Mathf.Clamp(m_tensionCurAmount, m_tensionMinMax.x, m_tensionMinMax.y);
        m_feverCurAmount = Mathf.Clamp(m_feverCurAmount, m_feverGauageMinMax.x, m_feverGauageMinMax.y);
        m_uiTensionGauage.fillAmount = m_tensionCurAmount;
        m_uiFeverGauage.fillAmount = m_feverCurAmount;

        // Fever Skill End Point Rotation
        float bounds01 = (m_feverCurAmount - m_feverGauageMinMax.x) / (m_feverGauageMinMax.y - m_feverGauageMinMax.x);
        m_uiRootFeverEndPoint.transform.eulerAngles = new Vector3(
            m_uiRootFeverEndPoint.transform.eulerAngles.x
            , m_uiRootFeverEndPoint.transform.eulerAngles.y
            , 56.4f - ((float)bounds01 * 121.0f)
            );

        // The checker gets the current limits and normalized tension every frame, together with
        // this controller.
        m_tensionFailChecker.update(this,
            m_tensionNormalizedMin,
            m_tensionNormalizedMax,
            GetTensionNormalizedAmount());

        // Tackle Shake Effect By UI
        if (m_isReel == true)
        {
            // 줌에서 이동
            if (m_uiTweenPositionFishTackle.tweenFactor > 0.6f)
            {
                m_uiTweenPositionShakeYDummy.enabled = true;
            }
            if (m_uiTweenPositionFishTackle.tweenFactor > 0.8f)
            {
                m_uiTweenPositionShakeXDummy.enabled = true;
            }
            // Reeling slides the tackle UI forward over 3 s, adding the Y shake past 60% and the X
            // shake past 80% of the slide. Releasing returns it in 0.3 s and stops both shakes.
            m_uiTweenPositionFishTackle.duration = 3.0f;
            m_uiTweenPositionFishTackle.PlayForward();
        }
        else
        {
            // 줌인으로 이동
            m_uiTweenPositionShakeYDummy.enabled = false;
            m_uiTweenPositionShakeXDummy.enabled = false;
            m_uiTweenPositionFishTackle.duration = 0.3f;
            m_uiTweenPositionFishTackle.PlayReverse();
        }

        // Power window: after m_powerSkillLimitedTime (1 s) without a valid drag, both arrows hide
        // and the chance is lost.
        if (m_powerSkillType != PowerSkillType.None)
        {
            m_powerSkillElapsedTime += Time.deltaTime;
            if (m_powerSkillElapsedTime > m_powerSkillLimitedTime)
            {
                m_powerSkillType = PowerSkillType.None;
                m_uiPowerSkillSlideLeft.gameObject.SetActive(false);
                m_uiPowerSkillSlideRight.gameObject.SetActive(false);
            }
        }

        // Steal-hook window: after 2 s without a valid drag, m_fishStealHookFail is set. Further
        // down, the round then fails as DistanceLimit while the fish is still out, unless a
        // tension limit is hit first.
        if (m_fishStealHookType != PowerSkillType.None)
        {
            m_fishStealHookElapsedTime += Time.deltaTime;
            if (m_fishStealHookElapsedTime > m_fishStealHookLimitedTime)
            {
                m_fishStealHookType = PowerSkillType.None;
                m_uiPowerSkillSlideLeft.gameObject.SetActive(false);
                m_uiPowerSkillSlideRight.gameObject.SetActive(false);
                m_fishStealHookFail = true;
            }
        }

        //-----------------------------Tenstion-----------------------------
        if (m_curFishStateTension != null)
        {
            // Shake states: while reeling, raw tension is the saved base plus the shake dummy's x
            // offset; otherwise it is just the base. The base moves by TensionUpSpeed or
            // TensionDownSpeed scaled by 0.8. Other states move tension directly. For example,
            // TensionUpSpeed 0.5 at 60 fps adds 0.5 × 0.0167 × 0.8 ≈ 0.0067 per frame.
            if (m_curFishStateTension.TensionUpShake == true)
            {
                if (m_isReel == true)
                {
                    m_tensionCurAmount = m_tensionShakeSavedAmount
                        + m_uiTensionGauageShakeDummy.transform.position.x;

                    m_tensionShakeSavedAmount += Time.deltaTime
                          * m_curFishStateTension.TensionUpSpeed
                          * GetTensionValueToUIRatio();

                    // A groggy fish gets no attack reaction from the tackle while reeling.
                    if (m_fishController.GetState() != FishController.States.Groggy)
                    {
                        m_tackleController.FightAttackNormalEvent();
                    }
                }
                else
                {
                    m_tensionCurAmount = m_tensionShakeSavedAmount;
                    m_tensionShakeSavedAmount += Time.deltaTime
                                                * m_curFishStateTension.TensionDownSpeed
                                                * GetTensionValueToUIRatio();

                    m_tackleController.FightAttackEndEvent();
                }
            }
            else
            {
                if (m_isReel == true)
                {
                    m_tensionCurAmount += Time.deltaTime * m_curFishStateTension.TensionUpSpeed * GetTensionValueToUIRatio();
                    if (m_fishController.GetState() != FishController.States.Groggy)
                    {
                        m_tackleController.FightAttackNormalEvent();
                    }

                    m_tensionAmountChecker.tensionUp();
                }
                else
                {
                    m_tensionCurAmount += Time.deltaTime * m_curFishStateTension.TensionDownSpeed * GetTensionValueToUIRatio();

                    m_tackleController.FightAttackEndEvent();

                    m_tensionAmountChecker.tensionDown();
                }
            }
        }

        //-----------------------------Tackle Attack-----------------------------
        FishController.States curState = m_fishController.GetState();

        // While reeling, the bail spins forward and the timers advance. Releasing reverses the
        // bail and zeroes only the total reel time, so the 1-second attack timer keeps its
        // progress across short releases. The reeling loop is skipped for a Crazy fish while
        // reeling.
        if (m_isReel == true)
        {
            PlayBail(true);
            m_reelTotalElapsedTime += Time.deltaTime;
            m_reelAttackElapsedTime += Time.deltaTime;
            m_reelVibrationElapsedTime += Time.deltaTime;

            if(curState != FishController.States.Crazy)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("game_reeling");
            }
        }
        else
        {
            PlayBail(false);
            m_reelTotalElapsedTime = 0.0f;

            SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("game_reeling");
        }

        if (curState == FishController.States.Crazy ||
            curState == FishController.States.HardCrazy)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("game_reel_fish_crazy");
        }
        else
        {
            SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("game_reel_fish_crazy");
        }


        // Effect for device vibration by reel elapsedTime
        if (m_reelVibrationElapsedTime >= m_reelVibrationTimeStep)
        {
            m_reelVibrationElapsedTime = 0.0f;
            m_effectController.StartVibration(EffectController.VibrationIntensity.Low);
        }

        // Five seconds of unbroken reeling gives a critical hit of 1.5 × damage instead of that
        // second's normal hit and restarts both timers. With a base of 10000, seconds 1 to 4 each
        // deal 10000 and second 5 deals 15000.
        if (m_reelTotalElapsedTime >= 5.0f)
        {
            m_reelTotalElapsedTime = 0.0f;
            m_reelAttackElapsedTime = 0.0f;
            float damage = m_tackleTotalDamage * 1.5f;
            m_fishController.DamagedEvent(Global.DamageType.Critical, (long)damage);

            m_fishTargetController.SetDamage("-" + ((int)damage).ToString() + " Critical");

        }
        else if (m_reelAttackElapsedTime >= 1.0f)
        {
            m_reelAttackElapsedTime = 0.0f;
            float damage = m_tackleTotalDamage;
            m_fishController.DamagedEvent(Global.DamageType.Normal, (long)damage);
            m_fishTargetController.SetDamage("-" + ((int)damage).ToString());
        }

        // fever damage - shake in dragoutevent
        if (m_isFeverDamage == true)
        {
            // Fever hit: twice the base, plus that amount times the fever bonus value. With a base
            // of 10000 and a bonus of 0.2, that is 20000 + 4000 = 24000.
            float damage = m_tackleTotalDamage * 2.0f;
            damage += damage * SingletonMonoBehaviour<AppController>.Instance.FeverSkillAddDamagePercent;

            m_fishController.DamagedEvent(Global.DamageType.Fever, (long)damage);
            m_fishTargetController.SetDamage("-" + ((int)damage).ToString() + " Fever");

            m_isFeverDamage = false;

            m_effectController.CameraAnimation(EffectController.AnimationName.FeverSkillShake)    ;
            m_effectController.StartVibration(EffectController.VibrationIntensity.Mid);
            m_effectController.StartFocus();

            SingletonMonoBehaviour<ResourceManager>.Instance.SpawnPoolEffect(
                "skill_fever",                
                new Vector3(0.0f, 0.0f, 5.0f),
                Quaternion.identity);

            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_skill_fever");
        }

        // power damage - shake in dragoutevent
        if (m_isPowerDamage == true)
        {
            // Power hit uses the same formula with the power bonus, also stuns the fish, and
            // closes the power window.
            float damage = m_tackleTotalDamage * 2.0f;
            damage += damage * SingletonMonoBehaviour<AppController>.Instance.PowerSkillAddDamagePercent;
            m_fishController.DamagedEvent(Global.DamageType.Power, (long)damage);
            m_fishController.StunEvent();

            m_fishTargetController.SetDamage("-" + ((int)damage).ToString() + " Power");

            m_isPowerDamage = false;

            m_effectController.CameraAnimation(EffectController.AnimationName.PowerSkillShake);
            m_effectController.StartVibration(EffectController.VibrationIntensity.Mid);
            m_effectController.StartFocus();

            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_skill_power");

            m_powerSkillType = PowerSkillType.None;
        }

        // Fish Speed
        if (m_isReel == true)
        {
            // While reeling, a positive speed is first capped to 0; Clamp with the value itself as
            // minimum only applies the upper bound. A groggy fish then loses 100 × damage /
            // MaxProvocation per second with no floor. Other fish lose damage / MaxProvocation ×
            // (1.04 + damage / 500) per second down to −damage / 100. For damage 1000 and
            // provocation 5000, that is 0.2 × 3.04 ≈ 0.61 per second, floored at −10.
            m_fishController.Speed = Mathf.Clamp(m_fishController.Speed, m_fishController.Speed, 0f);
            if (m_fishController.GetState() == FishController.States.Groggy)
            {
                m_fishController.Speed -= m_tackleTotalDamage / m_fishController.MaxProvocation * Time.deltaTime * 100.0f;
            }
            else
            {
                float estimateDownTime = 1.04f + m_tackleTotalDamage / 500f; // 감소하는데 걸리는 시간

                m_fishController.Speed -= m_tackleTotalDamage / m_fishController.MaxProvocation * Time.deltaTime * estimateDownTime;
                m_fishController.Speed = Mathf.Clamp(m_fishController.Speed, -m_tackleTotalDamage / 100f, 0f);
            }

            CDebug.logFormat("Reel fish speed {0}", m_fishController.Speed);
        }
        else
        {
            // Without reeling, the fish runs outward at MaxProvocation / 100; a provocation of
            // 5000 gives 50.
            m_fishController.Speed = m_fishController.MaxProvocation / 100f;
        }

        Vector3 fishPos = m_fishController.transform.position;

        // Landing Check
        Vector3 fixedTacklePos = new Vector3(
            m_tackleController.transform.position.x,
            fishPos.y,
            m_tackleController.transform.position.z + LANDING_Z_DISTANCE);
        // Line distance in metres from the landing point: (fish z − (tackle z + 4)) × 10. A fish
        // at z 10 with the tackle at z 0 is 60 m out.
        float currFishLineDistanceM
            = (fishPos.z - fixedTacklePos.z)
            * REAL_VIEW_SCALE;

        string strFishlineDistance = Util.fishLineToStandardUnit(currFishLineDistanceM);
        // Within 12 m of the line length, the distance is shown as a warning and the screen warns;
        // a 100 m line warns from 88 m.
        float errorValue = 12.0f;
        if (currFishLineDistanceM < m_tackleController.GetFishLineLength() - errorValue)
        {
            m_fishTargetController.SetDistance(strFishlineDistance, false);
        }
        else
        {
            m_fishTargetController.SetDistance(strFishlineDistance, true);
            m_effectController.StartWarning();
        }

        // Tension warning band: normalized tension within 0.06 of 0 or of the current cap.
        if (GetTensionNormalizedAmount() <= 0.06f || GetTensionNormalizedAmount() >= TensionNormalizedMax - 0.06f)
        {
            m_effectController.StartWarning();
        }

       // ui all line alpha
        if (m_feverCurAmount >= m_feverGauageMinMax.y)
        {
            // At full fever this shows the drag prompt, starts the gauge blink once (only when
            // that tween is off) and plays the max sound unless it is already playing. Below full,
            // the blink stops and the gauge colour returns to opaque white.
            m_uiFeverSkillSlide.gameObject.SetActive(true);
            TweenAlpha tweenAlpha = m_uiFeverGauage.gameObject.GetComponent<TweenAlpha>();
            if (tweenAlpha != null && !tweenAlpha.enabled)
            {
                tweenAlpha.enabled = true;
                tweenAlpha.Play(true);
            }

            if (SingletonMonoBehaviour<SoundManager>.Instance.IsPlayOneShot("game_fever_max") == false)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fever_max");
            }
        }
        else
        {
            TweenAlpha tweenAlpha = m_uiFeverGauage.gameObject.GetComponent<TweenAlpha>();
            if (tweenAlpha != null)
            {
                tweenAlpha.enabled = false;
                m_uiFeverGauage.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }

        // When feverAmountUpdate adds nothing, its effects, the fast vibration pace and the fever
        // loop sound are all switched off here.
        if (feverAmountUpdate() == false)
        {
            m_uiFeverAddEffects.ForEach((GameObject x) =>
            {
                x.SetActive(false);
            });

            m_reelVibrationTimeStep = 0.5f;
            SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("game_fever_add");
        }

        // Raw 0.6 is normalized 0.625.
        if (m_tensionCurAmount >= 0.6f)
        {
            m_tackleController.TensionEvent(true);
        }
        else
        {
            m_tackleController.TensionEvent(false);
        }

        // The fish is still out while its world z is above 4. It moves along the horizontal
        // direction from the tackle to the fish, outward for positive speed and inward for
        // negative, at speed / 10 units per second. Once its z is 4 or less, the fish is landed.
        if (m_fishController.transform.position.z > LANDING_Z_DISTANCE)
        {
            Vector3 direction = m_fishController.transform.position - 
                new Vector3(
                m_tackleController.transform.position.x,
                m_fishController.transform.position.y,
                m_tackleController.transform.position.z);
            Vector3 addRunDeltaPos = direction.normalized
                * (m_fishController.Speed / REAL_VIEW_SCALE)
                * Time.deltaTime;
            CDebug.logFormat("addRunDeltaPos {0}", addRunDeltaPos);
            m_fishController.transform.position += addRunDeltaPos;

            // Limits are checked in this order: tension at or below the floor, tension at or above
            // the cap, then line distance past the line length or a missed steal-hook. The tension
            // limits only inform the fail checker; the line check fails the round at once.
            if (GetTensionNormalizedAmount() <= m_tensionNormalizedMin)
            {
                m_tensionFailChecker.setState(this, 
                    GamePlayTensionFailChecker.eState.Under);
            }
            else if (GetTensionNormalizedAmount() >= m_tensionNormalizedMax)
            {
                m_tensionFailChecker.setState(this, 
                    GamePlayTensionFailChecker.eState.Over);
            }
            else if (m_tackleController.GetFishLineLength() < currFishLineDistanceM || m_fishStealHookFail == true)
            {
                SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fishline_broken");

                m_fishingFailType = FishingFailType.DistanceLimit;
                ChangeState(States.ResultFail);
            }
        }
        else
        {
            ChangeState(States.ResultSuccess);
        }

    }

    /// <summary>
    /// Runs on both results. It hides every fight-only overlay, stops the loop sounds, bail spin
    /// and camera chase, samples the tackle tween back to its start, and returns the tension limits
    /// to 0..1 for the next fight.
    /// </summary>
    void Fight_Exit()
    {
        m_uiDiveNormal.gameObject.SetActive(false);
        m_uiDiveInvert.gameObject.SetActive(false);

        m_uiFeverAddEffects.ForEach((GameObject x) =>
        {
            x.SetActive(false);
        });

        // curfishstatetension
        m_curFishStateTension = null;

        // sound
        SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("game_reeling");
        SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("game_reel_fish_crazy");
        SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("game_fever_add");

        StopBail();
        m_effectController.ChaseStopEvent();

        m_uiFeverSkillSlide.gameObject.SetActive(false);
        m_uiPowerSkillSlideLeft.gameObject.SetActive(false);
        m_uiPowerSkillSlideRight.gameObject.SetActive(false);

        m_uiTweenPositionFishTackle.Sample(0.0f, true);
        m_uiTweenPositionFishTackle.enabled = false;
        m_uiTweenPositionShakeYDummy.enabled = false;
        m_uiTweenPositionShakeXDummy.enabled = false;

        // Fish Tackle Position Init
        m_uiTweenPositionFishTackle.Sample(0.0f, true);
        m_uiTweenPositionFishTackle.enabled = false;

        // Tension Related Reset
        m_tensionNormalizedMax = 1.0f;
        m_tensionNormalizedMin = 0.0f;

        m_reelGuageTip.clear();
    }

    /// <summary>
    /// Reports the end of a round to the server; FishingEndCallBack does nothing with the reply.
    /// </summary>
    private void sendFishingEnd()
    {
        long uidx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
        string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;

        Zenderex.Network.Packet.FishingEnd(
            uidx,
            admitCode,
            gameObject,
            FishingEndCallBack);
    }

    private void FishingEndCallBack(IDictionary json)
    {
    }

    /// <summary>
    /// Fail sequence: report the end, stop the chase, play the fail reactions, then wait 4 s with
    /// two vibrations. It then opens the fail screen with the mode's throw data and the fish run
    /// position and logs the failure. It ends by possibly showing a video ad.
    /// </summary>
    IEnumerator ResultFail_Enter()
    {
        sendFishingEnd();

        m_uiRootReel.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);

        m_fishTargetController.StopChaseEvent();
        m_tackleController.ResultFailEvent();
        m_fishController.ResultFailEvent();

        m_effectController.CameraAnimation(EffectController.AnimationName.Normal_failed);
        m_effectController.StartVibration(EffectController.VibrationIntensity.Mid);
        yield return new WaitForSeconds(2.0f);
        m_effectController.StartVibration(EffectController.VibrationIntensity.Mid);
        yield return new WaitForSeconds(2.0f);

        // The fail screen gets the fish run transform plus one throw-data entry whose key depends
        // on the mode.
        var dic = new Dictionary<string, object>();
        dic.Add("fish_run_transform", m_dummyFishRunPosition);

        GameMode curGameMode = SingletonMonoBehaviour<AppController>.Instance.GameMode;

        if (curGameMode == GameMode.Tour)
        {
            dic.Add("fishing_throw_data", m_fishingThrowData);
        }
        else if (curGameMode == GameMode.Contest)
        {
            dic.Add("contest_throw_data", m_contestThrowData);
        }
        else if (curGameMode == GameMode.Test)
        {
            dic.Add("test_throw_data", m_testThrowData);
        }

        // The fail text must be set before CreateContents so the screen opens with the right
        // reason.
        SetFishingFailType();
        m_resultFailController.CreateContents(dic, ResultFailCallBack);

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(true);
        m_uiRootLevel.SetActive(true);

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FishingResultFailInfo);
        }

        // Analytics
        if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Tour)
        {
            SingletonMonoBehaviour<AnalyticsManager>.Instance.Tour("fail", SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
        }
        else if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Contest)
        {
            SingletonMonoBehaviour<AnalyticsManager>.Instance.Contest("fail", SingletonMonoBehaviour<AppController>.Instance.ContestGroupIdx);
        }

        // The coroutine ends only after the ad check finishes, which may wait for an ad callback.
        yield return StartCoroutine(coCheckAdResultCount());
    }

    /// <summary>
    /// Entered after a shortage error during a retry throw. It rebuilds the tackle and reopens the
    /// fail screen with its popup flag off, without the fail reactions or the 4-second wait.
    /// </summary>
    public void RetryServerError_Enter()
    {
        sendFishingEnd();

        m_uiRootReel.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);


        if (m_tackleController != null)
        {
            m_tackleController.Unload();
        }

        m_tackleController = CreateTackle();

        var dic = new Dictionary<string, object>();

        GameMode curGameMode = SingletonMonoBehaviour<AppController>.Instance.GameMode;

        if (curGameMode == GameMode.Tour)
        {
            dic.Add("fishing_throw_data", m_fishingThrowData);
        }
        else if (curGameMode == GameMode.Contest)
        {
            dic.Add("contest_throw_data", m_contestThrowData);
        }
        else if (curGameMode == GameMode.Test)
        {
            dic.Add("test_throw_data", m_testThrowData);
        }

        SetFishingFailType(false);
        m_resultFailController.CreateContents(dic, ResultFailCallBack);

        m_uiRootLevel.SetActive(true);
    }


    /// <summary>
    /// Handles the fail screen's choice. giveup resets to Load. retry carries a string: only the
    /// exact value true starts a retry through GoRetry, and any other value resets to Load. Both
    /// paths restore time scale first. A null dictionary or any other key does nothing.
    /// </summary>
    private void ResultFailCallBack(Dictionary<string, object> dic)
    {
        if (dic != null)
        {
            if (dic.ContainsKey("giveup"))
            {
                Time.timeScale = 1.0f;

                ChangeState(States.Load);
            }
            else if (dic.ContainsKey("retry"))
            {
                Time.timeScale = 1.0f;
                // packet retry y/n 받아서 true false에따라
                string isActive = (string)dic["retry"];
                // The retry flag must be set before GoRetry so the cast skips the dial and ground
                // bait and the retry packet is chosen.
                if (isActive == "true")
                {
                    m_isThrowRetry = true;
                    ChangeState(States.GoRetry);
                }
                else
                {
                    m_isThrowRetry = false;

                    ChangeState(States.Load);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the scene in the same steps as TutorialReStartFight_Enter and jumps to CastingShoot
    /// while m_isThrowRetry is set. The cast therefore has no dial, skips the ground bait and sends
    /// a retry packet.
    /// </summary>
    void GoRetry_Enter()
    {
        if (m_fishController != null)
        {
            m_fishController.UnLoad();
        }

        if (m_tackleController != null)
        {
            m_tackleController.Unload();
        }

        m_uiRootStart.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);
        m_uiRootCastingZone.SetActive(true);
        m_uiRootCastingPin.SetActive(true);

        CreateEnvironment();

        m_tackleController = CreateTackle();
        m_effectController.Create(this);

        m_uiRootReel.SetActive(true);
        m_uiRootLevel.SetActive(false);

        m_resultFailController.HideContents();

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(false);

        ChangeState(States.CastingShoot);
    }

    /// <summary>
    /// Landing sequence: report the end, land tackle and fish, then after 0.6 s zoom to the fish's
    /// mouth in slow motion. After a white fade, the tackle body is hidden, the line start is moved
    /// above the success position and the fish is shown there. Then the success screen opens with
    /// the mode's throw data, and the ad check runs.
    /// </summary>
    IEnumerator ResultSuccess_Enter()
    {
        sendFishingEnd();

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fish_jump");

        m_effectController.StartScreenWaterEffect();
        m_effectController.StartVibration(EffectController.VibrationIntensity.High);
        m_uiRootReel.SetActive(false);
        m_uiRootFishTackleGauage.SetActive(false);
        m_fishTargetController.StopChaseEvent();
        m_tackleController.LandingEvent();
        m_fishController.LandingStartEvent();
        yield return new WaitForSeconds(0.6f);

        if (m_fishController != null)
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_landing_fish");
        }

        m_effectController.CameraAnimation(EffectController.AnimationName.Landing, m_fishController.GetMouth());
        // At time scale 0.1 the following 0.2 s wait, in scaled time, lasts about 2 real seconds.
        Time.timeScale = 0.1f;
        yield return new WaitForSeconds(0.2f);

        Time.timeScale = 1.0f;
        m_effectController.StartWhiteFadeIn();
        yield return new WaitForEndOfFrame();
        m_tackleController.HideBody();
        // The line start is moved 2 units above the success position.
        m_tackleController.FishLineStartPosition = m_dummySuccessFishPosition.position + Vector3.up * 2.0f;

        m_effectController.StopScreenWaterEffect();
        m_effectController.CameraAnimation(EffectController.AnimationName.ResultSuccess);
        m_tackleController.ResultSuccessEvent();
        m_fishController.ResultSuccessEvent(m_dummySuccessFishPosition);

        yield return new WaitForSeconds(0.1f);

        var dic = new Dictionary<string, object>();

        GameMode curGameMode = SingletonMonoBehaviour<AppController>.Instance.GameMode;

        if (curGameMode == GameMode.Tour)
        {
            dic.Add("fishing_throw_data", m_fishingThrowData);
        }
        else if (curGameMode == GameMode.Contest)
        {
            dic.Add("contest_throw_data", m_contestThrowData);
        }
        else if (curGameMode == GameMode.Test)
        {
            dic.Add("test_throw_data", m_testThrowData);
        }

        m_resultSuccessController.CreateContents(dic, ResultSuccessCallBack);

        // Beack Blur Effect
        m_effectController.StartBlurEffect();

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowTopController(true);
        m_uiRootLevel.SetActive(true);

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FishingResultSuccessInfo);
        }
        
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_game_start");

        yield return StartCoroutine(coCheckAdResultCount());
    }

    /// <summary>
    /// Counts finished rounds. Once the count reaches adsShowResultCount, it resets the counter and
    /// shows a video ad, then waits until the ad callback arrives. If the ad does not start, or the
    /// threshold is not yet reached, it returns at once.
    /// </summary>
    IEnumerator coCheckAdResultCount()
    {
        bool recvCallback = false;

        SingletonMonoBehaviour<AppController>.Instance.curAdsShowResultCount++;

        // For a threshold of 3, rounds 1 and 2 return here at once and round 3 shows the ad.
        if (SingletonMonoBehaviour<AppController>.Instance.adsShowResultCount <= SingletonMonoBehaviour<AppController>.Instance.curAdsShowResultCount)
        {
            SingletonMonoBehaviour<AppController>.Instance.clearCurAdsShowResultCount();
            SingletonMonoBehaviour<AppController>.Instance.resetAdsShowResultCount();

            var ret = SingletonMonoBehaviour<AdManager>.Instance.showPackage(AdCom.eAdType.Video, (result, adCom) =>
            {
                recvCallback = true;
            }
               );

            // fail
            if (ret != AdManager.eResult.Show)
            {
                yield break;
            }
        }
        else
        {
            yield break;
        }

        // The wait polls every frame; it ends only when the ad callback sets recvCallback.
        while (!recvCallback)
        {
            yield return null;
        }
    }

    /// <summary>
    /// complete resets to Load. Cash and level are refreshed on every call, including a null
    /// dictionary.
    /// </summary>
    private void ResultSuccessCallBack(Dictionary<string, object> dic)
    {
        if (dic != null)
        {
            if (dic.ContainsKey("complete"))
            {
                Time.timeScale = 1.0f;

                ChangeState(States.Load);
            }
        }

        SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
        SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateLevelGauage(m_uiLevel, m_uiExp, m_uiGaugePercent);
    }

    /// <summary>
    /// Maps raw tension from 0.1..0.9 to 0..1 and clamps: raw 0.58 gives 0.6, raw 0.05 gives 0.
    /// </summary>
    public float GetTensionNormalizedAmount()
    {
        // u min, max -> 0.0f ~ 1.0f
        float normalized = (m_tensionCurAmount - m_tensionMinMax.x) / (m_tensionMinMax.y - m_tensionMinMax.x);
        normalized = Mathf.Clamp(normalized, 0.0f, 1.0f);

        return normalized;
    }

    /// <summary>
    /// Inverse of GetTensionNormalizedAmount, without clamping: 0.3 gives raw 0.34, and 1.2 would
    /// give 1.06 until the next Fight_Update clamp.
    /// </summary>
    public void SetTensionNormalizedAmount(float normalizedAmount)
    {
        // 0.0f ~ 1.0f -> u min, max
        m_tensionCurAmount = normalizedAmount * (m_tensionMinMax.y - m_tensionMinMax.x) + m_tensionMinMax.x;
    }

    /// <summary>
    /// Same mapping as SetTensionNormalizedAmount, but the value is returned, to size the limit
    /// overlays on the gauge: 0.4 gives 0.42.
    /// </summary>
    public float GetTensionNormalizedAmountToUI(float normalizedAmount)
    {
        // 0.0f ~ 1.0f -> u min, max
        return normalizedAmount * (m_tensionMinMax.y - m_tensionMinMax.x) + m_tensionMinMax.x;
    }

    /// <summary>
    /// Scale from normalized speed to raw units, 0.8 with the defaults; the division by 1 leaves
    /// the value unchanged.
    /// </summary>
    public float GetTensionValueToUIRatio()
    {
        float ratio = (m_tensionMinMax.y - m_tensionMinMax.x) / 1.0f;

        return ratio;
    }

    /// <summary>
    /// Looks up the RootBail child of the reel UI on each call and loops its rotation tween. The
    /// target z is the object's position z minus 360 for forward, or plus 720 for reverse. Nothing
    /// happens if the child is missing.
    /// </summary>
    void PlayBail(bool forward)
    {
        GameObject rootBail = Util.GetGameObjectInChildren(m_uiRootReel, "RootBail");
        if (rootBail != null)
        {
            TweenRotation tweenRotation = rootBail.GetComponent<TweenRotation>();
            tweenRotation.enabled = true;
            tweenRotation.PlayForward();

            if (forward == true)
            {
                tweenRotation.to.z = rootBail.transform.position.z - 360.0f;
            }
            else
            {
                tweenRotation.to.z = rootBail.transform.position.z + 720.0f;
            }

            tweenRotation.style = UITweener.Style.Loop;
        }
    }

    /// <summary>
    /// Switches the bail tween to a ping-pong 20 past the position z, an idle swing, without
    /// disabling the tween.
    /// </summary>
    void StopBail()
    {
        GameObject rootBail = Util.GetGameObjectInChildren(m_uiRootReel, "RootBail");
        if (rootBail != null)
        {
            TweenRotation tweenRotation = rootBail.GetComponent<TweenRotation>();

            tweenRotation.to.z = rootBail.transform.position.z + 20.0f;
            tweenRotation.style = UITweener.Style.PingPong;
        }
    }


    /// <summary>
    /// Scores the pin against bands centred on the zone, with both ends excluded. With the zone at
    /// 10: pin 12 is Perfect (band 6..14), pin 30 is Good (band −12..32), and pin exactly 32 is
    /// Miss.
    /// </summary>
    public Score GetScoreCasting()
    {
        float perfectMin = m_castingZoneAngle + m_castingPerfectMinMax.x;
        float perfectMax = m_castingZoneAngle + m_castingPerfectMinMax.y;

        if (m_castingPinAngle > perfectMin && m_castingPinAngle < perfectMax)
        {
            return Score.Perfect;
        }

        float goodMin = m_castingZoneAngle + m_castingGoodMinMax.x;
        float goodMax = m_castingZoneAngle + m_castingGoodMinMax.y;

        if (m_castingPinAngle > goodMin && m_castingPinAngle < goodMax)
        {
            return Score.Good;
        }

        return Score.Miss;
    }

    /// <summary>
    /// Same scoring with ±8 and ±22.5. With the zone at −5, pin 3 falls on the excluded Perfect
    /// edge (−13..3), so it scores Good (−27.5..17.5).
    /// </summary>
    public Score GetScoreThrowGroundBait()
    {
        float perfectMin = m_throwBaitZoneAngle + m_throwBaitPerfectMinMax.x;
        float perfectMax = m_throwBaitZoneAngle + m_throwBaitPerfectMinMax.y;

        if (m_throwBaitPinAngle > perfectMin && m_throwBaitPinAngle < perfectMax)
        {
            return Score.Perfect;
        }

        float goodMin = m_throwBaitZoneAngle + m_throwBaitGoodMinMax.x;
        float goodMax = m_throwBaitZoneAngle + m_throwBaitGoodMinMax.y;

        if (m_throwBaitPinAngle > goodMin && m_throwBaitPinAngle < goodMax)
        {
            return Score.Good;
        }

        return Score.Miss;
    }

    /// <summary>
    /// Tour builds the map's land, far scenery, sky and water colours from its table row, and
    /// nothing if the row is missing. Contest builds nothing here. Every other mode uses a fixed
    /// test scene.
    /// </summary>
    void CreateEnvironment()
    {
        if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Tour)
        {
            TBMap tbMap = SingletonMonoBehaviour<TableManager>.Instance.GetMap(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
            if (tbMap != null)
            {
                m_environmentController.Create(tbMap.MapLand, tbMap.MapFaraway, tbMap.SkyBoxImg, tbMap.OceanWaterColor, tbMap.OceanSurfaceColor);
            }
        }
        else if (SingletonMonoBehaviour<AppController>.Instance.GameMode == GameMode.Contest)
        {
        }
        else
        {
            // Test Land,Faraway
            m_environmentController.Create("boat_03", "map_obj_01", string.Empty, string.Empty, string.Empty);
        }
    }

    /// <summary>
    /// Builds the rod prefab from the equipped rod, reel and line. It returns null when any of the
    /// three is missing or the rod row is missing. The tackle is placed at the tackle dummy and
    /// receives the casting dummy, the rod, grip and reel assets and the line length.
    /// </summary>
    TackleController CreateTackle()
    {
        // prefab load
        EquipTool equipRod = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
        EquipTool equipReel = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
        EquipItem equipFishLine = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());

        if (equipRod == null || equipReel == null || equipFishLine == null)
        {
            return null;
        }

        // Enchant rows map the equipped item indices to the base rod and reel rows.
        TBRodEnchant tbRodEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetRodEnchant(equipRod.ItemIdx);
        TBReelEnchant tbReelEnchant = SingletonMonoBehaviour<TableManager>.Instance.GetReelEnchant(equipReel.ItemIdx);
        TBRod tbRod = SingletonMonoBehaviour<TableManager>.Instance.GetRod(tbRodEnchant.RodIdx);
        TBReel tbReel = SingletonMonoBehaviour<TableManager>.Instance.GetReel(tbReelEnchant.ReelIdx);
        TBFishLine tbFishLine = SingletonMonoBehaviour<TableManager>.Instance.GetFishLine(equipFishLine.ItemIdx);

        if (tbRod == null)
        {
            return null;
        }
        string unityFile = "Rod/" + tbRod.UnityFileRod;

        // A bait-type reel selects the prefab variant with the _r suffix.
        if(tbReel.ReelType == "bait")
        {
            unityFile += "_r";
        }

        // create
        GameObject tackleObj = ((GameObject)Instantiate(
            SingletonMonoBehaviour<ResourceManager>.Instance.Load(unityFile),
            Vector3.one,
            Quaternion.identity));

        tackleObj.transform.position = m_dummyTacklePosition.position;

        TackleController tackleController = tackleObj.AddComponent<TackleController>();
        tackleController.Create(this,
                                m_dummyCastingPosition,
                                tbRod.UnityTextureRod,
                                tbRod.UnityFileGrip,
                                tbRod.UnityTextureGrip,
                                tbReel.ReelType,
                                tbReel.UnityFileReel,
                                tbReel.UnityTextureReelBody,
                                tbReel.UnityTextureReelHandle,
                                tbFishLine.Length);

        return tackleController;
    }

    /// <summary>
    /// Loads the chum prefab, attaches a ground-bait controller wired to the ground-bait and
    /// casting dummies and returns it; returns null if loading fails.
    /// </summary>
    GroundBaitController CreateGroundBait()
    {
        // prefabs load
        string strPath = "GroundBait/fishing_chum";
        UnityEngine.Object res = SingletonMonoBehaviour<ResourceManager>.Instance.Load(strPath);
        if (res != null)
        {
            GameObject resInst = (GameObject)Instantiate(res, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
            if (resInst != null)
            {
                GroundBaitController groundBaitController = resInst.AddComponent<GroundBaitController>();
                groundBaitController.Create(this, m_dummyGroundBaitPosition, m_dummyCastingPosition);

                return groundBaitController;
            }
        }

        return null;
    }

    /// <summary>
    /// Fire-and-forget: each call starts its own coroutine, so two quick presses animate
    /// overlapping banners.
    /// </summary>
    void StartScoreText(Score score, string message)
    {
        StartCoroutine(coStartScoreText(score, message));
    }

    /// <summary>
    /// Picks the Miss, Good or Perfect banner, writes the percentage text into its message label
    /// and replays the banner tweens. After 0.5 s it shows and animates the message, and after
    /// another 1.5 s it hides both, 2 s in total.
    /// </summary>
    IEnumerator coStartScoreText(Score score, string text)
    {
        UITweener[] tweeners = null;
        GameObject target = null;
        UILabel message = null;
        if (score == Score.Miss)
        {
            target = m_uiRootMissText;
            tweeners = target.GetComponents<UITweener>();
            message = Util.GetComponentInChildren<UILabel>(target, "Label(Message)");
        }
        else if(score == Score.Good)
        {
            target = m_uiRootGoodText;
            tweeners = target.GetComponents<UITweener>();
            message = Util.GetComponentInChildren<UILabel>(target, "Label(Message)");
        }
        else
        {
            target = m_uiRootPerfectText;
            tweeners = target.GetComponents<UITweener>();
            message = Util.GetComponentInChildren<UILabel>(target, "Label(Message)");
        }

        if(message != null)
        {
            message.text = text;
        }

        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetToBeginning();
            tweeners[i].PlayForward();
        }
        target.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        message.gameObject.SetActive(true);
        tweeners = message.GetComponents<UITweener>();
        for (int i = 0; i < tweeners.Length; i++)
        {
            tweeners[i].ResetToBeginning();
            tweeners[i].PlayForward();
        }

        yield return new WaitForSeconds(1.5f);


        target.SetActive(false);
        
        message.gameObject.SetActive(false);

        yield return null;
    }

    /// <summary>
    /// Spawns the fish for the current throw at the line end. The grade row gives the fish row, hp,
    /// provocation and state group, and the fish row gives the prefab, rarity and scale. It returns
    /// null if either row or the prefab is missing.
    /// </summary>
    FishController CreateFish()
    {
        // Grade index 1 is used when the game mode matches none of Tour, Contest or Test.
        long fishGradeIdx = 1;

        GameMode mode = SingletonMonoBehaviour<AppController>.Instance.GameMode;
        if (mode == GameMode.Tour)
        {
            fishGradeIdx = m_fishingThrowData.m_fishGradeIdx;
        }
        else if (mode == GameMode.Contest)
        {
            fishGradeIdx = m_contestThrowData.m_fishGradeIdx;
        }
        else if (mode == GameMode.Test)
        {
            fishGradeIdx = m_testThrowData.m_fishGradeIdx;
        }

        TBFishGrade tbFishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(fishGradeIdx);
        if (tbFishGrade != null)
        {
            TBFish tbFish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(tbFishGrade.FishIdx);
            if (tbFish != null)
            {
                string unityfile = "Fish/" + tbFish.UnityFile;

                // load prefabs
                UnityEngine.Object res = SingletonMonoBehaviour<ResourceManager>.Instance.Load(unityfile);
                if (res != null)
                {
                    GameObject resInst = Instantiate(
                        res,
                        m_tackleController.GetFishLineEnd().position,
                        Quaternion.identity) as GameObject;

                    // Table scale is in hundredths: 150 gives a uniform scale of 1.5.
                    float scale = tbFish.UnityScale / 100.0f;
                    resInst.transform.localScale = new Vector3(scale, scale, scale);

                    // GetComponentsInChildren includes the root, so the root and every child end
                    // up on the Fish layer.
                    resInst.layer = LayerMask.NameToLayer("Fish");
                    Transform[] resInstTrans = resInst.GetComponentsInChildren<Transform>();
                    for(int i = 0; i <= resInstTrans.Length - 1; i++)
                    {
                        resInstTrans[i].gameObject.layer = LayerMask.NameToLayer("Fish");
                    }

                    if (resInst != null)
                    {
                        FishController fishController = resInst.GetComponent<FishController>();
                        if (fishController == null)
                        {
                            // A FishController is added when the prefab has none, and the second
                            // GetComponent then picks it up.
                            resInst.AddComponent<FishController>();
                        }

                        fishController = resInst.GetComponent<FishController>();
                        if (fishController != null)
                        {
                            // spawn distance
                            float spawn = UnityEngine.Random.Range(tbFishGrade.SpawnMin, tbFishGrade.SpawnMax);

                            // Fixed Tackle Position
                            Vector3 fixTacklePos = m_dummyTacklePosition.position
                                                    + LANDING_Z_DISTANCE * Vector3.forward
                                                    + spawn / REAL_VIEW_SCALE * Vector3.forward; // view scale 스폰 단위 변환

                            // Target point: tackle dummy + 4 forward + spawn / 10 forward, 1 unit
                            // down. A spawn of 80 gives 12 units ahead of the tackle dummy, which
                            // reads as (12 − 4) × 10 = 80 m on the distance readout.
                            fixTacklePos += Vector3.down * 1.0f; // 완전 밑이 아니고 살짝 밑 1m

                            fishController.Create(this,
                                                  m_tackleController.GetFishLineEnd(),
                                                  fixTacklePos,
                                                  tbFish.Rare,
                                                  tbFishGrade.Hp,
                                                  tbFishGrade.Provocation,
                                                  tbFishGrade.FishStateGroupIdx);
                        }

                        return fishController;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// On the success screen, tapping the caught fish makes it flap, with vibration, sound and
    /// water drops.
    /// </summary>
    public void OnFishShakePressEvent()
    {
        if (GetState() == States.ResultSuccess && m_fishController != null)
        {
            m_effectController.StartVibration(EffectController.VibrationIntensity.Low);
            m_fishController.ShakeEvent();
            SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_result_fish_flap");

            m_effectController.StartScreenWaterEffect();
        }
    }

    /// <summary>
    /// Picks the fail reason text, falling back to the generic text for max. isShowFailPopup is
    /// passed on to the fail screen; RetryServerError passes false.
    /// </summary>
    private void SetFishingFailType(bool isShowFailPopup = true)
    {
        string strFailType = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_result_fail_des_01");

        if (m_fishingFailType == FishingFailType.TentionLimit)
        {
            strFailType = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_fail_comment_01");
        }
        else if (m_fishingFailType == FishingFailType.DistanceLimit)
        {
            strFailType = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_fail_comment_02");
        }
        else if (m_fishingFailType == FishingFailType.HookFail)
        {
            strFailType = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_fail_comment_03");
        }

        m_resultFailController.SetResultFailText(strFailType, isShowFailPopup);
    }

    /// <summary>
    /// Hides every hint icon, then shows or hides their root.
    /// </summary>
    private void SetHintIcon(bool showHint)
    {
        for(int i = 0; i < m_HintIconList.Count; i++)
        {
            m_HintIconList[i].SetActive(false);
        }

        m_rootHintIcon.SetActive(showHint);
    }

    /// <summary>
    /// Shows the hint icons for a Tour throw for DestroyTime seconds, then hides them all. Shown
    /// icons pop from scale 5 to 1 over 0.7 s, staggered 0.1 s apart, and begin fading 3 s after
    /// their pop delay.
    /// </summary>
    IEnumerator ShowHintIcon(FishingThrowData fishingThrowData, float DestroyTime = 3.0f)
    {
        SetHintIcon(true);

        long fishGradeIdx = fishingThrowData.m_fishGradeIdx;
        long newFish = fishingThrowData.m_new;
        long newRecord = fishingThrowData.m_newRecord;
        long special = fishingThrowData.m_grade;

        float tweenDelay = 0.0f;
        for (int i = 0; i < m_HintIconList.Count; i++)
        {
            bool show = false;

            // Boss is shown when the map's boss fish is this grade's fish, New and NewRecord when
            // their flags are positive, and Special when the grade is 5 or higher.
            if(i == (int)HintType.Boss)
            {
                TBFishGrade fishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(fishGradeIdx);
                if (fishGrade != null)
                {
                    TBMap tbMap = SingletonMonoBehaviour<TableManager>.Instance.GetMap(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
                    if (tbMap != null && tbMap.BossFish == fishGrade.FishIdx)
                    {
                        show = true;
                    }
                }
            }
            else if (i == (int)HintType.New)
            {
                if (newFish > 0)
                {
                    show = true;
                }
            }
            else if (i == (int)HintType.NewRecord)
            {
                if (newRecord > 0)
                {
                    show = true;
                }
            }
            else if (i == (int)HintType.Special)
            {
                if (special >= 5)
                {
                    show = true;
                }
            }

            m_HintIconList[i].SetActive(show);

            // The first shown icon gets a 0.1 s delay and each further one 0.1 s more, whatever
            // its index.
            if(show)
            {
                tweenDelay += 0.1f;
                m_HintIconList[i].transform.localScale = Vector3.one * 5.0f;
                Hashtable hash = new Hashtable();
                hash.Add("scale", Vector3.one);
                hash.Add("time", 0.7f);
                hash.Add("delay", tweenDelay);
                hash.Add("easetype", iTween.EaseType.easeOutQuart);
                hash.Add("looptype", iTween.LoopType.none);
                iTween.ScaleTo(m_HintIconList[i], hash);

                TweenAlpha tweenAlpha = m_HintIconList[i].GetComponent<TweenAlpha>();
                if (tweenAlpha != null)
                {
                    tweenAlpha.delay = tweenDelay + 3.0f;
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.PlayForward();
                }
            }
        }

        yield return new WaitForSeconds(DestroyTime);

        SetHintIcon(false);

        yield return null;
    }

    /// <summary>
    /// Schedule callback: refills the auto count to its maximum and has both the ready panel and
    /// the auto-play controller recheck their auto timers.
    /// </summary>
    void ResetAutoCount()
    {
        SingletonMonoBehaviour<AppController>.Instance.AutoCount = SingletonMonoBehaviour<AppController>.Instance.MaxAutoCount;

        m_readyEquipController.CheckEquipAutoTime();
        m_autoPlayController.CheckEquipAutoTime();
    }

    // App Pause Event
    void OnApplicationPause(bool pauseStatus)
    {
        // When the app goes to the background while this view is on top, the back-button block is
        // cleared and the background pause box is offered.
        if (pauseStatus == true)
        {
            var topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
            if (topViewController.GetType() == this.GetType())
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;

                OnGameRootViewPause();
            }
        }
    }

    /// <summary>
    /// Escape, the Android back key, goes to the pause handler in every state.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnGameRootViewPauseClick();
        }
    }

    /// <summary>
    /// Back/pause handler. It does nothing during the tutorial, while back is blocked, or while a
    /// loading, request or toast overlay exists. With this view on top, the game freezes at time
    /// scale 0 and a quit box opens. With another view on top, that view is closed and time scale
    /// restored.
    /// </summary>
    public void OnGameRootViewPauseClick()
    {
        SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorial();

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            return;
        }

        if (SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton == true)
        {
            return;
        }

        var topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
        if (topViewController == null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.LoadingIndicator != null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.RequestIndicator != null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.ToastController != null)
        {
            return;
        }

        // OK quits to the lobby after stopping auto play, unless a fish is being handled on the
        // success screen, which opens GamePauseFishHandling instead. Cancel resumes and shows the
        // share-reward toast if one was earned.
        if (topViewController.GetType() == this.GetType())
        {
            Time.timeScale = 0.0f;

            string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_01");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_02");

            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                if (m_resultSuccessController.m_isCheckFishHandling == true)
                {
                    GamePauseFishHandling();
                }
                else
                {
                    if (m_resultSuccessController.m_isCheckShareRewardSuccess == true)
                    {
                        m_resultSuccessController.m_isCheckShareRewardSuccess = false;
                    }

                    SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;

                    SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckAutoCount = false;
                    SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateAutoCallBack = null;
                    SingletonMonoBehaviour<AppController>.Instance.IsAutoPlay = false;
                    Time.timeScale = 1.0f;
                    SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
                }
            };

            UIMessageBoxController.DelegateCancel cancelHandler = () =>
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;

                Time.timeScale = 1.0f;

                if (m_resultSuccessController.m_isCheckShareRewardSuccess == true)
                {
                    m_resultSuccessController.m_isCheckShareRewardSuccess = false;

                    string getShareReward = SingletonMonoBehaviour<TableManager>.Instance.GetString("share_sns_reward");
                    getShareReward = getShareReward + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_rewardsend_01");

                    SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(getShareReward);
                }
            };

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, okHandler, cancelHandler, Global.MessageBoxType.message_default);
        }
        else
        {
            Time.timeScale = 1.0f;

            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
        }
    }

    /// <summary>
    /// Background pause uses the same guards plus a one-shot skip flag that is consumed here. With
    /// this view on top, the game freezes and a resume-only box with an ads button appears. Its OK
    /// resumes like the Cancel of the back handler.
    /// </summary>
    public void OnGameRootViewPause()
    {
        SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorial();

        if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            return;
        }

        if (SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton == true)
        {
            return;
        }

        // The skip flag is cleared on use, so only the next background pause is suppressed.
        if (SingletonMonoBehaviour<ViewControllerManager>.Instance.isDontShowApplicationPauseMessageBox == true)
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.isDontShowApplicationPauseMessageBox = false;
            return;
        }

        var topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
        if (topViewController == null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.LoadingIndicator != null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.RequestIndicator != null
            || SingletonMonoBehaviour<ViewControllerManager>.Instance.ToastController != null)
        {
            return;
        }

        if (topViewController.GetType() == this.GetType())
        {
            Time.timeScale = 0.0f;

            string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_01");
            string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_text");

            UIMessageBoxController.DelegateOk okHandler = () =>
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;

                Time.timeScale = 1.0f;

                if (m_resultSuccessController.m_isCheckShareRewardSuccess == true)
                {
                    m_resultSuccessController.m_isCheckShareRewardSuccess = false;

                    string getShareReward = SingletonMonoBehaviour<TableManager>.Instance.GetString("share_sns_reward");
                    getShareReward = getShareReward + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_rewardsend_01");

                    SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(getShareReward);
                }
            };

            UIMessageBoxController messageBoxController = SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, okHandler, null, Global.MessageBoxType.message_default);
            messageBoxController.setActiveAdsButton();
        }
        else
        {
            Time.timeScale = 1.0f;

            SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
        }
    }

    /// <summary>
    /// Second frozen box, shown when quitting during fish handling. Its only action resumes the
    /// game and shows any pending share-reward toast.
    /// </summary>
    void GamePauseFishHandling()
    {
        Time.timeScale = 0.0f;

        string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_result_succes_12");

        UIMessageBoxController.DelegateOk okHandler = () =>
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;

            Time.timeScale = 1.0f;

            if (m_resultSuccessController.m_isCheckShareRewardSuccess == true)
            {
                m_resultSuccessController.m_isCheckShareRewardSuccess = false;

                string getShareReward = SingletonMonoBehaviour<TableManager>.Instance.GetString("share_sns_reward");
                getShareReward = getShareReward + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_rewardsend_01");

                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(getShareReward);
            }
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, okHandler, null, Global.MessageBoxType.message_default);
    }

    /// <summary>
    /// Ends the fight as a tension failure with the line-break sound. It is ignored outside Fight
    /// and during the tutorial, so calls after the state has changed do nothing.
    /// </summary>
    public void setTensionFail()
    {
        if ((States)StateMachine.GetState() != States.Fight)
        {
            return;
        }

        if( SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
        {
            return;
        }
        
        
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot("game_fishline_broken");

        m_fishingFailType = FishingFailType.TentionLimit;
        ChangeState(States.ResultFail);
    }

    /// <summary>
    /// Adds fever while reeling below full. The fevers checker decides from raw tension whether it
    /// earns fever, how fast and at which level. On success the gauge rises by gain × deltaTime,
    /// that level's effect appears, vibration speeds up to every 0.2 s and the fever loop plays.
    /// Returns false when nothing was added.
    /// </summary>
    bool feverAmountUpdate()
    {
        if (!m_isReel)
        {
            return false;
        }

        if (m_feverCurAmount >= m_feverGauageMinMax.y)
        {
            return false;
        }

        float addFeverAmount = 0.0f;
        int feverLevel;
        // The checker gets raw tension, not normalized tension, so its thresholds are in the
        // 0.1..0.9 range.
        if (m_tensionNormalizedFevers.check(
            m_tensionCurAmount, out addFeverAmount,  out feverLevel))
        {
            m_feverCurAmount += Time.deltaTime * addFeverAmount;

            // feverLevel indexes m_uiFeverAddEffects directly. Effects of other levels switched on
            // earlier stay on until a frame adds no fever.
            m_uiFeverAddEffects[feverLevel].SetActive(true);

            m_reelVibrationTimeStep = 0.2f;

            SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("game_fever_add");
            return true;
        }

        return false;
    }
}
