/*
 * Configures and runs a reusable message box. SetMessageBox hides every body variant, picks a
 * language-based model, stores the callbacks and type, lays out one or two buttons with
 * table-driven labels, and then shows the body that matches the type. The OK, cancel and show-ads
 * handlers invoke the stored delegate, mark it sent and remove the controller. DestroyContents
 * fires a fallback callback only if no button did. Each invocation is gated by
 * existCallbackGameObject, so an owner that was passed in and has since been destroyed gets no
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIMessageBoxController : ViewController {

    public delegate void DelegateOk();
    public delegate void DelegateCancel();

    /// <summary>
    /// Candidate models for the kr language. setActiveKoreaModel shows one of them at random, so
    /// the list needs at least one entry when that language is active.
    /// </summary>
    public List<GameObject> m_koreaModels = new List<GameObject> ();

    /// <summary>
    /// Records whether a callback GameObject was passed at all, because a null field alone cannot
    /// tell "never given" apart from "given and since destroyed".
    /// </summary>
    bool m_isCallbackGameObject = false;
    GameObject m_callbackGameObject = null;
    
    DelegateOk m_delegateOk = null;
    DelegateCancel m_delegateCancel = null;

    [SerializeField] Global.MessageBoxType m_messageBoxType;

    public UILabel m_uiTitle;
    public GameObject m_uiYES;
    public UIButton m_uiOkButton;
    public UIButton m_uiCancelButton;
    public UILabel m_uiOkCenter;
    public UILabel m_uiCancelCenter;
    public GameObject m_uiYESNO;
    public UIButton m_uiOkBlueButton;
    public UIButton m_uiOkGreenButton;
    public UILabel m_uiOkBlue;
    public UILabel m_uiOkGreen;
    public UILabel m_uiCancel;

    public GameObject m_globalModel;

    [SerializeField] GameObject m_messageDefault;
    public UILabel m_uimessageDefault;

    [SerializeField] GameObject m_messageGold;
    public UILabel m_uimessageGold;
    public UILabel m_uiGoldCount;

    [SerializeField] GameObject m_messageCash;
    public UILabel m_uimessageCash;
    public UILabel m_uiCashCount;

    [SerializeField] GameObject m_messageAdsHook;
    public UILabel m_uimessageAdsHook;
    public UILabel m_uiHookShowAds;

    [SerializeField] GameObject m_messageAdsGold;
    public UILabel m_uimessageAdsGold;
    public UILabel m_uiGoldShowAds;

    [SerializeField] GameObject m_messageLevelUp;
    public UILabel m_uimessageLevelUpText;
    public UILabel m_uimessageLevelUpReward;

    [SerializeField] GameObject m_messageRewardCount;
    [SerializeField] UILabel m_messageRewardCountMsg;
    [SerializeField] UILabel m_messageRewardCountText;
    [SerializeField] UISprite m_messageRewardCountIcon;

    public UISprite m_uiAds;
    public UINoAdsButton m_noAdsButton;

    /// <summary>
    /// Set once a delegate has been handled, so that DestroyContents does not fire a second
    /// callback after a button already did.
    /// </summary>
    bool m_sendDelegate = false;

	/// <summary>
	/// Closing without a button still counts as a choice. With both delegates set it is cancel,
	/// with only OK set it is OK, and with no OK delegate nothing runs. The flag is set even when
	/// the owner is gone, so the callback is not retried.
	/// </summary>
	public override void DestroyContents() {
        if (m_sendDelegate == false) {
            if (m_delegateOk != null && m_delegateCancel != null) {
                if (existCallbackGameObject ())
                {
                    m_delegateCancel.Invoke();
                }
                m_sendDelegate = true;
            } else if (m_delegateOk != null) {
                if (existCallbackGameObject ())
                {
                    m_delegateOk.Invoke();
                }
                m_sendDelegate = true;
            }
        }
	}

    /// <summary>
    /// value1 is the amount for the gold and cash bodies, and value1 with value2 are the arguments
    /// of the reward-count text. Other types ignore both.
    /// </summary>
    public void SetMessageBox(string title, string text, 
                              GameObject callbackGameObject, 
                              DelegateOk delOk, 
                              DelegateCancel delCancel, 
                              Global.MessageBoxType messageBoxType,
                              long value1, long value2 = 0) 
    {
        // Resets first, so a reused box keeps no body or no-ads button from a previous type.
        SetDefault ();

        m_messageBoxType = messageBoxType;
        m_uiTitle.text = title;

        m_isCallbackGameObject = (null != callbackGameObject) ? true : false;
        m_callbackGameObject = callbackGameObject;
        m_delegateOk = delOk;
        m_delegateCancel = delCancel;

        string okText = string.Empty;
        string cancelText = string.Empty;
        // Hides the ads marker. A caller that wants the level-up reward line calls
        // setActiveLevelUpAds(true) after this method, because SetTypeMessageBox clears that
        // label.
        setActiveLevelUpAds (false);

        // Only the label keys differ per type, and the two fail types also swap the blue OK button
        // for the green one. For other types, blue and green visibility stays as it was.
        if (m_messageBoxType == Global.MessageBoxType.message_error) {
			okText = SingletonMonoBehaviour<TableManager>.Instance.GetString ("ingame_ui_message_03");
			cancelText = SingletonMonoBehaviour<TableManager>.Instance.GetString ("contest_text_01");
        } else if (m_messageBoxType == Global.MessageBoxType.message_fail_enchant) {
            ((Component)m_uiOkBlueButton).gameObject.SetActive(false);
            ((Component)m_uiOkGreenButton).gameObject.SetActive(true);

			okText = SingletonMonoBehaviour<TableManager>.Instance.GetString ("mybag_item_strength_common_button_01");
			cancelText = SingletonMonoBehaviour<TableManager>.Instance.GetString ("ingame_ui_message_04");
        } else if (m_messageBoxType == Global.MessageBoxType.message_fail_evolution) {
            ((Component)m_uiOkBlueButton).gameObject.SetActive(false);
            ((Component)m_uiOkGreenButton).gameObject.SetActive(true);

            okText = SingletonMonoBehaviour<TableManager>.Instance.GetString("mybag_item_common_button_03");
            cancelText = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_04");
        } else {
			okText = SingletonMonoBehaviour<TableManager>.Instance.GetString ("ingame_ui_message_03");
			cancelText = SingletonMonoBehaviour<TableManager>.Instance.GetString ("ingame_ui_message_04");
        }

        // Both delegates give the two-button layout, and both OK variants are labelled so that
        // either one can be the visible one. With one delegate or none, the single-button layout
        // is used. With no OK delegate it shows the cancel button, still labelled with okText, so
        // that button only closes the box.
        if (m_delegateOk != null && m_delegateCancel != null) {
            m_uiOkBlue.text = okText;
            m_uiOkGreen.text = okText;
            m_uiCancel.text = cancelText;
            m_uiYES.SetActive (false);
            m_uiYESNO.SetActive (true);
        } else {
            m_uiYES.SetActive (true);
            m_uiYESNO.SetActive (false);

            if (m_delegateOk == null) {
                m_uiCancelCenter.text = okText;
                ((Component)m_uiOkButton).gameObject.SetActive(false);
                ((Component)m_uiCancelButton).gameObject.SetActive(true);
            } else {
                m_uiOkCenter.text = okText;
                ((Component)m_uiOkButton).gameObject.SetActive(true);
                ((Component)m_uiCancelButton).gameObject.SetActive(false);
            }
        }

        SetTypeMessageBox (text, value1, value2);
    }

    /// <summary>
    /// Runs OK if it is set and its owner still exists, and marks it sent before removal so that
    /// DestroyContents does not fire again. It then removes this controller.
    /// </summary>
    public void OnOkClick()
    {
        if (m_delegateOk != null) {
            if (existCallbackGameObject ())
            {
                m_delegateOk.Invoke();
            }
            m_sendDelegate = true;
        }

        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( this );
    }

    /// <summary>
    /// Same flow as OnOkClick, for the cancel delegate.
    /// </summary>
    public void OnCancelClick()
    {
        if (m_delegateCancel != null) {
            if (existCallbackGameObject ())
            {
                m_delegateCancel.Invoke();
            }
            m_sendDelegate = true;
        }

        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( this );
    }

    /// <summary>
    /// Behaves exactly like OnOkClick and invokes the OK delegate.
    /// </summary>
    public void OnShowAdsClick()
    {
        if (m_delegateOk != null) {
            if (existCallbackGameObject ())
            {
                m_delegateOk.Invoke();
            }
            m_sendDelegate = true;
        }

        SingletonMonoBehaviour<ViewControllerManager>.Instance.RemoveViewController( this );
    }

    /// <summary>
    /// Hides every body variant and the no-ads button, then re-picks the model. The level-up body,
    /// the reward-count body and the no-ads button are null-checked because they may be left
    /// unassigned.
    /// </summary>
    void SetDefault() {
        m_messageDefault.SetActive (false);
        m_messageGold.SetActive (false);
        m_messageCash.SetActive (false);
        m_messageAdsHook.SetActive (false);
        m_messageAdsGold.SetActive (false);

        if (null != m_messageLevelUp) {
            m_messageLevelUp.SetActive (false);
        }

        if (null != m_messageRewardCount) {
            m_messageRewardCount.SetActive (false);
        }

        SetModel ();

        //광고 제보 버튼, 기본을 비활성화.
        if (null != m_noAdsButton) {
            m_noAdsButton.gameObject.SetActive (false);
        }
    }

    void SetModel()
    {
        // The lowercased language name is compared with the kr enum name, so any other language
        // shows the global model.
        var language = AppSettings.Instance.Language.ToString().ToLower();
        if (language == SupportLanguage.kr.ToString()) {
            
            setActiveKoreaModel (true);

            //모델을 선택했으면 다른건 비활성화 해준다.
            m_globalModel.SetActive (false);
        } else {
            setActiveKoreaModel (false);

            m_globalModel.SetActive (true);
        }
    }

    /// <summary>
    /// Hides every kr model, then, when active, shows one chosen at random. Random.Range with int
    /// bounds excludes the maximum, so the index runs from 0 to Count-1.
    /// </summary>
    void setActiveKoreaModel(bool active) {
        m_koreaModels.ForEach (x => {
            x.SetActive(false);    
        });

        if (active) {
            var index = UnityEngine.Random.Range(0, m_koreaModels.Count);
            m_koreaModels[index].SetActive(active);
        }
    }

    /// <summary>
    /// Shows exactly one body for the type and fills its labels. The default, error and both fail
    /// types share the plain body, and gold and cash counts go through Util.GetComma. A type that
    /// matches no branch leaves every body hidden.
    /// </summary>
    void SetTypeMessageBox(string message, long value1, long value2 = 0)
    {
        if (m_messageBoxType == Global.MessageBoxType.message_default ||
            m_messageBoxType == Global.MessageBoxType.message_error ||
            m_messageBoxType == Global.MessageBoxType.message_fail_enchant ||
            m_messageBoxType == Global.MessageBoxType.message_fail_evolution) {

            m_messageDefault.SetActive (true);
            m_uimessageDefault.text = message;
        } else if (m_messageBoxType == Global.MessageBoxType.message_gold) {
            m_messageGold.SetActive (true);
            m_uimessageGold.text = message;
            m_uiGoldCount.text = Util.GetComma (value1);
        } else if (m_messageBoxType == Global.MessageBoxType.message_cash) {
            m_messageCash.SetActive (true);
            m_uimessageCash.text = message;
            m_uiCashCount.text = Util.GetComma (value1);
        } else if (m_messageBoxType == Global.MessageBoxType.message_ads_hook) {
            m_messageAdsHook.SetActive (true);
            m_uimessageAdsHook.text = message;
            m_uiHookShowAds.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02");
        } else if (m_messageBoxType == Global.MessageBoxType.message_ads_gold) {
            m_messageAdsGold.SetActive (true);
            m_uimessageAdsGold.text = message;
            m_uiGoldShowAds.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("advertising_bonus_02");
        } else if (m_messageBoxType == Global.MessageBoxType.message_levelup) {
            if (null != m_messageLevelUp) {
                m_messageLevelUp.SetActive (true);
                m_uimessageLevelUpText.text = message;
                // The reward line is cleared here, and setActiveLevelUpAds(true) is what fills it.
                m_uimessageLevelUpReward.text = string.Empty;
            }
        } else if (m_messageBoxType == Global.MessageBoxType.message_reward_count) {
            if (null != m_messageRewardCount) {
                m_messageRewardCount.SetActive (true);
                m_messageRewardCountMsg.text = message;
                m_messageRewardCountText.text = SingletonMonoBehaviour<TableManager>.Instance.GetString ("msgbox_item_reward_count", value1, value2);
            }
        }
    }

    /// <summary>
    /// 광고 오른쪽 위에 광고 표시 활성화
    /// </summary>
    public void setActiveAds(bool active) {
        m_uiAds.gameObject.SetActive (active);
    }

    /// <summary>
    /// 광고 오른쪽 위에 광고 표시 활성화
    /// </summary>
    public void setActiveLevelUpAds(bool active) {
        // Besides toggling the marker, passing true shows the gold reward of the next milestone
        // level. The target is the first of 20, 30, 40 and 50 that is above the player's level.
        // Level 27 targets 30, level 5 targets 20, and level 50 or more finds none and hides the
        // reward label.
        m_uiAds.gameObject.SetActive (active);

        if (active) {
            var user_level = SingletonMonoBehaviour<AppController>.Instance.Level;

            int target_level = 0;

            string table_key = string.Empty;

            List<int> level_table = new List<int>{ 20, 30, 40, 50 };

            for (int i = 0; i < level_table.Count; i++) {
                if (user_level < level_table [i]) {
                    target_level = level_table [i];
                    table_key = "ads_levelup_text_01";
                    break;
                }
            }

            //출력용 레이블
            if (string.IsNullOrEmpty (table_key)) {
                m_uimessageLevelUpReward.gameObject.SetActive (false);
            } else {
                // If the level table has no row for the target, the method returns and the reward
                // label keeps its earlier state.
                var info = SingletonMonoBehaviour<TableManager>.Instance.GetGameLevel (target_level);
                if (info == null)
                    return;

                long gold = 0;
                // Gold is the count of a currency reward with index 2. If several match the last
                // one wins, and if none match it stays 0.
                foreach (var reward in info.LevelUpRewardList) {
                    if (reward.RewardType.Equals (Global.ItemType.currency.ToString ()) && reward.RewardIdx == 2) {
                        gold = reward.RewardCount;
                    }
                }

                m_uimessageLevelUpReward.gameObject.SetActive (true);
                m_uimessageLevelUpReward.text = SingletonMonoBehaviour<TableManager>.Instance.GetString(table_key, target_level, gold);
            }
        }
    }

    /// <summary>
    /// Returns true when no callback owner was given. When one was given, it returns true only
    /// while the owner still compares non-null. Unity reports a destroyed object as null, so a
    /// closed owner logs a message and yields false.
    /// </summary>
    bool existCallbackGameObject() {
        //존재하는게 아닌것을 기대하지만 결과적으로 생성자에서 넘겨주지않아서
        //이런 처리를 해준다.
        if (!m_isCallbackGameObject) {
            return true;
        }

        if (null != m_callbackGameObject) {
            return true;
        } else {
            CDebug.logFormat ("Missing Test, {0}", "existCallbackGameObject is null");
        }

        return false;
    }

    //팅 이슈 때문에 꺼져있어도 초기화 해준다.
    public void setActiveAdsButton() {
        // Shows the no-ads button and lets it run checkNoAds. SetDefault hides the button again on
        // the next SetMessageBox, so call this afterward.
        if (null != m_noAdsButton) {
            m_noAdsButton.gameObject.SetActive (true);
            m_noAdsButton.checkNoAds ();
        }
    }
}
