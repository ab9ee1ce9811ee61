/*
 * Shows a PvP opponent's name, level and equipped rod, reel and fishing line as icons and names.
 * The opponent data arrives through Intent under the key match_user_data and is kept in a field.
 * CreateContents reads it, clears Intent, blanks the equipment slots and then fills name, level
 * and equipment from the stored data, while Start only sets the title and close labels.
 */
using UnityEngine;
using static Global;

/// <summary>
/// Name : UIPVPMatchUserPopupController
/// Desc : 매칭 상대 정보 팝업 컨트롤러
/// Create : 2014.02.17 
/// </summary>
public class UIPVPMatchUserPopupController : ViewController
{
    /// <summary>
    /// Opponent data taken from Intent; it is kept across creations when a later Intent carries no
    /// such entry.
    /// </summary>
    UIPVPWorldData m_userInfoPvpWorldData;

    public UILabel m_uiTitle;
    public UILabel m_uiClose;
    public UILabel m_uiName;
    public UILabel m_uiLevel;
    //장비 관련
    public UITexture m_uiMatchUserRodTexture;
    public UILabel m_uiMatchUserRodName;

    public UITexture m_uiMatchUserReelTexture;
    public UILabel m_uiMatchUserReelName;

    public UITexture m_uiMatchUserFishLineTexture;
    public UILabel m_uiMatchUserFishLineName;

    bool m_isCheckCreateContents = true;


    void Start()
    {
        m_uiTitle.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("pvpsystem_12");
        m_uiClose.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("lobby_profile_03");
    }

    /// <summary>
    /// 컨텐츠 생성
    /// </summary>
    public override void CreateContents()
    {

        // The data is read and Intent cleared before the skip check, so it is captured even when
        // this creation skips the redraw, and a later creation without new data reuses it.
        if (Intent != null && Intent.ContainsKey("match_user_data"))
        {
            this.m_userInfoPvpWorldData = (UIPVPWorldData)Intent["match_user_data"];
            this.Intent = null;
        }

        // A false flag skips one redraw and resets itself to true; it starts true, so the first
        // creation redraws.
        if (m_isCheckCreateContents == false)
        {
            m_isCheckCreateContents = true;
            return;
        }

        // Slots are blanked first, then name, level and equipment are filled from the stored data.
        SetDefaultEquip();
        SetMatchUserInfo();
        SetMatchUserEquipList();
    }

    // 컨텐츠 삭제
    public override void DestroyContents()
    {
        ViewControllerManager.Instance.IsCheckDontCreateContents = true;
    }

    #region Button Events
    public void OnMatchUserPopupCloseClick()
    {
        ViewControllerManager.Instance.RemoveViewController(this);

    }

    #endregion

    #region SetFunction
    /// <summary>
    ///     장비 기본값 셋팅
    /// </summary>
    private void SetDefaultEquip()
    {
        m_uiMatchUserRodTexture.mainTexture = null;
        m_uiMatchUserRodName.text = string.Empty;
        m_uiMatchUserReelTexture.mainTexture = null;
        m_uiMatchUserReelName.text = string.Empty;
        m_uiMatchUserFishLineTexture.mainTexture = null;
        m_uiMatchUserFishLineName.text = string.Empty;
    }

    #endregion

    /// <summary>
    ///     상대 아이디, 레벨 셋팅
    /// </summary>
    private void SetMatchUserInfo()
    {
        m_uiName.text = m_userInfoPvpWorldData.m_matchUserName;               // 정보창의 닉네임.
        m_uiLevel.text = m_userInfoPvpWorldData.m_matchUserLevel.ToString();  // 정보창의 레벨.
    }

    private void SetMatchUserEquipList()
    {
        long rodIdx = m_userInfoPvpWorldData.m_pvpMatchUserRodEnchantIdx;                // 조사님의 낚싯대.
        long reelIdx = m_userInfoPvpWorldData.m_pvpMatchUserReelEnchantIdx;              // 조사님의 릴.
        long fisllineIdx = m_userInfoPvpWorldData.m_pvpMatchUserFishlineIdx;        // 조사님의 낚시줄.

        // Indices below 1 are raised to 1 before the lookups; for example a rod index of 0 or -1
        // loads the icon and name of rod 1.
        if (rodIdx < 1)
            rodIdx = 1;

        if (reelIdx < 1)
            reelIdx = 1;

        if (fisllineIdx < 1)
            fisllineIdx = 1;

        // Each item type string comes from the ItemType enum name and is paired with its index for
        // both the icon and the name lookup.
        m_uiMatchUserRodTexture.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.rod.ToString(), rodIdx);
        m_uiMatchUserRodName.text = Util.GetItemName(ItemType.rod.ToString(), rodIdx);
        m_uiMatchUserReelTexture.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.reel.ToString(), reelIdx);
        m_uiMatchUserReelName.text = Util.GetItemName(ItemType.reel.ToString(), reelIdx);
        m_uiMatchUserFishLineTexture.mainTexture = SingletonMonoBehaviour<ResourceManager>.Instance.LoadItemIcon(ItemType.fish_line.ToString(), fisllineIdx);
        m_uiMatchUserFishLineName.text = Util.GetItemName(ItemType.fish_line.ToString(), fisllineIdx);
    }
}
