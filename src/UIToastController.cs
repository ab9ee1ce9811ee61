/*
 * Shows one toast variant. Set hides every variant body, toggles the blocking backdrop and fills
 * the body for the toast type. It then pops that body from 70 percent to full scale and places it
 * at the given height. The level-up and map-boss variants also play sounds, and the map-boss
 * variant loads reward icons for the current map. UIToastData holds the values Set takes plus a
 * start delay and a destroy time, and destroy removes the toast object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIToastController : ViewController {
    [SerializeField] Global.ToastType m_toastType;
    [SerializeField] GameObject m_toastDefault;
    [SerializeField] UILabel m_uiDefaultMessage;
    [SerializeField] GameObject m_toastLevelUp;
    [SerializeField] UILabel m_uiLevelUpMessage;
    [SerializeField] GameObject m_levelUpInfoBack01;
    [SerializeField] UILabel m_uiLevelUpInfo01;
    [SerializeField] GameObject m_toastRewardItem;
    [SerializeField] UILabel m_uiRewardItemMessage;
    [SerializeField] UITexture m_uiRewardItemIcon;
    [SerializeField] GameObject m_toastRewardMapBoss;
    [SerializeField] UILabel m_uiRewardMapBossMessage;
    [SerializeField] List<UITexture> m_uiRewardMapBossList;
    public GameObject m_rewardItemPos;
    [SerializeField] GameObject m_toastTwoMsg;
    [SerializeField] UILabel m_toastTwoMsg1;
    [SerializeField] UILabel m_toastTwoMsg2;
    public UIWidget m_uiBlockBack;
    public GameObject m_levelUpEffect;

    public GameObject m_uiLevelUpModelKr;
    public GameObject m_uiLevelUpModelGlobal;

    /// <summary>
    /// Container offsets for one to four counted boss rewards. The x value drops by 75 for each
    /// extra reward.
    /// </summary>
    Vector3 m_itemPos01 = new Vector3(225, 0, 0);
    Vector3 m_itemPos02 = new Vector3(150, 0, 0);
    Vector3 m_itemPos03 = new Vector3(75, 0, 0);
    Vector3 m_itemPos04 = new Vector3(0, 0, 0);

    public void Set(string message, Global.ToastType toastType, float toastPosY, Texture2D texture, string message2, bool activeBlockBack = true)
    {
        m_toastDefault.SetActive(false);
        m_toastLevelUp.SetActive(false);
        m_toastRewardItem.SetActive(false);
        m_toastRewardMapBoss.SetActive(false);
        m_toastTwoMsg.SetActive(false);

        // Backdrop visibility is chosen here first, and pvp_start overrides it to hidden below.
        m_uiBlockBack.gameObject.SetActive(activeBlockBack);

        m_toastType = toastType;

        GameObject targetObject = null;
        if (m_toastType == Global.ToastType.toast_default)
        {
            targetObject = m_toastDefault;
            SetToastDefault(message);
        }
        else if (m_toastType == Global.ToastType.level_up)
        {
            targetObject = m_toastLevelUp;
            SetToastLevelUp(message);
        }
        else if (m_toastType == Global.ToastType.reward_item)
        {
            targetObject = m_toastRewardItem;
            SetToastRewardItem(message, texture);
        }
        else if (m_toastType == Global.ToastType.reward_map_boss)
        {
            targetObject = m_toastRewardMapBoss;
            SetToastRewardMapBoss(message);
        }
        else if (m_toastType == Global.ToastType.pvp_start) {
            targetObject = m_toastDefault;
            m_uiBlockBack.gameObject.SetActive(false);
            SetToastDefault(message);
        }
        else if (m_toastType == Global.ToastType.two_msg)
        {
            targetObject = m_toastTwoMsg;
            SetToastTwoMsg(message, message2);
        }

        // The pop-in starts at 0.7 scale and eases to 1 over 0.5 seconds with overshoot.
        // ignoretimescale keeps it running while game time is paused or scaled.
        targetObject.SetActive(true);
        targetObject.transform.localScale = Vector3.one * 0.7f;
        Hashtable ht = new Hashtable();
        ht.Add("scale", Vector3.one);
        ht.Add("time", 0.5f);
        ht.Add("easetype", iTween.EaseType.easeOutBack);
        ht.Add("looptype", iTween.LoopType.none);
        ht.Add("ignoretimescale", true);
        iTween.ScaleTo(targetObject, ht);

        // Only the vertical position comes from the caller, and x and z are reset to 0.
        Vector3 testPos = new Vector3(0, toastPosY, 0); 
        targetObject.transform.localPosition = testPos;
    }

    void SetToastDefault(string message)
    {
        m_uiDefaultMessage.text = message;
    }

    void SetToastLevelUp(string message)
    {
        m_uiLevelUpMessage.text = message;
        m_uiLevelUpInfo01.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("common_upreward_01");
        // The info backing pops from half scale to full, starting 0.1 seconds after the toast
        // itself begins to grow.
        m_levelUpInfoBack01.transform.localScale = Vector3.one * 0.5f;
        Hashtable ht = new Hashtable();
        ht.Add("scale", Vector3.one);
        ht.Add("time", 0.5f);
        ht.Add("delay", 0.1f);
        ht.Add("easetype", iTween.EaseType.easeOutBack);
        ht.Add("looptype", iTween.LoopType.none);
        ht.Add("ignoretimescale", true);
        iTween.ScaleTo(m_levelUpInfoBack01, ht);

        setActiveLevelUpModel ();

        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot ("level_up");
    }

    /// <summary>
    /// 레벨업 토스트 모델 교체
    /// </summary>
    void setActiveLevelUpModel() {
        // Hides both models, then shows the kr one only when the lowercased language name equals
        // the kr enum name, and the global one otherwise.
        m_uiLevelUpModelKr.SetActive (false);
        m_uiLevelUpModelGlobal.SetActive (false);

        var language = AppSettings.Instance.Language.ToString().ToLower();
        if (language == SupportLanguage.kr.ToString()) {
            m_uiLevelUpModelKr.SetActive (true);
        } else {
            m_uiLevelUpModelGlobal.SetActive (true);
        }
    }

    void SetToastRewardItem(string message, Texture2D texture)
    {
        m_uiRewardItemMessage.text = message;
        // Without a texture the icon is hidden, so no image from a previous toast remains.
        if (texture != null)
        {
            m_uiRewardItemIcon.mainTexture = texture;
            m_uiRewardItemIcon.gameObject.SetActive(true);
        }
        else
        {
            m_uiRewardItemIcon.gameObject.SetActive(false);
        }
    }

    void SetToastRewardMapBoss(string message)
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlayOneShot ("game_result_reward_boss");

        m_uiRewardMapBossMessage.text = message;

        for (int i = 0; i < m_uiRewardMapBossList.Count; i++) {
            m_uiRewardMapBossList [i].gameObject.SetActive (false);
        }

        // Rewards come from the map currently being played. An unknown map leaves the list empty
        // and every icon hidden.
        List<TBMap.Reward> mapRewardInfo = new List<TBMap.Reward>();
        long playMapIdx = SingletonMonoBehaviour<AppController>.Instance.PlayMapIdx;
        TBMap mapInfo = SingletonMonoBehaviour<TableManager>.Instance.GetMap (playMapIdx);
        if (mapInfo != null) {
            mapRewardInfo = mapInfo.Rewards;
        }

        if (mapRewardInfo.Count > 0) {
            int rewardCount = 0;
            for (int i = 0; i < mapRewardInfo.Count; i++) {
                // Every slot up to the reward count is shown, including slots whose reward is
                // empty, and those later get a null texture. m_uiRewardMapBossList must hold at
                // least as many slots as the map has rewards.
                m_uiRewardMapBossList [i].gameObject.SetActive (true);

                long rewardIdx = mapRewardInfo [i].RewardIdx;
                long rewardCountLong = mapRewardInfo [i].RewardCount;
                // Only rewards with a nonzero index and a nonzero count are counted for the
                // layout.
                if (rewardIdx != 0 && rewardCountLong != 0) {
                    rewardCount++;
                }
            }

            // Example: two counted rewards put the container at x 150. Zero rewards, or more than
            // four, leave its position as it was.
            if (rewardCount == 1) {
                m_rewardItemPos.transform.localPosition = m_itemPos01;
            } else if (rewardCount == 2) {
                m_rewardItemPos.transform.localPosition = m_itemPos02;
            } else if (rewardCount == 3) {
                m_rewardItemPos.transform.localPosition = m_itemPos03;
            } else if (rewardCount == 4) {
                m_rewardItemPos.transform.localPosition = m_itemPos04;
            }

            for (int i = 0; i < mapRewardInfo.Count; i++) {
                string rewardType = mapRewardInfo [i].RewardType;
                long rewardIdx = mapRewardInfo [i].RewardIdx;
                long rewardCountLong = mapRewardInfo [i].RewardCount;

                Texture2D tex = null;
                // Icons are loaded only for non-empty rewards. The texture is still assigned on
                // every slot, so an empty slot clears any earlier icon.
                if (rewardIdx != 0 && rewardCountLong != 0) {
                    m_uiRewardMapBossList [i].gameObject.SetActive (true);
                    tex = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon (rewardType, rewardIdx);
                }
                m_uiRewardMapBossList [i].mainTexture = tex;
            }
        }
    }

    void SetToastTwoMsg(string msg1, string msg2)
    {
        m_toastTwoMsg1.text = msg1;
        m_toastTwoMsg2.text = msg2;
    }

	/// <summary>
	/// Stops any coroutines on this component, then destroys the whole toast GameObject.
	/// DestroyObject is the older name of Object.Destroy.
	/// </summary>
	public void destroy() {
		StopAllCoroutines ();
		DestroyObject (this.gameObject);
	}
}

/// <summary>
/// Plain holder for one toast's settings. The constructor leaves message2 null, and DestroyTime,
/// startDelay and activeBlockBack take their constructor values over the field defaults.
/// </summary>
public class UIToastData
{
    public string message;
    public string message2;
    public Global.ToastType toastType;
    public float positionY;
    public Texture2D texture;
    public float startDelay = 0;
    public float DestroyTime = 1.0f;
    public bool activeBlockBack = true;

    public UIToastData(string _message, Global.ToastType _toastType, float _DestroyTime, float _positionY, Texture2D _texture, bool _activeBlockBack, float _startDelay)
    {
        message = _message;
        toastType = _toastType;
        DestroyTime = _DestroyTime;
        positionY = _positionY;
        texture = _texture;
        activeBlockBack = _activeBlockBack;
        startDelay = _startDelay;
    }
}
