/*
 * Calls getCountryCode and getLanguageCode on an Android plugin instance during Awake, passing the
 * current Unity activity. setCountryCode stores a received country code on AppController, and
 * setLanguageCode changes the AppSettings language only for Hindi.
 */
using UnityEngine;

public class AndroidLocalePlugin : SingletonMonoBehaviour<AndroidLocalePlugin>
{
    void Awake()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");

        AndroidJavaClass cls = new AndroidJavaClass("com.zenderex.androidlocaleplugin.AndroidLocalePluginActivity");
        AndroidJavaObject instance = cls.CallStatic<AndroidJavaObject>("instance");

        instance.Call("getCountryCode", activity); 
        instance.Call("getLanguageCode", activity);
    }

    public void setCountryCode(string countryCode)
    {
        CDebug.logFormat("Recv setCountryCode {0}", countryCode);
        AppController.Instance.pluginCountryCode = countryCode;
    }

    public void setLanguageCode(string languageCode)
    {
        CDebug.logFormat("Recv setLanguageCode {0}", languageCode);
        // Any other code leaves the current language setting untouched, including "HI", because
        // Equals here is case-sensitive.
        if (languageCode.Equals ("hi")) {
            AppSettings.Instance.Language = SupportLanguage.hi;
        }
    }
}
