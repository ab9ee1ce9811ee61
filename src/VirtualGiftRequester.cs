/*
 * Claims all pending gifts in one server call and reacts to the reply. On success it plays a
 * sound, shows the stored toast once, hands the reply to AppController and refreshes the cash
 * display. If the bag is full it offers to open the bag panel, and other errors go to the default
 * handler. The toast text and result callback wait in fields between request and receiveCallback,
 * so a second request made before the first reply replaces them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenderex.Network;

public class VirtualGiftRequester
{
	private string m_toastMessage=null;
	private Action<bool> m_resultCallBack=null;
	
	/// <summary>
	/// Both fields are overwritten here, so each request must get its own reply before the next
	/// request for the right toast and callback to be used.
	/// </summary>
	public void request( string toastMessage, Action<bool> resultCallBack=null )
	{
		m_toastMessage = toastMessage;
		m_resultCallBack = resultCallBack;
		
		long uidx		= AppController.Instance.UIdx;
		string admitCode= AppController.Instance.AdmitCode;	
		Packet.GiftReceiveAll( uidx, admitCode, null, receiveCallback );
	}
	
	void receiveCallback( IDictionary json )
	{
		long code = (long)json["code"];
		
		if ( code == Code._1000_OK )
		{
			if ( !String.IsNullOrEmpty(m_toastMessage) )
			{
				SoundManager.Instance.PlayOneShot("item_get");
				ViewControllerManager.Instance.ShowToast( m_toastMessage, Global.ToastType.toast_default, 2f );
				m_toastMessage = null;
			}
			AppController.Instance.RecvGiftReceiveAll( json );
			ViewControllerManager.Instance.UpdateCash();
			if ( null != m_resultCallBack ) m_resultCallBack( true );
			// The callback is cleared after it runs so that a repeated reply cannot fire it twice.
			m_resultCallBack = null;
		}
		else
		{
			if ( code == (long)eServerError.ERR_NOT_ENOUGH_BAG_SIZE )
			{
				GoBagSizeExtend();
			}
			else
			{
				AppController.Instance.DefaultErrorHandler( json );
			}
			if ( null != m_resultCallBack ) m_resultCallBack( false );
			m_resultCallBack = null;
		}
	}
	
	void GoBagSizeExtend()
	{
		string title	= TableManager.Instance.GetString( "ingame_ui_ready_05" );
		string message	= TableManager.Instance.GetString( "store_button_01_popup_06" );
		
		UIMessageBoxController.DelegateOk onOk = () =>
		{
			ViewControllerManager.Instance.IsCheckDontCreateContents = true;
			Dictionary<string, object> intent = new Dictionary<string, object>();
			intent.Add( "message_check_extend", true );
			ViewControllerManager.Instance.CreateViewController( "Panel(UIMyBag)", intent, CheckPopupCallBack );
		};
		UIMessageBoxController.DelegateCancel onCancel = () => {};
		
		ViewControllerManager.Instance.ShowMessageBox( title, message, null, onOk, onCancel, Global.MessageBoxType.message_default, 0, 0, "Panel(MessageBox)" );
	}
	
	void CheckPopupCallBack( Dictionary<string, object> dic )
	{
	}
}
