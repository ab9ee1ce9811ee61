/*
 * Shows two auto options, repurchase and water tank put, each as an ON/OFF button pair whose state
 * comes from AutoManager. CreateContents redraws the pairs and the localized ON/OFF labels unless
 * m_isCheckCreateContents is false; in that case it skips once and resets the flag. The On
 * handlers compare the player's VIP level with a limit. Depending on the result they either show a
 * message box, whose OK clears the flag so the next CreateContents is skipped, or switch the
 * option on in AutoManager. The Off handlers switch the option off without a check.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAutoSettingPopupController : ViewController
{
    public UILabel m_uiTitle;
    public UILabel m_uiRePurchase;
    public UILabel m_uiWaterTankPut;
    public UILabel m_uiClose;

    public List<UILabel> m_onLabelList;
    public List<UILabel> m_offLabelList;

    public UIButton m_uiRePurchaseOn;
    public UILabel m_uiRePurchaseOnLabel;
    public UIButton m_uiePurchaseOff;
    public UILabel m_uiePurchaseOffLabel;

    public UIButton m_uiWaterTankPutOn;
    public UILabel m_uiWaterTankPutOnLabel;
    public UIButton m_uiWaterTankPutOff;
    public UILabel m_uiWaterTankPutOffLabel;

    /// <summary>
    /// Minimum VIP levels for turning each option on; at 0, any VIP level of 0 or more passes the
    /// check in the On handlers.
    /// </summary>
    private long m_rePurchaseVipLevelLimit = 0;
    private long m_waterTankPutVipLevelLimit = 0;

    /// <summary>
    /// Placeholders until Start replaces them with table strings; SetOnOffLabel writes whichever
    /// value is current at the time.
    /// </summary>
    string m_commonSettingOn = "ON";
    string m_commonSettingOff = "OFF";

    bool m_isCheckCreateContents = true;

    void Start()
    {
        m_uiTitle.text              = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_auto_text_01") + " " + SingletonMonoBehaviour<TableManager>.Instance.GetString("setting_text_01");
        m_uiRePurchase.text         = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_auto_text_02");
        m_uiWaterTankPut.text       = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_auto_text_03");
        m_uiClose.text              = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_03");

        m_commonSettingOn = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_setting_on");
        m_commonSettingOff = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_setting_off");
    }

    public override void CreateContents()
    {
        if (m_isCheckCreateContents == false)
        {
            m_isCheckCreateContents = true;
            return;
        }

        SetOnOffAutoSettingButton();
        SetOnOffLabel();
    }

    public override void DestroyContents()
    {
    }

    /// <summary>
    /// Disables the button that matches the current state and enables the other; with repurchase
    /// on, for example, On is disabled and Off is enabled. The current state's label is yellow and
    /// the other is gray.
    /// </summary>
    public void SetOnOffAutoSettingButton()
    {
        bool enableRepurchase = SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase;
        bool enableWaterTankPut = SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut;

        m_uiRePurchaseOn.isEnabled  = !enableRepurchase;
        m_uiePurchaseOff.isEnabled  = enableRepurchase;

        m_uiWaterTankPutOn.isEnabled = !enableWaterTankPut;
        m_uiWaterTankPutOff.isEnabled = enableWaterTankPut;

        if(enableRepurchase){
            m_uiRePurchaseOnLabel.color     = Color.yellow;
            m_uiePurchaseOffLabel.color     = Color.gray;
        }else{
            m_uiRePurchaseOnLabel.color     = Color.gray;
            m_uiePurchaseOffLabel.color     = Color.yellow;
        }

        if(enableWaterTankPut){
            m_uiWaterTankPutOnLabel.color = Color.yellow;
            m_uiWaterTankPutOffLabel.color = Color.gray;
        }else{
            m_uiWaterTankPutOnLabel.color = Color.gray;
            m_uiWaterTankPutOffLabel.color = Color.yellow;
        }
    }

    void SetOnOffLabel()
    {
        // Loops to the larger of the two counts but indexes both lists, so they need the same
        // length; 3 on and 3 off labels, for example, give 3 passes.
        int onLabelCount = m_onLabelList.Count;
        int offLabelCount = m_offLabelList.Count;
        int maxCount = 0;

        if (onLabelCount >= offLabelCount)
        {
            maxCount = onLabelCount;
        }
        else
        {
            maxCount = offLabelCount;
        }

        for (int i = 0; i < maxCount; i++)
        {
            m_onLabelList[i].text = m_commonSettingOn;
            m_offLabelList[i].text = m_commonSettingOff;
        }
    }

    public void OnRePurchaseOnClick()
    {
        long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

        // Example: with limit 0 and VIP level 2 the condition is false and the option is switched
        // on; only a limit above the level shows the message.
        if(m_rePurchaseVipLevelLimit > vipLevel){
            UIMessageBoxController.DelegateOk okDelegate = delegate(){

                // Makes the next CreateContents return without redrawing, and that call resets the
                // flag.
                m_isCheckCreateContents = false;
            };

            string title    = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            string message  = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_auto_text_06");

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, okDelegate);
        }
        else{
            // Only AutoManager is written here; the button colours change when
            // SetOnOffAutoSettingButton runs again.
            SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase = true;
        }
    }

    public void OnRePurchaseOffClick()
    {
        SingletonMonoBehaviour<AutoManager>.Instance.EnableRePurchase = false;
    }

    public void OnWaterTankPutOnClick()
    {
        long vipLevel = SingletonMonoBehaviour<AppController>.Instance.VipLevel;

        // Same check as for repurchase, using m_waterTankPutVipLevelLimit and the same message.
        if(m_waterTankPutVipLevelLimit > vipLevel){
            UIMessageBoxController.DelegateOk okDelegate = delegate(){

                m_isCheckCreateContents = false;
            };

            string title    = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_ready_05");
            string message  = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_auto_text_06");

            SingletonMonoBehaviour<ViewControllerManager>.Instance.ShowMessageBox(title, message, this.gameObject, okDelegate);
        }
        else{
            SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut = true;
        }
    }

    public void OnWaterTankPutOffClick()
    {
        SingletonMonoBehaviour<AutoManager>.Instance.EnableWaterTankPut = false;
    }

    public void OnAutoSettingPopupCloseClick()
    {
        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController(this);
    }
}
