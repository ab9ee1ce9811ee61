/*
 * Singleton front end for ranking requests. Each public req method builds a typed request and logs
 * the player in through the social login checker. It then fills socialId from the local user and
 * sends the packet to the one server registered under eServerType.real. A failed reply opens a
 * localized error box before the caller's callback runs. If login fails or there is no local user,
 * the callback receives null instead of a response. If the internet is unreachable, a toast is
 * shown and the callback is never called.
 */
using UnityEngine;
using LanviZa;

namespace RankingServer
{
    public class GameRankingServerManager : RankingServerManager<GameRankingServerManager>
    {
        //
        // Unity functions
        //
        void Start()
        {
            // Runs when the component starts and creates the server that every request below
            // targets.
            initialize();
        }

        //
        // functions
        //
        public override void initialize()
        {
            // Registers a GameRankingServer in the eServerType.real slot. Every request in this
            // class is sent to that slot.
            createServer<GameRankingServer>((int)eServerType.real);
        }

        /// <summary>
        /// Registration also copies the user's name into the packet, not just the id. For that
        /// reason it builds its packet inside the login callback instead of going through
        /// reqWithLogin.
        /// </summary>
        public void reqRegistRanking(int fishId, int fishSize, string countryCode, int rankingWorldId, int captureMapId, System.Action<S2C> callback)
        {
            loginFacebook(callback, (User user) =>
            {
                C2SRegistRanking _c2s = new C2SRegistRanking();
                _c2s.socialId = user.Id;
                _c2s.userName = user.Name;
                _c2s.fishId = fishId;
                _c2s.fishSize = fishSize;
                _c2s.countryCode = countryCode;
                _c2s.rankingWorldId = rankingWorldId;
                _c2s.captureMapId = captureMapId;

                int _serverType = (int)(eServerType.real);
                request(_serverType, _c2s, (S2C s2c) =>
                {
                    // The error box opens first and the callback still runs afterwards. Callers
                    // therefore receive failed responses too and must check isSuccess themselves.
                    if (false == s2c.isSuccess)
                    {
                        openErrorMessageBox(s2c.error);
                    }

                    if (null != callback)
                    {
                        callback(s2c);
                    }
                });
            });
        }

        /// <summary>
        /// The reply is parsed as S2CRanking. The wrapper here only adds a null check, and
        /// reqWithLogin already tolerates a null callback.
        /// </summary>
        public void reqRanking(bool isDaily, int rankingWorldId, System.Action<S2C> callback)
        {
            C2SRanking _c2s = new C2SRanking();
            _c2s.isDaily = isDaily;
            _c2s.rankingWorldId = rankingWorldId;

            reqWithLogin(_c2s, (S2C s2c) =>
            {
                if (null != callback)
                {
                    callback(s2c);
                }
            });
        }

        /// <summary>
        /// Asks whether a reward exists for the given period flag and world. The reply is parsed as
        /// S2CExistReward.
        /// </summary>
        public void reqExistReward(bool isDaily, int rankingWorldId, System.Action<S2C> callback)
        {
            C2SExistReward _c2s = new C2SExistReward();
            _c2s.isDaily = isDaily;
            _c2s.rankingWorldId = rankingWorldId;

            reqWithLogin(_c2s, (S2C s2c) =>
            {
                if (null != callback)
                {
                    callback(s2c);
                }
            });
        }

        /// <summary>
        /// Requests the reward for the period flag and world. The reply is parsed as S2CReward,
        /// which holds a list of rankings.
        /// </summary>
        public void reqReward(bool isDaily, int rankingWorldId, System.Action<S2C> callback)
        {
            C2SReward _c2s = new C2SReward();
            _c2s.isDaily = isDaily;
            _c2s.rankingWorldId = rankingWorldId;

            reqWithLogin(_c2s, (S2C s2c) =>
            {
                if(null != callback)
                {
                    callback(s2c);
                }
            });
        }

        /// <summary>
        /// Fetches the current ranking fish size for the period flag and world. The reply is parsed
        /// as S2CCurrentRankingFishSize, which also reports whether a reset is in progress.
        /// </summary>
        public void reqCurrentRankingFishSize(bool isDaily, int rankingWorldId, System.Action<S2C> callback)
        {
            C2SCurrentRankingFishSize _c2s = new C2SCurrentRankingFishSize();
            _c2s.isDaily = isDaily;
            _c2s.rankingWorldId = rankingWorldId;

            reqWithLogin(_c2s, (S2C s2c) =>
            {
                if (null != callback)
                {
                    callback(s2c);
                }
            });
        }

        /// <summary>
        /// The isDaily flag is the only parameter. No world id is sent for the reset date.
        /// </summary>
        public void reqThisTimeResetDate(bool isDaily, System.Action<S2C> callback)
        {
            C2SThisTimeResetDate _c2s = new C2SThisTimeResetDate();
            _c2s.isDaily = isDaily;

            reqWithLogin(_c2s, (S2C s2c) =>
            {
                if (null != callback)
                {
                    callback(s2c);
                }
            });
        }

        /// <summary>
        /// Shared path for requests whose only user field is socialId. It logs in, stamps the id
        /// onto the given packet and sends it. On failure it shows an error box, then forwards the
        /// reply to the caller.
        /// </summary>
        void reqWithLogin(C2SReal c2s, System.Action<S2C> callback)
        {
            loginFacebook(callback, (User user) =>
            {
                // socialId must be set here, because GameRankingServer.isValidPacket rejects
                // packets without it.
                c2s.socialId = user.Id;
                int _serverType = (int)(eServerType.real);
                request(_serverType, c2s, (s2c) =>
                {
                    if (false == s2c.isSuccess)
                    {
                        openErrorMessageBox(s2c.error);
                    }

                    if(null != callback)
                    {
                        callback(s2c);
                    }
                });
            });
        }

        /// <summary>
        /// A new checker is created on every call, so each request runs its own login. When login
        /// succeeds and a local user exists, only userCallback runs. When login fails or the user
        /// is null, only scCallback runs, and it receives null.
        /// </summary>
        void loginFacebook(System.Action<S2C> scCallback, System.Action<User> userCallback)
        {
            FaceBookLoginChecker _checker = new FaceBookLoginChecker();

            _checker.login((bool success) =>
            {
                if (success)
                {
                    User _user = SingletonMonoBehaviour<SocialFriendsManager>.Instance.LocalUser;
                    if (null == _user)
                    {
                        Debug.LogError("OnRegistRanking user is null");
                        if (null != scCallback)
                        {
                            scCallback(null);
                        }
                        return;
                    }

                    if (null != userCallback)
                    {
                        userCallback(_user);
                    }
                }
                else
                {
                    Debug.LogError("OnRegistRanking facebook failed");

                    if (null != scCallback)
                    {
                        scCallback(null);
                    }
                }
            });
        }

        /// <summary>
        /// When offline, shows a toast and returns without calling base.request or the callback.
        /// Callers waiting on the callback get no reply in that case.
        /// </summary>
        public override void request(int serverType, C2S c2s, System.Action<S2C> callback)
        {
            if (false == SingletonMonoBehaviour<AppController>.Instance.isInternetReachable())
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowToast(
                    SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("need_connect_internet"),
                    Global.ToastType.toast_default, 1, 0, null, true, 0.1f);
                return;
            }

            base.request(serverType, c2s, callback);
        }

        /// <summary>
        /// Negative error codes show no box. The message is the localized text for the mapped key,
        /// followed by the raw code in parentheses. For example, error 7 would show that text
        /// followed by "(7)".
        /// </summary>
        void openErrorMessageBox(int error)
        {
            if (0 > error)
            {
                return;
            }

            string _title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            string _message = string.Format("{0}({1})", SingletonMonoBehaviour<TableManager>.Instance.GetString(errorToStringCode(error)), error);

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(_title, _message, this.gameObject, null);
        }

        /// <summary>
        /// Maps protocol errors to string table keys. Several database-related errors share
        /// server_error_1006. Any code not listed falls through to server_error_1008, the same key
        /// used for the two creation errors.
        /// </summary>
        string errorToStringCode(int error)
        {
            switch ((eProtocolError)error)
            {
                case eProtocolError.ERROR_MISS_PARAMETER:
                    return "server_error_1001";
                case eProtocolError.ERROR_NOT_READY_SERVER:
                    return "server_error_1010";
                case eProtocolError.ERROR_FIND_DB:
                    return "server_error_1006";
                case eProtocolError.ERROR_INSERT_DB:
                    return "server_error_1006";
                case eProtocolError.ERROR_UPDATE_DB:
                    return "server_error_1006";
                case eProtocolError.ERROR_CONNECT_DB:
                    return "server_error_1004";
                case eProtocolError.ERROR_INVALID_PACKET:
                    return "server_error_1002";
                case eProtocolError.ERROR_FIND_DB_ONE:
                    return "server_error_1006";
                case eProtocolError.ERROR_FIND_AND_MODIFY_DB:
                    return "server_error_1006";

                case eProtocolError.ERROR_CREATE_DEVICE:
                    return "server_error_1008";
                case eProtocolError.ERROR_CREATE_ACCOUNT:
                    return "server_error_1008";
                case eProtocolError.ERROR_INC_ACCOUNT_ID:
                    return "server_error_1006";
                case eProtocolError.ERROR_INVALID_PLATFORM:
                    return "server_error_1003";

                case eProtocolError.ERROR_CREATE_UUID:
                    return "server_error_1006";

                // ranking server only
                case eProtocolError.ERROR_DUPLICATED_LOGIN:
                    return "ranking_server_error_15";
                case eProtocolError.ERROR_OUT_OF_RANKING:
                    return "ranking_server_error_16";
                case eProtocolError.ERROR_ALREADY_RECEIVE_REWARD:
                    return "ranking_server_error_17";
                case eProtocolError.ERROR_INVALID_RECEIVE_DATE:
                    return "ranking_server_error_18";
                case eProtocolError.ERROR_MYSQL_NOT_EXIST_RESULT:
                    return "server_error_1006";
                case eProtocolError.ERROR_INVALID_REWARD_DATE:
                    return "server_error_1006";
                case eProtocolError.ERROR_RANKING_RESETTING:
                    return "ranking_server_error_20";

                default:
                    return "server_error_1008";
            }
        }
    }
}
