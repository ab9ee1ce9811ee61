/*
 * JSON packet types for the ranking protocol. Each request class fixes its protocol id in its
 * constructor. Each response class is the type a reply with that id is parsed into. Fields are
 * serialized under their own names, so renaming a public field changes the JSON key.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RankingServer
{
    [System.Serializable]
    public class RankingPacket
    {
        /// <summary>
        /// The field is private but serialized, so JsonUtility reads and writes it under the key
        /// pid. The protocol property is the name used in code.
        /// </summary>
        [SerializeField]
        int pid;

        public int protocol
        {
            get { return pid; }
            // The setter is protected, so only subclasses assign the id, in their constructors.
            protected set { pid = value; }
        }
    }

    //
    // client to server
    //
    [System.Serializable]
    public class C2S : RankingPacket
    {
    }

    //
    // server to client
    //
    [System.Serializable]
    public class S2C : RankingPacket
    {
        /// <summary>
        /// Zero means success. Any other value, including a negative one, makes isSuccess false.
        /// </summary>
        public int error;

        public bool isSuccess
        {
            get { return 0 == error; }
        }

        /// <summary>
        /// Builds a bare response with only error set. Its protocol is left at 0.
        /// </summary>
        public static S2C createError(int error)
        {
            return new S2C { error = error };
        }
    }

    //
    // 서버에 실제 값이 필요한 protocol
    //
    [System.Serializable]
    public class C2SReal : C2S
    {
        /// <summary>
        /// Filled by GameRankingServer.preprocessPacket from the last reply's uuid, not by callers.
        /// </summary>
        public string uuid;
        /// <summary>
        /// Required: GameRankingServer.isValidPacket rejects a packet whose socialId is null or
        /// empty.
        /// </summary>
        public string socialId;
    }

    [System.Serializable]
    public class S2CReal : S2C
    {
        /// <summary>
        /// Read by GameRankingServer after every reply and kept for the next request.
        /// </summary>
        public string uuid;
        public string timeofday;
    }

    [System.Serializable]
    public class C2SRegistRanking : C2SReal
    {
        public string userName;
        public int fishId;
        public int fishSize;
        public string countryCode;
        public int rankingWorldId;
        public int captureMapId;

        public C2SRegistRanking()
        {
            // Must equal the id registered for S2CRegistRanking in
            // GameRankingServer.initProtocolParser.
            protocol = (int)eServerProtocol.trRegistRanking;
        }
    }

    [System.Serializable]
    public class S2CRegistRanking : S2CReal
    {
        public bool isDailyUpdate;
        public bool isWeeklyUpdate;
    }

    [System.Serializable]
    public class C2SRanking : C2SReal
    {
        public bool isDaily;
        public int rankingWorldId;

        public C2SRanking()
        {
            protocol = (int)eServerProtocol.trRanking;
        }
    }

    [System.Serializable]
    public class S2CRankingData
    {
        public int ranking;
        public string userName;
        public int fishId;
        public int fishSize;
        public string captureDate;
        public string countryCode;
        public int captureMapId;

        /// <summary>
        /// Copies field by field. Every field is an int or an immutable string, so the copy shares
        /// no mutable state with the original.
        /// </summary>
        public S2CRankingData copy()
        {
            return new S2CRankingData
                   {
                       ranking = this.ranking,
                       userName = this.userName,
                       fishId = this.fishId,
                       fishSize = this.fishSize,
                       captureDate = this.captureDate,
                       countryCode = this.countryCode,
                       captureMapId = this.captureMapId
                   };
        }

        /// <summary>
        /// A fish size of 0 marks an entry that has no ranked catch yet.
        /// </summary>
        public bool isYetRanking()
        {
            return 0 == fishSize;
        }
    }

    [System.Serializable]
    public class S2CRanking : S2CReal
    {
        public bool isDaily;
        public int rankingWorldId;
        /// <summary>
        /// Both lists and myRanking are initialized, so they are non-null even before any JSON
        /// fills them.
        /// </summary>
        public List<S2CRankingData> rankings = new List<S2CRankingData>();
        public S2CRankingData myRanking = new S2CRankingData();
    }

    [System.Serializable]
    public class C2SReward : C2SReal
    {
        public bool isDaily;
        public int rankingWorldId;

        public C2SReward()
        {
            protocol = (int)eServerProtocol.trReward;
        }
    }

    [System.Serializable]
    public class S2CReward : S2CReal
    {
        public List<int> rankings = new List<int>();
    }

    [System.Serializable]
    public class C2SExistReward : C2SReal
    {
        public bool isDaily;

        public int rankingWorldId;

        public C2SExistReward()
        {
            protocol = (int)eServerProtocol.trExistReward;
        }
    }

    [System.Serializable]
    public class S2CExistReward : S2CReal
    {
        public bool exist;
        public bool isDaily;
        public int rankingWorldId;
        public int ranking;
    }

    [System.Serializable]
    public class C2SCurrentRankingFishSize : C2SReal
    {
        public bool isDaily;
        public int rankingWorldId;

        public C2SCurrentRankingFishSize()
        {
            protocol = (int)eServerProtocol.trCurrentRankingFishSize;
        }
    }

    [System.Serializable]
    public class S2CCurrentRankingFishSize : S2CReal
    {
        public bool isDaily;
        public int rankingWorldId;
        public int fishSize;
        public bool isRankingResetting;
        public int timeZoneOffset;
        public string rankingResetTime;
    }

    [System.Serializable]
    public class C2SThisTimeResetDate : C2SReal
    {
        public bool isDaily;

        public C2SThisTimeResetDate()
        {
            protocol = (int)eServerProtocol.trThisTimeResetDate;
        }
    }

    [System.Serializable]
    public class S2CThisTimeResetDate : S2CReal
    {
        public bool isDaily;
        public string resetDate;
        public int timeZoneOffset;
    }
}
