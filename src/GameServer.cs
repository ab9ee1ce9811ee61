/*
 * Queues server requests and works through them one at a time from Update. Request and Login
 * append a RequestInfo, and each frame the head of m_requests goes to the PacketRequester that
 * Start picks from AppSettings, virtual or real. Requests leave the queue only through
 * removeRequest or ClearAll. Login also keeps its request so ReLogin can push it back to the
 * front, where ReLoginCallBack refreshes the admit code in every queued packet. An exception from
 * the requester drops the head request and offers to mail the error before quitting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zenderex;
using UnityEngine;

public class GameServer : SingletonMonoBehaviour<GameServer>
{
	/// <summary>
	/// One queued call with its packet, callback and flags; m_WWW is its web handle, which ReLogin
	/// and RetryRequest set back to null when the entry is reused.
	/// </summary>
	public class RequestInfo
	{
		public WWW m_WWW;

		public string m_Url;

		public IDictionary m_Packet;

		public bool m_isCallBackGameObject;

		public GameObject m_callbackGameObject;

		public OnRecvCallBack m_CallBack;

		public bool m_NotifyError;

		public bool m_ShowIndicator;

		/// <summary>
		/// A request made without a GameObject always counts as having a callback; otherwise both
		/// the object and the callback must be set. Unity's null check treats a destroyed
		/// GameObject as null, so a caller that has gone away yields false.
		/// </summary>
		public bool existCallBack()
		{
			if (!m_isCallBackGameObject)
			{
				return true;
			}
			if (null != m_callbackGameObject && m_CallBack != null)
			{
				return true;
			}
			CDebug.logFormat("Missing Test, {0}", "RequestInfo.callback is null");
			return false;
		}
	}

	public enum ServerEnvironment
	{
		Test,
		Review,
		Live
	}

	public delegate void OnRecvCallBack(IDictionary json);

	public delegate void OnRequestStartCallBack(bool showIndicator);

	public delegate void OnRequestEndCallBack();

	public delegate void OnRequestFailCallBack(string error);

	[SerializeField]
	private ServerEnvironment m_connectedServerEnvironment = ServerEnvironment.Review;

	[SerializeField]
	private string m_url = string.Empty;

	private List<RequestInfo> m_requests = new List<RequestInfo>();

	private string m_loginUrl;

	/// <summary>
	/// The last Login request, kept so ReLogin can resend it; it stays null until Login has run, so
	/// ReLogin needs Login first.
	/// </summary>
	private RequestInfo m_loginRequestInfo;

	private PacketRequester m_packetRequester;

	public static OnRequestFailCallBack onRequestWWWFailCallBack;

	public static OnRequestStartCallBack onRequestStartCallBack;

	public static OnRequestEndCallBack onRequestEndCallBack;

	public ServerEnvironment ConnectedServerEnvironment
	{
		get
		{
			return m_connectedServerEnvironment;
		}
		set
		{
			m_connectedServerEnvironment = value;
		}
	}

	public string Url
	{
		get
		{
			return m_url;
		}
		set
		{
			m_url = value;
		}
	}

	private void Start()
	{
		initPacketRequester();
	}

	private void initPacketRequester()
	{
		if (AppSettings.Instance.isVirtualServer)
		{
			m_packetRequester = new VirtualPacketRequester();
		}
		else
		{
			m_packetRequester = new RealPacketRequester();
		}
		m_packetRequester.initialize();
	}

	public void Login(string subUrl, IDictionary packet, GameObject callbackGameObject, OnRecvCallBack callBack, bool showIndicator = true)
	{
		CDebug.logFormat("Request {0}", subUrl);
		RequestInfo requestInfo = new RequestInfo();
		requestInfo.m_Url = subUrl;
		requestInfo.m_Packet = packet;
		requestInfo.m_isCallBackGameObject = ((null != callbackGameObject) ? true : false);
		requestInfo.m_callbackGameObject = callbackGameObject;
		requestInfo.m_CallBack = callBack;
		requestInfo.m_ShowIndicator = showIndicator;
		m_loginUrl = subUrl;
		m_loginRequestInfo = requestInfo;
		m_requests.Add(requestInfo);
	}

	public void ReLogin()
	{
		// The callback is swapped for ReLoginCallBack, so a resent login updates the session
		// instead of running the caller's original handler again.
		m_loginRequestInfo.m_Url = m_loginUrl;
		m_loginRequestInfo.m_WWW = null;
		m_loginRequestInfo.m_CallBack = ReLoginCallBack;
		m_requests.Insert(0, m_loginRequestInfo);
	}

	private void ReLoginCallBack(IDictionary json)
	{
		// The casts expect numbers in the parsed JSON to arrive as long; a failed code leaves
		// AppController and the queue untouched.
		long code = (long)json["code"];
		if (code != (long)NetTable.ResultInfo.success)
		{
			return;
		}
		SingletonMonoBehaviour<AppController>.Instance.UIdx = (long)json["uidx"];
		SingletonMonoBehaviour<AppController>.Instance.AdmitCode = (string)json["admit_code"];
		// Each queued packet that already carries an admit_code key gets the new code, so requests
		// waiting behind the relogin go out with the fresh value; packets without the key are left
		// alone.
		for (int i = 0; i < m_requests.Count; i++)
		{
			if (m_requests[i].m_Packet.Contains("admit_code"))
			{
				m_requests[i].m_Packet["admit_code"] = SingletonMonoBehaviour<AppController>.Instance.AdmitCode;
			}
		}
	}

	public void Request(string subUrl, IDictionary packet, GameObject callbackGameObject, OnRecvCallBack callBack, bool showIndicator = true)
	{
		CDebug.logFormat("Request {0}", subUrl);
		RequestInfo requestInfo = new RequestInfo();
		requestInfo.m_Url = subUrl;
		requestInfo.m_Packet = packet;
		requestInfo.m_isCallBackGameObject = ((null != callbackGameObject) ? true : false);
		requestInfo.m_callbackGameObject = callbackGameObject;
		requestInfo.m_CallBack = callBack;
		requestInfo.m_ShowIndicator = showIndicator;
		m_requests.Add(requestInfo);
	}

	public void Update()
	{
		if (m_requests.Count < 1)
		{
			return;
		}
		try
		{
			RequestInfo requestInfo = m_requests[0];
			m_packetRequester.update(this, requestInfo);
		}
		catch (Exception ex)
		{
			CDebug.errorFormat("exception {0}", ex.ToString());
			// The failing head request is removed before the message box opens, so the next frame
			// does not hit the same request again.
			removeRequest(m_requests[0]);
			showExceptionMessageBox(ex.ToString());
		}
	}

	private void showExceptionMessageBox(string exceptionData)
	{
		// Both buttons end the app; OK first opens a support mail that carries the exception text.
		UIMessageBoxController.DelegateOk delegateOk = delegate
		{
			CustomerMail customerMail = new CustomerMail();
			customerMail.sendExceptionData(exceptionData);
			quitApplication();
		};
		UIMessageBoxController.DelegateCancel delegateCancel = delegate
		{
			quitApplication();
		};
		string @string = SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_1008");
		string string2 = SingletonMonoBehaviour<TableManager>.Instance.GetString("server_error_exception");
		SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(@string, string2, base.gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
	}

	public void DownloadTexture(string url, UITexture targetTexture)
	{
		StartCoroutine(coDownloadTexture(url, targetTexture));
	}

	private void quitApplication()
	{
		Application.Quit();
	}

	private IEnumerator coDownloadTexture(string url, UITexture targetTexture)
	{
		// Empty URLs and the literal text "null" in any letter case are skipped; a download error
		// leaves the texture as it was.
		if (!string.IsNullOrEmpty(url) && url.ToLower() != "null")
		{
			WWW request = new WWW(url);
			yield return request;
			if (string.IsNullOrEmpty(request.error))
			{
				targetTexture.mainTexture = request.texture;
			}
		}
		yield return null;
	}

	public void RetryRequest()
	{
		// Acts only on the head request and only if its m_NotifyError flag is set; clearing the
		// flag and the web handle lets that same entry be worked again.
		if (m_requests.Count >= 1)
		{
			RequestInfo requestInfo = m_requests[0];
			if (requestInfo != null && requestInfo.m_NotifyError)
			{
				requestInfo.m_NotifyError = false;
				requestInfo.m_WWW = null;
			}
		}
	}

	public void ClearAll()
	{
		m_requests.Clear();
	}

	public void removeRequest(RequestInfo requestInfo)
	{
		m_requests.Remove(requestInfo);
	}
}
