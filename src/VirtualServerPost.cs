/*
 * Base for request handlers that turn a JSON request string into a JSON response string.
 * Subclasses override post and use the protected helpers to parse the request, test an
 * eServerError, and serialize either a result or an error reply. The base post returns null.
 */
using UnityEngine;

using System.Security.Cryptography;

public class VirtualServerPost
{
    public VirtualServerPost() { }
    

    public virtual string post(string sendPacket)
    {
        return null;
    }

    public class UserInfo
    {
        public int level = 0;
        public int vip_level = 0;
        public int rc = 0;
    }


    protected string toJson(SC_Base sc)
    {
        return JsonUtility.ToJson(sc);
    }

    protected string toJson(CS_Base cs)
    {
        return JsonUtility.ToJson(cs);
    }

    protected T fromJson<T>(string sendPacket) where T : class
    {
        return JsonUtility.FromJson<T>(sendPacket);
    }

    protected bool isFail(eServerError error)
    {
        return eServerError.ERR_NONE != error;
    }

    /// <summary>
    /// Error replies carry only the numeric code, and every other SC_Base field keeps its default,
    /// so clients can tell a failure apart by code alone.
    /// </summary>
    protected string toError(eServerError error)
    {
        SC_Base sc = new SC_Base();
        sc.code = (int)error;
        return toJson(sc);
    }
}
