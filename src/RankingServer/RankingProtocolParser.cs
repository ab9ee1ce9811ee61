/*
 * Maps protocol ids to deserializers, so a reply's JSON text becomes the S2C subclass registered
 * for that id. The generic Parser<T> is hidden behind IParser, so parsers for different types can
 * share one dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RankingServer
{
    public class RankingProtocolParser
    {
        Dictionary<int, IParser> m_parsers = new Dictionary<int, IParser>();

        public RankingProtocolParser()
        {        
        }

        public void addParser<T>(int protocol)
        {
            // The first registration wins. A duplicate id is logged and ignored, not replaced.
            if(m_parsers.ContainsKey(protocol))
            {
                Debug.LogErrorFormat("Duplicated RealProtocolPasert {0}", protocol);
                return;
            }

            m_parsers.Add(protocol, new Parser<T>());
        }

        public S2C fromJson(int protocol, string json)
        {
            IParser _parser = null;
            if(m_parsers.TryGetValue(protocol, out _parser) == false)
            {
                // An unregistered id returns null rather than throwing.
                return null;
            }

            return _parser.fromJson(json);
        }

        interface IParser 
        {
            S2C fromJson(string json);
        }

        class Parser<T> : IParser
        {
            public S2C fromJson(string json)
            {
                // If T does not derive from S2C, the as cast yields null.
                return JsonUtility.FromJson<T>(json) as S2C;
            }
        }
    }
}
