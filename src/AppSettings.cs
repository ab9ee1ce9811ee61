/*
 * Holds the build's settings in one lazily created object that every caller shares, so a change
 * made through Instance is seen everywhere. The nested classes group the store build, the ranking
 * server's address and its encryption. The methods only return fields.
 */
using UnityEngine;

/// <summary>
/// The build's settings. This build runs on the virtual server; every address points at this
/// machine, and no store public key is held, so no purchase receipt verifies.
/// </summary>
public class AppSettings
{
    public class BuildInfo
    {
        public string m_name = "FishingGame";
        public string version = "1.0.0";
        public string storeUrl = "http://127.0.0.1/store";

        public string GetPublicKeyAndroid()
        {
            return string.Empty;
        }
    }

    public class CryptInfo
    {
        public bool enable = false;
        public string iv = string.Empty;
        public string key = string.Empty;
    }

    public class RankingServerInfo
    {
        public CryptInfo crypt = new CryptInfo();
        public string url = "http://127.0.0.1:8080/ranking";

        /// <summary>
        /// Returns url unchanged, with nothing appended for the environment or the language.
        /// </summary>
        public string getUrl()
        {
            return url;
        }
    }

    /// <summary>
    /// Stays null until Instance is first read. Nothing here resets it, so the one object lasts for
    /// the whole run.
    /// </summary>
    private static AppSettings s_instance;

    public static AppSettings Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new AppSettings();
            }
            return s_instance;
        }
    }

    public bool isVirtualServer = true;
    public bool IsDebug = false;
    public bool IsEncrypt = true;

    public string CryptoIV = "iyrPgdJc7p0jWioD6qK3Yw==";
    public string CryptoKey = "CdKrYTYRAXVzT0hVrstXkpXDYp1INyMjiPSnWTDLw5A=";
    public string UserDBCryptoIV = "qHO24iDoD03kfY7G6NiTOA==";
    public string UserDBCrypotKey = "YmItYnH1JiSVqHC6sx4vrITwxbM/EAyncPBasIvzsJ4=";

    /// <summary>
    /// English unless a caller changes it on the shared instance. The start prints this value once
    /// the Intro scene is requested.
    /// </summary>
    public SupportLanguage Language = SupportLanguage.en;

    public BuildInfo CurrentBuild = new BuildInfo();
    public RankingServerInfo rankingServer = new RankingServerInfo();

    public string faceBookurl = "http://127.0.0.1/facebook";
    public string tipsUrl = "http://127.0.0.1/tips";
    public string helpMailAddress = "help@localhost";

    public ServerEnvironment serverEnvironment = ServerEnvironment.LIVE;

    /// <summary>
    /// Returns the field as set. It is LIVE by default, while isVirtualServer is a separate field
    /// that is true by default.
    /// </summary>
    public ServerEnvironment GetServerEnvironment()
    {
        return serverEnvironment;
    }
}

public enum ServerEnvironment
{
    DEV,
    LIVE,
}
