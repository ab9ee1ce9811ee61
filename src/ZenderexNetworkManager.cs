/*
 * Drives two-player online matchmaking on Unity's UNET NetworkManager and turns peer disconnects
 * into match-flow or game-end events. RequestMatchPlayer builds a versioned match name and starts
 * a search. The list callback joins the first room holding at most one player. A failed list, an
 * empty result or a failed join falls back to hosting a new match. When the host sees the second
 * player added, it unlists the match, and both host and joiner report success through
 * OnMatchPlayer on the packet manager singleton. The States value, set from outside via SetState,
 * decides whether a disconnect restarts the search (Match) or ends the game with a JSON result
 * (Play).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using MiniJSON;

public class ZenderexNetworkManager : NetworkManager
{

    /// <summary>
    /// Phase of a session. Only Match and Play change disconnect handling, and Play is moved to End
    /// once a disconnect is handled, so a later disconnect in End does nothing here.
    /// </summary>
    public enum States
    {
        Match,
        Play,
        End
    }

    /// <summary>
    /// Starts as Match, the first enum member and the enum default, until SetState is called.
    /// </summary>
    States m_state;
    /// <summary>
    /// Match this instance created or joined; OnServerAddPlayer needs its networkId to unlist the
    /// match once it is full.
    /// </summary>
    MatchInfo m_matchInfo;
    /// <summary>
    /// True only after this instance created a match successfully; every new search resets it to
    /// false.
    /// </summary>
    bool m_isHost = false;
    bool m_isCheckDestoryMatchMaker = false;
    /// <summary>
    /// Appended to the match name so clients using another value never list or join each other's
    /// rooms, e.g. "room" becomes "room2" followed by the environment text.
    /// </summary>
    int m_version = 2;
    /// <summary>
    /// Elo target passed to ListMatches and the Elo score given to created matches;
    /// RequestMatchPlayer overwrites it with the user level before each search.
    /// </summary>
    int m_searchLevel = 30;

    public States GetState()
    {
        return m_state;
    }

    public void SetState(States state)
    {
        m_state = state;
    }
        
    public bool IsCheckDestoryMatchMaker
    {
        set
        {
            m_isCheckDestoryMatchMaker = value;
        }
        get
        {
            return m_isCheckDestoryMatchMaker;
        }
    }


    public bool IsHost()
    {
        if (m_isHost){ return true; }
        return false;
    }
        
    /// <summary>
    /// Keeps the manager bound to its scene instead of carrying it across scene loads, and fixes
    /// the match at two players, the count OnServerAddPlayer compares against.
    /// </summary>
    void Awake()
    {                
        dontDestroyOnLoad = false;
        this.matchSize = 2;
    }

    /// <summary>
    /// Clears the destroy flag, stops the matchmaker only when one exists, then stops the host
    /// whether or not one is running.
    /// </summary>
    public void ForceDestroy()
    {
        IsCheckDestoryMatchMaker = false;
        if(matchMaker != null)
        {
            StopMatchMaker();
        }
        StopHost();
    }

    /// <summary>
    /// The flag is raised only when the matchmaking service reports the destroy as successful; a
    /// failed destroy leaves it unchanged.
    /// </summary>
    public override void OnDestroyMatch(bool success, string extendedInfo)
    {
        base.OnDestroyMatch(success, extendedInfo);

        if (success == true)
        {
            IsCheckDestoryMatchMaker = true;
        }
    }


    /// <summary>
    /// Example: matchName "fish", version 2 and an environment whose text is E give "fish2E". The
    /// environment is read from the GameServer singleton, which therefore must exist before this
    /// call.
    /// </summary>
    public void RequestMatchPlayer(string matchName, int userLevel)
    {
        m_searchLevel = userLevel;
        this.matchName = matchName + m_version.ToString() + SingletonMonoBehaviour<GameServer>.Instance.ConnectedServerEnvironment.ToString();
        SearchPlayer();
    }

    /// <summary>
    /// Tears down any host and matchmaker first so a search or create starts without the previous
    /// session, then starts a matchmaker when none is left.
    /// </summary>
    void CreateMatchMaker()
    {
        StopHost();
        StopMatchMaker();
        if(matchMaker == null)
        {
            StartMatchMaker();
        }
    }


    /// <summary>
    /// Hosts a new advertised match named this.matchName, sized matchSize, with empty password and
    /// client addresses and m_searchLevel as its Elo score; the outcome arrives in OnMatchCreate.
    /// Recreating the matchmaker also stops any host in progress.
    /// </summary>
    void CreateMatch(string matchName)
    {
        CreateMatchMaker();       
        matchMaker.CreateMatch(this.matchName, (uint)this.matchSize, true, "", "", "", m_searchLevel, 0, OnMatchCreate);
    }


    /// <summary>
    /// Only a successful create marks this instance as host and keeps the match info; the empty
    /// else means a failed create is not retried here.
    /// </summary>
    public override void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        base.OnMatchCreate(success, extendedInfo, matchInfo);
        if (success == true)
        {
            m_matchInfo = matchInfo;
            m_isHost = true;
        }
        else
        {
            
        }
    }

    /// <summary>
    /// Clears the host flag before listing because an earlier session may have hosted. Asks for the
    /// first page of up to 20 public matches whose names match matchName, targeting m_searchLevel.
    /// </summary>
    void SearchPlayer()
    {
        CreateMatchMaker();
        m_isHost = false;
        matchMaker.ListMatches(0, 20, matchName, true, m_searchLevel,0, OnRecvMatchList);
    }
    
    /// <summary>
    /// Joins the first listed match holding zero or one player, e.g. current sizes [2, 1] skip the
    /// full room and join the second. An empty list, a list of full rooms, or a failed request all
    /// lead to CreateMatch, so the search ends in either a join or a new hosted match.
    /// </summary>
    void OnRecvMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
    {
        if (success == true)
        {
            bool matchJoined = false;
            if (matchList.Count > 0)
            {
                foreach (MatchInfoSnapshot matchInfoSnapshot in matchList)
                {
                    uint currentSize = Convert.ToUInt32(matchInfoSnapshot.currentSize);
                    if (currentSize <= 1)
                    {
                        matchMaker.JoinMatch(matchInfoSnapshot.networkId, "", "", "",0,0, OnMatchJoined);
                        matchJoined = true;
                        break;
                    }
                }
            }
            if (matchJoined == false)
            {
                CreateMatch(matchName);
            }
        }
        else
        {
            CreateMatch(matchName);
        }
    }


    /// <summary>
    /// The joiner learns of its opponent here, while the host learns of it in OnServerAddPlayer. A
    /// failed join falls back to hosting a match under the same name.
    /// </summary>
    public override void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        base.OnMatchJoined(success, extendedInfo, matchInfo);
        if (success == true)
        {           
            m_matchInfo = matchInfo;
            if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer != null)
            {
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer(true);
            }
        }
        else
        {
            CreateMatch(matchName);
        }
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        base.OnServerAddPlayer(conn, playerControllerId);
        // numPlayers counts players added so far, the host's own included; with a match size of 2
        // this fires once the joining player is in too, e.g. 2 >= 2.
        if (this.numPlayers >= (int)this.matchSize)
        {
            // Unlisting the full match keeps later searches from finding it; this step is skipped
            // when either the matchmaker or the stored match info is missing.
            if (this.matchMaker != null && m_matchInfo != null)
            {
                matchMaker.SetMatchAttributes(m_matchInfo.networkId, false, 0, OnSetMatchAttributes);
            }
            if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer != null)
            {
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer(true);
            }
        }
    }


    /// <summary>
    /// Runs on the client when its connection drops. During Match it reports the lost opponent and
    /// searches again. During Play it moves to End, then reports youwin when the device still has
    /// network reachability and youfail when it has none.
    /// </summary>
    public override void OnClientDisconnect(NetworkConnection conn)
    {
        base.OnClientDisconnect(conn);

        if (GetState() == States.Match)
        {
            if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer != null)
            {
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer(false);
            }
            SearchPlayer();
        }
        else if (GetState() == States.Play)
        {            
            ZenderexNetworkManager zenderexNetworkManager = (ZenderexNetworkManager)NetworkManager.singleton;
            zenderexNetworkManager.SetState(States.End);

            bool isInternet = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                isInternet = false;
            }
            else
            {
                isInternet = true;
            }
            if (isInternet == true)
            {
                string resultData = JsonGameResultYouWin();
                if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd != null)
                {
                    SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd(resultData);
                }
            }
            else
            {
                string resultData = JsonGameResultYouFail();
                if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd != null)
                {
                    SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd(resultData);
                }
            }            
        }        
    }


    /// <summary>
    /// Server-side twin of OnClientDisconnect with the same handling. The two checks are separate
    /// ifs, but SearchPlayer leaves the state at Match, so at most one branch runs.
    /// </summary>
    public override void OnServerDisconnect(NetworkConnection conn)
    {
        base.OnServerDisconnect(conn);

        if (GetState() == States.Match)
        {
            if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer != null)
            {
                SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnMatchPlayer(false);
            }
            SearchPlayer();
        }

        if (GetState() == States.Play)
        {
            ZenderexNetworkManager zenderexNetworkManager = (ZenderexNetworkManager)NetworkManager.singleton;
            zenderexNetworkManager.SetState(States.End);

            bool isInternet = false;
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                isInternet = false;
            }
            else
            {
                isInternet = true;
            }
            if (isInternet == true)
            {
                string resultData = JsonGameResultYouWin();
                if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd != null)
                {
                    SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd(resultData);
                }
            }
            else
            {
                string resultData = JsonGameResultYouFail();
                if (SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd != null)
                {
                    SingletonMonoBehaviour<ZenderexNetworkPacketManager>.Instance.OnGameEnd(resultData);
                }
            }
        }
    }

    /// <summary>
    /// Draws an integer from 0 to 9, then reseeds Unity's shared generator with the current frame
    /// count, so later Random calls anywhere follow from that frame number. Example output:
    /// {"random":4,"log_idx":15}.
    /// </summary>
    public string JsonGameStart(long logIdx)
    {
        Dictionary<string, object> jsonData
            = new Dictionary<string, object>();
        int random = UnityEngine.Random.Range(0,10);
        if(random >= 10)
        {
            random = 9;
        }
        UnityEngine.Random.InitState(UnityEngine.Time.frameCount);
        jsonData.Add("random", random);
        jsonData.Add("log_idx",logIdx);
        string str = Json.Serialize(jsonData);
        return str;
    }

    /// <summary>
    /// Winner result carrying user index and landing time, e.g. uidx 7 and landingTime 3200 give
    /// {"result":"win","uidx":7,"landing_time":3200}.
    /// </summary>
    public string JsonGameResultSuccess(long uidx, long landingTime )
    {
        string str = Json.Serialize(new Dictionary<string, object>
                                    {
                                        {"result", "win"},
                                        {"uidx", uidx},
                                        {"landing_time", landingTime}
                                    });
        return str;
    }

    /// <summary>
    /// Result with no player data, serialized as {"result":"draw"}.
    /// </summary>
    public string JsonGameResultDraw()
    {
        string str = Json.Serialize(new Dictionary<string, object>
                                    {
                                        {"result", "draw"},
                                    });
        return str;
    }

    /// <summary>
    /// Fixed result the disconnect handlers pass to OnGameEnd while the device reports network
    /// reachability; JsonGameResultYouFail is the offline counterpart.
    /// </summary>
    public string JsonGameResultYouWin()
    {
        string str = Json.Serialize(new Dictionary<string, object>
                                    {
                                        {"result", "youwin"},
                                    });
        return str;
    }

    public string JsonGameResultYouFail()
    {
        string str = Json.Serialize(new Dictionary<string, object>
                                    {
                                        {"result", "youfail"},
                                    });
        return str;
    }
}
