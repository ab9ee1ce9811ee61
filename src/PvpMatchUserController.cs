/*
 * Runs the PvP matchmaking screen. Opening the view shows the local player and starts a scrolling
 * roulette; 0.5 s later it registers network callbacks and requests a match. The packet manager
 * then drives the flow. The info-timing event sends the local profile and equipment. The
 * enemy-data event fills m_pvpThrowData and sets m_isCheckMatched. Update sees that flag together
 * with m_isCheckPvpMatchCount and runs the matched sequence, which sends start or ready packets
 * based on host and local-play state. A failed match resets the flags and restarts the roulette.
 * Game start saves a battle record and returns the throw data as the view's intent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using MiniJSON;
using Zenderex.Network;

public class PvpMatchUserController : ViewSegmentController 
{
	public UILabel m_uiTitle;
	public UILabel m_uiInfo01;
	public UILabel m_uiCancel;
	public UIButton m_uiPvpCancelButton;

	/// <summary>
	/// Roulette scroll speed in units per second of unscaled time; at 60 fps each frame moves about
	/// 11.7 units (700 / 60).
	/// </summary>
	private float m_MatchUserSpeed = 700.0f;
	public GameObject m_matchList;
	public UILabel m_uiVs;
	public UILabel m_uiUserName;
	public UITexture m_uiUserImage;
	public UISprite m_uiUserImageDefault;
	public UILabel m_uiMatchUserName;
	public UIPanel m_uiMatchUserListPanel;
	public UIWrapContent m_uiMatchUserListWrap;
	/// <summary>
	/// True while Update scrolls the roulette list. coPvpMatchList and coReMatchPlayer set it; a
	/// timeout or the switch to the matched panel clears it.
	/// </summary>
	private bool m_isCheckMatchUserListMove = false;
	public GameObject m_matchedInfo;
	public GameObject m_matchInfoUser;
	public GameObject m_matchedInfoUser;
	public UILabel m_uiMatchInfoVs;
	public UILabel m_uiMatchReward;
	/// <summary>
	/// With m_isCheckMatched, this gates SetPvpMatched in Update. Update clears it when it fires,
	/// so the matched sequence starts once per attempt; a failed match sets it back to true.
	/// </summary>
	private bool m_isCheckPvpMatchCount = false;
	/// <summary>
	/// Set by SetMatchedUserImage once opponent data has been parsed; reset when a match falls
	/// through.
	/// </summary>
	private bool m_isCheckMatched = false;
	public GameObject m_pvpMatchUser;
	public ZenderexNetworkManager m_zenderexNetworkManager;

	/// <summary>
	/// Collects opponent data and game-start values. It is saved by SavePvpBattleData and handed on
	/// through IntentReturn in OnGameStartCallBack.
	/// </summary>
	public PvpThrowData m_pvpThrowData = new PvpThrowData();
	/// <summary>
	/// True once an opponent payload has been applied, and false again after a failed match; read
	/// through IsCheckOnMatchPlayer.
	/// </summary>
	private bool m_isCheckOnMatchPlayer = false;
	/// <summary>
	/// Lets OnEnemyUserDataChangeCallBack apply only the first opponent payload per match; it is
	/// re-armed each time a match succeeds.
	/// </summary>
	private bool m_isCheckOnEnemyUserDataChange = false;
	/// <summary>
	/// Makes the Escape key trigger the cancel action at most once.
	/// </summary>
	private bool isCheckCancelButton = false;
	/// <summary>
	/// Holds the latest match result. coPvpMatchedInfo, PacketPvpStart and PvpStartCallBack check
	/// it again after their delays, so a match lost in the meantime sends no start or ready packet.
	/// </summary>
	private bool isCheckMatchPlayerCallBack = false;

	public bool IsCheckOnMatchPlayer
	{
		get { return m_isCheckOnMatchPlayer; }
	}

	void Start()
	{	
		m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_13");
		m_uiCancel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_04");
		m_uiInfo01.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_29");
		m_uiVs.text = "VS";
	}
	
	/// <summary>
	/// Each time the view opens, SetBaseMatchUser runs; it starts the roulette and, 0.5 s later,
	/// matchmaking.
	/// </summary>
	public override void CreateContents(Dictionary<string,object> intent = null, OnIntentCallBack intentCallBack = null)
	{
		base.CreateContents(intent,intentCallBack);
		SetBaseMatchUser();
	}

	/// <summary>
	/// Routes the packet manager's matchmaking events to this controller. coPvpMatchList calls it
	/// before SetMatchRoom, so handlers are in place before the request goes out;
	/// InitNetworkCallBack undoes it.
	/// </summary>
	private void SetNetworkCallBack()
	{
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer = OnMatchPlayerCallBack;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayerInfoTiming = OnMatchPlayerInfoTimingCallBack;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameStart = OnGameStartCallBack;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchTimeOut = OnMatchTimeOutCallBack;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyUserDataChange = OnEnemyUserDataChangeCallBack;
	}

	/// <summary>
	/// Detaches every handler so a hidden view gets no further events; HideContents calls it.
	/// </summary>
	private void InitNetworkCallBack()
	{
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer = null;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayerInfoTiming = null;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameStart = null;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchTimeOut = null;
		SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnEnemyUserDataChange = null;
	}

	private void SetMatchRoom()
	{
		// The room name is PvpIdx as text; for example, PvpIdx 3 gives room "3". The player level
		// is passed as an int.
		string roomName = SingletonMonoBehaviour<AppController>.Instance.PvpIdx.ToString();
		if(AppSettings.Instance.IsDebug) Debug.Log("SetMatchRoomName = " + roomName);
		m_zenderexNetworkManager.RequestMatchPlayer(roomName, (int)SingletonMonoBehaviour<AppController>.Instance.Level);
	}

	/// <summary>
	/// Stops the roulette sound and scrolling, then shows a message box whose OK button loads the
	/// Lobby scene.
	/// </summary>
	private void OnMatchTimeOutCallBack()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("pvp_roullette");
		m_isCheckMatchUserListMove = false;
		UIMessageBoxController.DelegateOk ok = delegate() 
		{
			SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
		};
			
		string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_13");
		string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_19");
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, ok, null, Global.MessageBoxType.message_default,0,0,"Panel(MessageBox)");
	}

	/// <summary>
	/// On true, cancelling is disabled and the enemy-data guard is re-armed so the next opponent
	/// payload is accepted. On false, the pairing fell through, and the view is reset to the
	/// roulette state to wait for another opponent.
	/// </summary>
	private void OnMatchPlayerCallBack(bool isCheckMatched)
	{
		isCheckMatchPlayerCallBack = isCheckMatched;
		if(isCheckMatched)
		{
			m_uiPvpCancelButton.isEnabled = false;
			m_isCheckOnEnemyUserDataChange = false;
			if(AppSettings.Instance.IsDebug) Debug.Log("OnMatchPlayerCallBack = " + isCheckMatched);
		}
		else
		{
			// Stopping every coroutine also ends a pending coPvpMatchedInfo or coReMatchPlayer
			// before a new roulette cycle begins.
			StopAllCoroutines();
			SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("pvp_roullette");
			m_matchList.SetActive (true);
			m_matchedInfo.SetActive(false);
			m_isCheckOnMatchPlayer = false;
			m_isCheckPvpMatchCount = true;
			m_isCheckMatched = false;
			UITexture userImage = Util.GetComponentInChildren<UITexture>(m_pvpMatchUser, "Texture(UserImage)");
			UISprite userDefaultImage = Util.GetComponentInChildren<UISprite>(m_pvpMatchUser, "Sprite(DefaultImage)");
			userImage.mainTexture = null;
			userDefaultImage.gameObject.SetActive (true);
			userImage.gameObject.SetActive (false);
			StartCoroutine (coReMatchPlayer ());
			m_uiPvpCancelButton.isEnabled = true;
			if(AppSettings.Instance.IsDebug) Debug.Log("OnMatchPlayerCallBack = " + isCheckMatched);
		}
	}

	/// <summary>
	/// Waits 1.5 s of scaled time, then resumes the roulette sound and scrolling.
	/// </summary>
	private IEnumerator coReMatchPlayer()
	{
		yield return new WaitForSeconds (1.5f);

		SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("pvp_roullette");
		m_isCheckMatchUserListMove = true;
	}

	/// <summary>
	/// Acts only when the flag is true: it sends the local player's index, level, name, image URL,
	/// play time and equipment JSON to the opponent.
	/// </summary>
	private void OnMatchPlayerInfoTimingCallBack(bool isCheckMatchTiming)
	{
		if(AppSettings.Instance.IsDebug) Debug.Log("OnMatchPlayerInfoTimingCallBack = " + isCheckMatchTiming);
		if(isCheckMatchTiming)
		{
			long userIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			long userLevel = SingletonMonoBehaviour<AppController>.Instance.Level;
			string userName = SingletonMonoBehaviour<AppController>.Instance.PFName;
			string userImageUrl = SingletonMonoBehaviour<AppController>.Instance.PFImg;
			// On the receiving side, OnEnemyUserDataChangeCallBack stores play_time as
			// m_pvpLimitTime.
			long playTime = 300;
			// The receiving side parses user_data as JSON and reads these equipment keys from it.
			EquipTool equipRod = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.rod.ToString());
			EquipTool equipReel = SingletonMonoBehaviour<AppController>.Instance.GetEquipTool(Global.ItemType.reel.ToString());
			EquipItem equipFishLine = SingletonMonoBehaviour<AppController>.Instance.GetEquipItem(Global.ItemType.fish_line.ToString());
			string userData = Json.Serialize(new Dictionary<string, object> {{ "rod_enchant_idx", equipRod.ItemIdx },
																			{ "reel_enchant_idx", equipReel.ItemIdx },
																			{ "fishline_idx", equipFishLine.ItemIdx }});

			SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketLocalUser(userIdx, userLevel, userName, userImageUrl, playTime, userData);
		}
	}

	/// <summary>
	/// Parses the opponent payload. The top-level keys match those sent by SendPacketLocalUser, and
	/// user_data is a nested JSON string that must be deserialized again. Every key except
	/// record_list is required, and integers must come back as long for the casts to succeed.
	/// </summary>
	private void OnEnemyUserDataChangeCallBack(string matchedUserData)
	{	
		if(AppSettings.Instance.IsDebug) Debug.Log("OnEnemyUserDataChangeCallBack = " + matchedUserData);

		if(!m_isCheckOnEnemyUserDataChange)
		{
			m_isCheckOnEnemyUserDataChange = true;
			IDictionary idic = (IDictionary)Json.Deserialize(matchedUserData);
			long umidx = (long)idic["uidx"];
			long looklevel = (long)idic["level"];
			string userName = (string)idic["user_name"];
			string userImage = (string)idic["image_url"];
			long playTime = (long)idic["play_time"];
			string userData = (string)idic["user_data"];
			
			m_pvpThrowData.m_pvpMatchedUserUidx = umidx;
			m_pvpThrowData.m_pvpMatchUserLevel = (int)looklevel;
			m_pvpThrowData.m_pvpMatchUserName = userName;
			m_pvpThrowData.m_pvpMatchUserImageUrl = userImage;
			m_pvpThrowData.m_pvpLimitTime = playTime;

			IDictionary idicUserData = (IDictionary)Json.Deserialize(userData);
			long rodEnchantIdx = (long)idicUserData["rod_enchant_idx"];
			long reelEnchantIdx = (long)idicUserData["reel_enchant_idx"];
			long fishlineIdx = (long)idicUserData["fishline_idx"];
			
			// Clears the list first, so a missing or empty record_list leaves no entries from an
			// earlier opponent.
			m_pvpThrowData.m_pvpMatchPrevRecordList.Clear();
			if(idicUserData.Contains("record_list"))
			{
				System.Collections.IList recordList = (System.Collections.IList)idicUserData["record_list"];
				if(0 < recordList.Count)
				{
					for(int i = 0; i < recordList.Count; i++)
					{
						// Each record must be an integer value.
						long recordData = (long)recordList[i];
						m_pvpThrowData.m_pvpMatchPrevRecordList.Add(recordData);
					}
				}
			}
			
			m_pvpThrowData.m_pvpMatchUserRodEnchantIdx = rodEnchantIdx;
			m_pvpThrowData.m_pvpMatchUserReelEnchantIdx = reelEnchantIdx;
			m_pvpThrowData.m_pvpMatchUserFishlineIdx = fishlineIdx;
			
			// SetMatchedUserImage sets m_isCheckMatched; together with m_isCheckPvpMatchCount,
			// that lets the next Update start the matched sequence.
			m_isCheckOnMatchPlayer = true;
			SetMatchedUserImage();
		}
	}
	
	/// <summary>
	/// Final step of matchmaking. It reads "random" as the target fish list index and log_idx as
	/// the battle log, then saves a record. It returns the intent {"matched": "true",
	/// "pvp_throw_data"} and hides the view, which also detaches the network callbacks.
	/// </summary>
	private void OnGameStartCallBack(string json)
	{
		if(AppSettings.Instance.IsDebug) Debug.Log("OnGameStartCallBack = " + json);
		IDictionary idic = (IDictionary)Json.Deserialize(json);
        long targetFishIndex = (long)idic["random"];
        long logIdx = (long)idic["log_idx"];

        m_pvpThrowData.m_pvpLogIdx = logIdx;
		m_pvpThrowData.m_targetFishListIndex = (int)targetFishIndex;

		// The record is written before the battle is played, so it starts out as a loss with
		// landing time -1.
		SavePvpBattleData(m_pvpThrowData);
		
		Dictionary<string,object> intent = new Dictionary<string,object>();
		intent.Add("matched",  "true");
		intent.Add("pvp_throw_data",  m_pvpThrowData);
		this.IntentReturn = intent;
		HideContents();

		bool tempPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
		if(tempPvpLocalPlay)
		{
			// In local play, the start event also switches on the local manager's play-time
			// tracking.
			SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.m_isCheckPlayTime = true;
		}
	}

	private void SetMatchedUserImage()
	{
		// Shows the opponent in the roulette slot: the default sprite when there is no image URL,
		// otherwise a downloaded texture.
		UITexture userImage = Util.GetComponentInChildren<UITexture>(m_pvpMatchUser, "Texture(UserImage)");
		UISprite userDefaultImage = Util.GetComponentInChildren<UISprite>(m_pvpMatchUser, "Sprite(DefaultImage)");

		if(string.IsNullOrEmpty(m_pvpThrowData.m_pvpMatchUserImageUrl)) 
		{
			userDefaultImage.gameObject.SetActive (true);
			userImage.gameObject.SetActive (false);
		}
		else
		{
			userDefaultImage.gameObject.SetActive (false);
			userImage.gameObject.SetActive (true);
			SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(m_pvpThrowData.m_pvpMatchUserImageUrl, userImage);
		}

		m_isCheckMatched = true;
	}

	//user base Info
	private void SetBaseMatchUser()
	{
		// Fills the local player's card from the profile name and image, downloading the image
		// only when a URL exists.
		m_uiUserName.text = SingletonMonoBehaviour<AppController>.Instance.PFName;

		if(string.IsNullOrEmpty(SingletonMonoBehaviour<AppController>.Instance.PFImg)) 
		{
			m_uiUserImageDefault.gameObject.SetActive (true);
			m_uiUserImage.gameObject.SetActive (false);
		}
		else
		{
			m_uiUserImageDefault.gameObject.SetActive (false);
			m_uiUserImage.gameObject.SetActive (true);
			SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(SingletonMonoBehaviour<AppController>.Instance.PFImg, m_uiUserImage);
		}

		// Resets the panels to the roulette view, sorts the list, and starts the matchmaking
		// coroutine.
		m_matchList.SetActive(true);
		m_matchedInfo.SetActive(false);
		m_uiMatchUserListWrap.SortAlphabetically();
		StartCoroutine(coPvpMatchList());
	}

	/// <summary>
	/// The sound starts at once. After 0.5 s, scrolling starts, the match gate is armed, callbacks
	/// are registered, and only then is the match requested.
	/// </summary>
	private IEnumerator coPvpMatchList()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlayLoopEffect("pvp_roullette");
		yield return new WaitForSeconds(0.5f);
		
		m_isCheckMatchUserListMove = true;
		m_isCheckPvpMatchCount = true;
		SetNetworkCallBack();
		SetMatchRoom();
	}

	public override void HideContents()
	{	
		// Besides the base hide, detaches all matchmaking callbacks.
		base.HideContents();
		InitNetworkCallBack();
	}

	private void SetPvpMatched()
	{		
		StartCoroutine(coPvpMatchedListEffect());
	}

	/// <summary>
	/// Launches coPvpMatchedInfo as a separate coroutine and finishes at once.
	/// </summary>
	private IEnumerator coPvpMatchedListEffect()
	{
		StartCoroutine(coPvpMatchedInfo());

		yield return null;
	}

	/// <summary>
	/// Fills the matched panel, then waits 2 s. If the match still holds, it swaps panels, stops
	/// the roulette, and waits 1 s more. It then branches three ways: an online host asks the
	/// server to start, an online guest sends ready with -1, and local play starts through the
	/// local manager.
	/// </summary>
	private IEnumerator coPvpMatchedInfo()
	{	
		SetMatchedInfo();
		yield return new WaitForSeconds(2.0f);

		if(isCheckMatchPlayerCallBack)
		{
			SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("pvp_roullette");
			m_matchList.SetActive(false);
			m_matchedInfo.SetActive(true);
			m_isCheckMatchUserListMove = false;
			yield return new WaitForSeconds(1.0f);
			bool tempPvpLocalPlay = SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.IsPvpLocalPlay;
			if(m_zenderexNetworkManager.IsHost() && !tempPvpLocalPlay)
			{
				PacketPvpStart();
			}
			else if(!m_zenderexNetworkManager.IsHost() && !tempPvpLocalPlay)
			{
				// The guest sends -1 as its log index; only the host gets log_idx, from the
				// PvpStart reply.
				SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketGameReady(-1);
			}
			else if(tempPvpLocalPlay)
			{
				SingletonMonoBehaviour<PvpLocalPlayManager>.Instance.PacketPvpLocalStart();
			}
		}

		yield return null;
	}

	
	/// <summary>
	/// Registers the battle with the game server, re-checking the match because time has passed
	/// since pairing.
	/// </summary>
	void PacketPvpStart()
	{	
		if(isCheckMatchPlayerCallBack)
		{
			long userIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long matchedUserIdx = m_pvpThrowData.m_pvpMatchedUserUidx;
			long pvpIdx = SingletonMonoBehaviour<AppController>.Instance.PvpIdx;
			Packet.PvpStart(userIdx, admitCode, matchedUserIdx, pvpIdx, this.gameObject, PvpStartCallBack);
		}
	}
	
	/// <summary>
	/// On success, it forwards the server's log_idx to the opponent in the ready packet, but only
	/// if the match is still valid. Other result codes go to the default error handler.
	/// </summary>
	void PvpStartCallBack(IDictionary json)
	{               
		long code = (long)json["code"];
		if (code == (long)NetTable.ResultInfo.success)
		{	
			if(isCheckMatchPlayerCallBack)
			{
				long logIdx = (long)json["log_idx"];
				SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.SendPacketGameReady(logIdx);
			}
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}

	private void SetMatchedInfo()
	{
		// Fills the matched panel: the local player comes from the profile, the opponent from
		// m_pvpThrowData; an empty URL shows the default sprite.
		m_uiMatchInfoVs.text = "VS";
		
		UITexture userImage = Util.GetComponentInChildren<UITexture>(m_matchInfoUser, "Texture(UserImage)");
		UISprite userDefaultImage = Util.GetComponentInChildren<UISprite>(m_matchInfoUser, "Sprite(DefaultImage)");
		UILabel userName = Util.GetComponentInChildren<UILabel>(m_matchInfoUser, "Label(UserName)");
		
		userName.text = SingletonMonoBehaviour<AppController>.Instance.PFName;
	 	if(string.IsNullOrEmpty(SingletonMonoBehaviour<AppController>.Instance.PFImg)) 
		{
			userDefaultImage.gameObject.SetActive (true);
			userImage.gameObject.SetActive (false);
		}
		else
		{
			userDefaultImage.gameObject.SetActive (false);
			userImage.gameObject.SetActive (true);
			SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(SingletonMonoBehaviour<AppController>.Instance.PFImg, userImage);
		}
		
		UITexture matchedUserImage = Util.GetComponentInChildren<UITexture>(m_matchedInfoUser, "Texture(UserImage)");
		UISprite matchedUserDefaultImage = Util.GetComponentInChildren<UISprite>(m_matchedInfoUser, "Sprite(DefaultImage)");
		UILabel matchedUserName = Util.GetComponentInChildren<UILabel>(m_matchedInfoUser, "Label(UserName)");
		
		matchedUserName.text = m_pvpThrowData.m_pvpMatchUserName;
	 	if(string.IsNullOrEmpty(m_pvpThrowData.m_pvpMatchUserImageUrl)) 
		{
			matchedUserDefaultImage.gameObject.SetActive (true);
			matchedUserImage.gameObject.SetActive (false);
		}
		else
		{
			matchedUserDefaultImage.gameObject.SetActive (false);
			matchedUserImage.gameObject.SetActive (true);
			SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(m_pvpThrowData.m_pvpMatchUserImageUrl, matchedUserImage);
		}
	}

	/// <summary>
	/// Reached from the cancel button and from Escape in Update; it stops the roulette sound and
	/// returns to the Lobby.
	/// </summary>
	public void OnPvpCancelClick()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.StopLoopEffect("pvp_roullette");
		SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
	}

	void Update()
	{
		// All per-frame work runs only while the root view is active.
		if(this.RootView.activeSelf)
		{
			if(m_isCheckMatchUserListMove)
			{
				// Raises the clip offset and lowers the panel by the same amount, so the clip
				// window stays put while the list content scrolls. With a 0.02 s frame, both move
				// 14 units.
				UnityEngine.Vector2 clipOffset = m_uiMatchUserListPanel.clipOffset;
				UnityEngine.Vector3 localPosition = m_uiMatchUserListPanel.gameObject.transform.localPosition;
				
				clipOffset.y += m_MatchUserSpeed * Time.unscaledDeltaTime;
				localPosition.y -= m_MatchUserSpeed * Time.unscaledDeltaTime;
				
				m_uiMatchUserListPanel.clipOffset = clipOffset;
				m_uiMatchUserListPanel.gameObject.transform.localPosition = localPosition;
			}
			
			// Runs SetPvpMatched once opponent data exists; clearing the count flag first prevents
			// a repeat on the next frame.
			if(m_isCheckPvpMatchCount && m_isCheckMatched)
			{
				m_isCheckPvpMatchCount = false;
				SetPvpMatched();
			}

			if(Input.GetKeyDown(KeyCode.Escape))
			{
				// Escape cancels only while the button is enabled, which a successful match turns
				// off, and only on the first press.
				if(m_uiPvpCancelButton.isEnabled && isCheckCancelButton == false)
				{
					isCheckCancelButton = true;
					OnPvpCancelClick();
				}
			}
		}
	}

	/// <summary>
	/// Prepends one record to the JSON list under "pvp_battle_record" in PlayerPrefs. The stored
	/// list must already have that key when the string is non-empty. At most one entry is removed:
	/// 10 stored plus 1 new gives 11, and RemoveAt(10) drops the oldest. A list that started at 10
	/// or fewer therefore stays at 10.
	/// </summary>
	public void SavePvpBattleData(PvpThrowData pvpThrowData)
	{
		string savedUserBestRecord = PlayerPrefs.GetString("pvp_battle_data_record");
		if(AppSettings.Instance.IsDebug) Debug.Log("SavePvpBattleData start = " + savedUserBestRecord);
				
		IDictionary infoDic = new Dictionary<string, object>();
		infoDic.Add("pvp_idx", SingletonMonoBehaviour<AppController>.Instance.PvpIdx);
		infoDic.Add("fish_grade_idx", pvpThrowData.m_pvpTargetFishGradeIdx);
		infoDic.Add("match_user_name", pvpThrowData.m_pvpMatchUserName);
		infoDic.Add("match_user_level", pvpThrowData.m_pvpMatchUserLevel);
		infoDic.Add("match_user_rod", pvpThrowData.m_pvpMatchUserRodEnchantIdx);
		infoDic.Add("match_user_reel", pvpThrowData.m_pvpMatchUserReelEnchantIdx);
		infoDic.Add("match_user_fishline", pvpThrowData.m_pvpMatchUserFishlineIdx);
		infoDic.Add("pvp_battle_log_idx", pvpThrowData.m_pvpLogIdx);
		// New records start as a loss with landing time -1 and battle version code 1.
		infoDic.Add("pvp_state", Global.PvpStateType.lose.ToString());
		infoDic.Add("pvp_landing_time", -1);
		infoDic.Add ("pvp_battle_version_code", 1L);
		
		if(string.IsNullOrEmpty(savedUserBestRecord)) 
		{
			List<object> bestRecordData = new List<object>();
			bestRecordData.Add(infoDic);
			
			IDictionary idic = new Dictionary<string, object> {{ "pvp_battle_record", bestRecordData }};
			string saveJson = Json.Serialize(idic);
			
			if(AppSettings.Instance.IsDebug) Debug.Log("SavePvpBattleData end = " + saveJson);
			
			PlayerPrefs.SetString("pvp_battle_data_record", saveJson);
			PlayerPrefs.Save();
		}
		else
		{
			IDictionary idicSavedUserBestRecord = (IDictionary)Json.Deserialize(savedUserBestRecord);
			System.Collections.IList bestRecordList = (System.Collections.IList)idicSavedUserBestRecord["pvp_battle_record"];
			
			bestRecordList.Insert(0, infoDic);
			
			if(10 < bestRecordList.Count)
				bestRecordList.RemoveAt(10);
			
			IDictionary idic = new Dictionary<string, object> {{ "pvp_battle_record", bestRecordList }};
			string saveJson = Json.Serialize(idic);
			
			if(AppSettings.Instance.IsDebug) Debug.Log("SavePvpBattleData end = " + saveJson);
			
			PlayerPrefs.SetString("pvp_battle_data_record", saveJson);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Filters the best-record list under "pvp_user_best_record". It keeps entries whose
	/// pvp_fish_version_code equals 1; a missing code counts as 0 and is dropped. If entries
	/// remain, they are saved back; if all were removed, an empty string is saved; if the list was
	/// already empty, the key is deleted.
	/// </summary>
	private void CheckUserBestDataVersionCode()
	{
		string savedUserBestRecord = PlayerPrefs.GetString("pvp_user_best_record");
		if(AppSettings.Instance.IsDebug) Debug.Log("CheckUserBestDataVersionCode start = " + savedUserBestRecord);
		
		if(!string.IsNullOrEmpty(savedUserBestRecord))
		{
			IDictionary idicSavedUserBestRecord = (IDictionary)Json.Deserialize(savedUserBestRecord);
			System.Collections.IList bestRecordList = (System.Collections.IList)idicSavedUserBestRecord["best_record"];

			if(0 < bestRecordList.Count)
			{
				// Walks backward so RemoveAt never shifts an entry that has not been checked yet.
				for(int i = bestRecordList.Count - 1; 0 <= i; i--)
				{
					IDictionary bestRecordInfo = (IDictionary)bestRecordList[i];

					long versionCode = 1;
					long fishVersionType = 0;
					if(bestRecordInfo.Contains("pvp_fish_version_code"))
					{
						fishVersionType = (long)bestRecordInfo["pvp_fish_version_code"];
					}

					// For example, a code of 2, or a missing code read as 0, is removed, while 1
					// is kept.
					if(fishVersionType == 0 || fishVersionType != versionCode)
						bestRecordList.RemoveAt(i);
				}
				
				if(0 < bestRecordList.Count)
				{
					IDictionary idic = new Dictionary<string, object> {{ "best_record", bestRecordList }};
					string saveJson = Json.Serialize(idic);
					
					if(AppSettings.Instance.IsDebug) Debug.Log("CheckUserBestDataVersionCode end = " + saveJson);
					
					PlayerPrefs.SetString("pvp_user_best_record", saveJson);
					PlayerPrefs.Save();
				}
				else
				{
					if(AppSettings.Instance.IsDebug) Debug.Log("CheckUserBestDataVersionCode end");
					PlayerPrefs.SetString("pvp_user_best_record", string.Empty);
					PlayerPrefs.Save();
				}
			}
			else
			{
				if(AppSettings.Instance.IsDebug) Debug.Log("CheckUserBestDataVersionCode end");
				PlayerPrefs.DeleteKey("pvp_user_best_record");
			}
		}
	}
}
