/*
 * Sends this client's game state to its peer as JSON over UNET and holds the callbacks through
 * which network events reach game code. Each SendPacket method walks ClientScene.localPlayers and
 * keeps only entries whose object has a ZenderexNetworkPlayerController that is the local player.
 * It tags a JSON object with that player's netid and sends it as a StringMessage under a MyMsgType
 * id. Nothing is sent when no local player qualifies or the client is inactive, and one message
 * goes out per qualifying local player. ZenderexNetworkManager raises OnMatchPlayer and OnGameEnd;
 * game code assigns handlers to these public delegate fields.
 */
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;
using MiniJSON;
using UnityEngine;

/// <summary>
/// The callbacks are plain public delegate fields, so assigning with = replaces any earlier handler
/// while += adds one; an unassigned field is null, which is why callers check before invoking.
/// </summary>
public class ZenderexNetworkPacketManager : SingletonMonoBehaviour<ZenderexNetworkPacketManager>
{
    public System.Action OnMatchTimeOut;
    /// <summary>
    /// Raised with true when a match is made (joined, or full on the host) and with false when the
    /// opponent is lost during matchmaking.
    /// </summary>
    public System.Action<bool> OnMatchPlayer;
    public System.Action<bool> OnMatchPlayerInfoTiming;
    public System.Action<string> OnEnemyUserDataChange;
    public System.Action<float> OnTimeChange;
    public System.Action<string> OnGameStart;
    /// <summary>
    /// Receives the JSON result string, e.g. {"result":"youwin"}, when a disconnect ends a game in
    /// Play.
    /// </summary>
    public System.Action<string> OnGameEnd;
    public System.Action<int> OnEnemyFishHpChange;
    public System.Action<float> OnEnemyFishDistanceChange;
    public System.Action<string> OnEnemyFishConditionChange;

    /// <summary>
    /// Sends the player's profile as USER_STAT, e.g.
    /// {"netid":1,"uidx":42,"level":5,"user_name":"A","image_url":"u","play_time":90,"user_data":"test"}
    /// when userData keeps its default.
    /// </summary>
    public void SendPacketLocalUser(long uidx, long level, string userName, string imageUrl, long playTime, string userData = "test")
    {
        if (ClientScene.localPlayers.Count > 0)
        {
            for (int i = 0; i < ClientScene.localPlayers.Count; ++i)
            {
                // GetComponent yields null for a local player object lacking the controller, and
                // such entries are skipped rather than throwing.
                ZenderexNetworkPlayerController playerController = ClientScene.localPlayers[i].gameObject.GetComponent<ZenderexNetworkPlayerController>();
                if (playerController != null)
                {
                    // Limits sending to the player object this client owns, so netid names the
                    // sender's own object.
                    if (playerController.isLocalPlayer == true)
                    {
                        // netid lets the receiver tell which player object the data belongs to;
                        // netId.Value is the numeric network instance id.
                        string str = Json.Serialize(new Dictionary<string, object>{{           "netid",playerController.netId.Value},
                                                                                    {             "uidx", uidx},
                                                                                    {            "level", level},
                                                                                    {        "user_name", userName},
                                                                                    {        "image_url", imageUrl},
                                                                                    {        "play_time", playTime},
                                                                                    {        "user_data", userData},   
                                                                                });                        
                        StringMessage stringMessage = new StringMessage(str);
                        // Sending needs an active client; before connecting, or with no client on
                        // the singleton, the message is dropped without error.
                        if (NetworkClient.active && NetworkManager.singleton.client != null)
                        {
                            NetworkManager.singleton.client.Send(MyMsgType.USER_STAT, stringMessage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends current fish hit points as FISH_HP, e.g. fishHp 80 gives {"netid":1,"hp":80}.
    /// </summary>
    public void SendPacketFishHp(int fishHp)
    {
        if (ClientScene.localPlayers.Count > 0)
        {
            for (int i = 0; i < ClientScene.localPlayers.Count; ++i)
            {
                ZenderexNetworkPlayerController playerController = ClientScene.localPlayers[i].gameObject.GetComponent<ZenderexNetworkPlayerController>();
                if (playerController != null)
                {
                    if (playerController.isLocalPlayer == true)
                    {
                        string str = Json.Serialize(new Dictionary<string, object>{{ "netid",playerController.netId.Value},
                                                                                    { "hp", fishHp},
                                                                                });
                        StringMessage stringMessage = new StringMessage(str);
                        if (NetworkClient.active && NetworkManager.singleton.client != null)
                        {
                            NetworkManager.singleton.client.Send(MyMsgType.FISH_HP, stringMessage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the fish distance as FISH_DISTANCE under key "distance", e.g.
    /// {"netid":1,"distance":12}; the value travels as an integer.
    /// </summary>
    public void SendPacketFishdistance(int fishDistance)
    {
        if (ClientScene.localPlayers.Count > 0)
        {
            for (int i = 0; i < ClientScene.localPlayers.Count; ++i)
            {
                ZenderexNetworkPlayerController playerController = ClientScene.localPlayers[i].gameObject.GetComponent<ZenderexNetworkPlayerController>();
                if (playerController != null)
                {
                    if (playerController.isLocalPlayer == true)
                    {
                        string str = Json.Serialize(new Dictionary<string, object>{{ "netid",playerController.netId.Value},
                                                                                    { "distance", fishDistance},
                                                                                });
                        StringMessage stringMessage = new StringMessage(str);
                        if (NetworkClient.active && NetworkManager.singleton.client != null)
                        {
                            NetworkManager.singleton.client.Send(MyMsgType.FISH_DISTANCE, stringMessage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends a condition string as FISH_CONDITION under key "condition", passed through unchanged.
    /// </summary>
    public void SendPacketFishCondition(string fishCondition)
    {
        if (ClientScene.localPlayers.Count > 0)
        {
            for (int i = 0; i < ClientScene.localPlayers.Count; ++i)
            {
                ZenderexNetworkPlayerController playerController = ClientScene.localPlayers[i].gameObject.GetComponent<ZenderexNetworkPlayerController>();
                if (playerController != null)
                {
                    if (playerController.isLocalPlayer == true)
                    {
                        string str = Json.Serialize(new Dictionary<string, object>{{ "netid",playerController.netId.Value},
                                                                                    { "condition", fishCondition},
                                                                                });
                        StringMessage stringMessage = new StringMessage(str);
                        if (NetworkClient.active && NetworkManager.singleton.client != null)
                        {
                            NetworkManager.singleton.client.Send(MyMsgType.FISH_CONDITION, stringMessage);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports the local outcome as GAME_RESULT with the bool written as 1 or 0, e.g. success true
    /// gives {"netid":1,"uidx":42,"landing_time":3200,"success":1}.
    /// </summary>
    public void SendPacketLocalResult(long uidx, long landingTime,  bool success)
    {
        if (ClientScene.localPlayers.Count > 0)
        {
            for (int i = 0; i < ClientScene.localPlayers.Count; ++i)
            {
                ZenderexNetworkPlayerController playerController = ClientScene.localPlayers[i].gameObject.GetComponent<ZenderexNetworkPlayerController>();
                if (playerController != null)
                {
                    if (playerController.isLocalPlayer == true)
                    {
                        Dictionary<string, object> jsonData = new Dictionary<string, object>();
                        jsonData.Add("netid", playerController.netId.Value);
                        jsonData.Add("uidx", uidx);
                        jsonData.Add("landing_time", landingTime);
                        if(success == true)
                        {
                            jsonData.Add("success", 1);
                        }
                        else
                        {
                            jsonData.Add("success", 0);
                        }
                        string str = Json.Serialize(jsonData);
                        StringMessage stringMessage = new StringMessage(str);
                        if (NetworkClient.active && NetworkManager.singleton.client != null)
                        {
                            NetworkManager.singleton.client.Send(MyMsgType.GAME_RESULT, stringMessage);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Signals readiness as GAME_READY. -1 stands for no log index, so the default call sends only
    /// {"netid":1}, while log_idx 15 adds "log_idx":15.
    /// </summary>
    public void SendPacketGameReady(long log_idx = -1)
    {
        if (ClientScene.localPlayers.Count > 0)
        {
            for (int i = 0; i < ClientScene.localPlayers.Count; ++i)
            {
                ZenderexNetworkPlayerController playerController = ClientScene.localPlayers[i].gameObject.GetComponent<ZenderexNetworkPlayerController>();
                if (playerController != null)
                {
                    if (playerController.isLocalPlayer == true)
                    {
                        Dictionary<string, object> jsonData
                            = new Dictionary<string, object>();
                        jsonData.Add("netid", playerController.netId.Value);
                        if(log_idx != -1)
                        {
                            jsonData.Add("log_idx", log_idx);
                        }

                        string str = Json.Serialize(jsonData);
                        StringMessage stringMessage = new StringMessage(str);
                        if (NetworkClient.active && NetworkManager.singleton.client != null)
                        {
                            NetworkManager.singleton.client.Send(MyMsgType.GAME_READY, stringMessage);
                        }
                    }
                }
            }
        }
    }
}



/// <summary>
/// Message ids that sender and receiver must agree on. The fields are static but neither const nor
/// readonly, so reassigning one at runtime changes the id every later send uses.
/// </summary>
public class MyMsgType
{
    public static short NETWORK_READY = 48;
    public static short GAME_READY = 67;
    public static short GAME_START = 68;
    public static short GAME_RESULT = 69;
    public static short USER_STAT = 77;
    public static short FISH_HP = 87;
    public static short FISH_DISTANCE = 88;
    public static short FISH_CONDITION = 89;    
};
