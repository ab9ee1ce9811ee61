/*
 * Sends a typed coupon code to the server and, on a success reply, closes this view and passes the
 * reply to requestAllGifts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UICouponController : ViewController {

	public UIInput m_input;

	public void OnClickClose()
	{
		SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
	}

	public void OnClickOk()
	{
		// An empty field sends nothing.
		if ( string.IsNullOrEmpty( m_input.value ) )
		{
			return;
		}

		long uIdx = SingletonMonoBehaviour<AppController>.Instance.UIdx;
		string admitCode = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
		
		Zenderex.Network.Packet.Coupon( uIdx
		                              ,admitCode
		                              ,m_input.value
		                              ,gameObject
		                              ,CouponCallBack);
	}
	
	private void CouponCallBack (IDictionary json)
	{
		long code = (long)json["code"];
		
		if (code == (long)NetTable.ResultInfo.success)
		{
			// The view is closed first, then the reply and the "coupon_02" text go to
			// requestAllGifts; a failing code leaves the view open.
			OnClickClose();
			SingletonMonoBehaviour<ViewControllerManager>.Instance.requestAllGifts(json, SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("coupon_02"));
		}
		else
		{
			AppController.Instance.DefaultErrorHandler(json);
		}
	}
}
