/*
 * Drives the options popup. On Start it fills every label from the localization table, sets which
 * platform, debug and cloud buttons are shown, and shows the current distance unit. Each content
 * creation redraws the on/off button pairs from the current SoundManager and ConfigManager values;
 * every click handler writes one setting and then redraws its pair, so the stores stay the source
 * of the shown state. The Facebook button runs an init, then login, then profile-copy chain
 * through callbacks. m_couponBlock is shown on app pause, hidden on resume and on creation, and
 * handed to the cloud helper for save and load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LanviZa;
using static Global;

/// <summary>
/// Name : UIOptionIPopupController
/// Desc : 옵션 팝업 컨트롤러
/// Create : 2014.02.21 
/// </summary>
public class UIOptionPopupController : ViewController
{

    /// <summary>
    /// Groups the debug-only panel root and its text input; the panel follows AppSettings.IsDebug,
    /// and the input's text is fed to the debug user-data parser.
    /// </summary>
    [Serializable]
    public class DebugInfo
    {
        public GameObject parent;
        public UIInput input;
    }
    [SerializeField]
    private DebugInfo m_debugInfo = new DebugInfo();

    // 제목
    public UILabel m_uiTitle;
    public UILabel m_uiBgm;
    public UILabel m_uiSoundEffect;
    public UILabel m_uiVibrate;
    public UILabel m_uiAlram;
    public UILabel m_uiCoupon;
    public GameObject m_rootAndroidButton;
    public GameObject m_rootIosButton;
    public UILabel m_uiInquiryAndroid;
    public UILabel m_uiInquiryIos;
    public UILabel m_uiVersionInfo;
    public UILabel m_uiClose;
    /// <summary>
    /// Every label here receives the same localized on word in SetOnOffLabel; this list and the off
    /// list may differ in length.
    /// </summary>
    public List<UILabel> m_onLabelList;
    public List<UILabel> m_offLabelList;
    public UIButton m_uiBgmOn; // 배경음 실행버튼
    /// <summary>
    /// Colored yellow when background music is enabled and gray otherwise, with the Off label
    /// always getting the opposite color.
    /// </summary>
    public UILabel m_uiBgmOnLabel;
    public UIButton m_uiBgmOff; // 배경음 정지버튼
    public UILabel m_uiBgmOffLabel;
    public UIButton m_uiSoundEffectOn; // 사운드 실행버튼
    public UILabel m_uiSoundEffectOnLabel;
    public UIButton m_uiSoundEffectOff; // 사운드 정지버튼
    public UILabel m_uiSoundEffectOffLabel;
    public UIButton m_uiVibrateOn; //진동 실행버튼
    public UILabel m_uiVibrateOnLabel;
    public UIButton m_uiVibrateOff;//진동 정지버튼
    public UILabel m_uiVibrateOffLabel;
    public UIButton m_uiAlramOn; // 알람 실행버튼
    public UILabel m_uiAlramOnLabel;
    public UIButton m_uiAlramOff; // 알람 정지버튼
    public UILabel m_uiAlramOffLabel;
    public UIButton m_uiWaterReflectionOn; // 수면반사 실행
    public UILabel m_uiWaterReflectionOnLabel;
    public UIButton m_uiWaterReflectionOff; // 수면반사 정지
    public UILabel m_uiWaterReflectionOffLabel;

    /// <summary>
    /// Enabled unless the Facebook provider is active and already logged in; see
    /// checkEnableFaceBookButton.
    /// </summary>
    public UIButton m_uiFaceBook;

    public GameObject m_couponBlock; // 쿠폰 UI 오픈시 진입 불가능 하도록. 버튼 Active False

    public GameObject m_saveButton;
    public GameObject m_loadButton;
    public GameObject m_couponButton;

    public UILabel m_standardUnit;

    /// <summary>
    /// Fallback words written by SetOnOffLabel until Start replaces them with the localized values.
    /// </summary>
    string m_commonSettingOn = "ON";
    string m_commonSettingOff = "OFF";


    /// <summary>
    /// When false, the next CreateContents skips the redraw once and sets this back to true; it
    /// starts true, so the first creation redraws.
    /// </summary>
    bool m_isCheckCreateContents = true;


    /// <summary>
    /// Helper that carries out cloud save and load; it receives the blocking object on each call.
    /// </summary>
    UIOptionPopupCloud m_optionCloud = new UIOptionPopupCloud();

    void Start()
    {
        // 쿠폰 사용 활성화
        m_couponButton.SetActive(true);

        // The Android button root is shown and the iOS root hidden here, so only the Android
        // inquiry label is filled.
        m_rootAndroidButton.SetActive(true);
        m_rootIosButton.SetActive(false);

        m_uiInquiryAndroid.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_07");

        // 다국어 텍스트
        m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_01");
        m_uiBgm.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_02");
        m_uiSoundEffect.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_09");
        m_uiVibrate.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_03");
        m_uiAlram.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_04");
        m_uiCoupon.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_05");
        m_uiClose.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");
        // The version number is appended directly after the localized prefix, so any spacing
        // between them must come from the table text.
        m_uiVersionInfo.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_08") + AppSettings.Instance.CurrentBuild.version;

        
        // Cached so SetOnOffLabel can write the same localized on/off words into every label of
        // the two lists.
        m_commonSettingOn = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_setting_on");
        m_commonSettingOff = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_setting_off");
        


        // Sets the Facebook button's enabled state from the current social login state before any
        // click.
        checkEnableFaceBookButton();


        setActiveDebugInfo();

        setActiveCloudButton();

        setStandardUnit();
    }


    void setActiveDebugInfo()
    {
        // The whole debug panel, input included, stays hidden when IsDebug is false.
        m_debugInfo.parent.SetActive(AppSettings.Instance.IsDebug);
    }

    void setActiveCloudButton()
    {
        bool enable = false;

        enable = true;

        // Both cloud save and load buttons end up shown, since enable is true by the time it is
        // applied.
        m_loadButton.SetActive(enable);
        m_saveButton.SetActive(enable);
    }

    /// <summary>
    /// 컨텐츠 생성
    /// </summary>
    public override void CreateContents()
    {
        // The block is hidden on every creation, even when the redraw below is skipped, so the
        // popup is not left covered from an earlier pause.
        m_couponBlock.SetActive(false);

        if (m_isCheckCreateContents == false)
        {
            m_isCheckCreateContents = true;
            return;
        }

        // The buttons and colors are rebuilt here to show the current state; click handlers
        // also refresh them after changing a setting.
        SetOnOffSountButton();
        SetOnOffConficButton();
        SetOnOffLabel();

    }

    // 컨텐츠 삭제
    public override void DestroyContents()
    {
        ViewControllerManager.Instance.IsCheckDontCreateContents = true;
    }

    public void OnOptionPopupCloseClick()
    {
        ViewControllerManager.Instance.RemoveViewController(this);
    }

    // 사운드 온오프
    public void SetOnOffSountButton()
    {
        // The button matching the current state is disabled so only the opposite choice can be
        // clicked; for example with music enabled, On is disabled, Off is enabled, the On label is
        // yellow and the Off label gray.
        bool isBgmOn = SoundManager.Instance.EnableBGM;
        bool isSoundOn = SoundManager.Instance.EnableEffect;

        m_uiBgmOn.isEnabled = !isBgmOn;
        m_uiBgmOff.isEnabled = isBgmOn;

        m_uiSoundEffectOn.isEnabled = !isSoundOn;
        m_uiSoundEffectOff.isEnabled = isSoundOn;

        if (isBgmOn)
        {
            m_uiBgmOnLabel.color = Color.yellow;
            m_uiBgmOffLabel.color = Color.gray;
        }
        else
        {
            m_uiBgmOnLabel.color = Color.gray;
            m_uiBgmOffLabel.color = Color.yellow;
        }

        if (isSoundOn)
        {
            m_uiSoundEffectOnLabel.color = Color.yellow;
            m_uiSoundEffectOffLabel.color = Color.gray;
        }
        else
        {
            m_uiSoundEffectOnLabel.color = Color.gray;
            m_uiSoundEffectOffLabel.color = Color.yellow;
        }
    }

    // 진동 온오프
    public void SetOnOffConficButton()
    {
        // Same pattern as the sound pairs, applied to vibration, push alarm and water reflection
        // read from ConfigManager; their click handlers call this again after writing a setting.
        bool isEnableVibrateEffect = SingletonMonoBehaviour<ConfigManager>.Instance.EnableVibrateEffect;
        bool isEnablePushAlarm = SingletonMonoBehaviour<ConfigManager>.Instance.EnablePushAlram;
        bool isEnableWaterReflection = SingletonMonoBehaviour<ConfigManager>.Instance.EnableWaterReflection;

        m_uiVibrateOn.isEnabled = !isEnableVibrateEffect;
        m_uiVibrateOff.isEnabled = isEnableVibrateEffect;

        m_uiAlramOn.isEnabled = !isEnablePushAlarm;
        m_uiAlramOff.isEnabled = isEnablePushAlarm;

        m_uiWaterReflectionOn.isEnabled = !isEnableWaterReflection;
        m_uiWaterReflectionOff.isEnabled = isEnableWaterReflection;

        if (isEnableVibrateEffect)
        {
            m_uiVibrateOnLabel.color = Color.yellow;
            m_uiVibrateOffLabel.color = Color.gray;
        }
        else
        {
            m_uiVibrateOnLabel.color = Color.gray;
            m_uiVibrateOffLabel.color = Color.yellow;
        }

        if (isEnablePushAlarm)
        {
            m_uiAlramOnLabel.color = Color.yellow;
            m_uiAlramOffLabel.color = Color.gray;
        }
        else
        {
            m_uiAlramOnLabel.color = Color.gray;
            m_uiAlramOffLabel.color = Color.yellow;
        }

        if (isEnableWaterReflection)
        {
            m_uiWaterReflectionOnLabel.color = Color.yellow;
            m_uiWaterReflectionOffLabel.color = Color.gray;
        }
        else
        {
            m_uiWaterReflectionOnLabel.color = Color.gray;
            m_uiWaterReflectionOffLabel.color = Color.yellow;
        }
    }

    void SetOnOffLabel()
    {
        // The loop runs to the longer list's length and guards each index, so lists of unequal
        // size are both filled; with 5 on labels and 3 off labels it runs 5 times and writes the
        // off word only at indices 0 to 2.
        int onLabel = m_onLabelList.Count;
        int offLabel = m_offLabelList.Count;

        int maxLabel = 0;
        if (onLabel >= offLabel)
        {
            maxLabel = onLabel;
        }
        else
        {
            maxLabel = offLabel;
        }

        for (int i = 0; i < maxLabel; i++)
        {
            if (i < onLabel)
                m_onLabelList[i].text = m_commonSettingOn;
            if (i < offLabel)
                m_offLabelList[i].text = m_commonSettingOff;
        }

    }

    /// <summary>
    /// 쿠폰창 활성시 블럭 UI 표시
    /// </summary>
    /// <param name="pauseStatus"></param>
    void OnApplicationPause(bool pauseStatus)
    {
        // The block is shown when the app goes to the background and hidden again when it returns.
        if (pauseStatus == true)
        {
            m_couponBlock.SetActive(true);
        }
        else
        {
            m_couponBlock.SetActive(false);
        }
    }

    #region Button Event

    // 배경음 실행버튼
    public void OnBgmOnClick()
    {
        // Each handler writes the setting first and then redraws, so the buttons show the stored
        // value rather than just the click.
        SoundManager.Instance.EnableBGM = true;
        SetOnOffSountButton();
    }

    ///배경음 정지버튼
    public void OnBgmOffClick()
    {
        SoundManager.Instance.EnableBGM = false;
        SetOnOffSountButton();
    }

    // 사운드 실행버튼
    public void OnSoundEffectOnClick()
    {
        SoundManager.Instance.EnableEffect = true;
        SetOnOffSountButton();
    }

    // 사운드 정지버튼
    public void OnSoundEffectOffClick()
    {
        SoundManager.Instance.EnableEffect = false;
        SetOnOffSountButton();
    }

    // 진동 실행버튼
    public void OnVibrateOnClick()
    {
        ConfigManager.Instance.EnableVibrateEffect = true;
        SetOnOffConficButton();
    }

    // 진동 정지버튼
    public void OnVibrateOffClick()
    {
        ConfigManager.Instance.EnableVibrateEffect = false;
        SetOnOffConficButton();
    }

    // 알람 실행버튼
    public void OnAlramOnClick()
    {
        ConfigManager.Instance.EnablePushAlram = true;
        SetOnOffConficButton();
    }

    // 알람 정지버튼
    public void OnAlramOffClick()
    {
        ConfigManager.Instance.EnablePushAlram = false;
        SetOnOffConficButton();
    }

    // 수면반사 실행버튼
    public void OnWaterReflectionOnClick()
    {
        setEnableWaterReflection(true);
    }

    // 수면반사 정지버튼
    public void OnWaterReflectionOffClick()
    {
        setEnableWaterReflection(false);
    }

    void setEnableWaterReflection(bool enable)
    {
        // After storing and redrawing, the lobby's environment is updated directly so the change
        // shows without reopening the lobby; when no lobby controller exists only the stored
        // setting changes.
        ConfigManager.Instance.EnableWaterReflection = enable;
        SetOnOffConficButton();

        LobbyRootViewController lobbyViewController = ViewControllerManager.Instance.GetLobbyViewController();
        if (null != lobbyViewController)
        {
            lobbyViewController.m_environmentController.setEnableWaterReflection(enable);
        }
    }

    // 아이가웍스 쿠폰 수령
    public void OnIgaWorksCouponClick()
    {

    }

    // 쿠폰 버튼 클릭
    public void CouponClick()
    {
        // Opens the coupon popup by its panel name with no intent data and no callback.
        ViewControllerManager.Instance.CreateViewController("Panel(UICouponPopup)", null, null);
    }

    // 쿠폰 입력 실패 콜백
    void CouponFailCallBack(string msg)
    {
        // The incoming message is replaced by a fixed localized text, so the toast shows the same
        // wording whatever the caller passed.
        msg = SingletonMonoBehaviour<TableManager>.Instance.GetString("coupon_error_01");
        ViewControllerManager.Instance.ShowToast(msg);
    }

    // 쿠폰 입력 성공 콜백
    void CouponSucceedCallBack(string msg)
    {
        // Same replacement as the failure callback, using the success text instead.
        msg = SingletonMonoBehaviour<TableManager>.Instance.GetString("coupon_use_01");
        ViewControllerManager.Instance.ShowToast(msg);
    }

    /// <summary>
    /// 약관 버튼 클릭
    /// </summary>
    public void OnTermPrivacyClick()
    {
        string url = string.Empty;
        // The current language is lowercased and compared with the SupportLanguage names; only kr
        // builds an address, from the game server base URL with a Korean privacy path appended,
        // and every other language leaves url empty before OpenURL.
        string langauge = AppSettings.Instance.Language.ToString().ToLower();

        if (langauge == SupportLanguage.kr.ToString())              // 한글
        {
            string surl = SingletonMonoBehaviour<GameServer>.Instance.Url;
            url = surl + "/privacy/kr";
        }
        else if (langauge == SupportLanguage.en.ToString())         // 영문
        {
            url = string.Empty;
        }
        else if (langauge == SupportLanguage.jp.ToString())         // 일본
        {
            url = string.Empty;
        }
        else if (langauge == SupportLanguage.cn.ToString())         // 중국어(간체)
        {
            url = string.Empty;
        }
        else if (langauge == SupportLanguage.tw.ToString())         // 중국어(번체)
        {
            url = string.Empty;
        }
        else
        {
            url = string.Empty;
        }

        // 웹 이동
        Application.OpenURL(url);
    }

    /// <summary>
    ///  문의 버튼 클릭
    /// </summary>
    public void OnInquiryClick()
    {
        Application.OpenURL(string.Empty);
    }

    // FaceBook버튼 클릭
    public void OnFacebookClick()
    {
        // When the Facebook provider is not yet active it is initialized and FaceBookInitCallBack
        // continues; when active but logged out a login starts with FaceBookLoginCallBack; when
        // already logged in the profile is copied and the button refreshed at once.
        CDebug.log("OnFacebookClick");

        // 로그인 되어 있지 않으면 로그인
        if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsActiveType(typeof(SocialFaceBook)) == true)
        {
            if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin == false)
            {
                CDebug.log("OnFacebookClick login");
                SingletonMonoBehaviour<SocialFriendsManager>.Instance.Login(FaceBookLoginCallBack);
            }
            else
            {
                setUserImage();
                checkEnableFaceBookButton();
            }
        }
        else // 이니셜라이즈 되어 있지 않으면 이니셜라이즈
        {
            CDebug.log("OnFacebookClick init");
            SingletonMonoBehaviour<SocialFriendsManager>.Instance.Init(typeof(SocialFaceBook), FaceBookInitCallBack);
        }

    }

    /// <summary>
    /// Continues the click flow after initialization by taking the same login-or-refresh branch as
    /// OnFacebookClick, deciding only on IsLogin.
    /// </summary>
    void FaceBookInitCallBack(ISocialFriendsResult result)
    {
        // 로그인 되어 있지 않으면 로그인
        if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin == false)
        {
            CDebug.log("OnFacebookClick login");
            SingletonMonoBehaviour<SocialFriendsManager>.Instance.Login(FaceBookLoginCallBack);
        }
        else
        {
            setUserImage();
            checkEnableFaceBookButton();
        }
    }

    void FaceBookLoginCallBack(ISocialFriendsResult result)
    {
        // Only a successful, non-cancelled login copies the profile and refreshes the button; a
        // failure or cancel only logs.
        if (result.Success == true && result.Cancel == false)
        {
            CDebug.log("FaceBook LoginCallback success");
            setUserImage();
            checkEnableFaceBookButton();
        }
        else
        {
            CDebug.log("FaceBook LoginCallback fail");
        }
    }

    void setUserImage()
    {
        // With no local user nothing changes; otherwise the image URL and name are stored on
        // AppController and the lobby, if present, redraws its Facebook user view.
        User user = SingletonMonoBehaviour<SocialFriendsManager>.Instance.LocalUser;

        if (user == null)
            return;

        SingletonMonoBehaviour<AppController>.Instance.PFImg = user.ImageUrl;
        SingletonMonoBehaviour<AppController>.Instance.PFName = user.Name;

        LobbyRootViewController controller = ViewControllerManager.Instance.GetLobbyViewController();

        if (null != controller)
        {
            controller.setUserFB();
        }
    }

    void checkEnableFaceBookButton()
    {
        // The button starts enabled and is disabled only when the Facebook provider is active and
        // logged in, so it stays usable for starting init or login.
        bool enable = true;



        if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsActiveType(typeof(SocialFaceBook)) == true)
        {
            if (SingletonMonoBehaviour<SocialFriendsManager>.Instance.IsLogin == true)
            {
                enable = false;
            }
        }

        m_uiFaceBook.isEnabled = enable;
    }

    // FaceBook좋아요 클릭
    public void OnFacebookLikeClick()
    {
        // Opens the page address held in AppSettings.
        Application.OpenURL(AppSettings.Instance.faceBookurl);
    }

    public void OnMailClick()
    {
        // A new mail helper is created on each click and asked to send the user data.
        CustomerMail customerMail = new CustomerMail();
        customerMail.sendUserData();
    }


    #endregion

    public void onClickSaveData()
    {
        // Both cloud actions delegate to the shared helper and hand it the blocking object.
        m_optionCloud.onClickSaveData(m_couponBlock);
    }

    public void onClickLoadData()
    {
        m_optionCloud.onClickLoadData(m_couponBlock);
    }

    public void onClickSetDebugUserData()
    {
        // Passes the raw text from the debug input to the parser's mail-data setter.
        UserDataParser userDataParser = new UserDataParser();
        userDataParser.setMailData(m_debugInfo.input.value);
    }


    public void onClickStandardUnit()
    {
        toggleStandardUnit();
    }

    void setStandardUnit()
    {
        eStandardUnit standardUnit = ConfigManager.Instance.StandardUnit;

        // Only meter and inch_yard map to table keys; any other value reaches GetString with
        // unitString still null.
        string unitString = null;

        switch (standardUnit)
        {
            case eStandardUnit.meter:
                {
                    unitString = "standardunit_meter";
                }
                break;
            case eStandardUnit.inch_yard:
                {
                    unitString = "standardunit_inch";
                }
                break;
        }

        m_standardUnit.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(unitString);
    }

    void toggleStandardUnit()
    {
        eStandardUnit standardUnit = ConfigManager.Instance.StandardUnit;

        // Steps to the next enum value; reaching the num sentinel wraps back to meter, so num is
        // never stored and repeated taps cycle through the values before it.
        standardUnit = (eStandardUnit)standardUnit + 1;

        if (standardUnit == eStandardUnit.num)
        {
            standardUnit = eStandardUnit.meter;
        }


        // The new unit is stored before the label redraw, since setStandardUnit reads it back from
        // ConfigManager.
        ConfigManager.Instance.StandardUnit = standardUnit;

        setStandardUnit();
    }
}
