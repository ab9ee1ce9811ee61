/*
 * Sends game requests to the remote server and hands the parsed replies back. GameServer calls
 * update again and again for one pending request. RealPacketRequester keeps that request's
 * progress in requestInfo.m_WWW: null means the packet still has to be built and posted, an
 * unfinished WWW means wait, and a finished one is handled. Outcomes go out through GameServer's
 * static callbacks and its removeRequest and ReLogin methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
public abstract class PacketRequester
{
    /// <summary>
    /// Called repeatedly for the same pending request, and each call moves it on by at most one
    /// step, so an implementation must keep the request's progress between calls.
    /// </summary>
    public abstract void update( GameServer gameServer , GameServer.RequestInfo requestInfo );
    
    /// <summary>
    /// Optional setup hook that does nothing here; VirtualPacketRequester overrides it to create
    /// its server.
    /// </summary>
    public virtual void initialize()
	{
		
	}
}

public class RealPacketRequester : PacketRequester
{
    public override void update( GameServer gameServer , GameServer.RequestInfo requestInfo )
    {
        // A request whose failure was already reported is skipped, so onRequestWWWFailCallBack
        // fires once for it.
        if (requestInfo != null && requestInfo.m_NotifyError == false)
        {
            if (requestInfo.m_WWW == null)
            {
                // The language is added only when missing, and the packet is changed in place, so
                // a resend after re-login reuses the key from the first send.
                if (requestInfo.m_Packet.Contains("lang") == false)
                {
                    requestInfo.m_Packet.Add("lang", (AppSettings.Instance.Language.ToString().ToLower()));
                }

                string encodeString = null;

                // With encryption on, the JSON is AES-encoded with the configured IV and key, and
                // the reply is decoded the same way further down.
                if (AppSettings.Instance.IsEncrypt)
                {
                    encodeString = AES.Encode(Json.Serialize(requestInfo.m_Packet), AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey);
                }
                else
                {
                    encodeString = Json.Serialize(requestInfo.m_Packet);
                }

                WWWForm form = new WWWForm();
                // The whole payload travels as one form field named data, posted to the server URL
                // joined with the request path.
                form.AddField("data", encodeString);

                requestInfo.m_WWW = new WWW(gameServer.Url + requestInfo.m_Url, form.data);

                if (AppSettings.Instance.IsDebug)
                {
                    if (AppSettings.Instance.IsEncrypt)
                    {
                        Debug.Log("---------------> gameserver send:" + requestInfo.m_WWW.url + " " + AES.Decode(encodeString, AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey));
                    }
                    else
                    {
                        Debug.Log("---------------> gameserver send:" + requestInfo.m_WWW.url + " " + encodeString);
                    }
                }

                if (GameServer.onRequestStartCallBack != null)
                {
                    GameServer.onRequestStartCallBack(requestInfo.m_ShowIndicator);
                }
            }
            else
            {
                if (requestInfo.m_WWW.isDone)
                {
                    if (GameServer.onRequestEndCallBack != null)
                    {
                        GameServer.onRequestEndCallBack();
                    }

                    if (string.IsNullOrEmpty(requestInfo.m_WWW.error) == false)
                    {
                        if (AppSettings.Instance.IsDebug)
                        {
                            Debug.Log("www error:" + requestInfo.m_WWW.error);
                        }

                        if (GameServer.onRequestWWWFailCallBack != null)
                        {
                            GameServer.onRequestWWWFailCallBack(requestInfo.m_WWW.error);
                            // The error flag is set only when a fail callback is registered.
                            requestInfo.m_NotifyError = true;
                        }
                    }
                    else
                    {
                        if (requestInfo.m_CallBack != null)
                        {
                            string decodeString = null;

                            if (AppSettings.Instance.IsEncrypt)
                            {
                                decodeString = AES.Decode(requestInfo.m_WWW.text, AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey);
                            }
                            else
                            {
                                decodeString = requestInfo.m_WWW.text;
                            }

                            if (AppSettings.Instance.IsDebug)
                            {
                                Debug.Log("<--------------- gameserver recv:" + decodeString);
                            }

                            // MiniJSON yields integers as long, which is why code is unboxed as
                            // long before it is compared with the enum value.
                            IDictionary dicData = Json.Deserialize(decodeString) as IDictionary;

                            bool isReLogin = false;
                            if (dicData.Contains("code"))
                            {
                                long code = (long)dicData["code"];
                                if (code == (int)eServerError.ERR_LOGIN_REQUIRED)
                                {
                                    // Clearing m_WWW puts the request back in the unsent state, so
                                    // after ReLogin the next update builds and posts it again; its
                                    // callback is not called and it stays queued.
                                    requestInfo.m_WWW = null;
                                    isReLogin = true;
                                    gameServer.ReLogin();
                                }
                            }

                            if (isReLogin == false)
                            {
                                if (requestInfo != null && requestInfo.m_CallBack != null)
                                {
                                    requestInfo.m_CallBack(dicData);
                                }

                                // The request leaves the queue only after its callback has run on
                                // a reply that did not ask for login.
                                gameServer.removeRequest(requestInfo);
                            }

                        }
                    }
                }
            }
        }
    }
}
