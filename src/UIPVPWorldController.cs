/*
 * Builds a paged PvP world view and a list of past battle results read from a JSON string in
 * PlayerPrefs. CreateContents runs SetMaxPage, SetMapPage, SetPVPWorld and SetPVPWorldMyRecord in
 * that order: the page count sizes the page array, and the chosen page index is then used to place
 * the panel. The Prev and Next buttons change m_showPageCount and start a coroutine that slides
 * the panel's position and clip offset toward the target page. When the slide ends,
 * OnFinishedCallback copies m_dragPageCount into m_showPageCount and re-enables the buttons. A
 * "check_return" value from a popup can make the next CreateContents skip the rebuild once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

using UnityEngine;

public class UIPVPWorldController : ViewController
{
	/// <summary>
	/// Set from the UIPVPWorldData on the clicked battle-enter button itself, not on a parent.
	/// </summary>
	private UIPVPWorldData m_pvpWorldData;
	/// <summary>
	/// Set from the UIPVPWorldData on the record item that contains the clicked match-user-info
	/// button.
	/// </summary>
	private UIPVPWorldData m_userInfoPvpWorldData;
	public GameObject m_pvpWorldPrefab;
	public UIPanel m_uiPVPWorldPanel;
	public UIGrid m_uiPVPWorldGrid;
	public GameObject m_pvpBattleRecordPrefab;
	public UIPanel m_uiMyRecordPanel;
	public UIGrid m_uiMyRecordGrid;
	/// <summary>
	/// Becomes true after the record list has been built, so later SetPVPWorldMyRecord calls return
	/// at once and the list is built only once for this controller.
	/// </summary>
	private bool m_isCheckRecordRePosition;
	public UILabel m_uiPVPWorldTitle;
	public UIButton m_uiPrevButton;
	public UIButton m_uiNextButton;
	public UILabel m_uiPrev;
	public UILabel m_uiNext;
	public UILabel m_uiPVPInfo01;
	public UILabel m_uiMyRecordNon;
	/// <summary>
	/// Index of the last page, inclusive: pages 0..m_maxPage exist, so the value 0 from SetMaxPage
	/// means one page.
	/// </summary>
	private int m_maxPage;
	/// <summary>
	/// Index of the page that is currently settled on screen.
	/// </summary>
	private int m_showPageCount;
	/// <summary>
	/// Index of the page a slide or drag is heading to. It becomes m_showPageCount when the slide
	/// finishes.
	/// </summary>
	private int m_dragPageCount;
	/// <summary>
	/// Indexed by page number, so m_showPageCount must stay within 0..m_maxPage when page positions
	/// are read.
	/// </summary>
	private GameObject[] m_pvpWorldPageList;
	public UIBottomController m_uiPVPWorldBottomController;
	/// <summary>
	/// Fixed Y used every time the panel's X is reset, so a slide only moves horizontally.
	/// </summary>
	private float m_pvpWorldPanelPosY = 190f;
	/// <summary>
	/// Indexed by page number in SetDragPVPWorldName to find the world whose name becomes the
	/// title.
	/// </summary>
	private List<long> m_pvpChannelList = new List<long>();
	/// <summary>
	/// When false, the next CreateContents clears it back to true and returns without rebuilding.
	/// </summary>
	private bool m_isCheckCreateContents = true;

	void Start()
	{
		m_uiPrev.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("worldmap_text_01");
		m_uiNext.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("worldmap_text_02");
		m_uiMyRecordNon.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_text_08");
		m_uiPVPInfo01.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_07");
	}

	/// <summary>
	/// A null dictionary or a missing "check_return" key leaves the flag unchanged.
	/// </summary>
	private void OpenPopupCallBack(Dictionary<string, object> dic)
	{
		if (dic != null && dic.ContainsKey("check_return") == true)
		{
			m_isCheckCreateContents = (bool)dic["check_return"];
		}
	}

	public override void CreateContents()
	{
		// Runs before the skip check, so the center-on-child callback is cleared even when the
		// rebuild is skipped.
		m_uiPVPWorldGrid.GetComponent<UICenterOnChild>().onCenter = null;

		if (!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			return;
		}

		SetPVPWorldContents();
	}

	private void SetPVPWorldContents()
	{
		SetMaxPage();
		m_uiPVPWorldBottomController.SetNewIcon();
		SetMapPage();
		SetPVPWorld();
		SetPVPWorldMyRecord();
	}

	private void SetMaxPage()
	{
		m_maxPage = 0;
	}

	/// <summary>
	/// Picks the page to show first. If either skip flag is false, both flags are reset and the
	/// last page index is kept.
	/// </summary>
	private void SetMapPage()
	{
		if (!m_isCheckCreateContents || !m_uiPVPWorldBottomController.m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			m_uiPVPWorldBottomController.m_isCheckCreateContents = true;
			return;
		}

		// A non-negative PvpShowChannel is the page stored by OnPVPBattleEnterClick before the PvP
		// scene loaded. It is used once and then consumed by setting -1. Its value must not exceed
		// m_maxPage, because SetPVPWorld indexes the page array with it.
		if (0L <= SingletonMonoBehaviour<AppController>.Instance.PvpShowChannel)
		{
			m_showPageCount = (int)SingletonMonoBehaviour<AppController>.Instance.PvpShowChannel;
			SingletonMonoBehaviour<AppController>.Instance.PvpShowChannel = -1L;
		}
		else
		{
			m_showPageCount = 0;
		}

		m_dragPageCount = m_showPageCount;
	}

	private void SetPVPWorldName()
	{
		m_uiPVPWorldTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_13");
	}

	/// <summary>
	/// Only pages above 0 get a world name from m_pvpChannelList. Page 0, or a world missing from
	/// the table, keeps the current title.
	/// </summary>
	private void SetDragPVPWorldName(long dragPageCount)
	{
		if (dragPageCount > 0L)
		{
			long worldIdx = m_pvpChannelList[(int)dragPageCount];
			TBWorld world = SingletonMonoBehaviour<TableManager>.Instance.GetWorld(worldIdx);
			if (world != null)
			{
				m_uiPVPWorldTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(world.NameCode);
			}
		}
	}

	/// <summary>
	/// Rebuilds all pages from scratch. Each page is named "PVPWorldPage" plus its index, and
	/// OnCenterCallback reads that index back from the name.
	/// </summary>
	private void SetPVPWorld()
	{
		SetPVPWorldName();
		Util.DestroyChildAll(m_uiPVPWorldGrid.transform);

		m_pvpWorldPageList = new GameObject[m_maxPage + 1];
		for (int i = 0; i <= m_maxPage; i++)
		{
			GameObject page = NGUITools.AddChild(m_uiPVPWorldGrid.gameObject, m_pvpWorldPrefab);
			page.name = "PVPWorldPage" + i.ToString();
			m_pvpWorldPageList[i] = page;

			List<GameObject> gradeObjects = new List<GameObject>();
			UISprite lowSprite = Util.GetComponentInChildren<UISprite>(page, "Sprite(Low)");
			UISprite middleSprite = Util.GetComponentInChildren<UISprite>(page, "Sprite(Middle)");
			UISprite highSprite = Util.GetComponentInChildren<UISprite>(page, "Sprite(High)");
			gradeObjects.Add(lowSprite.gameObject);
			gradeObjects.Add(middleSprite.gameObject);
			gradeObjects.Add(highSprite.gameObject);
		}

		// The grid must be laid out before the page's local X is read. Moving the panel by -x and
		// the clip offset by +x keeps the clip window fixed while the content shifts. For example,
		// a page at x 640 gives a panel at -640 and an offset of 640, which brings that page to
		// where x 0 was.
		m_uiPVPWorldGrid.Reposition();
		m_uiPVPWorldPanel.GetComponent<UIScrollView>().ResetPosition();

		float showPagePosition = m_pvpWorldPageList[m_showPageCount].transform.localPosition.x;
		m_uiPVPWorldPanel.transform.localPosition = new Vector3(-showPagePosition, m_pvpWorldPanelPosY, 0f);
		m_uiPVPWorldPanel.clipOffset = new Vector2(showPagePosition, 0f);
	}

	private void SetPVPWorldMyRecord()
	{
		if (m_isCheckRecordRePosition)
		{
			return;
		}

		// Pruning runs before the read, so battleData below holds only records with the current
		// version code.
		Util.DestroyChildAll(m_uiMyRecordGrid.transform);
		CheckBattleDataVersionCode();

		string battleData = PlayerPrefs.GetString("pvp_battle_data_record");
		if (AppSettings.Instance.IsDebug)
		{
			Debug.Log("use pvpBattleData = " + battleData);
		}

		// An empty or absent pref shows the "no record" label. This return skips setting
		// m_isCheckRecordRePosition, so the next call reads the pref again.
		if (string.IsNullOrEmpty(battleData))
		{
			m_uiMyRecordNon.gameObject.SetActive(true);
			return;
		}

		// The expected shape is {"pvp_battle_record":[{...}, ...]}. MiniJSON yields integers as
		// long, which the (long) casts below require.
		IDictionary battleDic = (IDictionary)Json.Deserialize(battleData);
		IList recordList = (IList)battleDic["pvp_battle_record"];
		if (recordList.Count <= 0)
		{
			m_uiMyRecordNon.gameObject.SetActive(true);
			return;
		}

		m_uiMyRecordNon.gameObject.SetActive(false);
		for (int i = 0; i < recordList.Count; i++)
		{
			IDictionary record = (IDictionary)recordList[i];
			long fishGradeIdx = (long)record["fish_grade_idx"];
			string matchUserName = (string)record["match_user_name"];
			long matchUserLevel = (long)record["match_user_level"];
			long matchUserRod = (long)record["match_user_rod"];
			long matchUserReel = (long)record["match_user_reel"];
			long matchUserFishline = (long)record["match_user_fishline"];
			string pvpState = (string)record["pvp_state"];
			long pvpLandingTime = (long)record["pvp_landing_time"];

			GameObject recordItem = NGUITools.AddChild(m_uiMyRecordGrid.gameObject, m_pvpBattleRecordPrefab);
			UISprite winSprite = Util.GetComponentInChildren<UISprite>(recordItem, "Sprite(Win)");
			UISprite loseSprite = Util.GetComponentInChildren<UISprite>(recordItem, "Sprite(Lose)");
			UISprite drawSprite = Util.GetComponentInChildren<UISprite>(recordItem, "Sprite(Draw)");
			winSprite.gameObject.SetActive(false);
			loseSprite.gameObject.SetActive(false);
			drawSprite.gameObject.SetActive(false);

			GameObject stateObject = null;
			string stateText = string.Empty;
			// Both win and youwin are shown with the win sprite. States are compared against the
			// enum names as strings.
			if (pvpState == Global.PvpStateType.win.ToString() || pvpState == Global.PvpStateType.youwin.ToString())
			{
				stateObject = winSprite.gameObject;
				stateText = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_02");
			}
			else if (pvpState == Global.PvpStateType.lose.ToString())
			{
				stateObject = loseSprite.gameObject;
				stateText = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_04");
			}
			else if (pvpState == Global.PvpStateType.draw.ToString())
			{
				stateObject = drawSprite.gameObject;
				stateText = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_08");
			}

			// An unrecognised state ends the loop. This record's item stays with all three sprites
			// hidden, and later records are not shown.
			if (stateObject == null)
			{
				break;
			}

			stateObject.SetActive(true);

			// The labels are looked up under the active state sprite, so the Win, Lose and Draw
			// subtrees each carry their own copy of these children.
			UITexture fishTexture = Util.GetComponentInChildren<UITexture>(stateObject, "Texture(Fish)");
			UILabel victoryLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(Victory)");
			UILabel matchUserNameLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(MatchUserName)");
			UILabel matchUserLevelLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(MatchUserLevel)");
			UILabel prizeLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(Prize)");
			UILabel recordTextLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(RecordText)");
			UILabel recordLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(Record)");
			UILabel prizeRewardLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(PrizeReward)");
			UIButton matchUserInfoButton = Util.GetComponentInChildren<UIButton>(stateObject, "Sprite(MatchUserInfo)");
			UILabel matchUserInfoLabel = Util.GetComponentInChildren<UILabel>(stateObject, "Label(MatchUserInfo)");

			matchUserInfoLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_12");
			victoryLabel.text = stateText;
			matchUserNameLabel.text = matchUserName;
			matchUserLevelLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + matchUserLevel.ToString();
			prizeLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_09");
			recordTextLabel.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_11") + " :";

			string recordText = "---";
			// A positive landing time is shown with the pvpsystem_16 text appended (for example 42
			// becomes "42" plus that text). Zero or a negative value shows "---".
			if (0L < pvpLandingTime)
			{
				recordText = pvpLandingTime.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_16");
			}
			recordLabel.text = recordText;

			string prizeRewardText = string.Empty;
			prizeRewardLabel.text = prizeRewardText;

			// The icon is found through fish grade, then fish. A missing grade or fish leaves the
			// prefab's default texture.
			TBFishGrade fishGrade = SingletonMonoBehaviour<TableManager>.Instance.GetFishGrade(fishGradeIdx);
			if (fishGrade != null)
			{
				TBFish fish = SingletonMonoBehaviour<TableManager>.Instance.GetFish(fishGrade.FishIdx);
				if (fish != null)
				{
					fishTexture.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadFishUIIcon(fish.Idx);
				}
			}

			EventDelegate.Add(matchUserInfoButton.onClick, OnMatchUserInfoClick);

			// The data is attached to the item root, which is an ancestor of the info button, so
			// GetComponentInParent in OnMatchUserInfoClick finds it.
			recordItem.AddComponent<UIPVPWorldData>();
			UIPVPWorldData worldData = recordItem.GetComponent<UIPVPWorldData>();
			worldData.m_matchUserName = matchUserName;
			worldData.m_matchUserLevel = matchUserLevel;
			worldData.m_pvpMatchUserRodEnchantIdx = matchUserRod;
			worldData.m_pvpMatchUserReelEnchantIdx = matchUserReel;
			worldData.m_pvpMatchUserFishlineIdx = matchUserFishline;
		}

		m_uiMyRecordGrid.Reposition();
		m_uiMyRecordPanel.GetComponent<UIScrollView>().ResetPosition();

		if (!m_isCheckRecordRePosition)
		{
			m_isCheckRecordRePosition = true;
		}
	}

	/// <summary>
	/// With m_maxPage 0, page 0 takes the first branch: Prev is disabled and Next is enabled.
	/// </summary>
	private void SetPVPWorldTopButton()
	{
		if (m_showPageCount == 0)
		{
			m_uiPrevButton.isEnabled = false;
			m_uiNextButton.isEnabled = true;
		}
		else if (m_showPageCount == m_maxPage)
		{
			m_uiPrevButton.isEnabled = true;
			m_uiNextButton.isEnabled = false;
		}
		else
		{
			m_uiPrevButton.isEnabled = true;
			m_uiNextButton.isEnabled = true;
		}
	}

	/// <summary>
	/// Clamps at 0 and sets the drag target to the same page. The coroutine's first step runs right
	/// away inside StartCoroutine and disables both buttons until the slide ends.
	/// </summary>
	public void OnPVPWorldPrevClick()
	{
		m_showPageCount--;
		if (m_showPageCount < 0)
		{
			m_showPageCount = 0;
		}
		m_dragPageCount = m_showPageCount;

		SetPVPWorldTopButton();
		SetPVPWorldName();

		float showPagePosition = m_pvpWorldPageList[m_showPageCount].transform.localPosition.x;
		StartCoroutine(coPrevPageMove(showPagePosition));
	}

	/// <summary>
	/// Each frame the panel moves 10% of the remaining distance. Mathf.Ceil lets a value that
	/// approaches from below reach the target within one unit. For example, a panel going from x
	/// -640 to 0 passes -576, -518.4 and so on, and stops after about 62 frames when x rises above
	/// -1. It then snaps exactly to the target.
	/// </summary>
	private IEnumerator coPrevPageMove(float showPagePosition)
	{
		SetDragingButton();
		while (true)
		{
			m_uiPVPWorldPanel.transform.localPosition = Vector3.Lerp(m_uiPVPWorldPanel.transform.localPosition, new Vector3(-showPagePosition, m_pvpWorldPanelPosY, 0f), 0.1f);
			m_uiPVPWorldPanel.clipOffset = Vector2.Lerp(m_uiPVPWorldPanel.clipOffset, new Vector2(showPagePosition, 0f), 0.1f);

			float prevPagePanelPosX = m_uiPVPWorldPanel.transform.localPosition.x;
			float prevPageOffsetPosX = m_uiPVPWorldPanel.clipOffset.x;
			if (-showPagePosition <= Mathf.Ceil(prevPagePanelPosX) || showPagePosition >= Mathf.Ceil(prevPageOffsetPosX))
			{
				m_uiPVPWorldPanel.transform.localPosition = new Vector3(-showPagePosition, m_pvpWorldPanelPosY, 0f);
				m_uiPVPWorldPanel.clipOffset = new Vector2(showPagePosition, 0f);
				break;
			}
			yield return null;
		}

		OnFinishedCallback();
		yield return null;
	}

	/// <summary>
	/// Clamps at m_maxPage. Otherwise this mirrors OnPVPWorldPrevClick.
	/// </summary>
	public void OnPVPWorldNextClick()
	{
		m_showPageCount++;
		if (m_showPageCount > m_maxPage)
		{
			m_showPageCount = m_maxPage;
		}
		m_dragPageCount = m_showPageCount;

		SetPVPWorldTopButton();
		SetPVPWorldName();

		float showPagePosition = m_pvpWorldPageList[m_showPageCount].transform.localPosition.x;
		StartCoroutine(coNextPageMove(showPagePosition));
	}

	/// <summary>
	/// This is the mirror of coPrevPageMove. Here the clip offset rises toward the target, so it is
	/// the offset check that fires. For example, going from 0 to 640, the loop stops once the
	/// offset passes 639.
	/// </summary>
	private IEnumerator coNextPageMove(float showPagePosition)
	{
		SetDragingButton();
		while (true)
		{
			m_uiPVPWorldPanel.transform.localPosition = Vector3.Lerp(m_uiPVPWorldPanel.transform.localPosition, new Vector3(-showPagePosition, m_pvpWorldPanelPosY, 0f), 0.1f);
			m_uiPVPWorldPanel.clipOffset = Vector2.Lerp(m_uiPVPWorldPanel.clipOffset, new Vector2(showPagePosition, 0f), 0.1f);

			float nextPagePanelPosX = m_uiPVPWorldPanel.transform.localPosition.x;
			float nextPageOffsetPosX = m_uiPVPWorldPanel.clipOffset.x;
			if (-showPagePosition >= Mathf.Ceil(nextPagePanelPosX) || showPagePosition <= Mathf.Ceil(nextPageOffsetPosX))
			{
				m_uiPVPWorldPanel.transform.localPosition = new Vector3(-showPagePosition, m_pvpWorldPanelPosY, 0f);
				m_uiPVPWorldPanel.clipOffset = new Vector2(showPagePosition, 0f);
				break;
			}
			yield return null;
		}

		OnFinishedCallback();
		yield return null;
	}

	public void OnPVPGuideClick()
	{
		Application.OpenURL(string.Empty);
	}

	/// <summary>
	/// Continues only when CheckPvpReady returns true. The current page is stored in PvpShowChannel
	/// so that SetMapPage restores it on return.
	/// </summary>
	public void OnPVPBattleEnterClick()
	{
		Transform buttonTransform = UIButton.current.transform;
		m_pvpWorldData = buttonTransform.GetComponent<UIPVPWorldData>();
		if (m_pvpWorldData != null)
		{
			bool isReady = CheckPvpReady(m_pvpWorldData);
			if (isReady)
			{
				SingletonMonoBehaviour<AppController>.Instance.GameMode = GameMode.Pvp;
				SingletonMonoBehaviour<AppController>.Instance.PvpIdx = m_pvpWorldData.m_pvpIdx;
				SingletonMonoBehaviour<AppController>.Instance.IsPvpGamePlay = true;
				SingletonMonoBehaviour<AppController>.Instance.PvpShowChannel = m_showPageCount;
				SingletonMonoBehaviour<AppController>.Instance.LoadLevel("PvpGame");
			}
		}
	}

	private bool CheckPvpReady(UIPVPWorldData uiPVPWorldData)
	{
		bool isReady = false;
		return isReady;
	}

	/// <summary>
	/// The popup receives the record's UIPVPWorldData under the key "match_user_data".
	/// </summary>
	public void OnMatchUserInfoClick()
	{
		m_userInfoPvpWorldData = UIButton.current.GetComponentInParent<UIPVPWorldData>();
		if (m_userInfoPvpWorldData != null)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("match_user_data", m_userInfoPvpWorldData);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(UIPVPMatchUserPopup)", data, null);
		}
	}

	/// <summary>
	/// Only the last character of the name is parsed. "PVPWorldPage3" gives 3, but "PVPWorldPage12"
	/// would give 2, so this works only for single-digit page indices.
	/// </summary>
	private void OnCenterCallback(GameObject gameObject)
	{
		if (gameObject == null)
		{
			return;
		}

		string pageName = gameObject.name;
		int nameLength = pageName.Length;
		m_dragPageCount = Convert.ToInt32(pageName.Substring(nameLength - 1, 1));
		SetDragPVPWorldName(m_dragPageCount);
		SetDragingButton();
	}

	/// <summary>
	/// Both buttons stay disabled during movement. OnFinishedCallback restores them through
	/// SetPVPWorldTopButton.
	/// </summary>
	private void SetDragingButton()
	{
		m_uiPrevButton.isEnabled = false;
		m_uiNextButton.isEnabled = false;
	}

	private void OnFinishedCallback()
	{
		m_showPageCount = m_dragPageCount;
		SetPVPWorldTopButton();
	}

	/// <summary>
	/// Removes each record whose pvp_battle_version_code is missing, 0 or not equal to 1, then
	/// writes the result back. For example, versions [1, missing, 0, 1] keep only the first and
	/// last records. If all records are removed, an empty string is stored. If the list was empty
	/// to begin with, the key is deleted.
	/// </summary>
	private void CheckBattleDataVersionCode()
	{
		string battleData = PlayerPrefs.GetString("pvp_battle_data_record");
		if (AppSettings.Instance.IsDebug)
		{
			Debug.Log("CheckBattleDataVersionCode start = " + battleData);
		}

		if (string.IsNullOrEmpty(battleData))
		{
			return;
		}

		IDictionary battleDic = (IDictionary)Json.Deserialize(battleData);
		IList recordList = (IList)battleDic["pvp_battle_record"];
		if (0 < recordList.Count)
		{
			// The loop walks backward so that RemoveAt only shifts entries that have already been
			// checked.
			for (int i = recordList.Count - 1; 0 <= i; i--)
			{
				IDictionary record = (IDictionary)recordList[i];
				long currentVersionCode = 1L;
				long savedVersionCode = 0L;
				if (record.Contains("pvp_battle_version_code"))
				{
					savedVersionCode = (long)record["pvp_battle_version_code"];
				}

				if (savedVersionCode == 0L || savedVersionCode != currentVersionCode)
				{
					recordList.RemoveAt(i);
				}
			}

			if (0 < recordList.Count)
			{
				// Only the "pvp_battle_record" key is written back, so any other top-level keys in
				// the stored JSON are dropped.
				string saveData = Json.Serialize(new Dictionary<string, object>() { { "pvp_battle_record", recordList } });
				if (AppSettings.Instance.IsDebug)
				{
					Debug.Log("CheckBattleDataVersionCode end = " + saveData);
				}
				PlayerPrefs.SetString("pvp_battle_data_record", saveData);
				PlayerPrefs.Save();
			}
			else
			{
				if (AppSettings.Instance.IsDebug)
				{
					Debug.Log("CheckBattleDataVersionCode end");
				}
				PlayerPrefs.SetString("pvp_battle_data_record", string.Empty);
				PlayerPrefs.Save();
			}
		}
		else
		{
			if (AppSettings.Instance.IsDebug)
			{
				Debug.Log("CheckBattleDataVersionCode end");
			}
			PlayerPrefs.DeleteKey("pvp_battle_data_record");
		}
	}
}
