/*
 * Drives the lobby screen: it fills in the player's profile, level and currency displays, builds a
 * scrolling strip of per-map tide and fish-activity cards, and shows start-package and
 * event-package offers with countdowns. Control starts in CreateContents, which sends a lobby
 * request, and LobbyCallBack then stores the reply through AppController, refreshes the UI, hands
 * SetWaterScale to ScheduleManager and requests event packages. The event-package callback in turn
 * may resume the last played map by loading the Game scene. State is shared through singletons:
 * AppController holds player data, ScheduleManager holds the package timers and the refresh
 * callbacks that this view sets and clears, and ViewControllerManager opens popups and reports the
 * top view. Update scrolls the tide strip, refreshes the start-package label each frame and routes
 * the Escape key to back handling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using LanviZa;
using UnityEngine;
/// <summary>
/// Lobby view controller; its public fields are scene references wired in the inspector, and the
/// private ones hold the tide cards, package data and flags that steer the lobby request and the
/// popups.
/// </summary>
public class LobbyRootViewController : ViewController
{
	public UILabel m_uiUserName;
	public UILabel m_uiUserLevel;
	public UILabel m_uiExpPercent;
	public UISprite m_uiExpGauge;
	public UILabel m_uiWaterFlowInfo;
	public UITexture m_uiUserImage;
	public UISprite m_uiUserImageDefault;
	public GameObject m_attendance;
	public UILabel m_uiAttendance;
	public UILabel m_uiStartButton;
	public UILabel m_uiPvpStartButton;
	public UIPanel m_uiWaterScalePanel;
	public UIWrapContent m_uiWaterScaleWrap;
	public GameObject m_uiWaterScalePrefab;
	/// <summary>
	/// Number of tide cards, taken from TableManager.GetMapCnt when the strip is first built; one
	/// card is made per map index from 1 up to this value.
	/// </summary>
	public int m_waterScaleTotal;
	/// <summary>
	/// Tide cards created by SetWaterScale, in map order; once it is non-empty, later refreshes
	/// update these cards instead of rebuilding them, and UpdateWaterScale maps list index i to map
	/// index i + 1.
	/// </summary>
	private List<GameObject> m_WaterScaleList = new List<GameObject>();
	/// <summary>
	/// Distance the tide panel moves per frame in Update; it is applied each frame, not scaled by
	/// time, so the scroll speed follows the frame rate.
	/// </summary>
	private float m_waterFlowSpeed = 0.6f;
	/// <summary>
	/// Gates the scrolling in Update; it stays false while the cards are first built and becomes
	/// true once they are sorted or when an existing strip is refreshed.
	/// </summary>
	private bool m_isCheckWaterScaleMove;
	public GameObject m_startPackage;
	public UILabel m_uiPackageTime;
	public GameObject m_eventPackagePrefab;
	public UIGrid m_uiPackageGrid;
	public GameObject m_rootSocialGoogle;
	public GameObject m_rootSocialGameCenter;
	/// <summary>
	/// Event packages from the last server reply that are still running, excluding the start
	/// package; SetEventPackage makes one grid icon per entry.
	/// </summary>
	private List<IDictionary> m_eventPackageDic = new List<IDictionary>();
	private EventPackageData m_eventPackageData;
	public UIBottomController m_uiLobbyBottomController;
	public GameObject m_root3D;
	private GameObject m_myRod;
	private UIWorldMapHoleData m_uiWorldMapHoleData;
	public EnvironmentController m_environmentController;
	/// <summary>
	/// When true, CreateContents sends the lobby request; when false it skips the request once and
	/// sets this back to true. The locked-map message box and ItemUpgradeCallBack can set it to
	/// false.
	/// </summary>
	private bool m_isCheckCreateContents = true;
	private bool m_activeGooglePlay;
	public GameObject m_rootGooglePlay;
	public GameObject m_facebookButton;
	public UINoAdsButton m_noAdsButton;
	private float m_androidPos;
	/// <summary>
	/// Length in days of the start-package window; ShowStartPackage hides the offer once this many
	/// whole days have passed since the stored first visit.
	/// </summary>
	private long m_startPackageTerm = 5L;
	/// <summary>
	/// Store table index of the start package; it is used to look up the package the player may
	/// already own and is excluded from the event-package list.
	/// </summary>
	private long m_startPackageIdx = 101L;
	/// <summary>
	/// Only the isViewPause setter and OnApplicationPause use this; when false, pausing the app
	/// leaves the back-button flag untouched.
	/// </summary>
	private bool m_isViewPause = true;
	/// <summary>
	/// Makes checkLuckyBoxFreeOpen open its alarm at most once for the life of this view.
	/// </summary>
	private bool m_isLuckyBoxFreeOpenNotified;
	public UIAdsFreeGift m_adsFreeGift;
	public GameObject m_moreGame;
	public UIPackage m_package;
	/// <summary>
	/// Write-only switch for other code to turn off the pause handling in OnApplicationPause.
	/// </summary>
	public bool isViewPause
	{
		set
		{
			m_isViewPause = value;
		}
	}
	/// <summary>
	/// Registers this view with ViewControllerManager as soon as the object is created, before
	/// Start runs.
	/// </summary>
	private void Awake()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.PushBackViewController(this);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.NotRenderCommon();
	}
	/// <summary>
	/// Sets tour mode, localises the fixed labels, builds the 3D world for the current map and sets
	/// up the social and ad buttons. The world is only created when the current map index has a
	/// table row.
	/// </summary>
	private void Start()
	{
		SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Tour;
		m_uiWaterFlowInfo.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_tide");
		m_uiStartButton.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_start");
		m_uiAttendance.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("attendance_reward");
		m_uiPvpStartButton.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_13");
		TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
		if (map != null)
		{
			m_environmentController.CreateWorld(map.MapFaraway, map.SkyBoxImg, map.OceanWaterColor, map.OceanSurfaceColor);
		}
		m_rootSocialGoogle.SetActive(true);
		m_rootSocialGameCenter.SetActive(false);
		// Keeps the Facebook button's x and z and replaces only its local y with m_androidPos.
		Vector3 localPosition = new Vector3(m_facebookButton.transform.localPosition.x, m_androidPos, m_facebookButton.transform.localPosition.z);
		m_facebookButton.transform.localPosition = localPosition;
		SingletonMonoBehaviour<AdManager>.Instance.showBanner();
		m_noAdsButton.checkNoAds();
		setActiveMoreGame();
	}
	private void setActiveMoreGame()
	{
		m_moreGame.SetActive(true);
	}
	/// <summary>
	/// Called when the lobby becomes the shown content: starts lobby music, checks the tutorial
	/// state and, unless m_isCheckCreateContents was cleared, asks the server for lobby data, whose
	/// answer arrives in LobbyCallBack.
	/// </summary>
	public override void CreateContents()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_lobby_worldmap");
		SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorial();
		SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorialAndroidBackButton();
		// The start-click tutorial step is shown only while a tutorial is running and it is not
		// already at the lobby-point step; that step is handled later in LobbyCallBack.
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial && SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates != TutorialManager.TutorialStates.ChangeLobbyPoint)
		{
			SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.StartClick);
		}
		// A cleared flag skips exactly one lobby request, for example when returning from a
		// locked-map message box, and is reset so the next call sends the request again.
		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
		}
		else
		{
			long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			Packet.Lobby(uIdx, admitCode, base.gameObject, LobbyCallBack);
		}
	}
	/// <summary>
	/// Detaches both ScheduleManager callbacks so the schedule no longer calls back into this view
	/// while it is hidden; OnDisable does the same when the object is disabled.
	/// </summary>
	public override void HideContents()
	{
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
		m_adsFreeGift.checkActive(0L, true);
	}
	private void OnDisable()
	{
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
	}
	/// <summary>
	/// Handles the lobby reply; on a success code it refreshes the whole lobby, otherwise it passes
	/// the reply to CriticalErrorHandler. The order matters: RecvLobby must store the data before
	/// UpdateLobby, the level gauge and SetWaterScale read it.
	/// </summary>
	private void LobbyCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial && SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates == TutorialManager.TutorialStates.ChangeLobbyPoint)
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FaceBookButtonInfo);
			}
			bool attendanceOpened = false;
			// Attendance is offered only outside the tutorial and only when AttendanceFlag is zero
			// or below; the flag is set to 1 right away so later lobby replies do not open the
			// popup again.
			if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
			{
				long attendanceFlag = SingletonMonoBehaviour<AppController>.Instance.AttendanceFlag;
				if (attendanceFlag <= 0)
				{
					attendanceOpened = true;
					SingletonMonoBehaviour<AppController>.Instance.AttendanceFlag = 1L;
					SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIAttendancePopup)");
				}
			}
			SingletonMonoBehaviour<AppController>.Instance.RecvLobby(json);
			UpdateLobby();
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateLevelGauage(m_uiUserLevel, m_uiExpGauge, m_uiExpPercent);
			m_package.check();
			SetWaterScale();
			// After the first build, ScheduleManager may call SetWaterScale again, which then
			// takes the refresh path through UpdateWaterScale.
			SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = SetWaterScale;
			m_uiLobbyBottomController.SetNewIcon();
			ShowStartPackage();
			GetEventPackage();
			// A pending PvP request is cleared first and then opens the PvP world screen, so it
			// fires once per request.
			if (SingletonMonoBehaviour<AppController>.Instance.IsPvpGamePlay)
			{
				SingletonMonoBehaviour<AppController>.Instance.IsPvpGamePlay = false;
				OnPvpStartClick();
			}
			if (null != m_adsFreeGift)
			{
				m_adsFreeGift.checkActive(SingletonMonoBehaviour<AppController>.Instance.ActiveFreeGift);
			}
			// The lucky-box alarm is checked only when the attendance popup was not opened in this
			// same reply, so the two popups are not opened together.
			if (!attendanceOpened)
			{
				checkLuckyBoxFreeOpen();
			}
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.CriticalErrorHandler(json);
		}
	}
	/// <summary>
	/// Runs at most once per first lobby entry: isFirstEnterLobby is cleared before isLastFishing
	/// is read, so even when there is no last fishing session the check is not repeated. When there
	/// is one, it asks the server which map was entered.
	/// </summary>
	private void checkLastFishing()
	{
		if (!SingletonMonoBehaviour<AppController>.Instance.isFirstEnterLobby)
		{
			return;
		}
		SingletonMonoBehaviour<AppController>.Instance.isFirstEnterLobby = false;
		if (!SingletonMonoBehaviour<AppController>.Instance.isLastFishing)
		{
			return;
		}
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Packet.EnteredMap(uIdx, admitCode, base.gameObject, EnteredMapCallBack);
	}
	/// <summary>
	/// On success, resets the throw count, switches to tour mode on the map from entered_map_idx,
	/// refreshes that map's multiplier and tide through ScheduleManager and loads the Game scene. A
	/// failed reply is ignored and the player stays in the lobby.
	/// </summary>
	private void EnteredMapCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			long enteredMapIdx = (long)json["entered_map_idx"];
			SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
			SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Tour;
			SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx = enteredMapIdx;
			SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
			SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
			SingletonMonoBehaviour<AppController>.Instance.IsStartPackage = true;
			SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Game");
		}
	}
	/// <summary>
	/// Decides whether the start-package button is shown and sets its countdown. It returns early
	/// on a virtual server, and hides the button when the player's package list already holds the
	/// start package's PackageIdx.
	/// </summary>
	private void ShowStartPackage()
	{
		if (AppSettings.Instance.isVirtualServer)
		{
			return;
		}
		bool showPackage = true;
		List<long> packageList = SingletonMonoBehaviour<AppController>.Instance.PackageList;
		if (packageList.Count > 0)
		{
			TBStore store = SingletonMonoBehaviour<TableManager>.Instance.GetStore(m_startPackageIdx);
			if (store != null)
			{
				for (int i = 0; i < packageList.Count; i++)
				{
					long packageIdx = packageList[i];
					if (packageIdx == store.PackageIdx)
					{
						showPackage = false;
						break;
					}
				}
			}
		}
		if (showPackage)
		{
			// The first visit is kept in PlayerPrefs under start_package as server-time text; it
			// is written further down only when no value exists yet, so the countdown keeps the
			// first date seen.
			string firstVisitText = PlayerPrefs.GetString("start_package");
			DateTime serverTime = Util.GetDateTimeCheck(SingletonMonoBehaviour<AppController>.Instance.ServerTime);
			if (!string.IsNullOrEmpty(firstVisitText))
			{
				DateTime firstVisit = Util.GetDateTimeCheck(firstVisitText, false);
				// Whole days since the first visit; for example a visit stored 6 days before
				// server time gives 6, which is at least m_startPackageTerm of 5, so the offer is
				// hidden and its ScheduleManager timer is cleared.
				long elapsedDays = (long)(serverTime - firstVisit).TotalDays;
				if (elapsedDays >= m_startPackageTerm)
				{
					m_startPackage.SetActive(false);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = false;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = 0L;
					return;
				}
				long hoursLeft = 0L;
				// The deadline is five days after the first visit. A visit 2 days ago leaves 3
				// days, 259200 seconds, which become the StartPackageTimer and give hoursLeft 72.
				firstVisit = firstVisit.AddDays(5.0);
				long secondsLeft = (long)(firstVisit - serverTime).TotalSeconds;
				if (secondsLeft > 0)
				{
					hoursLeft = secondsLeft / 3600;
					m_startPackage.SetActive(true);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = true;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = secondsLeft;
				}
				else
				{
					m_startPackage.SetActive(false);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = false;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = 0L;
					return;
				}
				// With more than 24 hours left the label shows whole days (72 hours shows 3);
				// otherwise it shows the remaining seconds formatted by Util.GetFormatTime, for
				// example 20 hours as 72000 seconds.
				if (hoursLeft > 24)
				{
					m_uiPackageTime.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_timeevent_01", hoursLeft / 24);
				}
				else
				{
					m_uiPackageTime.text = Util.GetFormatTime((int)SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer);
				}
			}
			else
			{
				// With no stored first visit the label gets a fixed value; the first-visit time is
				// stored below when the auto-open does not return early.
				m_uiPackageTime.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_timeevent_01", 4);
			}
			// The package popup opens by itself only when the today check under
			// today_check_start_package passes, AppController.IsStartPackage is set and no
			// tutorial is running. Returning here skips the PlayerPrefs write below.
			if (Util.CheckToday("today_check_start_package", false) && SingletonMonoBehaviour<AppController>.Instance.IsStartPackage && !SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
			{
				OnStartPackageClick();
				return;
			}
			string savedTime = PlayerPrefs.GetString("start_package");
			if (string.IsNullOrEmpty(savedTime))
			{
				string value = serverTime.ToString();
				PlayerPrefs.SetString("start_package", value);
				return;
			}
		}
		else
		{
			m_startPackage.SetActive(false);
		}
	}
	/// <summary>
	/// Requests the current event packages; the reply goes to EventPackageCallBack. ScheduleManager
	/// is given this method as its refresh callback while packages are running.
	/// </summary>
	private void GetEventPackage()
	{
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Packet.EventPackage(uIdx, admitCode, base.gameObject, EventPackageCallBack);
	}
	/// <summary>
	/// Keeps only packages that are not the start package and have diff_time above zero, and tracks
	/// the smallest such diff_time. For example diffs 7200, 0 and 3600 keep two packages and give
	/// 3600, which becomes the EventPackageTimer.
	/// </summary>
	private void EventPackageCallBack(IDictionary json)
	{
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{
			IList packages = (IList)json["packages"];
			m_eventPackageDic.Clear();
			// -1 means no package with time left has been seen yet; the first positive diff_time
			// replaces it.
			long minDiffTime = -1L;
			if (packages.Count > 0)
			{
				for (int i = 0; i < packages.Count; i++)
				{
					IDictionary package = (IDictionary)packages[i];
					long storeIdx = (long)package["idx"];
					if (storeIdx != m_startPackageIdx)
					{
						long diffTime = (long)package["diff_time"];
						if (diffTime > 0)
						{
							if (minDiffTime < 0)
							{
								minDiffTime = diffTime;
							}
							else if (minDiffTime > diffTime)
							{
								minDiffTime = diffTime;
							}
							m_eventPackageDic.Add(package);
						}
					}
				}
			}
			// With running packages the grid is rebuilt and ScheduleManager is told to count down
			// and call GetEventPackage again; with none, the timer is switched off and the grid
			// emptied.
			if (m_eventPackageDic.Count > 0)
			{
				SetEventPackage();
				SingletonMonoBehaviour<ScheduleManager>.Instance.EventPackageTimer = minDiffTime;
				SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage = true;
				SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = GetEventPackage;
			}
			else
			{
				SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage = false;
				SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
				Util.DestroyChildAll(m_uiPackageGrid.transform);
			}
			// The last-fishing check runs only after a successful event-package reply, so both
			// requests have finished before the Game scene may be loaded.
			checkLastFishing();
		}
		else
		{
			SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage = false;
			SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
			Util.DestroyChildAll(m_uiPackageGrid.transform);
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	/// <summary>
	/// Rebuilds the package grid from m_eventPackageDic: each entry gets an icon, a click handler,
	/// an EventPackageData with its store and package indices, and a time label with settings for
	/// its UIEventPackageTimeController.
	/// </summary>
	private void SetEventPackage()
	{
		Util.DestroyChildAll(m_uiPackageGrid.transform);
		if (m_eventPackageDic.Count > 0)
		{
			// Icons are numbered per package that has a store row. When the next numbered sprite
			// is not valid the count restarts at 1; with three valid sprites, the fourth package
			// falls back to number 01 and the fifth gets 02.
			int iconNumber = 0;
			for (int i = 0; i < m_eventPackageDic.Count; i++)
			{
				IDictionary package = m_eventPackageDic[i];
				long storeIdx = (long)package["idx"];
				long packageIdx = (long)package["package_idx"];
				long diffTime = (long)package["diff_time"];
				GameObject item = NGUITools.AddChild(m_uiPackageGrid.gameObject, m_eventPackagePrefab);
				UIButton button = Util.GetComponentInChildren<UIButton>(item, "Sprite(EventPackage)");
				UISprite icon = Util.GetComponentInChildren<UISprite>(item, "Sprite(EventPackage)");
				UILabel timeLabel = Util.GetComponentInChildren<UILabel>(item, "Label(Time)");
				timeLabel.text = string.Empty;
				TBStore store = SingletonMonoBehaviour<TableManager>.Instance.GetStore(storeIdx);
				if (store != null)
				{
					iconNumber++;
					string iconName = "icon_package_0" + iconNumber;
					icon.spriteName = iconName;
					if (!icon.isValid)
					{
						iconNumber = 1;
						iconName = "icon_package_0" + iconNumber;
						icon.spriteName = iconName;
					}
				}
				EventDelegate.Add(button.onClick, OnEventPackageClick);
				// OnEventPackageClick finds this component from the clicked button with
				// GetComponentInParent, so it must sit on the item root above the button sprite.
				item.gameObject.AddComponent<EventPackageData>();
				EventPackageData packageData = item.gameObject.GetComponent<EventPackageData>();
				packageData.m_storeTableIdx = storeIdx;
				packageData.m_packageIdx = packageIdx;
				UIEventPackageTimeController timeController = item.GetComponent<UIEventPackageTimeController>();
				// More than an hour left shows days or hours. For example 90000 seconds is 25
				// hours, so 1 day is shown, and 7200 seconds shows 2 hours; more than 30 days
				// leaves the label blank. The time controller is told to keep updating.
				if (diffTime > 3600)
				{
					long hours = diffTime / 3600;
					if (hours > 24)
					{
						long days = hours / 24;
						if (days > 30)
						{
							timeLabel.text = string.Empty;
						}
						else
						{
							timeLabel.text = days + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
						}
					}
					else
					{
						timeLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_03", hours);
					}
					timeController.m_diffTime = diffTime;
					timeController.m_isCheckTimeUpdate = true;
				}
				else
				{
					timeLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_03", 1);
					timeController.m_diffTime = diffTime;
					timeController.m_isCheckTimeUpdate = false;
				}
			}
			m_uiPackageGrid.Reposition();
		}
	}
	/// <summary>
	/// Refreshes the profile image and name, the level text and the 3D rod model under m_root3D;
	/// m_myRod is passed in and the returned model is stored for the next call.
	/// </summary>
	private void UpdateLobby()
	{
		setUserFB();
		m_uiUserLevel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + SingletonMonoBehaviour<AppController>.Instance.Level;
		m_myRod = Util.GetTackle3D(m_root3D, m_myRod, 0L, 0L, false);
	}
	/// <summary>
	/// Shows the default avatar when AppController has no profile image URL; otherwise shows the
	/// texture slot and starts a download into it. The name label is set in both cases.
	/// </summary>
	public void setUserFB()
	{
		if (string.IsNullOrEmpty(SingletonMonoBehaviour<AppController>.Instance.PFImg))
		{
			m_uiUserImageDefault.gameObject.SetActive(true);
			m_uiUserImage.gameObject.SetActive(false);
		}
		else
		{
			m_uiUserImageDefault.gameObject.SetActive(false);
			m_uiUserImage.gameObject.SetActive(true);
			SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(SingletonMonoBehaviour<AppController>.Instance.PFImg, m_uiUserImage);
		}
		m_uiUserName.text = SingletonMonoBehaviour<AppController>.Instance.PFName;
	}
	/// <summary>
	/// Builds the tide strip once and refreshes it afterwards. With cards already in
	/// m_WaterScaleList it only turns scrolling on and calls UpdateWaterScale; otherwise it clears
	/// the wrap content and makes one card per map index.
	/// </summary>
	private void SetWaterScale()
	{
		if (m_WaterScaleList.Count > 0)
		{
			m_isCheckWaterScaleMove = true;
			UpdateWaterScale();
			return;
		}
		m_isCheckWaterScaleMove = false;
		Util.DestroyChildAll(m_uiWaterScaleWrap.transform);
		m_waterScaleTotal = SingletonMonoBehaviour<TableManager>.Instance.GetMapCnt();
		if (m_waterScaleTotal > 0)
		{
			// Map indices start at 1. Names are zero-padded below 10 so that the alphabetical sort
			// of the wrap content keeps map order up to 99, for example 09 before 10.
			for (int i = 1; i <= m_waterScaleTotal; i++)
			{
				GameObject item = NGUITools.AddChild(m_uiWaterScaleWrap.gameObject, m_uiWaterScalePrefab);
				if (i < 10)
				{
					item.name = "0" + i;
				}
				else if (i >= 10)
				{
					item.name = i.ToString();
				}
				UILabel nationName = Util.GetComponentInChildren<UILabel>(item, "Label(NationName)");
				UILabel waterFlow = Util.GetComponentInChildren<UILabel>(item, "Label(WaterFlow)");
				UILabel lowTide = Util.GetComponentInChildren<UILabel>(item, "Label(LowTide)");
				UILabel highTide = Util.GetComponentInChildren<UILabel>(item, "Label(HighTide)");
				UISprite bestIcon = Util.GetComponentInChildren<UISprite>(item, "Sprite(BestIcon)");
				UISprite highGoodIcon = Util.GetComponentInChildren<UISprite>(item, "Sprite(HighGoodIcon)");
				UISprite badIcon = Util.GetComponentInChildren<UISprite>(item, "Sprite(BadIcon)");
				UISprite lowGoodIcon = Util.GetComponentInChildren<UISprite>(item, "Sprite(LowGoodIcon)");
				UISprite lockIcon = Util.GetComponentInChildren<UISprite>(item, "Sprite(Lock)");
				string lowTideText = string.Empty;
				string highTideText = string.Empty;
				bestIcon.gameObject.SetActive(false);
				highGoodIcon.gameObject.SetActive(false);
				badIcon.gameObject.SetActive(false);
				lowGoodIcon.gameObject.SetActive(false);
				UISprite tideEffect = Util.GetComponentInChildren<UISprite>(item, "Sprite(TideTimeEffect)");
				tideEffect.gameObject.SetActive(false);
				WaterFlowData waterFlowData = item.GetComponent<WaterFlowData>();
				UIButton button = item.GetComponent<UIButton>();
				List<GameObject> lightFish = new List<GameObject>();
				List<GameObject> darkFish = new List<GameObject>();
				List<GameObject> lowTideCells = new List<GameObject>();
				List<GameObject> highTideCells = new List<GameObject>();
				long multiplier = 0L;
				long tideState = 0L;
				long tideStep = 0L;
				// Fallback values: with no tide data the state stays 0 and the shown step stays 5;
				// rangeExtension widens the filled range for the odd-numbered states handled
				// below.
				int showStep = 5;
				int rangeExtension = 6;
				List<long> tide = new List<long>();
				if (waterFlowData != null)
				{
					lightFish = waterFlowData.LightFishList;
					darkFish = waterFlowData.DarkFishList;
					lowTideCells = waterFlowData.LowTideList;
					highTideCells = waterFlowData.HighTideList;
				}
				// The cells are only driven when all four lists exist. The reset loops pair lists
				// by index, so darkFish must be at least as long as lightFish and highTideCells at
				// least as long as lowTideCells.
				if (lightFish.Count > 0 && darkFish.Count > 0 && lowTideCells.Count > 0 && highTideCells.Count > 0)
				{
					for (int j = 0; j < lightFish.Count; j++)
					{
						lightFish[j].SetActive(false);
						darkFish[j].SetActive(false);
					}
					for (int k = 0; k < lowTideCells.Count; k++)
					{
						lowTideCells[k].SetActive(false);
						highTideCells[k].SetActive(false);
					}
					TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(i);
					if (map != null)
					{
						nationName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode);
						multiplier = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(map.Idx, false);
						long level = SingletonMonoBehaviour<AppController>.Instance.Level;
						if (level < map.LimitLevel)
						{
							lockIcon.gameObject.SetActive(true);
						}
						else
						{
							lockIcon.gameObject.SetActive(false);
						}
						TBFishActivity fishActivity = SingletonMonoBehaviour<TableManager>.Instance.GetFishActivity(map.Idx, multiplier);
						if (fishActivity != null)
						{
							// Fish activity lights that many leading slots and darkens the rest;
							// for example activity 3 with five slots lights slots 0 to 2 and
							// darkens 3 and 4.
							for (int l = 0; l < lightFish.Count; l++)
							{
								if (fishActivity.Activity >= l + 1)
								{
									lightFish[l].SetActive(true);
									darkFish[l].SetActive(false);
								}
								else
								{
									lightFish[l].gameObject.SetActive(false);
									darkFish[l].gameObject.SetActive(true);
								}
							}
						}
						tide = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(map.Idx, false);
						// The tide list holds the state at index 0 and the step at index 1;
						// ScheduleManager turns the step into the shown step used as the last
						// filled cell index.
						if (tide.Count > 0)
						{
							tideState = tide[0];
							tideStep = tide[1];
							showStep = (int)SingletonMonoBehaviour<ScheduleManager>.Instance.GetShowTide(tideStep);
						}
						// In states 0 and 4 low cells are filled up to showStep, and in states 1
						// and 5 up to showStep plus 6; with showStep 3 that is cells 0 to 3 or 0
						// to 9, and fewer when the list is shorter. States 2, 3, 6 and 7 fill
						// every low cell.
						for (int m = 0; m < lowTideCells.Count; m++)
						{
							if (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L)
							{
								if (tideState == 0L || tideState == 4L)
								{
									lowTideCells[m].gameObject.SetActive(true);
									if (m == showStep)
									{
										break;
									}
								}
								else if (tideState == 1L || tideState == 5L)
								{
									lowTideCells[m].gameObject.SetActive(true);
									if (m == showStep + rangeExtension)
									{
										break;
									}
								}
							}
							else if (tideState == 2L || tideState == 3L || tideState == 6L || tideState == 7L)
							{
								lowTideCells[m].gameObject.SetActive(true);
							}
						}
						// High cells mirror the low cells: states 0, 1, 4 and 5 leave them off,
						// states 2 and 6 fill up to showStep, and states 3 and 7 fill up to
						// showStep plus 6.
						for (int n = 0; n < highTideCells.Count; n++)
						{
							if (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L)
							{
								highTideCells[n].gameObject.SetActive(false);
							}
							else if (tideState == 2L || tideState == 3L || tideState == 6L || tideState == 7L)
							{
								if (tideState == 2L || tideState == 6L)
								{
									highTideCells[n].gameObject.SetActive(true);
									if (n == showStep)
									{
										break;
									}
								}
								else if (tideState == 3L || tideState == 7L)
								{
									highTideCells[n].gameObject.SetActive(true);
									if (n == showStep + rangeExtension)
									{
										break;
									}
								}
							}
						}
						// The tide effect appears only when the fifth fish slot is lit during
						// states 0, 1, 4 or 5.
						if (lightFish[4].activeSelf && (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L))
						{
							tideEffect.gameObject.SetActive(true);
						}
					}
					// The map data is attached to the card's button so that OnGoFishingHoleClick
					// can read it back from UIButton.current when the card is tapped.
					button.gameObject.AddComponent<UIWorldMapHoleData>();
					UIWorldMapHoleData holeData = button.gameObject.GetComponent<UIWorldMapHoleData>();
					holeData.m_fishingHoleName = map.NameCode;
					holeData.m_bossFishIdx = map.BossFish;
					holeData.m_levelLimit = map.LimitLevel;
					holeData.m_mapIdx = map.Idx;
					holeData.m_mapCaught = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(map.Idx);
					for (int rewardIndex = 0; rewardIndex < map.Rewards.Count; rewardIndex++)
					{
						UIWorldMapHoleData.WorldMapReward worldMapReward = new UIWorldMapHoleData.WorldMapReward();
						worldMapReward.WorldMapRewardType = map.Rewards[rewardIndex].RewardType;
						worldMapReward.WorldMapRewardCount = map.Rewards[rewardIndex].RewardCount;
						worldMapReward.WorldMapRewardIdx = map.Rewards[rewardIndex].RewardIdx;
						holeData.m_rewardList.Add(worldMapReward);
					}
				}
				// The rating icon follows the count of lit fish slots. In states 0, 1, 4 and 5,
				// all five lit gives the best icon and anything else the high-good icon; in states
				// 2, 3, 6 and 7, one or none lit gives the bad icon and more gives the low-good
				// icon.
				long litCount = 0L;
				for (int cell = 0; cell < lightFish.Count; cell++)
				{
					if (lightFish[cell].activeSelf)
					{
						litCount += 1L;
					}
				}
				// A card without tide data keeps state 0, so it takes this branch with a count of
				// 0 and shows the high-good icon.
				if (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L)
				{
					highTideText = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_02");
					if (litCount == 5)
					{
						bestIcon.gameObject.SetActive(true);
					}
					else
					{
						highGoodIcon.gameObject.SetActive(true);
					}
				}
				else if (tideState == 2L || tideState == 3L || tideState == 6L || tideState == 7L)
				{
					lowTideText = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_01");
					if (litCount <= 1)
					{
						badIcon.gameObject.SetActive(true);
					}
					else
					{
						lowGoodIcon.gameObject.SetActive(true);
					}
				}
				lowTide.text = lowTideText;
				highTide.text = highTideText;
				waterFlow.text = multiplier + SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_03");
				EventDelegate.Add(button.onClick, OnGoFishingHoleClick);
				// Cards are added in map order, which UpdateWaterScale relies on when it reads map
				// i + 1 for list entry i.
				m_WaterScaleList.Add(item);
			}
			// The strip is sorted and scrolling turned on only after all cards exist, so Update
			// never moves a half-built strip.
			if (!m_isCheckWaterScaleMove)
			{
				m_isCheckWaterScaleMove = true;
				m_uiWaterScaleWrap.SortAlphabetically();
			}
		}
	}
	/// <summary>
	/// Recomputes each existing card from the current tables and schedule with the same rules as
	/// the first build, without creating objects or adding click handlers again. Map indices come
	/// from list positions, so the list must stay in creation order.
	/// </summary>
	private void UpdateWaterScale()
	{
		if (m_WaterScaleList.Count > 0)
		{
			for (int i = 0; i < m_WaterScaleList.Count; i++)
			{
				UILabel nationName = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(NationName)");
				UILabel waterFlow = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(WaterFlow)");
				UILabel lowTide = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(LowTide)");
				UILabel highTide = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(HighTide)");
				UISprite bestIcon = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(BestIcon)");
				UISprite highGoodIcon = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(HighGoodIcon)");
				UISprite badIcon = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(BadIcon)");
				UISprite lowGoodIcon = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(LowGoodIcon)");
				UISprite lockIcon = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(Lock)");
				string lowTideText = string.Empty;
				string highTideText = string.Empty;
				bestIcon.gameObject.SetActive(false);
				highGoodIcon.gameObject.SetActive(false);
				badIcon.gameObject.SetActive(false);
				lowGoodIcon.gameObject.SetActive(false);
				UISprite tideEffect = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(TideTimeEffect)");
				tideEffect.gameObject.SetActive(false);
				// These defaults are overwritten at the end of the loop body, where only the label
				// for the current tide direction keeps text.
				lowTide.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_01");
				highTide.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_02");
				WaterFlowData waterFlowData = m_WaterScaleList[i].GetComponent<WaterFlowData>();
				List<GameObject> lightFish = new List<GameObject>();
				List<GameObject> darkFish = new List<GameObject>();
				List<GameObject> lowTideCells = new List<GameObject>();
				List<GameObject> highTideCells = new List<GameObject>();
				long multiplier = 0L;
				long tideState = 0L;
				long tideStep = 0L;
				int showStep = 5;
				int rangeExtension = 6;
				List<long> tide = new List<long>();
				if (waterFlowData != null)
				{
					lightFish = waterFlowData.LightFishList;
					darkFish = waterFlowData.DarkFishList;
					lowTideCells = waterFlowData.LowTideList;
					highTideCells = waterFlowData.HighTideList;
				}
				if (lightFish.Count > 0 && darkFish.Count > 0 && lowTideCells.Count > 0 && highTideCells.Count > 0)
				{
					for (int j = 0; j < lightFish.Count; j++)
					{
						lightFish[j].SetActive(false);
						darkFish[j].SetActive(false);
					}
					for (int k = 0; k < lowTideCells.Count; k++)
					{
						lowTideCells[k].SetActive(false);
						highTideCells[k].SetActive(false);
					}
					TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(i + 1);
					if (map != null)
					{
						nationName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode);
						multiplier = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(map.Idx, false);
						long level = SingletonMonoBehaviour<AppController>.Instance.Level;
						if (level < map.LimitLevel)
						{
							lockIcon.gameObject.SetActive(true);
						}
						else
						{
							lockIcon.gameObject.SetActive(false);
						}
						TBFishActivity fishActivity = SingletonMonoBehaviour<TableManager>.Instance.GetFishActivity(map.Idx, multiplier);
						if (fishActivity != null)
						{
							for (int l = 0; l < lightFish.Count; l++)
							{
								if (fishActivity.Activity >= l + 1)
								{
									lightFish[l].SetActive(true);
									darkFish[l].SetActive(false);
								}
								else
								{
									lightFish[l].gameObject.SetActive(false);
									darkFish[l].gameObject.SetActive(true);
								}
							}
						}
						tide = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(map.Idx, false);
						if (tide.Count > 0)
						{
							tideState = tide[0];
							tideStep = tide[1];
							showStep = (int)SingletonMonoBehaviour<ScheduleManager>.Instance.GetShowTide(tideStep);
						}
						for (int m = 0; m < lowTideCells.Count; m++)
						{
							if (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L)
							{
								if (tideState == 0L || tideState == 4L)
								{
									lowTideCells[m].gameObject.SetActive(true);
									if (m == showStep)
									{
										break;
									}
								}
								else if (tideState == 1L || tideState == 5L)
								{
									lowTideCells[m].gameObject.SetActive(true);
									if (m == showStep + rangeExtension)
									{
										break;
									}
								}
							}
							else if (tideState == 2L || tideState == 3L || tideState == 6L || tideState == 7L)
							{
								lowTideCells[m].gameObject.SetActive(true);
							}
						}
						for (int n = 0; n < highTideCells.Count; n++)
						{
							if (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L)
							{
								highTideCells[n].gameObject.SetActive(false);
							}
							else if (tideState == 2L || tideState == 3L || tideState == 6L || tideState == 7L)
							{
								if (tideState == 2L || tideState == 6L)
								{
									highTideCells[n].gameObject.SetActive(true);
									if (n == showStep)
									{
										break;
									}
								}
								else if (tideState == 3L || tideState == 7L)
								{
									highTideCells[n].gameObject.SetActive(true);
									if (n == showStep + rangeExtension)
									{
										break;
									}
								}
							}
						}
						if (lightFish[4].activeSelf && (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L))
						{
							tideEffect.gameObject.SetActive(true);
						}
					}
				}
				long litCount = 0L;
				for (int cell = 0; cell < lightFish.Count; cell++)
				{
					if (lightFish[cell].activeSelf)
					{
						litCount += 1L;
					}
				}
				if (tideState == 0L || tideState == 1L || tideState == 4L || tideState == 5L)
				{
					highTideText = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_02");
					// Both icon pairs were already switched off at the top of the loop; the
					// refresh switches the opposite pair off again before choosing one rating
					// icon.
					badIcon.gameObject.SetActive(false);
					lowGoodIcon.gameObject.SetActive(false);
					if (litCount == 5)
					{
						bestIcon.gameObject.SetActive(true);
					}
					else
					{
						highGoodIcon.gameObject.SetActive(true);
					}
				}
				else if (tideState == 2L || tideState == 3L || tideState == 6L || tideState == 7L)
				{
					lowTideText = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_01");
					bestIcon.gameObject.SetActive(false);
					highGoodIcon.gameObject.SetActive(false);
					if (litCount <= 1)
					{
						badIcon.gameObject.SetActive(true);
					}
					else
					{
						lowGoodIcon.gameObject.SetActive(true);
					}
				}
				lowTide.text = lowTideText;
				highTide.text = highTideText;
				waterFlow.text = multiplier + SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_03");
			}
		}
	}
	/// <summary>
	/// Opens the world map for the tapped card when the player's level reaches the card's level
	/// limit; otherwise shows a locked message whose OK clears m_isCheckCreateContents, so the
	/// lobby is not requested again when it comes back.
	/// </summary>
	public void OnGoFishingHoleClick()
	{
		Transform buttonTransform = UIButton.current.transform;
		UIWorldMapHoleData holeData = buttonTransform.GetComponent<UIWorldMapHoleData>();
		m_uiWorldMapHoleData = holeData;
		if (m_uiWorldMapHoleData != null)
		{
			long level = SingletonMonoBehaviour<AppController>.Instance.Level;
			bool unlocked = false;
			if (level >= m_uiWorldMapHoleData.m_levelLimit)
			{
				unlocked = true;
			}
			if (unlocked)
			{
				Dictionary<string, object> intent = new Dictionary<string, object>();
				intent.Add("worldmap_hole_data", m_uiWorldMapHoleData);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWorldMap)", intent);
			}
			else
			{
				UIMessageBoxController.DelegateOk aCallBack = delegate
				{
					m_isCheckCreateContents = false;
				};
				string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
				string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_04");
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, aCallBack);
			}
		}
	}
	/// <summary>
	/// Does nothing unless Facebook is an active social type. A logged-out player is sent to login,
	/// with AdManager.isSystemPause set first; a logged-in player gets the friend screen with the
	/// login state in the intent.
	/// </summary>
	public void OnFacebookClick()
	{
		if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsActiveType(typeof(SocialFaceBook)))
		{
			if (!SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin)
			{
				SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
				SingletonMonoBehaviour<SocialFriendsManager>.Instance.Login(FaceBookLoginCallBack);
			}
			else
			{
				Dictionary<string, object> intent = new Dictionary<string, object>();
				intent.Add("facebook_invite", SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFriend)", intent);
			}
		}
	}
	public void OnFacebookLikeClick()
	{
		Application.OpenURL(AppSettings.Instance.faceBookurl);
	}
	/// <summary>
	/// Does nothing unless Google Play is an active social type. When logged in, it refreshes the
	/// social user and profile and toggles the Google Play panel; otherwise it starts a login whose
	/// success callback does the same.
	/// </summary>
	public void OnGooglePlayControllerClick()
	{
		if (SingletonMonoBehaviour<SocialDefaultManager>.Instance.IsActiveType(typeof(SocialGooglePlay)))
		{
			if (SingletonMonoBehaviour<SocialDefaultManager>.Instance.IsLogin)
			{
				SingletonMonoBehaviour<AppController>.Instance.updateSoicalUser();
				setUserFB();
				setActiveGooglePlay();
			}
			else
			{
				SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
				SingletonMonoBehaviour<SocialDefaultManager>.Instance.Login(LoginGoogleCallBack);
			}
		}
	}
	/// <summary>
	/// Flips the panel between shown and hidden, so each successful call from the Google Play
	/// button or its login callback toggles it.
	/// </summary>
	private void setActiveGooglePlay()
	{
		if (!m_activeGooglePlay)
		{
			m_activeGooglePlay = true;
			m_rootGooglePlay.SetActive(true);
		}
		else
		{
			m_activeGooglePlay = false;
			m_rootGooglePlay.SetActive(false);
		}
	}
	public void OnClickMoreGame()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIMoreGames)");
	}
	private void LoginGoogleCallBack(ISocialDefaultResult defaultResult)
	{
		if (defaultResult.Success)
		{
			SingletonMonoBehaviour<AppController>.Instance.updateSoicalUser();
			setUserFB();
			setActiveGooglePlay();
		}
	}
	/// <summary>
	/// Each leaderboard and achievement handler sets AdManager.isSystemPause before opening the
	/// platform UI, as the login handlers do.
	/// </summary>
	public void OnGooglePlayLeaderboardClick()
	{
		SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
		SingletonMonoBehaviour<SocialDefaultManager>.Instance.ShowLeaderboardUI();
	}
	public void OnGameCenterAchievementClick()
	{
		SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
		SingletonMonoBehaviour<SocialDefaultManager>.Instance.ShowAchievementsUI();
	}
	public void OnGameCenterLeaderboardClick()
	{
		SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
		SingletonMonoBehaviour<SocialDefaultManager>.Instance.ShowLeaderboardUI();
	}
	public void OnGooglPlayAchievementClick()
	{
		SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
		SingletonMonoBehaviour<SocialDefaultManager>.Instance.ShowAchievementsUI();
	}
	private void FaceBookLoginCallBack(ISocialFriendsResult result)
	{
		if (result.Success && !result.Cancel)
		{
		}
	}
	public void OnAttendanceClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIAttendancePopup)");
	}
	/// <summary>
	/// Resets the throw count and opens the world map with auto_open_enter set in the intent.
	/// </summary>
	public void OnStartWorldMapClick()
	{
		SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
		Dictionary<string, object> intent = new Dictionary<string, object>();
		intent.Add("auto_open_enter", true);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWorldMap)", intent);
	}
	public void OnLevelInfoClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UILevelInfoPopup)");
	}
	public void OnStartPackageClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIStartPackage)");
	}
	/// <summary>
	/// Reads the EventPackageData above the clicked button and opens the package popup only when
	/// both its store index and package index are above zero.
	/// </summary>
	public void OnEventPackageClick()
	{
		EventPackageData packageData = UIButton.current.GetComponentInParent<EventPackageData>();
		m_eventPackageData = packageData;
		if (m_eventPackageData != null && m_eventPackageData.m_storeTableIdx > 0 && m_eventPackageData.m_packageIdx > 0)
		{
			Dictionary<string, object> intent = new Dictionary<string, object>();
			intent.Add("event_package", m_eventPackageData);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIEventPackagePopup)", intent);
		}
	}
	public void OnPvpStartClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIPVPWorld)");
	}
	/// <summary>
	/// Runs only while the root view is active, except that Escape is checked every frame. Moving
	/// the panel left while moving its clip offset right by the same amount keeps the visible
	/// window in place while the cards slide left.
	/// </summary>
	private void Update()
	{
		if (RootView.activeSelf)
		{
			if (m_WaterScaleList.Count > 0 && m_isCheckWaterScaleMove)
			{
				Vector2 clipOffset = m_uiWaterScalePanel.clipOffset;
				Vector3 localPosition = m_uiWaterScalePanel.gameObject.transform.localPosition;
				clipOffset.x += m_waterFlowSpeed;
				localPosition.x -= m_waterFlowSpeed;
				m_uiWaterScalePanel.clipOffset = clipOffset;
				m_uiWaterScalePanel.gameObject.transform.localPosition = localPosition;
			}
			// The start-package timer lives on ScheduleManager; this only reads it, hides the
			// offer at zero or below and otherwise shows days above 24 hours or the formatted
			// seconds, as ShowStartPackage does.
			if (m_startPackage.activeSelf)
			{
				if (SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer<=0)
				{
					m_startPackage.SetActive(false);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = false;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = 0L;
				}
				else
				{
					long hoursLeft = SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer / 3600;
					if (hoursLeft > 24)
					{
						m_uiPackageTime.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_timeevent_01", hoursLeft / 24);
					}
					else
					{
						m_uiPackageTime.text = Util.GetFormatTime((int)SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer);
					}
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnLobbyRootViewBackClick();
		}
	}
	/// <summary>
	/// When the app is paused with pause handling on and the lobby is the top view, the back-button
	/// block on ViewControllerManager is cleared.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (!m_isViewPause)
			{
				return;
			}
			ViewController topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
			if (topViewController.GetType() == base.GetType())
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton = false;
			}
		}
	}
	/// <summary>
	/// Returns while the back button is blocked or while a loading indicator, request indicator or
	/// toast exists. With the lobby on top, it freezes time with timeScale 0 until the pause box's
	/// OK restores it; otherwise it closes the top view.
	/// </summary>
	private void OnLobbyRootViewPause()
	{
		if (SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton)
		{
			return;
		}
		ViewController topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
		if (topViewController == null || null != SingletonMonoBehaviour<ViewControllerManager>.Instance.LoadingIndicator || null != SingletonMonoBehaviour<ViewControllerManager>.Instance.RequestIndicator || null != SingletonMonoBehaviour<ViewControllerManager>.Instance.ToastController)
		{
			return;
		}
		if (topViewController.GetType() == base.GetType())
		{
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_01");
			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_text");
			Time.timeScale = 0f;
			UIMessageBoxController.DelegateOk aCallBack = delegate
			{
				Time.timeScale = 1f;
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			UIMessageBoxController messageBox = SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, aCallBack);
			messageBox.setActiveAdsButton();
		}
		else
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
		}
	}
	/// <summary>
	/// Looks for an active object tagged UiRoulette; while one exists, the back button does not
	/// offer to quit.
	/// </summary>
	private bool isShowRoulette()
	{
		return ((null != GameObject.FindGameObjectWithTag("UiRoulette")) ? true : false);
	}
	/// <summary>
	/// Escape handler, with the same guards as the pause handler. With the lobby on top and no
	/// roulette shown, it asks whether to quit: OK goes to AdManager.showApplicationQuit, and
	/// cancel sets IsCheckDontCreateContents. With another view on top, it closes that view.
	/// </summary>
	private void OnLobbyRootViewBackClick()
	{
		if (SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton)
		{
			return;
		}
		ViewController topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
		if (topViewController == null || null != SingletonMonoBehaviour<ViewControllerManager>.Instance.LoadingIndicator || null != SingletonMonoBehaviour<ViewControllerManager>.Instance.RequestIndicator || null != SingletonMonoBehaviour<ViewControllerManager>.Instance.ToastController)
		{
			return;
		}
		if (topViewController.GetType() == base.GetType())
		{
			if (isShowRoulette())
			{
				return;
			}
			string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_end_01");
			string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_end_02");
			UIMessageBoxController.DelegateOk aCallBack = delegate
			{
				SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
			};
			UIMessageBoxController.DelegateCancel aCancelCallBack = delegate
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, aCallBack, aCancelCallBack);
		}
		else
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
		}
	}
	public void OnRodUpgradeClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.openRodUpgrade(ItemUpgradeCallBack);
	}
	public void OnReelUpgradeClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.openReelUpgrade(ItemUpgradeCallBack);
	}
	/// <summary>
	/// Called when an upgrade screen returns. A check_return entry sets m_isCheckCreateContents, so
	/// false skips the next lobby request; the profile, level and rod model are refreshed whenever
	/// a dictionary is given.
	/// </summary>
	private void ItemUpgradeCallBack(Dictionary<string, object> dic)
	{
		if (dic != null)
		{
			if (dic.ContainsKey("check_return"))
			{
				m_isCheckCreateContents = (bool)dic["check_return"];
			}
			UpdateLobby();
		}
	}
	/// <summary>
	/// Removes the no-ads button, moves the bottom UI to its no-banner position and lets the
	/// package widget react to the no-ads state.
	/// </summary>
	public void setNoAds()
	{
		m_noAdsButton.gameObject.SetActive(false);
		m_uiLobbyBottomController.setNoBannerUiPos();
		m_package.checkNoAds();
	}
	public void OnClickRanking()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIRanking)");
	}
	/// <summary>
	/// Opens the lucky-box alarm only when the lucky box can be opened for free and this view has
	/// not shown the alarm before.
	/// </summary>
	public void checkLuckyBoxFreeOpen()
	{
		if (!SingletonMonoBehaviour<AppController>.Instance.luckyBox.isFreeOpen)
		{
			return;
		}
		if (m_isLuckyBoxFreeOpenNotified)
		{
			return;
		}
		m_isLuckyBoxFreeOpenNotified = true;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(LuckyBoxFreeAlarm)");
	}
}
