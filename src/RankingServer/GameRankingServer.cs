/*
 * Configures the ranking server connection. It registers the S2C type used to parse each response
 * protocol id, and rejects any request that has no social id. It also carries the uuid returned by
 * the server into later requests. Each response that is an S2CReal overwrites m_uuid, and
 * preprocessPacket copies that value onto the outgoing C2SReal, so a request sent before any reply
 * carries a null uuid.
 */
using UnityEngine;

namespace RankingServer
{
    public class GameRankingServer : RankingServer
    {
        string m_uuid;

        public GameRankingServer()
        {            
        }

        public override void initialize(Server.Crypt crypt)
        {
            base.initialize(crypt);

            initProtocolParser();

            // These flags are set after base.initialize, so they replace anything the base
            // assigned. Encryption follows the app settings flag.
            m_isHttps = false;
            m_isCrypt = AppSettings.Instance.rankingServer.crypt.enable;
        }

        void initProtocolParser()
        {
            // Each response id here must match the id that the corresponding C2S constructor sets.
            // Otherwise the reply for that request has no registered type to parse into.
            addProtocolParser<S2CRegistRanking>((int)eServerProtocol.trRegistRanking);
            addProtocolParser<S2CRanking>((int)eServerProtocol.trRanking);
            addProtocolParser<S2CReward>((int)eServerProtocol.trReward);
            addProtocolParser<S2CExistReward>((int)eServerProtocol.trExistReward);
            addProtocolParser<S2CCurrentRankingFishSize>((int)eServerProtocol.trCurrentRankingFishSize);
            addProtocolParser<S2CThisTimeResetDate>((int)eServerProtocol.trThisTimeResetDate);
        }

        public override bool isValidPacket(C2S c2s)
        {
            if (false == base.isValidPacket(c2s))
            {
                return false;
            }

            // Requests without a socialId are rejected. The manager fills socialId from the
            // logged-in user before it sends.
            C2SReal _c2sReal = c2s as C2SReal;
            if (string.IsNullOrEmpty(_c2sReal.socialId))
            {
                Debug.LogError("socialId is empty");
                return false;
            }

            return true;
        }

        public override void preprocessPacket(C2S c2s)
        {
            C2SReal _c2sReal = c2s as C2SReal;
            _c2sReal.uuid = m_uuid;
        }

        protected override void recvSuccess(int protocol, string text, System.Action<S2C> callback)
        {
            // Wraps the caller's callback so the uuid is stored before the caller sees the
            // response.
            base.recvSuccess(protocol, text, (S2C s2c) =>
            {
                if(null != s2c)
                {
                    setUuid(s2c);
                }

                if(null != callback)
                {
                    callback(s2c);
                }
            });
        }

        void setUuid(S2C s2c)
        {
            S2CReal _s2cReal = s2c as S2CReal;
            if(null != _s2cReal)
            {
                // Overwrites the stored uuid with whatever the response carries, including an
                // empty value.
                m_uuid = _s2cReal.uuid;
            }
        }

        string getDeviceId()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        protected override string getUrl()
        {
            return AppSettings.Instance.rankingServer.getUrl();
        }
    }
}
