/*
 * Fills a PvP ready-screen panel: the title on Start, the icons of the player's equipped tools and
 * items each time CreateContents runs, and the two best-record labels when SetPrevRecord is given
 * match data. Each entry of m_uiRootEquipTools and m_uiRootEquipItems is paired by index with
 * AppController's equipment slot of the same index. UpdateToggle slides m_uiRightFrame with its
 * TweenPosition, and EnableToggle decides whether the on/off toggle roots are shown alongside that
 * slide.
 */
using UnityEngine;
using System.Collections.Generic;
using Zenderex;

public class PvpReadyEquipController : ViewSegmentController
{
    // Container
    public UILabel m_uiTitle;
    public UILabel m_uiMatchUserName;
    public UILabel m_uiMatchUserPrevRecord;
    public UILabel m_uiMatchUserRecordTime;
    public UILabel m_uiPrevRecord;
    public UILabel m_uiRecordTime;
    public GameObject m_uiRootToggleOn;
    public GameObject m_uiRootToggleOff;
    public GameObject m_uiRightFrame;

    /// <summary>
    /// Off by default, so until EnableToggle(true) is called, UpdateToggle hides both toggle roots
    /// and only plays the slide.
    /// </summary>
    private bool m_enableToggle = false;

    //============================================================
    // 장비
    //============================================================
    // 도구 4개, 미끼, 줄, 장비
    public List<GameObject> m_uiRootEquipTools = new List<GameObject>();
    public List<GameObject> m_uiRootEquipItems = new List<GameObject>();
    public List<UIButton> m_uiEquipButtonList = new List<UIButton>();

    //============================================================
    // 초기화
    //============================================================
    void Start()
    {
        m_uiTitle.text = TableManager.Instance.GetString("pvpsystem_13");
    }

    //============================================================
    // 생성
    //============================================================
    public override void CreateContents(Dictionary<string, object> intent = null, OnIntentCallBack intentCallBack = null)
    {
        base.CreateContents(intent, intentCallBack);
        
        // 도구 장비 세팅
        SetUserEquip();
    }

    //============================================================
    // 장비세팅
    //============================================================
    private void SetUserEquip()
    {
        // The length of the list set in the inspector decides how many slots are read, and slot i
        // is fetched with GetEquipTool(i).
        for (int i = 0; i < m_uiRootEquipTools.Count; i++)
        {
            GameObject rootObject = m_uiRootEquipTools[i];
            // Each root needs a child named "Texture(Icon)" that holds the icon texture.
            UITexture itemIcon = Util.GetComponentInChildren<UITexture>(rootObject, "Texture(Icon)");

            EquipTool equipTool = AppController.Instance.GetEquipTool(i);
            // A null slot leaves its icon as it was rather than clearing it.
            if (equipTool == null)
                continue;

            if (equipTool.IsUse == false)
            {
                // An unused slot shows no icon.
                itemIcon.mainTexture = null;
            }
            else
            {
                itemIcon.mainTexture = ResourceManager.Instance.LoadItemIcon(equipTool.ItemType, equipTool.ItemIdx);
            }
        }

        for (int i = 0; i < m_uiRootEquipItems.Count; i++)
        {
            GameObject rootObject = m_uiRootEquipItems[i];
            UITexture itemIcon = Util.GetComponentInChildren<UITexture>(rootObject, "Texture(Icon)");

            EquipItem equipItem = AppController.Instance.GetEquipItem(i);
            if (equipItem == null)
                continue;

            if (equipItem.IsUse == false)
            {
                itemIcon.mainTexture = null;
            }
            else
            {
                // Item types are converted with ToString() here, while tool types are passed as
                // they are.
                itemIcon.mainTexture = ResourceManager.Instance.LoadItemIcon(equipItem.ItemType.ToString(), equipItem.ItemIdx);
            }
        }
    }

    //============================================================
    // 유저정보 세팅
    //============================================================
    public void SetPrevRecord(PvpThrowData pvpThrowData)
    {
        // 중복사용 텍스트
        string recordNone = TableManager.Instance.GetString("ingame_ui_text_08");    // X

        m_uiMatchUserName.text = pvpThrowData.m_pvpMatchUserName;
        m_uiMatchUserPrevRecord.text = TableManager.Instance.GetString("pvpsystem_14");    // 전경기 최고기록
        // A best record of 0 or less counts as no record and shows the shared placeholder text
        // instead of a value with its unit.
        if (pvpThrowData.m_pvpMatchedUserBestRecord > 0)
        {
            m_uiMatchUserRecordTime.text = pvpThrowData.m_pvpMatchedUserBestRecord + TableManager.Instance.GetString("pvpsystem_16");      // cm
        }
        else
        {
            m_uiMatchUserRecordTime.text = recordNone;     // X
        }
        m_uiPrevRecord.text = TableManager.Instance.GetString("pvpsystem_17");    // 낚시왕 전경기 최고기록
        if (pvpThrowData.m_pvpUserBestRecord > 0)
        {
            m_uiRecordTime.text = pvpThrowData.m_pvpUserBestRecord + TableManager.Instance.GetString("pvpsystem_16");
        }
        else
        {
            m_uiRecordTime.text = recordNone;     // X
        }
    }

    //============================================================
    // 토글온 버튼 클릭 이벤트
    //============================================================
    public void OnToggleOnClick()
    {
        // Clicking the visible "on" root closes the frame, and clicking the "off" root opens it.
        UpdateToggle(false);
    }

    //============================================================
    // 토글오프 버튼 클릭 이벤트
    //============================================================
    public void OnToggleOffClick()
    {
        UpdateToggle(true);
    }

    //============================================================
    // 토글 변경
    //============================================================
    public void UpdateToggle(bool on)
    {
        // With toggling enabled, the roots swap so the one shown matches the next action. The
        // frame plays forward to open and in reverse to close.
        if (m_enableToggle)
        {
            if (on)
            {
                // 팝업 ON
                m_uiRootToggleOn.SetActive(true);
                m_uiRootToggleOff.SetActive(false);

                TweenPosition tweenOn = m_uiRightFrame.GetComponent<TweenPosition>();
                tweenOn.PlayForward();
            }
            else
            {
                // 팝업 OFF
                m_uiRootToggleOn.SetActive(false);
                m_uiRootToggleOff.SetActive(true);

                TweenPosition tweenOff = m_uiRightFrame.GetComponent<TweenPosition>();
                tweenOff.PlayReverse();
            }
        }
        else
        {
            // Without toggling, both roots stay hidden, but the frame still slides according to
            // on.
            m_uiRootToggleOn.SetActive(false);
            m_uiRootToggleOff.SetActive(false);

            if (on)
            {
                TweenPosition tweenAlwaysActive = m_uiRightFrame.GetComponent<TweenPosition>();
                tweenAlwaysActive.PlayForward();
            }
            else
            {
                TweenPosition tweenAlwaysActive = m_uiRightFrame.GetComponent<TweenPosition>();
                tweenAlwaysActive.PlayReverse();
            }
        }
    }
    //============================================================
    // 토글 사용 설정
    //============================================================
    public void EnableToggle(bool enable)
    {
        m_enableToggle = enable;
    }
}
