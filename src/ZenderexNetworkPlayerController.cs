/*
 * Runs a two-player match over Unity's legacy networking by registering one server handler and one
 * client handler for the same eight message types on the local player's object. The flow is
 * NETWORK_READY relayed once two players are connected, USER_STAT setting the match length and
 * sharing stats, two GAME_READY messages leading to GAME_START, and GAME_RESULT ending the match.
 * The manager's Play/End state is shared by both handlers and by Update, and it gates every
 * transition so that start and end happen only once per process. Only the server advances the
 * synchronized clock, and clients receive it through the SyncVar hook and pass it on to
 * ZenderexNetworkPacketManager callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using NetworkSystem = UnityEngine.Networking.NetworkSystem;
using MiniJSON;

public class ZenderexNetworkPlayerController : NetworkBehaviour
{
    /// <summary>
    /// Counts GAME_READY messages that arrive while two players are connected; the game starts when
    /// this reaches 2.
    /// </summary>
    private int m_readyCount = 0;
    /// <summary>
    /// Changes made on the server replicate to clients, where OnChangeTime is invoked with the new
    /// value.
    /// </summary>
    [SyncVar(hook = "OnChangeTime")]
    private float m_gameElapsedTime = 0f;
    /// <summary>
    /// Collects unscaled frame time and is added to the synced clock once it reaches a second, so
    /// the SyncVar changes about once per second rather than every frame.
    /// </summary>
    private float m_checkSecTime = 0f;
    /// <summary>
    /// Last log_idx received in a GAME_READY message, passed to JsonGameStart when the match
    /// begins.
    /// </summary>
    private long m_logIdx = 0;
    /// <summary>
    /// Match length in seconds: 90 by default, replaced by play_time from a USER_STAT message.
    /// </summary>
    private float m_playTime = 90f;

    #region Monobehaviour
    /// <summary>
    /// Runs only for the locally owned player object, so the handlers are registered once per
    /// process by its own player. It then tells the server that this client is ready.
    /// </summary>
    public override void OnStartLocalPlayer()
    {
        base.OnStartLocalPlayer();

        NetworkServer.RegisterHandler(MyMsgType.NETWORK_READY, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.GAME_READY, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.GAME_START, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.GAME_RESULT, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.USER_STAT, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.FISH_HP, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.FISH_DISTANCE, ServerHandler);
        NetworkServer.RegisterHandler(MyMsgType.FISH_CONDITION, ServerHandler);

        NetworkManager.singleton.client.RegisterHandler(MyMsgType.NETWORK_READY, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.GAME_READY, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.GAME_START, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.GAME_RESULT, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.USER_STAT, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.FISH_HP, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.FISH_DISTANCE, ClientHandler);
        NetworkManager.singleton.client.RegisterHandler(MyMsgType.FISH_CONDITION, ClientHandler);

        var data = new Dictionary<string, object> { { "network", "ready" } };
        var json = Json.Serialize(data);
        var msg = new NetworkSystem.StringMessage(json);
        var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;

        // Goes through the client connection so the server's ServerHandler receives it and relays
        // it to everyone once both players are present.
        netMgr.client.Send(MyMsgType.NETWORK_READY, msg);

    }

    void Update()
    {
        var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;
        // Only the server runs the match clock; clients get its value through the SyncVar.
        if (!isServer)
        {
            return;
        }
        if (netMgr.GetState() != ZenderexNetworkManager.States.Play)
        {
            return;
        }
        // Unscaled time keeps Time.timeScale changes from stretching the match.
        m_checkSecTime += Time.unscaledDeltaTime;
        // With frames of 0.016 s, 63 frames give 1.008, which is added in one step, so the clock
        // moves in steps of about one second.
        if (m_checkSecTime >= 1f)
        {
            m_gameElapsedTime += m_checkSecTime;
            m_checkSecTime = 0f;
        }
        // Setting End first makes later Update calls return early, so the timeout result is built
        // and sent once.
        if (m_gameElapsedTime >= m_playTime)
        {
            netMgr.SetState(ZenderexNetworkManager.States.End);
            var json = netMgr.JsonGameResultDraw();

            // The draw result goes to clients only when a server-side OnGameEnd listener is
            // attached.
            if (ZenderexNetworkPacketManager.Instance.OnGameEnd != null)
            {
                ZenderexNetworkPacketManager.Instance.OnGameEnd(json);
                var msg = new NetworkSystem.StringMessage(json);
                NetworkServer.SendToAll(MyMsgType.GAME_RESULT, msg);
            }
        }
    }
    #endregion
    #region Network
    private void ServerHandler(NetworkMessage netMessage)
    {
        // Guards against the handler running on a process that is not the server.
        if (!isServer)
        {
            return;
        }

        if (netMessage.msgType == MyMsgType.NETWORK_READY)
        {
            var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;
            // A NETWORK_READY that arrives while only one player is connected is not relayed.
            if (netMgr.numPlayers == 2)
            {
                // 서버의 플레이어가 준비가 완료 되었을떄 클라이에트들또한 준비 상태를 만들어준다.
                var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
                var newMsg = new NetworkSystem.StringMessage(msg.value);
                NetworkServer.SendToAll(MyMsgType.NETWORK_READY, newMsg);
            }
        }
        else if (netMessage.msgType == MyMsgType.USER_STAT)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            // MiniJSON returns integers as long, hence the cast. The value is then stored as a
            // float number of seconds.
            var playerTime = (long)json["play_time"];

            // Restarts the clock so the new play time is counted from zero.
            m_gameElapsedTime = 0f;
            m_playTime = playerTime;

            var newMsg = new NetworkSystem.StringMessage(msg.value);
            // Rebroadcast so each client can pick out the opponent's stats by uidx.
            NetworkServer.SendToAll(MyMsgType.USER_STAT, newMsg);
        }
        else if (netMessage.msgType == MyMsgType.GAME_READY)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            // log_idx is optional; without it the previous value is kept.
            if (json.ContainsKey("log_idx"))
            {
                m_logIdx = (long)json["log_idx"];
            }
            var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;

            if (netMgr.numPlayers == 2)
            {
                ++m_readyCount;
                // 양측인 플레이어 모두 게임 레디가 된경우 실제 게임을 시작 할수 있는 경우가 생긴다.
                if (m_readyCount >= 2)
                {
                    var jsonData = netMgr.JsonGameStart(m_logIdx);

                    if (ZenderexNetworkPacketManager.Instance.OnGameStart != null)
                    {
                        // Entering Play here starts the server clock in Update on the following
                        // frames.
                        netMgr.SetState(ZenderexNetworkManager.States.Play);
                        ZenderexNetworkPacketManager.Instance.OnGameStart(jsonData);
                        if (this.connectionToServer != null)
                        {
                            var newMsg = new NetworkSystem.StringMessage(jsonData);
                            NetworkServer.SendToAll(MyMsgType.GAME_START, newMsg);
                        }
                    }
                }
            }
        }
        else if (netMessage.msgType == MyMsgType.FISH_HP)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            // The id is read as a long and narrowed to uint to build a NetworkInstanceId.
            var netid = (long)json["netid"];
            var targetGo = NetworkServer.FindLocalObject(new NetworkInstanceId((uint)netid));
            var targetCon = targetGo.GetComponent<ZenderexNetworkPlayerController>();
            if (targetCon != null)
            {
            }
        }
        else if (netMessage.msgType == MyMsgType.FISH_DISTANCE)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            var netid = (long)json["netid"];
            var targetGo = NetworkServer.FindLocalObject(new NetworkInstanceId((uint)netid));
            var targetCon = targetGo.GetComponent<ZenderexNetworkPlayerController>();
            if (targetCon != null)
            {
            }
        }
        else if (netMessage.msgType == MyMsgType.FISH_CONDITION)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            var netid = (long)json["netid"];
            var targetGo = NetworkServer.FindLocalObject(new NetworkInstanceId((uint)netid));
            var targetCon = targetGo.GetComponent<ZenderexNetworkPlayerController>();
            if (targetCon != null)
            {
            }
        }
        else if (netMessage.msgType == MyMsgType.GAME_RESULT)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            var uIdx = (long)json["uidx"];
            var success = (long)json["success"];
            var landingTime = (long)json["landing_time"];
            var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;

            // Only a successful landing during Play ends the match. Moving to End also stops the
            // timeout path in Update, so only one result is produced.
            if(success == 1 && netMgr.GetState() == ZenderexNetworkManager.States.Play)
            {
                netMgr.SetState(ZenderexNetworkManager.States.End);
                var res = netMgr.JsonGameResultSuccess(uIdx, landingTime);

                if (ZenderexNetworkPacketManager.Instance.OnGameEnd != null)
                {
                    ZenderexNetworkPacketManager.Instance.OnGameEnd(res);
                }
                var newMsg = new NetworkSystem.StringMessage(res);
                NetworkServer.SendToAll(MyMsgType.GAME_RESULT, newMsg);
            }
        }
    }
    /// <summary>
    /// Runs on every client, including the host's own client, which shares the same manager
    /// singleton as the server.
    /// </summary>
    private void ClientHandler(NetworkMessage netMessage)
    {
        if (netMessage.msgType == MyMsgType.NETWORK_READY)
        {
            // The payload is not read; the message only signals that both players are connected.
            if (ZenderexNetworkPacketManager.Instance.OnMatchPlayerInfoTiming != null)
            {
                ZenderexNetworkPacketManager.Instance.OnMatchPlayerInfoTiming(true);
            }
        }
        else if (netMessage.msgType == MyMsgType.USER_STAT)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var json = (IDictionary<string, object>)Json.Deserialize(msg.value);
            var uIdx = (long)json["uidx"];
            // USER_STAT is broadcast to everyone, so a client ignores its own stats by comparing
            // uidx with the local user index.
            if (AppController.Instance.UIdx != uIdx &&
                ZenderexNetworkPacketManager.Instance.OnEnemyUserDataChange != null)
            {
                ZenderexNetworkPacketManager.Instance.OnEnemyUserDataChange(msg.value);
            }
        }
        else if (netMessage.msgType == MyMsgType.GAME_START)
        {
            var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;

            // On a host the server side has already set Play, so the host's client skips the
            // callback instead of starting twice.
            if (netMgr.GetState() != ZenderexNetworkManager.States.Play)
            {
                netMgr.SetState(ZenderexNetworkManager.States.Play);
                if (ZenderexNetworkPacketManager.Instance.OnGameStart != null)
                {
                    // The message body is read only when there is a listener to receive it.
                    var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();

                    ZenderexNetworkPacketManager.Instance.OnGameStart(msg.value);
                    if (AppSettings.Instance.IsDebug)
                    {
                        Debug.Log($"network: client game start: {msg.value}");
                    }
                }
            }
        }
        else if (netMessage.msgType == MyMsgType.GAME_RESULT)
        {
            var msg = netMessage.ReadMessage<NetworkSystem.StringMessage>();
            var netMgr = (ZenderexNetworkManager)NetworkManager.singleton;

            // As with start, the state check lets only the first result end the match; on a host
            // the server has already moved to End.
            if (netMgr.GetState() == ZenderexNetworkManager.States.Play)
            {
                netMgr.SetState(ZenderexNetworkManager.States.End);
                if (ZenderexNetworkPacketManager.Instance.OnGameEnd != null)
                {
                    ZenderexNetworkPacketManager.Instance.OnGameEnd(msg.value);
                }
            }
        }

    }
    #endregion Network

    #region Synchronization 
    /// <summary>
    /// A SyncVar hook that takes the value has to assign the field itself, which is why the new
    /// value is stored before it is forwarded.
    /// </summary>
    private void OnChangeTime(float gameElaspedTime)
    {
        m_gameElapsedTime = gameElaspedTime;
        if (ZenderexNetworkPacketManager.Instance.OnTimeChange != null)
        {
            ZenderexNetworkPacketManager.Instance.OnTimeChange(m_gameElapsedTime);
        }
    }
    /// <summary>
    /// Reports changes only for the opponent's player object, never for the local player's own.
    /// </summary>
    private void OnChangeFishHp(int fishHp)
    {
        if (!isLocalPlayer)
        {
            if (ZenderexNetworkPacketManager.Instance.OnEnemyFishHpChange != null)
            {
                ZenderexNetworkPacketManager.Instance.OnEnemyFishHpChange(fishHp);
            }
        }
    }
    /// <summary>
    /// Same rule as the HP callback: only the opponent's object reports distance changes.
    /// </summary>
    private void OnChangeFishDistance(float fishDistance)
    {
        if (!isLocalPlayer)
        {
            if (ZenderexNetworkPacketManager.Instance.OnEnemyFishDistanceChange != null)
            {
                ZenderexNetworkPacketManager.Instance.OnEnemyFishDistanceChange(fishDistance);
            }
        }

    }

    /// <summary>
    /// Same rule again: only the opponent's object reports condition changes.
    /// </summary>
    private void OnChangeFishCondition(string fishCondition)
    {
        if (!isLocalPlayer)
        {
            if (ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange != null)
            {
                ZenderexNetworkPacketManager.Instance.OnEnemyFishConditionChange(fishCondition);
            }
        }
    }
    #endregion
}
