/*
 * Serves requests from an in-process VirtualServer in place of the network, over two update calls
 * per request. The first call serializes the packet into m_sendPacket and fires the start
 * callback. The second fires the end callback, posts to the server synchronously and delivers the
 * parsed reply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public class VirtualPacketRequester : PacketRequester
{
    VirtualServer m_server = null;
    /// <summary>
    /// Only one serialized packet is held, so update must get the same request on consecutive calls
    /// until that request is removed.
    /// </summary>
    string m_sendPacket = null;

	public override void initialize()
	{
        m_server = new VirtualServer();
        // initialize must run before update posts anything, since m_server stays null until then.
        m_server.initialize();
	}

    public override void update( GameServer gameServer , GameServer.RequestInfo requestInfo )
    {
        if (requestInfo == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(m_sendPacket) == true)
        {
            //로컬화 리스트.
            if (requestInfo.m_Packet.Contains("lang") == false)
            {
                requestInfo.m_Packet.Add("lang", (AppSettings.Instance.Language.ToString().ToLower()));
            }

            m_sendPacket = Json.Serialize(requestInfo.m_Packet);

            CDebug.log("-----------> gameserver send:" + requestInfo.m_Url + " " + m_sendPacket);


            if (GameServer.onRequestStartCallBack != null)
            {
                GameServer.onRequestStartCallBack(requestInfo.m_ShowIndicator);
            }
        }
        else
        {
            if (GameServer.onRequestEndCallBack != null)
            {
                GameServer.onRequestEndCallBack();
            }

            // A request without any callback is dropped here without being posted, after the end
            // callback has already fired.
            if (requestInfo.existCallBack() == false)
            {
                m_sendPacket = null;
                gameServer.removeRequest(requestInfo);
                return;
            }

            if (requestInfo.m_CallBack != null)
            {
                string fullErrorMessage = null;
                string ret = m_server.post(requestInfo.m_Url, m_sendPacket, out fullErrorMessage);
                // The slot is cleared before the result is checked, so an error or a re-login
                // leaves the request queued and the next update serializes and posts it again.
                m_sendPacket = null;

                if (string.IsNullOrEmpty(fullErrorMessage) == false)
                {
                    CDebug.error("www error:" + fullErrorMessage);

                    if (GameServer.onRequestWWWFailCallBack != null)
                    {
                        GameServer.onRequestWWWFailCallBack(fullErrorMessage);
                        // The error flag is set only when a fail callback is registered.
                        requestInfo.m_NotifyError = true;

                    }
                    return;
                }
                
                CDebug.log("<----------- gameserver recv:" + ret );
                
                IDictionary dicData = Json.Deserialize(ret) as IDictionary;


                bool isReLogin = false;

                if (dicData.Contains("code"))
                {
                    // MiniJSON yields integers as long, so the code is unboxed as long.
                    long code = (long)dicData["code"];
                    if (code == (int)eServerError.ERR_LOGIN_REQUIRED)
                    {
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

                    gameServer.removeRequest(requestInfo);
                }
            }
            else
            {
                m_sendPacket = null;
                gameServer.removeRequest(requestInfo);
            }
            
        }
    }
}
