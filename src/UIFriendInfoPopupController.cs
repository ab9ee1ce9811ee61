/*
 * Shows a friend's name and level in a popup and, for an existing friend, offers removal through a
 * second popup. CreateContents takes friend_data and type_data from Intent, fills the view and
 * clears Intent so the data is applied once. A confirmed removal comes back through
 * FriendRemovePopupCallBack, which sets check_return to true and closes this popup so its opener
 * learns of the removal.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenderex;
using LanviZa;

public class UIFriendInfoPopupController : ViewController
{	
	[SerializeField]
	private UIFriendsData		m_uiFriendsData;
	
	[SerializeField]
	public UILabel				m_uiTitle;
	public UILabel				m_uiName;
	public UILabel				m_uiLevel;	
	
	public GameObject 			m_friendInfoReject;
	public GameObject			m_friendInfo;
	
	private string 				m_typeData						= string.Empty;
	
	private bool				m_isCheckCreateContents			= true;
	
	private bool 				m_isCheckIntentReturn			= false;
	
	#region UNITY FUNCTION
	private void Start()
	{
		m_uiTitle.text 		= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_17");
	}
	#endregion
	
	#region FRIEND REMOVE
	private void FriendRemovePopupCallBack(Dictionary<string, object> dic)
	{
		// The dictionary is the removal popup's return, where friend_remove is true only after the
		// server accepted the rejection; a false or missing value leaves this popup open.
		if(dic != null &&dic.ContainsKey("friend_remove"))
		{
			bool isRemove = (bool)dic["friend_remove"];
			
			if(isRemove)
			{
				m_isCheckIntentReturn			= true;
				SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this); 
			}
		}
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
			// Both keys must be present; if only one is there, nothing is read and Intent is kept.
			if(Intent.ContainsKey("friend_data") && Intent.ContainsKey("type_data"))
			{
				m_uiFriendsData		= (UIFriendsData)Intent["friend_data"];
				m_typeData			= (string)Intent["type_data"];
				
				SetFriendInfoPopup(m_typeData);
				
				Intent 				= null;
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
		intentReturn.Add("check_return", m_isCheckIntentReturn);
		IntentReturn	= intentReturn;
	}
	#endregion
	
	/// <summary>
	/// typeData picks the section: myfriend shows the removal panel, recommend shows the plain info
	/// panel, and any other value leaves both panels as they were while still setting name and
	/// level.
	/// </summary>
	private void SetFriendInfoPopup(string typeData)
	{
		long level							= m_uiFriendsData.m_level;
		string pfName						= m_uiFriendsData.m_pfName;
		
		m_uiName.text						= pfName;
		m_uiLevel.text						= level.ToString();
		
		if(typeData == "myfriend")
		{
			m_friendInfoReject.SetActive(true);
			m_friendInfo.SetActive(false);
			
			UILabel rejectCountLabel		= Util.GetComponentInChildren<UILabel>(m_friendInfoReject, "Label(Reject)");
			UILabel rejectCloseLabel		= Util.GetComponentInChildren<UILabel>(m_friendInfoReject, "Label(RejectClose)");
			rejectCountLabel.text			= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_05");
			rejectCloseLabel.text			= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_18");
		}
		else if(typeData == "recommend")
		{
			m_friendInfoReject.SetActive(false);
			m_friendInfo.SetActive(true);
			
			UILabel infoCountLabel			= Util.GetComponentInChildren<UILabel>(m_friendInfo, "Label(InfoClose)");
			infoCountLabel.text				= SingletonMonoBehaviour<TableManager>.Instance.GetString("friend_ui_18");
		}
	}
	
	#region
	#region EVENT
	/// <summary>
	/// 친구 상세보기 팝업창 닫기
	/// </summary>
	public void OnFriendInfoPopupCloseClick()
	{	
		// 인텐트 초기화
		m_isCheckIntentReturn			= false;		
		
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this); 
	}
	
	/// <summary>
	/// 친구 거절 팝업창 열기
	/// </summary>
	public void OnFriendRemovePopupOpenClick()
	{
		if(m_uiFriendsData != null)
		{
			Dictionary<string, object> intent	= new Dictionary<string, object>();
			
			intent.Add("friend_data" , m_uiFriendsData);
			// ischeck_block false tells the removal popup to hide its block element.
			intent.Add("ischeck_block", false);
			
			SingletonMonoBehaviour<ViewControllerManager>.Instance.CreateViewController("Panel(FriendRemovePopup)", intent, FriendRemovePopupCallBack);
		}	
	}
	#endregion
	#endregion
}
