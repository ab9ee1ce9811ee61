/*
 * Asks the player to confirm removing a friend and sends the rejection to the server.
 * CreateContents reads friend_data and ischeck_block from Intent. The OK button sends
 * FriendReject, and on success the popup records the removal, shows a toast and closes itself.
 * DestroyContents returns friend_remove, which the opener reads to learn whether the friend was
 * removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zenderex;
using Zenderex.Network;
using LanviZa;

public class UIFriendRemovePopupController : ViewController
{
	[SerializeField]
	private UIFriendsData		m_uiFriendsData;
	
	[SerializeField]
	public UILabel 				m_uiTitle;
	public UILabel				m_uiName;
	public UILabel 				m_uiMessage;
	public UILabel 				m_uiOk;
	public UILabel 				m_uiCancel;
	public GameObject 			m_uiBlock;
	
	private bool 				m_isCheckCreateContents			= true;
	private bool 				m_isCheckFriendRemove			= false;
	
	#region UNITY FUNCTION
	private void Start()
	{
		m_uiTitle.text 		= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_05");
		m_uiOk.text			= SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");
		m_uiCancel.text		= SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_04");
	}
	#endregion
	
	#region OVERRIDE FUNCTION
	/// <summary>
	/// 컨텐츠 생성
	/// </summary>
	public override void CreateContents()
	{
		if(Intent != null)
		{
			if(Intent.ContainsKey("friend_data"))
			{
				// ischeck_block is read without a key check, so any Intent carrying friend_data
				// must also carry it as a bool.
				m_uiBlock.SetActive((bool)Intent["ischeck_block"]);
				m_uiFriendsData				= (UIFriendsData)Intent["friend_data"];	
				
				SetFriendRemovePopup();
				
				// Clearing Intent keeps later CreateContents calls from applying the same data
				// again.
				Intent 						= null;
			}
		}
		
		
		if(!m_isCheckCreateContents)
		{		
			m_isCheckCreateContents	= true;
			return;
		}	
	}
	
	/// <summary>
	/// 컨텐츠 제거
	/// </summary>
	public override void DestroyContents()
	{
		Dictionary<string, object> intentReturn 	= new Dictionary<string, object>();
		// friend_remove is false unless FriendRejectCallBack received a success code.
		intentReturn.Add("friend_remove", m_isCheckFriendRemove);
		
		IntentReturn	= intentReturn;
	}
	#endregion	
	
	private void SetFriendRemovePopup()
	{
		string pfName						= m_uiFriendsData.m_pfName;
		
		m_uiName.text						= pfName ;
		m_uiMessage.text					= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_19");
	}
	
	#region
	#region EVENT
	/// <summary>
	/// 친구 거절 팝업 닫기
	/// </summary>
	public void OnFriendRemovePopupCloseClick()
	{	
		m_isCheckFriendRemove				= false;
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this); 
	}
	
	/// <summary>
	/// 친구 거절 확인
	/// </summary>
	public void OnFriendRemoveOkClick()
	{
		// Nothing is sent when no friend data was delivered.
		if(m_uiFriendsData != null)
		{
			long UIdx							= SingletonMonoBehaviour<AppController>.Instance.UIdx;
			string admitCode					= SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			long friendIdx						= m_uiFriendsData.m_friendIdx;
			
			Packet.FriendReject(UIdx, admitCode, friendIdx, gameObject, FriendRejectCallBack);
		}
	}
	
	/// <summary>
	/// 친구 거절 CALLBACK
	/// </summary>
	private void FriendRejectCallBack(IDictionary json)
	{
		
		long code 							= (long)json["code"];
		
		if(code == (long)NetTable.ResultInfo.success)
		{
			// The flag is set before the popup is removed, so the return built in DestroyContents
			// reports true; on any error code the popup stays open.
			m_isCheckFriendRemove			= true;
			string message					= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_20");
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(message);
			SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this); 
		}
		else
		{
			SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
		}
	}
	#endregion
	#endregion
}
