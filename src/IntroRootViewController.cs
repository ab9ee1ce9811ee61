/*
 * Drives the intro scene from its first frame to the lobby. Start initializes the app and view
 * managers, starts the intro music and a coroutine that fades the background in and shows the
 * title for the current language. On a virtual server the flow then goes permission check, client
 * version check, LoginStart; otherwise it sets PatchManager callbacks and runs a permission check
 * and a version request, and the patch callbacks report progress and call LoginStart once the
 * patch data loads. A successful login reply stores the account in AppController and loads the
 * Lobby scene.
 */
using System;
using System.Collections;
using Zenderex;
using LanviZa;
using UnityEngine;

public class IntroRootViewController : MonoBehaviour
{
    private int m_tipMinCount = 2;
    [SerializeField]
    private GameObject m_debugMode;
    public UITexture m_uiBackBG;
    public UITexture m_uiTitleTextKr;
    public UITexture m_uiTitleTextEn;
    public UITexture m_uiTitleTextJp;
    public UITexture m_uiTitleTextCn;
    public UITexture m_uiTitleTextTw;
    public UISprite m_uiProgressPatch;
    public UILabel m_uiProgressPatchText;
    public UILabel m_version;
    public GameObject m_TouchBlock;
    public UILabel m_uiTouch;
    public UISprite m_uiTipBack;
    public UILabel m_uiTip;
    public UILabel m_uiTipTitle;
    public ClientVersionChecker m_clientVersionChecker;
    /// <summary>
    /// The social sign-in callbacks send a login only while this is empty.
    /// </summary>
    private string m_linkPlatform = string.Empty;

    private void Start()
    {
        SingletonMonoBehaviour<AppController>.Instance.Init();
        SingletonMonoBehaviour<ViewControllerManager>.Instance.Init();
        // The touch block, touch prompt and tip panel start hidden; SetIntroTip shows the tip
        // panel once the fade ends.
        m_TouchBlock.gameObject.SetActive(false);
        m_uiTouch.gameObject.SetActive(false);
        m_uiTipBack.gameObject.SetActive(false);
        StartCoroutine(coFadeInTitle());
        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM("bgm_intro");
        m_version.text = AppSettings.Instance.CurrentBuild.version;
        setActiveDebugMode();
    }

    private void setActiveDebugMode()
    {
        m_debugMode.SetActive(AppSettings.Instance.IsDebug);
    }

    /// <summary>
    /// Hides all five title textures, then shows the one whose SupportLanguage name equals the
    /// lowercased app language; for example a language whose name lowercases to "cn" shows
    /// m_uiTitleTextCn, and a language with no match falls back to m_uiTitleTextEn. The returned
    /// object is ignored by coFadeInTitle.
    /// </summary>
    private GameObject SetTitleText()
    {
        m_uiTitleTextKr.gameObject.SetActive(false);
        m_uiTitleTextEn.gameObject.SetActive(false);
        m_uiTitleTextJp.gameObject.SetActive(false);
        m_uiTitleTextCn.gameObject.SetActive(false);
        m_uiTitleTextTw.gameObject.SetActive(false);
        GameObject result = m_uiTitleTextEn.gameObject;
        string language = AppSettings.Instance.Language.ToString().ToLower();
        if (language == SupportLanguage.kr.ToString())
        {
            m_uiTitleTextKr.gameObject.SetActive(true);
            result = m_uiTitleTextKr.gameObject;
        }
        else if (language == SupportLanguage.en.ToString())
        {
            m_uiTitleTextEn.gameObject.SetActive(true);
            result = m_uiTitleTextEn.gameObject;
        }
        else if (language == SupportLanguage.jp.ToString())
        {
            m_uiTitleTextJp.gameObject.SetActive(true);
            result = m_uiTitleTextJp.gameObject;
        }
        else if (language == SupportLanguage.cn.ToString())
        {
            m_uiTitleTextCn.gameObject.SetActive(true);
            result = m_uiTitleTextCn.gameObject;
        }
        else if (language == SupportLanguage.tw.ToString())
        {
            m_uiTitleTextTw.gameObject.SetActive(true);
            result = m_uiTitleTextTw.gameObject;
        }
        else
        {
            m_uiTitleTextEn.gameObject.SetActive(true);
            result = m_uiTitleTextEn.gameObject;
        }
        return result;
    }

    private IEnumerator coFadeInTitle()
    {
        // Reset first so the bar starts empty and the background fully transparent before the
        // fade.
        m_uiProgressPatch.fillAmount = 0f;
        m_uiBackBG.alpha = 0f;
        SetTitleText();
        while (true)
        {
            // Alpha grows by the frame time, so the fade takes about one second: at 60 frames per
            // second that is roughly 60 frames. The loop breaks as soon as alpha reaches 1,
            // without yielding again.
            m_uiBackBG.alpha += Time.deltaTime;
            if (m_uiBackBG.alpha >= 1f)
            {
                break;
            }
            yield return null;
        }
        SetIntroTip();
        // Virtual server mode has no patch step, so the progress bar is hidden and the flow goes
        // straight to the permission check.
        if (AppSettings.Instance.isVirtualServer)
        {
            m_uiProgressPatch.gameObject.SetActive(false);
            SingletonMonoBehaviour<AndroidPermissionPlugin>.Instance.check(VirtualPsermissionCheckCallBack);
        }
        else
        {
            SingletonMonoBehaviour<PatchManager>.Instance.Init();
            // The static callbacks are set after Init and before StartPatch, so patch progress and
            // failure reports from here on land in this controller; assigning replaces any earlier
            // handler.
            PatchManager.onRecvCallBack = PatchRecvCallBack;
            PatchManager.onFailCallBack = PatchFailCallBack;
            m_uiProgressPatch.gameObject.SetActive(true);
            StartPatch();
        }
        yield return null;
    }

    /// <summary>
    /// A refusal does not end the flow: the message box has only an OK action, which asks for
    /// permission again, so the user loops here until it is granted.
    /// </summary>
    public void VirtualPsermissionCheckCallBack(bool isPermission)
    {
        if (isPermission)
        {
            VirtualCheckVersion();
        }
        else
        {
            applicationQuitMessageBox();
        }
    }

    private void applicationQuitMessageBox()
    {
        UIMessageBoxController.DelegateOk delegateOk = delegate
        {
            SingletonMonoBehaviour<AndroidPermissionPlugin>.Instance.check(VirtualPsermissionCheckCallBack);
        };
        string title = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("ingame_ui_ready_05");
        string message = SingletonMonoBehaviour<TableManager>.Instance.GetDefaultOrString("permission_denied_message");
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, gameObject, delegateOk, null, Global.MessageBoxType.message_default, 0L, 0L, "Panel(MessageBox)");
    }

    private void StartPatch()
    {
        SingletonMonoBehaviour<AndroidPermissionPlugin>.Instance.check(StartPatchCallBack);
    }

    public void StartPatchCallBack(bool isPermission)
    {
        string url = string.Empty;

        StartCoroutine(coRequestVersion(url));
    }

    private IEnumerator coRequestVersion(string url)
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowRequestIndicator(true);
        // A random query value makes each request URL different so a cached copy of the version
        // response is not reused; every retry gets a new value too.
        WWW request = new WWW(url + "?t=" + UnityEngine.Random.value.ToString());
        yield return request;
        // The indicator is stopped before branching, so it is gone both when the response is
        // parsed and when the error box opens.
        SingletonMonoBehaviour<ViewControllerManager>.Instance.StopRequestIndicator();
        if (string.IsNullOrEmpty(request.error))
        {
            // With encryption on, the body is AES-decoded with the configured IV and key before
            // parsing; the JSON must hold a "clients" list, and a missing key makes clients.Count
            // throw.
            string responseText = ((!AppSettings.Instance.IsEncrypt) ? request.text : AES.Decode(request.text, AppSettings.Instance.CryptoIV, AppSettings.Instance.CryptoKey));
            bool found = false;
            IDictionary response = (IDictionary)MiniJSON.Json.Deserialize(responseText);
            IList clients = (IList)response["clients"];
            // Stops at the first client entry that CheckVersion accepts; the outcome is only
            // logged, and neither branch starts a patch or a login.
            for (int i = 0; i < clients.Count; i++)
            {
                IDictionary clientDic = (IDictionary)clients[i];
                if (CheckVersion(clientDic))
                {
                    found = true;
                    break;
                }
            }
            if (found)
            {
                CDebug.log("request version: exist build version");
            }
            else
            {
                CDebug.error("request version: not exist build version");
            }
        }
        else
        {
            // OK reruns this coroutine with the same URL, so the user can retry as often as
            // needed; Cancel hands over to AdManager's quit prompt.
            UIMessageBoxController.DelegateOk delegateOk = delegate
            {
                StartCoroutine(coRequestVersion(url));
            };
            UIMessageBoxController.DelegateCancel delegateCancel = delegate
            {
                SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
            };
            string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            // Debug builds put the raw WWW error above the reconnect text; other builds show only
            // the localized text.
            string message = ((!AppSettings.Instance.IsDebug) ? SingletonMonoBehaviour<TableManager>.Instance.GetString("common_recontect_01") : (request.error + "\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_recontect_01")));
            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_error, 0L, 0L, "Panel(MessageBox)");
        }
        yield return null;
    }

    private void VirtualCheckVersion()
    {
        m_clientVersionChecker.check(clientVersionCheckerCallBack);
    }

    /// <summary>
    /// Runs once the version checker calls back: login starts first, then analytics is initialized.
    /// </summary>
    private void clientVersionCheckerCallBack()
    {
        LoginStart();
        SingletonMonoBehaviour<AnalyticsManager>.Instance.Init();
    }

    private bool CheckVersion(IDictionary clientDic)
    {
        return false;
    }

    private void PatchFailCallBack(string error)
    {
        // Same retry and quit choices as the version request, but OK clears the downloaded patch
        // and requests it again from the start.
        UIMessageBoxController.DelegateOk delegateOk = delegate
        {
            SingletonMonoBehaviour<PatchManager>.Instance.ClearPatch();
            SingletonMonoBehaviour<PatchManager>.Instance.RequestPatch();
        };
        UIMessageBoxController.DelegateCancel delegateCancel = delegate
        {
            SingletonMonoBehaviour<AdManager>.Instance.showApplicationQuit();
        };
        string title = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
        string message = ((!AppSettings.Instance.IsDebug) ? SingletonMonoBehaviour<TableManager>.Instance.GetString("common_recontect_01") : (error + "\n" + SingletonMonoBehaviour<TableManager>.Instance.GetString("common_recontect_01")));
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, base.gameObject, delegateOk, delegateCancel, Global.MessageBoxType.message_error, 0L, 0L, "Panel(MessageBox)");
    }

    /// <summary>
    /// Both download phases update the bar the same way: progress goes to fillAmount and the label
    /// shows cur/total, so cur 3 of total 10 reads "3/10".
    /// </summary>
    private void PatchRecvCallBack(PatchManager.States curState, int total, int cur, float progress)
    {
        if (curState == PatchManager.States.RecvPatchInfo)
        {
            m_uiProgressPatch.fillAmount = progress;
            m_uiProgressPatchText.text = cur + "/" + total;
        }
        else if (curState == PatchManager.States.RecvPatchFile)
        {
            m_uiProgressPatch.fillAmount = progress;
            m_uiProgressPatchText.text = cur + "/" + total;
        }
        else if (curState == PatchManager.States.Complete)
        {
            // Once downloads finish, the table data is loaded from PatchManager's data file; a
            // load failure clears the patch and requests it again, which restarts these callbacks
            // instead of logging in.
            if (SingletonMonoBehaviour<TableManager>.Instance.LoadPatchFile(SingletonMonoBehaviour<PatchManager>.Instance.DataFilePath))
            {
                Debug.Log("=== patch: complete start login ===");
                LoginStart();
            }
            else
            {
                SingletonMonoBehaviour<PatchManager>.Instance.ClearPatch();
                SingletonMonoBehaviour<PatchManager>.Instance.RequestPatch();
            }
        }
    }

    /// <summary>
    /// Shows the request indicator, then acts only in virtual server mode: it sets
    /// AdManager.isSystemPause and initializes purchases and Google Play sign-in, whose result
    /// arrives in GooglePlayCallBack.
    /// </summary>
    private void LoginStart()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowRequestIndicator(true);
        if (AppSettings.Instance.isVirtualServer)
        {
            SingletonMonoBehaviour<AdManager>.Instance.isSystemPause = true;
            try
            {
                SingletonMonoBehaviour<PurchaseManager>.Instance.Init();
                SingletonMonoBehaviour<SocialDefaultManager>.Instance.Init(typeof(global::LanviZa.SocialGooglePlay), GooglePlayCallBack);
                return;
            }
            catch (Exception)
            {
                // If either Init throws, the user logs in at once as a guest: login type "n" with
                // the device id and empty profile fields.
                string deviceId = SingletonMonoBehaviour<AppController>.Instance.DeviceId;
                global::Zenderex.Network.Packet.Login(deviceId, "n", string.Empty, string.Empty, string.Empty, base.gameObject, LoginCallBack);
                return;
            }
        }
    }

    private void GooglePlayCallBack(ISocialDefaultResult result)
    {
        UnityEngine.Debug.Log("--------------GooglePlayCallBack");
        // A successful sign-in logs in as type "g" with the social id, name and image URL; a
        // failed sign-in falls back to a guest login of type "n".
        if (m_linkPlatform == string.Empty)
        {
            string deviceId = SingletonMonoBehaviour<AppController>.Instance.DeviceId;
            if (result.Success)
            {
                User localUser = SingletonMonoBehaviour<SocialDefaultManager>.Instance.LocalUser;
                global::Zenderex.Network.Packet.Login(deviceId, "g", localUser.Id, localUser.Name, localUser.ImageUrl, base.gameObject, LoginCallBack);
            }
            else
            {
                global::Zenderex.Network.Packet.Login(deviceId, "n", string.Empty, string.Empty, string.Empty, base.gameObject, LoginCallBack);
            }
        }
    }

    private void GameCenterCallBack(ISocialDefaultResult result)
    {
        // Same as GooglePlayCallBack except that a successful sign-in sends login type "a".
        if (m_linkPlatform == string.Empty)
        {
            string deviceId = SingletonMonoBehaviour<AppController>.Instance.DeviceId;
            if (result.Success)
            {
                User localUser = SingletonMonoBehaviour<SocialDefaultManager>.Instance.LocalUser;
                global::Zenderex.Network.Packet.Login(deviceId, "a", localUser.Id, localUser.Name, localUser.ImageUrl, base.gameObject, LoginCallBack);
            }
            else
            {
                global::Zenderex.Network.Packet.Login(deviceId, "n", string.Empty, string.Empty, string.Empty, base.gameObject, LoginCallBack);
            }
        }
    }

    private void LoginCallBack(IDictionary json)
    {
        // The casts expect numbers in the reply to arrive as long; "remove_ads" counts as true
        // only when it equals 1.
        long code = (long)json["code"];
        if (code == (long)NetTable.ResultInfo.success)
        {
            SingletonMonoBehaviour<AppController>.Instance.UIdx = (long)json["uidx"];
            SingletonMonoBehaviour<AppController>.Instance.AdmitCode = (string)json["admit_code"];
            SingletonMonoBehaviour<AppController>.Instance.PFName = (string)json["pf_name"];
            SingletonMonoBehaviour<AppController>.Instance.PFImg = (string)json["pf_img"];
            SingletonMonoBehaviour<AppController>.Instance.TutorialStep = (long)json["tutorial_step"];
            SingletonMonoBehaviour<AppController>.Instance.AttendanceFlag = (long)json["attendance_flag"];
            bool isRemoveAds = ((long)json["remove_ads"] == 1L) ? true : false;
            SingletonMonoBehaviour<AdManager>.Instance.initialize(isRemoveAds);
            CDebug.log("!!!GameServerLogin Success!!!");
            OnGoLobbyClick();
        }
        else if (code == 1009)
        {
            // Code 1009 goes to AppController's link platform handler and any other failure to the
            // default error handler; only success loads the Lobby.
            SingletonMonoBehaviour<AppController>.Instance.LinkPlatformCallBack(json);
        }
        else
        {
            SingletonMonoBehaviour<AppController>.Instance.DefaultErrorHandler(json);
        }
    }

    private void SetTouchNext()
    {
        m_TouchBlock.gameObject.SetActive(true);
        m_uiTouch.gameObject.SetActive(true);
        m_uiTouch.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("sart_text_01");
    }

    private void SetIntroTip()
    {
        m_uiTipBack.gameObject.SetActive(true);
    }

    public void OnGoLobbyClick()
    {
        SingletonMonoBehaviour<AppController>.Instance.LoadLevel("Lobby");
    }

    private void Update()
    {
        // Unity reports the Android back button as Escape, so this key check covers both.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnIntroRootViewBackClick();
        }
    }

    private void OnIntroRootViewBackClick()
    {
        // Closes the top view controller unless back-button handling is switched off, and does
        // nothing when no view is open.
        if (!SingletonMonoBehaviour<ViewControllerManager>.Instance.IsCheckDontAndroidBackButton)
        {
            ViewController topViewController = SingletonMonoBehaviour<ViewControllerManager>.Instance.GetTopViewController();
            if (!(topViewController == null))
            {
                SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(topViewController);
            }
        }
    }
}
