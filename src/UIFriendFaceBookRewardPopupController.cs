/*
 * Shows the Facebook friend-invite reward tiers and lets the player claim the ones they have
 * reached. CreateContents disables the buttons and asks the server which rewards were already
 * taken. FaceBookCheckCallback stores those in m_receiveRewardList, and SetFaceBookReward then
 * fills each slot from the table and enables only the claimable ones. A button click is mapped to
 * a tier index, CheckRaceBookReward sends the claim, and on success FaceBookRewardCallback reruns
 * CreateContents to refresh the slots. Slot objects and m_buttonList are matched by position, with
 * position i standing for table tier i + 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenderex;
using Zenderex.Network;
using LanviZa;

public class UIFriendFaceBookRewardPopupController : ViewController
{	
	[SerializeField]
	public UILabel							m_uiTitle;
	public UILabel							m_uiMessage;
	public UILabel							m_cancel;
	
	[SerializeField]
	public List<GameObject>					m_rewardGameObject;
	[SerializeField]
	public List<UIButton> 					m_buttonList;
	
	private List<long> 						m_receiveRewardList				= new List<long>();
	
	private bool							m_isCheckCreateContents			= true;
	private bool 							m_isCheckIntentReturn			= false;
	
	private static UIMessageBoxController.DelegateOk btg;
	
	#region UNITY FUNCTION
	private void Start()
	{
		m_uiTitle.text 		= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_12");
		m_uiMessage.text 	= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_text_05");
		m_cancel.text       = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");
	}
	#endregion
	
	#region OVERRIDE FUNCTION
	/// <summary>
	/// 컨텐츠 생성
	/// </summary>
	public override void CreateContents()
	{
		// When the flag is false, this call only resets it to true and skips the refresh this one
		// time.
		if(!m_isCheckCreateContents)
		{
			m_isCheckCreateContents = true;
			return;
		}		
		
		// 페이스북 버튼 비활성화
		DefaultButton();
		
		// 페이스북 보상 요청(이전에 보상을 받았는지 체크)
		long UIdx 				= SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode 		= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		// The buttons stay disabled until this request's callback runs SetFaceBookReward.
		Packet.FaceBookCheck(UIdx, admitCode, gameObject, FaceBookCheckCallback);
	}
	
	/// <summary>
	/// 컨텐츠 제거
	/// </summary>
	public override void DestroyContents()
	{
		// Hands m_isCheckIntentReturn back through IntentReturn under the key facebook_reward.
		Dictionary<string, object> intentReturn 	= new Dictionary<string, object>();
		intentReturn.Add("facebook_reward", m_isCheckIntentReturn);
		IntentReturn	= intentReturn;
	}
	#endregion
	
	#region FACEBOOKREWARD CHECK + CALLBACK
	/// <summary>
	/// 페이스북 보상 체크 콜백
	/// </summary>
	private void FaceBookCheckCallback(IDictionary json)
	{		
		// The callback goes on to SetFaceBookReward on either branch, so after an error the slots
		// are still drawn from whatever m_receiveRewardList already holds.
		long code 		= (long)json["code"];
		
		if((long)NetTable.ResultInfo.success == code)
		{
			IList rewarded		= (IList)json["rewarded"];
			SetReceiveRewardList(rewarded);
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
		
		// 보상 셋
		SetFaceBookReward();
	}
	
	/// <summary>
	/// 페이스북 버튼 비활성화 함수
	/// </summary>
	private void DefaultButton()
	{
		// Sets both the visual state and isEnabled, so each button both looks and acts disabled.
		for(int i = 0; i < m_buttonList.Count; i++)
		{
			m_buttonList[i].SetState(UIButtonColor.State.Disabled, true);
			m_buttonList[i].isEnabled			= false;
		}
	}
	
	/// <summary>
	/// 페이스북 보상 수령 받은 리스트
	/// </summary>
	private void SetReceiveRewardList(IList rewarded)
	{
		// Each entry is cast to long, so the server list must hold integer values; they are
		// appended to whatever the list already contains.
		if(rewarded.Count > 0)
		{
			for(int i = 0; i < rewarded.Count; i++)
			{	
				m_receiveRewardList.Add((long)rewarded[i]);
			}
		}
	}
	#endregion
	
	#region FACEBOOKREWARD SET
	/// <summary>
	/// 페이스북 보상
	/// </summary>
	private void SetFaceBookReward()
	{
		// 페이스북 친구 정보
		long friendCount					= -1;

		// friendCount stays -1 unless Facebook is the active social type and the player is logged
		// in, so any tier needing zero or more friends stays locked.
		if(SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsActiveType(typeof(SocialFaceBook)) && SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin)
			friendCount	= SingletonMonoBehaviour<SocialFriendsManager>.Instance.InstalledFriends().Count;

		for(int i = 0; i < m_rewardGameObject.Count; i++)
		{
			UILabel friendCountLabel, rewardCountLabel;
            UITexture icon;
			
			// 친구 수
			friendCountLabel				= Util.GetComponentInChildren<UILabel>(m_rewardGameObject[i], "Label(FriendCount)");
			rewardCountLabel				= Util.GetComponentInChildren<UILabel>(m_rewardGameObject[i], "Label(Count)");
			icon							= Util.GetComponentInChildren<UITexture>(m_rewardGameObject[i], "Texture(Icon)");
			
			string friendText				= string.Empty;
			string rewardText				= string.Empty;
			
			// Slot i reads table tier i + 1; a missing tier leaves both labels empty, the button
			// disabled and the icon unchanged.
			long compareIdx					= i + 1;
			long compareFriendCount			= 0;
			bool isAcquireReward			= false;
			
			TBFaceBookReward faceBookReward = SingletonMonoBehaviour<TableManager>.Instance.GetFaceBookReward(compareIdx);
			
			if(faceBookReward != null)
			{
				compareFriendCount		= faceBookReward.FriendCount;
				friendText				= faceBookReward.FriendCount + SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_02");;
				rewardText				= "x " + Util.GetComma(faceBookReward.RewardCount);
				
                icon.mainTexture        = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(faceBookReward.RewardType, faceBookReward.RewardIdx);
                icon.color              = Color.gray;
				
				// Example: with 12 installed friends and a tier needing 10, the icon turns white
				// and the button is enabled, unless 10 appears in m_receiveRewardList.
				if(friendCount >= compareFriendCount)
				{
					isAcquireReward			= true;
                    icon.color				= Color.white;
				
					if(m_receiveRewardList.Count > 0)
					{
						for(int j = 0; j < m_receiveRewardList.Count; j++)
						{
							long faceBookIdx	= m_receiveRewardList[j];
							
							// Received entries are compared with the tier's FriendCount, not its
							// index, so a match greys the icon again and keeps the button
							// disabled.
							if(compareFriendCount == faceBookIdx)
							{
                                icon.color      = Color.gray;
								isAcquireReward = false;
							}
						}
					}
				}
			}
			
			friendCountLabel.text				= friendText;
			rewardCountLabel.text				= rewardText;
			// m_buttonList[i] pairs with slot i, so the button list must be at least as long as
			// m_rewardGameObject.
			m_buttonList[i].isEnabled			= isAcquireReward;
		}
	}

	#endregion
	
	#region SendReward + CALLBACK
	#region EVENT
	/// <summary>
	/// 페이스북 닫기 버튼
	/// </summary>
	public void OnFriendFaceBookRewardPopupCloseClick()
	{
		m_isCheckIntentReturn			= false;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this); 
	}
	
	/// <summary>
	/// 보상 버튼
	/// </summary>
	public void OnFaceBookRewardClick()
	{
		Transform trans					= UIButton.current.transform;
		bool compareBool				= false;
		long compareReward				= 0;
		
		if(trans != null)
		{
			// The clicked button is found by GameObject name; if several buttons share a name the
			// last match wins, and its position plus one becomes the tier.
			string name					= trans.name;
			
			for(int i = 0; i < m_buttonList.Count; i++)
			{
				string aName			= m_buttonList[i].name;
				
				if(name == aName)
				{
					compareBool			= true;
					compareReward		= i + 1; 
				}
			}
		}		
		
		CheckRaceBookReward(compareBool, compareReward);		
	}
	#endregion
	
	#region FUNCTION
	/// <summary>
	/// 페이스북 보상 체크
	/// </summary>
	private void CheckRaceBookReward(bool compareBool, long compareReward)
	{
		// A click that matched no button, or an index below one, sends nothing.
		if(!compareBool || compareReward <= 0)
			return;
		
		TBFaceBookReward faceBookReward		= SingletonMonoBehaviour<TableManager>.Instance.GetFaceBookReward(compareReward);
		
		if(faceBookReward != null)
		{
			long friendCount				= faceBookReward.FriendCount;
			long UIdx						= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode				= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			
			// The claim is sent with the tier's FriendCount rather than its index.
			Packet.FaceBookReward(UIdx, admitCode, friendCount, gameObject, FaceBookRewardCallback);
		}
	}
	
	/// <summary>
	/// 팹이스북 보상 수령 콜백
	/// </summary>
	private void FaceBookRewardCallback(IDictionary json)
	{		
		long code 						= (long)json["code"];
		
		if(code == (long)NetTable.ResultInfo.success)
		{
			// Rerunning CreateContents fetches the received list again and redraws every slot.
			CreateContents();
			
			string message				= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_text_07");
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
		}
		else if(code == (long)eServerError.ERR_REWARD_ALREADY_PAID)
		{
			string title				= SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
			string message				= SingletonMonoBehaviour<TableManager>.Instance.GetString("facebook_reward_01");
			
			// Confirming the message only sets IsCheckDontCreateContents on the view manager,
			// which acts on that flag.
			UIMessageBoxController.DelegateOk onOk		= delegate() 
			{
				SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents	= true;
			};
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, onOk);
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	#endregion
	#endregion
}
