/*
 * Fills a profile popup with the player's name, level, experience and VIP gauges, plus the rewards
 * for reaching the next level. Start writes the labels and gauges from AppController values and
 * TableManager strings, and it shows or hides the link buttons by language. CreateContents first
 * hides every reward slot and then fills and activates the slots for the next level's rewards. If
 * there is no next level and the player is at the table maximum, it shows the max-level note
 * instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILevelInfoPopupController : ViewController
{
    // level & exp
    public UILabel m_uiTitle;
    public UILabel m_uiName;
    public UILabel m_uiLevel;
    public UISprite m_uiUserExp;
    public UILabel m_uiGaugePercent;
    public UILabel m_uiVipLevel;
    public UISprite m_uiVipExp;
    public UILabel m_uiVipGaugePercent;
    public UILabel m_uiNext;
    public UILabel m_uiClose;

    // reward
    public List<GameObject> m_levelUpRewardList;

    // link
    public GameObject m_naverCafe;                          // 네이버 카페 링크
    public UILabel m_uiNaverCafe;
    public GameObject m_uiGuide;                            // 피싱 가이드
    public UILabel m_uiFishingGuide;
    public GameObject m_uiMoreGameButton;                   // 더 많은 게임 링크
    public UILabel m_uiMoreGameLabel;
    public GameObject m_uiMaxLevelDesc;

    /// <summary>
    /// When this is false, the next CreateContents call only resets it to true and skips filling
    /// the reward slots.
    /// </summary>
    private bool m_isCheckCreateContents = true;

    void Start ()
    {
        m_uiTitle.text = TableManager.Instance.GetString("lobby_profile_01");
        m_uiName.text = AppController.Instance.PFName;
        m_uiLevel.text = AppController.Instance.Level.ToString();
        
        m_uiNext.text  = TableManager.Instance.GetString("lobby_profile_02");
        m_uiClose.text = TableManager.Instance.GetString("lobby_profile_03");

        // Float division gives a 0 to 1 fill, and the label rounds it down to one decimal place.
        // For example, 1234 / 5000 gives 0.2468, times 1000 is 246.8, which floors to 246 and
        // divides to 24.6, followed by the percent string.
        m_uiUserExp.fillAmount = (float)AppController.Instance.Exp / (float)AppController.Instance.MaxExp;
        m_uiGaugePercent.text = (Mathf.Floor((m_uiUserExp.fillAmount * 1000)) / 10).ToString() + TableManager.Instance.GetString("system_font_percent");

        m_uiVipLevel.text = TableManager.Instance.GetString("lobby_vip_text") + " " + AppController.Instance.VipLevel.ToString();
        m_uiVipExp.fillAmount = (float)AppController.Instance.VipExp / (float)AppController.Instance.VipMaxExp;
        m_uiVipGaugePercent.text = (Mathf.Floor((m_uiVipExp.fillAmount * 1000)) / 10).ToString() + TableManager.Instance.GetString("system_font_percent");

        ShowUrlLinkButton();
    }

    public override void CreateContents()
    {
        // The skip lasts for one call only, because the flag is set back to true before returning.
        if (false == m_isCheckCreateContents)
        {
            m_isCheckCreateContents = true;
            return;
        }
        // Hiding all slots first means any slot that SetLevelInfo does not activate stays hidden,
        // including slots beyond the reward count.
        SetRewardList();
        SetLevelInfo();
    }

    public override void DestroyContents()
    {
        // Raises the manager's flag when this view's contents are torn down.
        ViewControllerManager.Instance.IsCheckDontCreateContents = true;
    }

    public void OnLevelInfoPopupCloseClick()
    {
        ViewControllerManager.Instance.RemoveViewController(this);
    }

    void SetRewardList()
    {
        for (int i = 0; i < m_levelUpRewardList.Count; i++)
        {
            m_levelUpRewardList[i].SetActive(false);
        }
    }

    void ShowUrlLinkButton()
    {        
        // The more-games button is always hidden and the guide button is always shown, whatever
        // the language.
        m_uiMoreGameButton.SetActive(false);  // 더많은 게임 버튼        
        m_uiGuide.SetActive(true);               // 가이드
        m_uiFishingGuide.text = TableManager.Instance.GetString("lobby_cafe_text_02");
                
        string lang = AppSettings.Instance.Language.ToString().ToLower();        
        // The lowered language name is compared with the kr enum name, so the café link appears
        // only for that language.
        if ( lang == SupportLanguage.kr.ToString() )     // 한국 : 카페, 가이드
        {
            m_naverCafe.SetActive(true);
            m_uiNaverCafe.text = TableManager.Instance.GetString("lobby_cafe_text_01");
        }
        else    // 한국 외 국가
        {
            m_naverCafe.SetActive(false);
        }
    }

    void SetLevelInfo()
    {
        // default off
        m_uiMaxLevelDesc.SetActive(false);

        // The rewards shown are those for reaching the next level, so the table is looked up at
        // the current level plus one.
        long level = AppController.Instance.Level + 1;        
        if (TableManager.Instance.ExistGameLevel(level))
        {
            TBGameLevel tbGameLevel = TableManager.Instance.GetGameLevel(level);
            List<TBGameLevel.LevelUpReward> levelUpRewardList = tbGameLevel.LevelUpRewardList;
            // Reward i goes into slot i, so the row must not have more rewards than there are
            // slots, or the list indexer throws.
            for (int i = 0; i < levelUpRewardList.Count; i++)
            {
                string rewardType = levelUpRewardList[i].RewardType;
                long rewardIdx = levelUpRewardList[i].RewardIdx;
                long rewardCount = levelUpRewardList[i].RewardCount;
                
                // icon
                UITexture uiIcon = Util.GetComponentInChildren<UITexture>(m_levelUpRewardList[i], "Texture(Icon)");

                // label
                UILabel uiLabel = Util.GetComponentInChildren<UILabel>(m_levelUpRewardList[i], "Label(Value)");
                string name = string.Empty;
                // For currency, the label is the formatted count, followed by the currency name
                // only when a currency row exists. For other items, it is the item name, the count
                // and a common suffix string.
                if (rewardType == Global.ItemType.currency.ToString())
                {
                    name = Util.GetComma(rewardCount);
                    TBCurrency tbCurrency = TableManager.Instance.GetCurrency(rewardIdx);
                    if (null != tbCurrency)
                    {
                        name = name + " " + TableManager.Instance.GetString(tbCurrency.NameCode);
                    }
                }
                else
                {
                    name = Util.GetItemName(rewardType, rewardIdx) + " " + rewardCount.ToString() +
                           TableManager.Instance.GetString("name_item_ui_common_01");
                }

                uiIcon.mainTexture = ResourceManager.Instance.LoadItemIcon(rewardType, rewardIdx);
                uiLabel.text = name;

                // The icon and label are written even for an incomplete entry, but the slot is
                // activated only when the type, index and count are all set.
                if (!string.IsNullOrEmpty(rewardType) && (rewardIdx > 0) && (rewardCount > 0))
                {
                    m_levelUpRewardList[i].SetActive(true);
                }
            }
        }
        else if (AppController.Instance.Level == TableManager.Instance.GetGameLevelMax())
        {
            // Reached only when the next level has no table row and the current level equals the
            // table maximum. In any other case the note stays hidden.
            m_uiMaxLevelDesc.SetActive(true);
        }
    }

    public void OnMoreGameClick()
    {
    }

    public void OnFishingGuideClick()
    {
        string lang = AppSettings.Instance.Language.ToString().ToLower();
        // Korean uses the Korean guide page, and every other language uses the general one.
        if (lang == SupportLanguage.kr.ToString())
        {
            Application.OpenURL(GuideConst.GuideWikiKor);
        }
        else
        {
            Application.OpenURL(GuideConst.GuideWiki);   // 기타 국가
        }
    }
    public void OnNaverCafeClick()
    {
        Application.OpenURL(GuideConst.GuideCafeKor);
    }
    public void OnShowVipInfoClick()
    {
        ViewControllerManager.Instance.CreateViewController("Panel(UIVipInfo)", null, null);
    }

}
