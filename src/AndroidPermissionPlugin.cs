/*
 * Requests the WRITE_EXTERNAL_STORAGE permission through an Android plugin and reports the outcome
 * to the caller as a bool. check stores the caller's callback in a static field and sets up the
 * Java class and current activity on first use. It then looks up three localized strings from
 * TableManager and passes them, with the permission's integer code, to the plugin's static
 * PermissionCheck. PermissionRequestCallbackInternal turns the returned string into a bool,
 * invokes the stored callback and then clears it.
 */
using System;
using UnityEngine;

public class AndroidPermissionPlugin : SingletonMonoBehaviour<AndroidPermissionPlugin>
{
    const string PERMISSION_GRANTED = "PERMISSION_GRANTED";
    // AndroidNativeMesssage에 담겨 나오는 마쉬멜로우 권한 체크 성공임을 뜻하는 문자
    const string PERMISSION_DENIED = "PERMISSION_DENIED";
    // AndroidNativeMesssage에 담겨 나오는 마쉬멜로우 권한 체크 실패임을 뜻하는 문자

    public enum AndroidNativePermission
    {
        WRITE_EXTERNAL_STORAGE = 0
    }

    /// <summary>
    /// There is only one slot, and it is static, so calling check again before a result arrives
    /// replaces the earlier callback; only the latest caller hears back.
    /// </summary>
    public static System.Action<bool> PermissionRequestCallBack = null;

    #region Member

    private AndroidJavaClass AndroidNativeClass;
    private AndroidJavaObject currentActivity;
    private bool isInitAndroidNativeManager = false;
    // 한번만 초기화를 수행도록 하는 Bool 변수

    #endregion

    #region Function

    void initialize()
    {
        AndroidNativeClass = new AndroidJavaClass("com.zenderex.androidpermissionplugin.AndroidPermissionActivity");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        
        // 플러그인 파일에 통신 인스턴스 생성
        currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // 현재 액티비티 넣음.

        isInitAndroidNativeManager = true;
        // 초기화 수행 완료를 알림
    }

    public void check(System.Action<bool> callback)
    {
        PermissionRequestCallBack = callback;
        
        if (!isInitAndroidNativeManager)
        {
            initialize();
        }

        string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("error_marshmallow_01");
        string message = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");
        string gotoString = SingletonMonoBehaviour<TableManager>.Instance.GetString("permission_setting_message");
        // The enum is sent as its integer, 0 for WRITE_EXTERNAL_STORAGE, and the three table keys
        // are resolved here, so the plugin receives text that is already localized.
        AndroidNativeClass.CallStatic("PermissionCheck", new object[] { currentActivity, (int)AndroidNativePermission.WRITE_EXTERNAL_STORAGE, title, message, gotoString });
    }

    private void PermissionRequestCallbackInternal(string message)
    {
        // Because result starts true, any message other than the two constants, null included, is
        // reported as granted.
        bool result = true;
        if (message == PERMISSION_GRANTED)
        {
            result = true;
        }
        else if (message == PERMISSION_DENIED)
        {
            result = false;
        }

        if (PermissionRequestCallBack != null)
        {
            PermissionRequestCallBack(result);
            // Clearing after the call means a repeated result message does not fire the same
            // callback twice.
            PermissionRequestCallBack = null;
        }
    }

    #endregion
}
