/*
 * Shows a contest's ranking screen. The header and the player's own rank come from a
 * UIContestRankData passed in through the Intent under "contest_rank_data", and the ranked list is
 * built by instantiating one row prefab per entry. CreateContents drives SetMyRank and then
 * SetContestRank, unless a one-shot skip flag is set. Each row carries a UIFriendsData holding
 * that entry's user index, which the friend-request click reads back from the pressed button's
 * parents before sending the request packet. DestroyContents hands back whether the view was
 * closed with its close button.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Text;

public class UIContestRankController : ViewController
{
	//--------------------------------------------------------------------------------------------
	// 선언부
	//--------------------------------------------------------------------------------------------
	
	[SerializeField]
	private UIContestRankData		m_uiContestRankData;
	[SerializeField]
	private UIFriendsData			m_uiFriendsData;
	
	public	UILabel					m_uiTitle;				// 대회 이름
	public	UILabel					m_uiLevelLimit;			// 레벨 제한
	public	UILabel					m_uiContestTime;		// 대회 시간
	
	public	UILabel					m_uiMyRank;
	public	UISprite				m_uiSpriteRank;			// 순위
	public	UILabel					m_uiLabelRank;			// 순위
	public	UITexture				m_userImage;			// 사용자 이미지
	public	UISprite				m_defaultImage;			// 디폴트 이미지
	public	UILabel					m_uiUserName;			// 사용자 이름
	public	UILabel					m_uiuserLevel;			// 사용자 레벨
	public	UILabel					m_uiValueCount;			// 잡은 수 OR 사이즈
	public	GameObject				m_contestRankPrefab;
	public	UIScrollView			m_uiContestRankPanel;
	public	UIGrid					m_uiContestRankGrid;
	
	/// <summary>
	/// Prefix for medal sprite names; a rank number is appended to it, so rank 2 gives
	/// "icon_medal_02".
	/// </summary>
	private string					m_rankSpriteName		= "icon_medal_0";
	
	private UIButton				m_currentButton;
	
	public	GameObject				m_contestRankBlock;		// UI Block
	
	private bool					m_isCheckSever;
	
	/// <summary>
	/// Starts true. The friend-request click sets it false, so the next CreateContents call returns
	/// before rebuilding, and that call sets it back to true.
	/// </summary>
	private bool					m_isCheckCreateContents	= true;
	
	/// <summary>
	/// Set only by the close button; DestroyContents reports it under "check_return".
	/// </summary>
	private bool					m_isCheckIntentReturn;
	
	//--------------------------------------------------------------------------------------------
	// 초기화
	//--------------------------------------------------------------------------------------------
	
	public override void CreateContents()
	{
		m_contestRankBlock.SetActive(true);
		
		if (Intent != null)
		{
			// The data is taken and the Intent cleared before the skip checks below, so even a
			// skipped call picks up new data and the same Intent is not read twice.
			if (Intent.ContainsKey("contest_rank_data"))
			{
				m_uiContestRankData	= (UIContestRankData)Intent["contest_rank_data"];
				
				Intent				= null;
			}
		}
		
		if (m_isCheckCreateContents == false)
		{
			m_isCheckCreateContents	= true;
			return;
		}
		
		if (m_isCheckSever == true)
		{
			m_isCheckSever 			= false;
			return;
		}
		
		SetMyRank();
		SetContestRank();
	}
	
	public override void DestroyContents()
	{
		// A fresh dictionary is built on each destroy, so "check_return" is false unless the close
		// button has run; CheckPopupCallBack in the cash controller reads the same key.
		Dictionary<string, object> dic = new Dictionary<string, object>();;
		
		dic.Add("check_return", m_isCheckIntentReturn);
		
		IntentReturn = dic;
	}
	
	private void SetMyRank()
	{
		string contestType = string.Empty;
		// Only "many" and "max" add a parenthesised type label to the title; any other type leaves
		// the contest name as it is.
		if (m_uiContestRankData.m_contestType == "many")
		{
			contestType = "(" + SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_type_min_01") + ")";
		}
		else if (m_uiContestRankData.m_contestType == "max")
		{
			contestType = "(" + SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_type_max_01") + ")";
		}
		
		m_uiTitle.text			= m_uiContestRankData.m_contestName + contestType;
		m_uiLevelLimit.text 	= m_uiContestRankData.m_levelLimit;
		m_uiContestTime.text	= m_uiContestRankData.m_time;
		
		// An empty profile image address shows the default sprite; otherwise the texture is
		// downloaded into m_userImage.
		if (string.IsNullOrEmpty(SingletonMonoBehaviour<AppController>.Instance.PFImg) == true)
		{
			m_defaultImage.gameObject.SetActive(true);
			m_userImage.gameObject.SetActive(false);
		}
		else
		{
			m_defaultImage.gameObject.SetActive(false);
			m_userImage.gameObject.SetActive(true);
			SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(SingletonMonoBehaviour<AppController>.Instance.PFImg, m_userImage);
		}
		
		m_uiMyRank.text			= SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_ui_myrank_01");
		
		m_uiUserName.text		= SingletonMonoBehaviour<AppController>.Instance.PFName;
		
		m_uiuserLevel.text		= SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + SingletonMonoBehaviour<AppController>.Instance.Level.ToString();
		
		long myRank				= m_uiContestRankData.m_meRank;
		
		string valueCount = string.Empty;
		// A rank of zero or below shows the fixed table string instead of a value. The count or
		// the size is used only for a positive rank, and a type other than "many" or "max" leaves
		// the label empty.
		if (myRank <= 0)
		{
			valueCount = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_result_succes_11");
		}
		else if (m_uiContestRankData.m_contestType == "many")
		{
			valueCount = m_uiContestRankData.m_meCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_nowcatch_01");
		}
		else if (m_uiContestRankData.m_contestType == "max")
		{
			valueCount = Util.fishSizeToStandardUnit( m_uiContestRankData.m_meSize );
		}
		
		m_uiValueCount.text = valueCount;
		
		// Rank -1 shows "-", ranks 1 to 3 show a medal sprite built from the prefix, and every
		// other value, including 0 and other negatives, is printed as a number; for example, rank
		// 3 uses "icon_medal_03" and rank 12 shows "12".
		if (myRank == -1)
		{
			m_uiSpriteRank.gameObject.SetActive(false);
			m_uiLabelRank.gameObject.SetActive(true);
			
			m_uiLabelRank.text = "-";
		}
		else if (myRank == 1)
		{
			m_uiSpriteRank.gameObject.SetActive(true);
			m_uiLabelRank.gameObject.SetActive(false);
			
			m_uiSpriteRank.spriteName = m_rankSpriteName + myRank.ToString();
		}
		else if (myRank == 2)
		{
			m_uiSpriteRank.gameObject.SetActive(true);
			m_uiLabelRank.gameObject.SetActive(false);
			
			m_uiSpriteRank.spriteName = m_rankSpriteName + myRank.ToString();
		}
		else if (myRank == 3)
		{
			m_uiSpriteRank.gameObject.SetActive(true);
			m_uiLabelRank.gameObject.SetActive(false);
			
			m_uiSpriteRank.spriteName = m_rankSpriteName + myRank.ToString();
		}
		else
		{
			m_uiSpriteRank.gameObject.SetActive(false);
			m_uiLabelRank.gameObject.SetActive(true);
			
			m_uiLabelRank.text = m_uiContestRankData.m_meRank.ToString();
		}
	}
	
	//--------------------------------------------------------------------------------------------
	// 대회 대표 리스트 정보 세팅
	//--------------------------------------------------------------------------------------------
	private void SetContestRank()
	{
		// Old rows are destroyed first, so repeated calls don't stack duplicate rows.
		Util.DestroyChildAll(m_uiContestRankGrid.transform);
		
		List<UIContestRankData.ContestResultRank> contestList	= m_uiContestRankData.m_contestRankList;
		
		// With an empty list no rows are made, but the grid is still repositioned below.
		if (0 < contestList.Count)
		{
			for (int i = 0; i < contestList.Count; ++i)
			{
				UIContestRankData.ContestResultRank contestResultRank = contestList[i];
				
				long	userIdx		= contestResultRank.UserIdx;
				string	userNick	= contestResultRank.PfName;
				string	userImage	= contestResultRank.PfImg;
				long	userLevel	= contestResultRank.Level;
				long	userSize	= contestResultRank.Size;
				long	userCount	= contestResultRank.Count;
				
				// Each row is a child of the grid; the lookups below only work while the prefab's
				// child object names match these strings.
				GameObject contestInfo = NGUITools.AddChild(m_uiContestRankGrid.gameObject, m_contestRankPrefab);
				
				UISprite			uiRankSprite		= Util.GetComponentInChildren<UISprite>( contestInfo, "Sprite(Rank)" );
				UITexture			uiUserTexture		= Util.GetComponentInChildren<UITexture>( contestInfo, "Texture(UserImage)" );
				UISprite			uiDefaultSprite		= Util.GetComponentInChildren<UISprite>( contestInfo, "Sprite(DefaultImage)" );
				UILabel				uiUserName			= Util.GetComponentInChildren<UILabel>( contestInfo, "Label(UserName)" );
				UILabel				uiUserLevel			= Util.GetComponentInChildren<UILabel>( contestInfo, "Label(UserLevel)" );
				UILabel				uiValueCount		= Util.GetComponentInChildren<UILabel>( contestInfo, "Label(ValueCount)" );
				UIButton			uiRequestButton		= Util.GetComponentInChildren<UIButton>( contestInfo, "Sprite(FriendRequest)" );
				UILabel				uiRequestLabel		= Util.GetComponentInChildren<UILabel>( contestInfo, "Label(FriendRequest)" );
				
				
				// List position decides the medal sprite: index 0 gets "icon_medal_01", so rows
				// show in the order the list arrives.
				uiRankSprite.spriteName = m_rankSpriteName + (i + 1).ToString();
				
				if (string.IsNullOrEmpty(userImage) == true)
				{
					uiDefaultSprite.gameObject.SetActive(true);
					uiUserTexture.gameObject.SetActive(false);
				}
				else
				{
					uiDefaultSprite.gameObject.SetActive(false);
					uiUserTexture.gameObject.SetActive(true);
					
					SingletonMonoBehaviour<GameServer>.Instance.DownloadTexture(userImage, uiUserTexture);
				}
				
				uiUserName.text		= userNick;
				uiUserLevel.text	= SingletonMonoBehaviour<TableManager>.Instance.GetString("common_level_text") + userLevel.ToString();
				
				string valueText	= string.Empty;	
				if (m_uiContestRankData.m_contestType == "many")
				{
					valueText 		= userCount + SingletonMonoBehaviour<TableManager>.Instance.GetString("contest_nowcatch_01");
				}
				else if (m_uiContestRankData.m_contestType == "max")
				{
					valueText 		= Util.fishSizeToStandardUnit(userSize);
				}
				
				uiValueCount.text	= valueText;
				
				uiRequestLabel.text	= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_07");
				
				// Every row's button shares one handler, which tells rows apart through the
				// UIFriendsData added below rather than through a captured value.
				EventDelegate.Add(uiRequestButton.onClick, OnContestFriendRequestClick);
				
				// 자기 자신은 친구 요청 비활성화
				if (userIdx == SingletonMonoBehaviour<AppController>.Instance.UIdx)
				{
					uiRequestButton.isEnabled = false;
				}
				
				// The component sits on the row root, a parent of the button, so
				// GetComponentInParent in OnContestFriendRequestClick finds this userIdx.
				contestInfo.AddComponent<UIFriendsData>();
				UIFriendsData uiFriendsData	= contestInfo.GetComponent<UIFriendsData>();
				
				uiFriendsData.m_friendIdx = userIdx;
			}
		}
		
		// Repositioning runs once after all rows exist, and then the scroll view is reset to its
		// start.
		m_uiContestRankGrid.Reposition();
		m_uiContestRankPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	//--------------------------------------------------------------------------------------------
	// 닫기 버튼
	//--------------------------------------------------------------------------------------------
	public void OnContestRankCloseClick()
	{
		// Set before the view is removed, so the value is already in place when DestroyContents
		// builds the return dictionary.
		m_isCheckIntentReturn = true;
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}
	
	//--------------------------------------------------------------------------------------------
	// 친구 요청 버튼 클릭
	//--------------------------------------------------------------------------------------------
	public void OnContestFriendRequestClick()
	{
		// UIButton.current is the button whose click is being handled; its row's UIFriendsData
		// gives the target user.
		UIFriendsData uiFriendsData	= UIButton.current.GetComponentInParent<UIFriendsData>();
		
		m_uiFriendsData				= uiFriendsData;
		
		// Arms the one-shot skip, so the next CreateContents call returns before SetContestRank,
		// which would otherwise recreate every row with an enabled button.
		m_isCheckCreateContents		= false;
		
		// 클릭 비활성화
		UIButton.current.isEnabled	= false;
		
		// If no UIFriendsData is found, the button stays disabled and no request is sent.
		if (m_uiFriendsData != null)
		{
			long	uIdx		= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string	admitCode	= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long	friendIdx 	= m_uiFriendsData.m_friendIdx;
			
			// The request carries the player's index and admit code plus the target index; the
			// reply arrives in ContestFriendRequestCallBack.
			Zenderex.Network.Packet.FriendRequest(uIdx,
    		                                      admitCode,
    		                                      friendIdx,
    		                                      gameObject,
    		                                      ContestFriendRequestCallBack);
		}
	}
	
	//--------------------------------------------------------------------------------------------
	// 친구 요청 CallBack
	//--------------------------------------------------------------------------------------------
	private void ContestFriendRequestCallBack (IDictionary json)
	{
		// Only the success code shows the toast; any other code goes to the shared error handler.
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success)
		{
			string userName	= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_text_02");
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(userName, Global.ToastType.toast_default, 1f, 0, null);
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}
}
