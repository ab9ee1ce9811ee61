// Stands in for Unity's UNet high-level API (UnityEngine.Networking and its Match/NetworkSystem/Types namespaces): there is no network; matchmaking answers failure, nothing is sent or received.
using System;
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    public abstract class MessageBase { }

    public class NetworkConnection { }

    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
    }

    public class NetworkMessage
    {
        public short msgType;
        /// <summary>
        /// Unlike Unity, which reads the message's payload, this returns a new default TMsg.
        /// </summary>
        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new() => new TMsg();
    }

    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public static class NetworkServer
    {
        /// <summary>
        /// Handlers are dropped and SendToAll always gives false, so nothing registered here is
        /// ever called.
        /// </summary>
        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler) { }
        public static bool SendToAll(short msgType, MessageBase msg) => false;
        public static GameObject FindLocalObject(NetworkInstanceId netId) => null;
    }

    public class NetworkClient
    {
        /// <summary>
        /// The client is never active and Send always fails; in Unity a client sends over a
        /// connection.
        /// </summary>
        public static bool active => false;
        public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { }
        public bool Send(short msgType, MessageBase msg) => false;
    }

    public class PlayerController
    {
        public GameObject gameObject;
    }

    public static class ClientScene
    {
        public static List<PlayerController> localPlayers { get; } = new List<PlayerController>();
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer => false;
        public bool isServer => false;
        public NetworkInstanceId netId => default;
        public NetworkConnection connectionToServer => null;
        public virtual void OnStartLocalPlayer() { }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; private set; }
        public bool dontDestroyOnLoad = true;
        public string matchName = "default";
        public uint matchSize = 4;
        public NetworkMatch matchMaker;
        public NetworkClient client;
        public int numPlayers => 0;

        public NetworkManager() { singleton = this; }

        /// <summary>
        /// This creates a plain NetworkMatch, whereas Unity adds one as a component on the
        /// manager's GameObject.
        /// </summary>
        public void StartMatchMaker() { matchMaker = new NetworkMatch(); }
        public void StopMatchMaker() { matchMaker = null; }
        public void StopHost() { client = null; }

        public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo) { }
        public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo) { }
        public virtual void OnDestroyMatch(bool success, string extendedInfo) { }
        public virtual void OnSetMatchAttributes(bool success, string extendedInfo) { }
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId) { }
        public virtual void OnServerDisconnect(NetworkConnection conn) { }
        public virtual void OnClientDisconnect(NetworkConnection conn) { }
    }
}

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
}

namespace UnityEngine.Networking.Match
{
    public class MatchInfo
    {
        public NetworkID networkId { get; set; } = NetworkID.Invalid;
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId { get; set; } = NetworkID.Invalid;
        public int currentSize { get; set; }
    }

    public class NetworkMatch
    {
        public delegate void BasicResponseDelegate(bool success, string extendedInfo);
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

        const string NoNetwork = "no network";

        /// <summary>
        /// Each request calls its callback at once, inside the call, reporting failure; in Unity
        /// the answer comes later, after a web request.
        /// </summary>
        public void CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
            => callback?.Invoke(false, NoNetwork, null);

        public void ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
            => callback?.Invoke(false, NoNetwork, new List<MatchInfoSnapshot>());

        public void JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
            => callback?.Invoke(false, NoNetwork, null);

        public void SetMatchAttributes(NetworkID networkId, bool isListed, int requestDomain, BasicResponseDelegate callback)
            => callback?.Invoke(false, NoNetwork);
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage : MessageBase
    {
        public string value;
        public StringMessage() { }
        public StringMessage(string v) { value = v; }
    }
}
