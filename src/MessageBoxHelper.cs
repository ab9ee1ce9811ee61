/*
 * Shows two daily-ad notices through ViewControllerManager's default message box. Both helpers use
 * the same title key, differ only in the body string key looked up in TableManager, and set
 * IsCheckDontCreateContents to true when OK is pressed. Neither passes a cancel callback.
 */
using UnityEngine;

public class MessageBoxHelper
{
    // 일일 광고 모두 봤을 출력
    public static void ShowAdsLimitMessage(GameObject gameObject)
    {
        // Title and body text come from the string table by key, so the wording is changed in
        // table data, not here.
        string titleString = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02");
        string messageString = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_05");

        // The flag is set only in the OK delegate, so it stays unchanged until the user confirms
        // the box.
        UIMessageBoxController.DelegateOk onOk = delegate ()
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
        };

        // The caller's gameObject is passed on, with no cancel delegate, the default message type,
        // two zero values and the "Panel(MessageBox)" name.
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleString,
                                   messageString,
                                   gameObject,
                                   onOk,
                                   null,
                                   Global.MessageBoxType.message_default,
                                   0,
                                   0,
                                   "Panel(MessageBox)"
                                   );
    }

    // 일일 광고 횟수 모두 소진시 나타나는 메세지
    public static void ShowAdsExhaustedMessage(GameObject gameObject)
    {
        string titleString = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02");
        // Only this body key differs from ShowAdsLimitMessage; the title key and the OK behaviour
        // are the same.
        string messageString = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_03");

        UIMessageBoxController.DelegateOk onOk = delegate ()
        {
            SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontCreateContents = true;
        };

        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(titleString,
                                   messageString,
                                   gameObject,
                                   onOk,
                                   null,
                                   Global.MessageBoxType.message_default,
                                   0,
                                   0,
                                   "Panel(MessageBox)"
                                   );
    }
}
