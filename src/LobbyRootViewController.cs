using System;
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;
using LanviZa;
using UnityEngine;
/// <summary>
/// Lobby root screen. It loads lobby data from the server, draws the per-spot tide strip, runs the
/// start and event package timers, and routes the back key to a quit prompt.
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
	/// Set from the map table count each time the strip is built, so a value set in the inspector
	/// is replaced.
	/// </summary>
	public int m_waterScaleTotal;
	/// <summary>
	/// One strip item per map, in map index order. Once it is filled, later refreshes update these
	/// items instead of rebuilding them.
	/// </summary>
	private List<GameObject> m_WaterScaleList = new List<GameObject>();
	/// <summary>
	/// Scroll step per frame, not per second, so the visible speed follows the frame rate.
	/// </summary>
	private float m_waterFlowSpeed = 0.6f;
	private bool m_isCheckWaterScaleMove;
	public GameObject m_startPackage;
	public UILabel m_uiPackageTime;
	public GameObject m_eventPackagePrefab;
	public UIGrid m_uiPackageGrid;
	public GameObject m_rootSocialGoogle;
	public GameObject m_rootSocialGameCenter;
	private List<IDictionary> m_eventPackageDic = new List<IDictionary>();
	private EventPackageData m_eventPackageData;
	public UIBottomController m_uiLobbyBottomController;
	public GameObject m_root3D;
	private GameObject m_myRod;
	private UIWorldMapHoleData m_uiWorldMapHoleData;
	public EnvironmentController m_environmentController;
	/// <summary>
	/// Starts true so the first CreateContents sends the lobby request. A false value skips exactly
	/// one request and is then reset to true.
	/// </summary>
	private bool m_isCheckCreateContents = true;
	private bool m_activeGooglePlay;
	public GameObject m_rootGooglePlay;
	public GameObject m_facebookButton;
	public UINoAdsButton m_noAdsButton;
	private float m_androidPos;
	/// <summary>
	/// Days the start package stays on offer after the first lobby visit.
	/// </summary>
	private long m_startPackageTerm = 5L;
	/// <summary>
	/// Store table index of the start package. Event packages with this index are left out of the
	/// event list.
	/// </summary>
	private long m_startPackageIdx = 101L;
	/// <summary>
	/// While false, OnApplicationPause makes no change to the back button state.
	/// </summary>
	private bool m_isViewPause = true;
	private bool m_isLuckyBoxFreeOpenNotified;
	public UIAdsFreeGift m_adsFreeGift;
	public GameObject m_moreGame;
	public UIPackage m_package;
	/// <summary>
	/// Write-only. It controls whether an app pause clears the back button block.
	/// </summary>
	public bool isViewPause
	{
		set
		{
			m_isViewPause = value;
		}
	}
	/// <summary>
	/// Registers with the view manager before Start, so this view is on the stack before any popup
	/// is pushed over it.
	/// </summary>
	private void Awake()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.PushBackViewController(this);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.NotRenderCommon();
	}
	/// <summary>
	/// Puts the game in Tour mode and builds the 3D world for the current play map. Labels come
	/// from the string table.
	/// </summary>
	private void Start()
	{
		SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Tour;
		m_uiWaterFlowInfo.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_tide");
		m_uiStartButton.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_main_start");
		m_uiAttendance.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("attendance_reward");
		m_uiPvpStartButton.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_13");
		TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx);
		// An unknown map index leaves the world unbuilt. The rest of the lobby still works.
		if (map != null)
		{
			m_environmentController.CreateWorld(map.MapFaraway, map.SkyBoxImg, map.OceanWaterColor, map.OceanSurfaceColor);
		}
		m_rootSocialGoogle.SetActive(true);
		m_rootSocialGameCenter.SetActive(false);
		// Only the Y of the Facebook button changes, to m_androidPos. X and Z stay as placed in
		// the scene.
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
	/// Runs each time the lobby is shown. Music and tutorial checks always run. The lobby request
	/// runs unless one skip was requested through m_isCheckCreateContents.
	/// </summary>
	public override void CreateContents()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_lobby_worldmap");
		SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorial();
		SingletonMonoBehaviour<TutorialManager>.Instance.SetCheckTutorialAndroidBackButton();
		// The start-click tutorial is not shown in the ChangeLobbyPoint state. That state is
		// handled after the lobby reply comes back.
		if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial && SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates != TutorialManager.TutorialStates.ChangeLobbyPoint)
		{
			SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.StartClick);
		}
		// One skip, used when returning from a dialog that needs no fresh data. The flag goes back
		// to true so the next show fetches again.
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
	/// Clears the schedule callbacks so the timers stop calling into the strip and package list
	/// while the view is hidden.
	/// </summary>
	public override void HideContents()
	{
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
		m_adsFreeGift.checkActive(0L, true);
	}
	/// <summary>
	/// Same clearing as HideContents. The view can be disabled without HideContents being called.
	/// </summary>
	private void OnDisable()
	{
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = null;
		SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
	}
	/// <summary>
	/// Handles the lobby reply. Code 1000 is success. Any other code goes to the critical error
	/// handler, and no lobby state is updated.
	/// </summary>
	private void LobbyCallBack(IDictionary json)
	{
		long num = (long)json["code"];
		if (num == 1000)
		{
			if (SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial && SingletonMonoBehaviour<TutorialManager>.Instance.m_tutorialStates == TutorialManager.TutorialStates.ChangeLobbyPoint)
			{
				SingletonMonoBehaviour<TutorialManager>.Instance.ShowTutorial(TutorialManager.TutorialStates.FaceBookButtonInfo);
			}
			// True when the attendance popup opened in this pass. It stops the lucky box alarm
			// from opening at the same time.
			bool flag = false;
			if (!SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
			{
				long attendanceFlag = SingletonMonoBehaviour<AppController>.Instance.AttendanceFlag;
				// An attendance flag of zero or less opens the popup once. Setting it to 1 keeps a
				// second lobby visit from opening it again.
				if (attendanceFlag <= 0)
				{
					flag = true;
					SingletonMonoBehaviour<AppController>.Instance.AttendanceFlag = 1L;
					SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIAttendancePopup)");
				}
			}
			// RecvLobby must run first. The profile, level, cash and strip code below read the
			// values it stores.
			SingletonMonoBehaviour<AppController>.Instance.RecvLobby(json);
			UpdateLobby();
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateCash();
			SingletonMonoBehaviour<ViewControllerManager>.Instance.UpdateLevelGauage(m_uiUserLevel, m_uiExpGauge, m_uiExpPercent);
			m_package.check();
			// Build or refresh the strip now, then register the same method so the schedule
			// manager can refresh it on each tide tick.
			SetWaterScale();
			SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateLobbyWaterFlowCallBack = SetWaterScale;
			m_uiLobbyBottomController.SetNewIcon();
			ShowStartPackage();
			GetEventPackage();
			// Coming back from a PvP game opens the PvP screen again. The flag is cleared first so
			// the reopen happens only once.
			if (SingletonMonoBehaviour<AppController>.Instance.IsPvpGamePlay)
			{
				SingletonMonoBehaviour<AppController>.Instance.IsPvpGamePlay = false;
				OnPvpStartClick();
			}
			if (null != m_adsFreeGift)
			{
				m_adsFreeGift.checkActive(SingletonMonoBehaviour<AppController>.Instance.ActiveFreeGift);
			}
			if (!flag)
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
	/// Runs at most once per app session. The first-entry flag is cleared before the last-fishing
	/// check, so a session without a saved game also uses up the one chance.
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
	/// Sends the player straight back to the map entered last. Throw count, mode and map are set,
	/// and the map's multiplier and tide are primed with the true flag, all before the Game scene
	/// loads.
	/// </summary>
	private void EnteredMapCallBack(IDictionary json)
	{
		long num = (long)json["code"];
		if (num == 1000)
		{
			long num2 = (long)json["entered_map_idx"];
			SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
			SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Tour;
			SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx = num2;
			SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
			SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx, true);
			// Set before loading the Game scene. ShowStartPackage reads this flag when it decides
			// whether to open the start package popup on its own.
			SingletonMonoBehaviour<AppController>.Instance.IsStartPackage = true;
			SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Game");
		}
	}
	/// <summary>
	/// Shows or hides the start package and its countdown. The offer window starts at the first
	/// lobby visit, whose time is saved under "start_package", and ends m_startPackageTerm days
	/// later. A virtual server skips all of this.
	/// </summary>
	private void ShowStartPackage()
	{
		if (AppSettings.Instance.isVirtualServer)
		{
			return;
		}
		bool flag = true;
		List<long> packageList = SingletonMonoBehaviour<AppController>.Instance.PackageList;
		// Owning the package whose index matches the start package's store entry hides the offer.
		if (packageList.Count > 0)
		{
			TBStore store = SingletonMonoBehaviour<TableManager>.Instance.GetStore(m_startPackageIdx);
			if (store != null)
			{
				for (int i = 0; i < packageList.Count; i++)
				{
					long num = packageList[i];
					if (num == store.PackageIdx)
					{
						flag = false;
						break;
					}
				}
			}
		}
		if (flag)
		{
			string @string = PlayerPrefs.GetString("start_package");
			DateTime dateTimeCheck = Util.GetDateTimeCheck(SingletonMonoBehaviour<AppController>.Instance.ServerTime);
			// The first visit has no saved time. It shows a 4-day label and saves the time further
			// down.
			if (!string.IsNullOrEmpty(@string))
			{
				DateTime dateTimeCheck2 = Util.GetDateTimeCheck(@string, false);
				// Whole days since the first visit, truncated. For example, 4.9 days counts as 4,
				// so the offer still shows.
				long num2 = (long)(dateTimeCheck - dateTimeCheck2).TotalDays;
				if (num2 >= m_startPackageTerm)
				{
					m_startPackage.SetActive(false);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = false;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = 0L;
					return;
				}
				long num3 = 0L;
				// Remaining seconds until 5 days after the first visit. For example, a visit 2
				// days ago leaves 259200 s, which is 72 h and shows as 3 days.
				dateTimeCheck2 = dateTimeCheck2.AddDays(5.0);
				long num4 = (long)(dateTimeCheck2 - dateTimeCheck).TotalSeconds;
				// Zero or negative time left hides the offer and stops the schedule timer.
				if (num4 > 0)
				{
					num3 = num4 / 3600;
					m_startPackage.SetActive(true);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = true;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = num4;
				}
				else
				{
					m_startPackage.SetActive(false);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = false;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = 0L;
					return;
				}
				// More than 24 hours shows whole days, cut down by integer division. For example,
				// 47 h shows 1. At 24 hours or less the full time format is shown.
				if (num3 > 24)
				{
					m_uiPackageTime.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_timeevent_01", num3 / 24);
				}
				else
				{
					m_uiPackageTime.text = Util.GetFormatTime((int)SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer);
				}
			}
			else
			{
				m_uiPackageTime.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_timeevent_01", 4);
			}
			// Auto-open is limited by the day check, requires IsStartPackage, and never happens
			// during the tutorial. The popup path returns before the time below is saved.
			if (Util.CheckToday("today_check_start_package", false) && SingletonMonoBehaviour<AppController>.Instance.IsStartPackage && !SingletonMonoBehaviour<TutorialManager>.Instance.IsCheckTutorial)
			{
				OnStartPackageClick();
				return;
			}
			string string2 = PlayerPrefs.GetString("start_package");
			// Saves the first-visit time only if it is not already stored, so the 5-day window is
			// never restarted.
			if (string.IsNullOrEmpty(string2))
			{
				string value = dateTimeCheck.ToString();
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
	/// Requests the event package list. It is also registered as the schedule callback, so the list
	/// is fetched again when the shortest timer runs out.
	/// </summary>
	private void GetEventPackage()
	{
		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		Packet.EventPackage(uIdx, admitCode, base.gameObject, EventPackageCallBack);
	}
	/// <summary>
	/// Keeps packages that are not the start package and have a positive diff_time. The timer is
	/// set to the smallest kept diff_time. For example, 7200 and 3600 give a timer of 3600.
	/// </summary>
	private void EventPackageCallBack(IDictionary json)
	{
		long num = (long)json["code"];
		if (num == 1000)
		{
			IList list = (IList)json["packages"];
			m_eventPackageDic.Clear();
			long num2 = -1L;
			if (list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					IDictionary dictionary = (IDictionary)list[i];
					long num3 = (long)dictionary["idx"];
					if (num3 != m_startPackageIdx)
					{
						long num4 = (long)dictionary["diff_time"];
						if (num4 > 0)
						{
							// A negative value means nothing has been kept yet, so the first kept
							// value is taken as is.
							if (num2 < 0)
							{
								num2 = num4;
							}
							else if (num2 > num4)
							{
								num2 = num4;
							}
							m_eventPackageDic.Add(dictionary);
						}
					}
				}
			}
			if (m_eventPackageDic.Count > 0)
			{
				SetEventPackage();
				SingletonMonoBehaviour<ScheduleManager>.Instance.EventPackageTimer = num2;
				SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage = true;
				SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = GetEventPackage;
			}
			else
			{
				SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckEventPackage = false;
				SingletonMonoBehaviour<ScheduleManager>.Instance.UpdateEventPackageCallBack = null;
				Util.DestroyChildAll(m_uiPackageGrid.transform);
			}
			// The last-fishing check runs only after a successful event package reply, because
			// that reply comes last in the lobby flow.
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
	/// Rebuilds the package grid from m_eventPackageDic. Each item gets a click handler and an
	/// EventPackageData holding the store index and the package index.
	/// </summary>
	private void SetEventPackage()
	{
		Util.DestroyChildAll(m_uiPackageGrid.transform);
		if (m_eventPackageDic.Count > 0)
		{
			int num = 0;
			for (int i = 0; i < m_eventPackageDic.Count; i++)
			{
				IDictionary dictionary = m_eventPackageDic[i];
				long num2 = (long)dictionary["idx"];
				long num3 = (long)dictionary["package_idx"];
				long num4 = (long)dictionary["diff_time"];
				GameObject gameObject = NGUITools.AddChild(m_uiPackageGrid.gameObject, m_eventPackagePrefab);
				UIButton componentInChildren = Util.GetComponentInChildren<UIButton>(gameObject, "Sprite(EventPackage)");
				UISprite componentInChildren2 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(EventPackage)");
				UILabel componentInChildren3 = Util.GetComponentInChildren<UILabel>(gameObject, "Label(Time)");
				componentInChildren3.text = string.Empty;
				TBStore store = SingletonMonoBehaviour<TableManager>.Instance.GetStore(num2);
				if (store != null)
				{
					// Icons are numbered 1, 2, 3 and so on among packages found in the store
					// table. When a numbered sprite is missing from the atlas, numbering goes back
					// to 1 and later packages continue from there.
					num++;
					string text = "icon_package_0" + num;
					componentInChildren2.spriteName = text;
					if (!componentInChildren2.isValid)
					{
						num = 1;
						text = "icon_package_0" + num;
						componentInChildren2.spriteName = text;
					}
				}
				EventDelegate.Add(componentInChildren.onClick, OnEventPackageClick);
				gameObject.gameObject.AddComponent<EventPackageData>();
				EventPackageData component = gameObject.gameObject.GetComponent<EventPackageData>();
				component.m_storeTableIdx = num2;
				component.m_packageIdx = num3;
				UIEventPackageTimeController component2 = gameObject.GetComponent<UIEventPackageTimeController>();
				// More than one hour left shows hours. More than 24 hours shows days. More than 30
				// days shows no text. For example, 100000 s is 27 h and shows 1 day.
				if (num4 > 3600)
				{
					long num5 = num4 / 3600;
					if (num5 > 24)
					{
						long num6 = num5 / 24;
						if (num6 > 30)
						{
							componentInChildren3.text = string.Empty;
						}
						else
						{
							componentInChildren3.text = num6 + SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
						}
					}
					else
					{
						componentInChildren3.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_03", num5);
					}
					// Only packages with more than an hour left get a live countdown.
					component2.m_diffTime = num4;
					component2.m_isCheckTimeUpdate = true;
				}
				else
				{
					componentInChildren3.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("event_text_03", 1);
					component2.m_diffTime = num4;
					component2.m_isCheckTimeUpdate = false;
				}
			}
			m_uiPackageGrid.Reposition();
		}
	}
	/// <summary>
	/// Refreshes the profile, the level label and the 3D rod model. The current rod object is
	/// passed in so Util.GetTackle3D can reuse or replace it.
	/// </summary>
	private void UpdateLobby()
	{
		setUserFB();
		m_uiUserLevel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + SingletonMonoBehaviour<AppController>.Instance.Level;
		m_myRod = Util.GetTackle3D(m_root3D, m_myRod, 0L, 0L, false);
	}
	/// <summary>
	/// With no profile image URL, the default sprite is shown. Otherwise the image is downloaded
	/// into the texture.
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
	/// Builds the tide strip on the first call. Later calls only update the items already built, so
	/// objects and click handlers are not duplicated.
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
			for (int i = 1; i <= m_waterScaleTotal; i++)
			{
				GameObject gameObject = NGUITools.AddChild(m_uiWaterScaleWrap.gameObject, m_uiWaterScalePrefab);
				// Names are zero-padded so SortAlphabetically keeps map order. For example, "02"
				// sorts before "10", while "2" would sort after "10".
				if (i < 10)
				{
					gameObject.name = "0" + i;
				}
				else if (i >= 10)
				{
					gameObject.name = i.ToString();
				}
				UILabel componentInChildren = Util.GetComponentInChildren<UILabel>(gameObject, "Label(NationName)");
				UILabel componentInChildren2 = Util.GetComponentInChildren<UILabel>(gameObject, "Label(WaterFlow)");
				UILabel componentInChildren3 = Util.GetComponentInChildren<UILabel>(gameObject, "Label(LowTide)");
				UILabel componentInChildren4 = Util.GetComponentInChildren<UILabel>(gameObject, "Label(HighTide)");
				UISprite componentInChildren5 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(BestIcon)");
				UISprite componentInChildren6 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(HighGoodIcon)");
				UISprite componentInChildren7 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(BadIcon)");
				UISprite componentInChildren8 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(LowGoodIcon)");
				UISprite componentInChildren9 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(Lock)");
				string text = string.Empty;
				string text2 = string.Empty;
				componentInChildren5.gameObject.SetActive(false);
				componentInChildren6.gameObject.SetActive(false);
				componentInChildren7.gameObject.SetActive(false);
				componentInChildren8.gameObject.SetActive(false);
				UISprite componentInChildren10 = Util.GetComponentInChildren<UISprite>(gameObject, "Sprite(TideTimeEffect)");
				componentInChildren10.gameObject.SetActive(false);
				WaterFlowData component = gameObject.GetComponent<WaterFlowData>();
				UIButton component2 = gameObject.GetComponent<UIButton>();
				List<GameObject> list = new List<GameObject>();
				List<GameObject> list2 = new List<GameObject>();
				List<GameObject> list3 = new List<GameObject>();
				List<GameObject> list4 = new List<GameObject>();
				// Defaults: multiplier 0, tide state 0, tide step 0. The show step is 5 and the
				// high-range extension is 6. If the schedule returns no tide, state 0 is used with
				// step 5.
				long num = 0L;
				long num2 = 0L;
				long num3 = 0L;
				int num4 = 5;
				int num5 = 6;
				List<long> list5 = new List<long>();
				if (component != null)
				{
					list = component.LightFishList;
					list2 = component.DarkFishList;
					list3 = component.LowTideList;
					list4 = component.HighTideList;
				}
				// All four cell lists must be non-empty. Otherwise the item keeps its default
				// labels and gets no hole data.
				if (list.Count > 0 && list2.Count > 0 && list3.Count > 0 && list4.Count > 0)
				{
					// The dark fish list is indexed with the light list's count, so it must be at
					// least as long. The same applies to the high tide list against the low tide
					// list.
					for (int j = 0; j < list.Count; j++)
					{
						list[j].SetActive(false);
						list2[j].SetActive(false);
					}
					for (int k = 0; k < list3.Count; k++)
					{
						list3[k].SetActive(false);
						list4[k].SetActive(false);
					}
					// Strip positions start at 1 and match map table indices.
					TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(i);
					if (map != null)
					{
						componentInChildren.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode);
						num = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(map.Idx, false);
						long level = SingletonMonoBehaviour<AppController>.Instance.Level;
						if (level < map.LimitLevel)
						{
							componentInChildren9.gameObject.SetActive(true);
						}
						else
						{
							componentInChildren9.gameObject.SetActive(false);
						}
						TBFishActivity fishActivity = SingletonMonoBehaviour<TableManager>.Instance.GetFishActivity(map.Idx, num);
						if (fishActivity != null)
						{
							for (int l = 0; l < list.Count; l++)
							{
								// Activity N lights the first N fish cells and shows the dark
								// version in the rest. For example, activity 3 out of 5 gives 3
								// light and 2 dark.
								if (fishActivity.Activity >= l + 1)
								{
									list[l].SetActive(true);
									list2[l].SetActive(false);
								}
								else
								{
									list[l].gameObject.SetActive(false);
									list2[l].gameObject.SetActive(true);
								}
							}
						}
						list5 = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(map.Idx, false);
						if (list5.Count > 0)
						{
							// The tide list holds the state first and a tide value second. A
							// non-empty list must have at least two entries.
							num2 = list5[0];
							num3 = list5[1];
							num4 = (int)SingletonMonoBehaviour<ScheduleManager>.Instance.GetShowTide(num3);
						}
						for (int m = 0; m < list3.Count; m++)
						{
							// States 0, 1, 4 and 5 fill low tide cells. States 0 and 4 fill cells
							// 0 through the show step. States 1 and 5 fill through the show step
							// plus 6. For example, step 3 fills 4 cells, or 10 cells. States 2, 3,
							// 6 and 7 fill every low cell.
							if (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L)
							{
								if (num2 == 0L || num2 == 4L)
								{
									list3[m].gameObject.SetActive(true);
									if (m == num4)
									{
										break;
									}
								}
								else if (num2 == 1L || num2 == 5L)
								{
									list3[m].gameObject.SetActive(true);
									if (m == num4 + num5)
									{
										break;
									}
								}
							}
							else if (num2 == 2L || num2 == 3L || num2 == 6L || num2 == 7L)
							{
								list3[m].gameObject.SetActive(true);
							}
						}
						for (int n = 0; n < list4.Count; n++)
						{
							// High tide cells use the same rule for states 2, 3, 6 and 7. The low
							// tide states leave every high cell off.
							if (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L)
							{
								list4[n].gameObject.SetActive(false);
							}
							else if (num2 == 2L || num2 == 3L || num2 == 6L || num2 == 7L)
							{
								if (num2 == 2L || num2 == 6L)
								{
									list4[n].gameObject.SetActive(true);
									if (n == num4)
									{
										break;
									}
								}
								else if (num2 == 3L || num2 == 7L)
								{
									list4[n].gameObject.SetActive(true);
									if (n == num4 + num5)
									{
										break;
									}
								}
							}
						}
						// The tide effect shows when the fifth fish cell is lit during a low tide
						// state. The light fish list needs at least five entries.
						if (list[4].activeSelf && (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L))
						{
							componentInChildren10.gameObject.SetActive(true);
						}
					}
					// The hole data carries the map's name, boss, level limit, caught count and
					// rewards to the world map panel when the item is clicked.
					component2.gameObject.AddComponent<UIWorldMapHoleData>();
					UIWorldMapHoleData component3 = component2.gameObject.GetComponent<UIWorldMapHoleData>();
					component3.m_fishingHoleName = map.NameCode;
					component3.m_bossFishIdx = map.BossFish;
					component3.m_levelLimit = map.LimitLevel;
					component3.m_mapIdx = map.Idx;
					component3.m_mapCaught = SingletonMonoBehaviour<TableManager>.Instance.GetFishBookListCount(map.Idx);
					for (int num6 = 0; num6 < map.Rewards.Count; num6++)
					{
						UIWorldMapHoleData.WorldMapReward worldMapReward = new UIWorldMapHoleData.WorldMapReward();
						worldMapReward.WorldMapRewardType = map.Rewards[num6].RewardType;
						worldMapReward.WorldMapRewardCount = map.Rewards[num6].RewardCount;
						worldMapReward.WorldMapRewardIdx = map.Rewards[num6].RewardIdx;
						component3.m_rewardList.Add(worldMapReward);
					}
				}
				// The lit fish count picks the icon. A low state with all 5 lit shows Best,
				// otherwise HighGood. A high state with 1 or fewer lit shows Bad, otherwise
				// LowGood.
				long num7 = 0L;
				for (int num8 = 0; num8 < list.Count; num8++)
				{
					if (list[num8].activeSelf)
					{
						num7 += 1L;
					}
				}
				if (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L)
				{
					text2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_02");
					if (num7 == 5)
					{
						componentInChildren5.gameObject.SetActive(true);
					}
					else
					{
						componentInChildren6.gameObject.SetActive(true);
					}
				}
				else if (num2 == 2L || num2 == 3L || num2 == 6L || num2 == 7L)
				{
					text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_01");
					if (num7 <= 1)
					{
						componentInChildren7.gameObject.SetActive(true);
					}
					else
					{
						componentInChildren8.gameObject.SetActive(true);
					}
				}
				componentInChildren3.text = text;
				componentInChildren4.text = text2;
				componentInChildren2.text = num + SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_03");
				EventDelegate.Add(component2.onClick, OnGoFishingHoleClick);
				m_WaterScaleList.Add(gameObject);
			}
			// Sorts only once, after the first build. Scrolling in Update starts only after this.
			if (!m_isCheckWaterScaleMove)
			{
				m_isCheckWaterScaleMove = true;
				m_uiWaterScaleWrap.SortAlphabetically();
			}
		}
	}
	/// <summary>
	/// Redraws every built item in place, using the same rules as the first build. Position i holds
	/// map i + 1.
	/// </summary>
	private void UpdateWaterScale()
	{
		if (m_WaterScaleList.Count > 0)
		{
			for (int i = 0; i < m_WaterScaleList.Count; i++)
			{
				UILabel componentInChildren = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(NationName)");
				UILabel componentInChildren2 = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(WaterFlow)");
				UILabel componentInChildren3 = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(LowTide)");
				UILabel componentInChildren4 = Util.GetComponentInChildren<UILabel>(m_WaterScaleList[i], "Label(HighTide)");
				UISprite componentInChildren5 = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(BestIcon)");
				UISprite componentInChildren6 = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(HighGoodIcon)");
				UISprite componentInChildren7 = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(BadIcon)");
				UISprite componentInChildren8 = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(LowGoodIcon)");
				UISprite componentInChildren9 = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(Lock)");
				string text = string.Empty;
				string text2 = string.Empty;
				componentInChildren5.gameObject.SetActive(false);
				componentInChildren6.gameObject.SetActive(false);
				componentInChildren7.gameObject.SetActive(false);
				componentInChildren8.gameObject.SetActive(false);
				UISprite componentInChildren10 = Util.GetComponentInChildren<UISprite>(m_WaterScaleList[i], "Sprite(TideTimeEffect)");
				componentInChildren10.gameObject.SetActive(false);
				componentInChildren3.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_01");
				componentInChildren4.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_02");
				WaterFlowData component = m_WaterScaleList[i].GetComponent<WaterFlowData>();
				List<GameObject> list = new List<GameObject>();
				List<GameObject> list2 = new List<GameObject>();
				List<GameObject> list3 = new List<GameObject>();
				List<GameObject> list4 = new List<GameObject>();
				long num = 0L;
				long num2 = 0L;
				long num3 = 0L;
				int num4 = 5;
				int num5 = 6;
				List<long> list5 = new List<long>();
				if (component != null)
				{
					list = component.LightFishList;
					list2 = component.DarkFishList;
					list3 = component.LowTideList;
					list4 = component.HighTideList;
				}
				if (list.Count > 0 && list2.Count > 0 && list3.Count > 0 && list4.Count > 0)
				{
					for (int j = 0; j < list.Count; j++)
					{
						list[j].SetActive(false);
						list2[j].SetActive(false);
					}
					for (int k = 0; k < list3.Count; k++)
					{
						list3[k].SetActive(false);
						list4[k].SetActive(false);
					}
					TBMap map = SingletonMonoBehaviour<TableManager>.Instance.GetMap(i + 1);
					if (map != null)
					{
						componentInChildren.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(map.NameCode);
						num = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartMul(map.Idx, false);
						long level = SingletonMonoBehaviour<AppController>.Instance.Level;
						if (level < map.LimitLevel)
						{
							componentInChildren9.gameObject.SetActive(true);
						}
						else
						{
							componentInChildren9.gameObject.SetActive(false);
						}
						TBFishActivity fishActivity = SingletonMonoBehaviour<TableManager>.Instance.GetFishActivity(map.Idx, num);
						if (fishActivity != null)
						{
							for (int l = 0; l < list.Count; l++)
							{
								if (fishActivity.Activity >= l + 1)
								{
									list[l].SetActive(true);
									list2[l].SetActive(false);
								}
								else
								{
									list[l].gameObject.SetActive(false);
									list2[l].gameObject.SetActive(true);
								}
							}
						}
						list5 = SingletonMonoBehaviour<ScheduleManager>.Instance.GetStartTide(map.Idx, false);
						if (list5.Count > 0)
						{
							num2 = list5[0];
							num3 = list5[1];
							num4 = (int)SingletonMonoBehaviour<ScheduleManager>.Instance.GetShowTide(num3);
						}
						for (int m = 0; m < list3.Count; m++)
						{
							if (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L)
							{
								if (num2 == 0L || num2 == 4L)
								{
									list3[m].gameObject.SetActive(true);
									if (m == num4)
									{
										break;
									}
								}
								else if (num2 == 1L || num2 == 5L)
								{
									list3[m].gameObject.SetActive(true);
									if (m == num4 + num5)
									{
										break;
									}
								}
							}
							else if (num2 == 2L || num2 == 3L || num2 == 6L || num2 == 7L)
							{
								list3[m].gameObject.SetActive(true);
							}
						}
						for (int n = 0; n < list4.Count; n++)
						{
							if (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L)
							{
								list4[n].gameObject.SetActive(false);
							}
							else if (num2 == 2L || num2 == 3L || num2 == 6L || num2 == 7L)
							{
								if (num2 == 2L || num2 == 6L)
								{
									list4[n].gameObject.SetActive(true);
									if (n == num4)
									{
										break;
									}
								}
								else if (num2 == 3L || num2 == 7L)
								{
									list4[n].gameObject.SetActive(true);
									if (n == num4 + num5)
									{
										break;
									}
								}
							}
						}
						if (list[4].activeSelf && (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L))
						{
							componentInChildren10.gameObject.SetActive(true);
						}
					}
				}
				long num6 = 0L;
				for (int num7 = 0; num7 < list.Count; num7++)
				{
					if (list[num7].activeSelf)
					{
						num6 += 1L;
					}
				}
				// Icons from the opposite tide state are switched off again here, so an item that
				// changes state never shows two icons.
				if (num2 == 0L || num2 == 1L || num2 == 4L || num2 == 5L)
				{
					text2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_02");
					componentInChildren7.gameObject.SetActive(false);
					componentInChildren8.gameObject.SetActive(false);
					if (num6 == 5)
					{
						componentInChildren5.gameObject.SetActive(true);
					}
					else
					{
						componentInChildren6.gameObject.SetActive(true);
					}
				}
				else if (num2 == 2L || num2 == 3L || num2 == 6L || num2 == 7L)
				{
					text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_01");
					componentInChildren5.gameObject.SetActive(false);
					componentInChildren6.gameObject.SetActive(false);
					if (num6 <= 1)
					{
						componentInChildren7.gameObject.SetActive(true);
					}
					else
					{
						componentInChildren8.gameObject.SetActive(true);
					}
				}
				componentInChildren3.text = text;
				componentInChildren4.text = text2;
				componentInChildren2.text = num + SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_03");
			}
		}
	}
	/// <summary>
	/// Spots at or above the player's level open the world map for that spot. Lower-level players
	/// get a locked message instead.
	/// </summary>
	public void OnGoFishingHoleClick()
	{
		Transform transform = UIButton.current.transform;
		UIWorldMapHoleData component = transform.GetComponent<UIWorldMapHoleData>();
		m_uiWorldMapHoleData = component;
		if (m_uiWorldMapHoleData != null)
		{
			long level = SingletonMonoBehaviour<AppController>.Instance.Level;
			bool flag = false;
			if (level >= m_uiWorldMapHoleData.m_levelLimit)
			{
				flag = true;
			}
			if (flag)
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("worldmap_hole_data", m_uiWorldMapHoleData);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWorldMap)", dictionary);
			}
			else
			{
				UIMessageBoxController.DelegateOk aCallBack = delegate
				{
					// Closing the locked message skips the next lobby request, because nothing has
					// changed.
					m_isCheckCreateContents = false;
				};
				string @string = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
				string string2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_tide_04");
				SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(@string, string2, base.gameObject, aCallBack);
			}
		}
	}
	public void OnFacebookClick()
	{
		if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsActiveType(typeof(SocialFaceBook)))
		{
			if (!SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin)
			{
				// The system pause flag is set before the external login UI opens, so the ad
				// manager can treat the pause that follows as expected.
				SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
				SingletonMonoBehaviour<SocialFriendsManager>.Instance.Login(FaceBookLoginCallBack);
			}
			else
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				dictionary.Add("facebook_invite", SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin);
				SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIFriend)", dictionary);
			}
		}
	}
	public void OnFacebookLikeClick()
	{
		Application.OpenURL(AppSettings.Instance.faceBookurl);
	}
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
	private void setActiveGooglePlay()
	{
		// Toggles the Google Play panel on each successful press.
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
	public void OnStartWorldMapClick()
	{
		SingletonMonoBehaviour<AppController>.Instance.ThrowCount = 0L;
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("auto_open_enter", true);
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIWorldMap)", dictionary);
	}
	public void OnLevelInfoClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UILevelInfoPopup)");
	}
	public void OnStartPackageClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIStartPackage)");
	}
	public void OnEventPackageClick()
	{
		EventPackageData componentInParent = UIButton.current.GetComponentInParent<EventPackageData>();
		m_eventPackageData = componentInParent;
		if (m_eventPackageData != null && m_eventPackageData.m_storeTableIdx > 0 && m_eventPackageData.m_packageIdx > 0)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("event_package", m_eventPackageData);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIEventPackagePopup)", dictionary);
		}
	}
	public void OnPvpStartClick()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIPVPWorld)");
	}
	/// <summary>
	/// Scrolls the strip, ticks the start package label and checks the back key. The back key is
	/// checked even while the root view is hidden.
	/// </summary>
	private void Update()
	{
		if (RootView.activeSelf)
		{
			if (m_WaterScaleList.Count > 0 && m_isCheckWaterScaleMove)
			{
				Vector2 clipOffset = m_uiWaterScalePanel.clipOffset;
				Vector3 localPosition = m_uiWaterScalePanel.gameObject.transform.localPosition;
				// The clip offset and the panel position move by the same amount in opposite
				// directions, so the content drifts while the panel's window stays fixed on
				// screen.
				clipOffset.x += m_waterFlowSpeed;
				localPosition.x -= m_waterFlowSpeed;
				m_uiWaterScalePanel.clipOffset = clipOffset;
				m_uiWaterScalePanel.gameObject.transform.localPosition = localPosition;
			}
			if (m_startPackage.activeSelf)
			{
				// The schedule manager counts StartPackageTimer down. Zero or less hides the
				// offer.
				if (SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer<=0)
				{
					m_startPackage.SetActive(false);
					SingletonMonoBehaviour<ScheduleManager>.Instance.isCheckStartPackage = false;
					SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer = 0L;
				}
				else
				{
					long num = SingletonMonoBehaviour<ScheduleManager>.Instance.StartPackageTimer / 3600;
					if (num > 24)
					{
						m_uiPackageTime.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_timeevent_01", num / 24);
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
	/// When the app is sent to the background while the lobby is on top, the back button block is
	/// cleared so the key works again on return.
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
			string @string = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_01");
			string string2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_pause_text");
			// Time stops while the pause dialog is open. Only the OK handler sets the time scale
			// back to 1.
			Time.timeScale = 0f;
			UIMessageBoxController.DelegateOk aCallBack = delegate
			{
				Time.timeScale = 1f;
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			UIMessageBoxController messageBox = SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(@string, string2, base.gameObject, aCallBack);
			messageBox.setActiveAdsButton();
		}
		else
		{
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
		}
	}
	private bool isShowRoulette()
	{
		return ((null != GameObject.FindGameObjectWithTag("UiRoulette")) ? true : false);
	}
	/// <summary>
	/// The back key is ignored while a block, a loading indicator, a request indicator or a toast
	/// is active. With another view on top, that view is closed. With the lobby on top, a quit
	/// prompt opens unless a roulette is on screen.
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
			string @string = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_end_01");
			string string2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_menu_end_02");
			UIMessageBoxController.DelegateOk aCallBack = delegate
			{
				SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
			};
			UIMessageBoxController.DelegateCancel aCancelCallBack = delegate
			{
				// Cancelling the prompt sets the manager's don't-create-contents flag, so closing
				// the prompt does not rebuild the lobby.
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
			};
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(@string, string2, base.gameObject, aCallBack, aCancelCallBack);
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
	/// An upgrade popup can ask to skip the next lobby request through "check_return". The rod is
	/// redrawn whenever the dictionary is not null.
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
	/// Hides the no-ads button, moves the bottom UI for the layout without a banner, and updates
	/// the package view for no-ads.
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
	/// The free lucky box alarm opens at most once for the life of this view.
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
