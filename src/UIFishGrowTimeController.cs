/*
 * Runs a growth countdown while the max marker is hidden and m_isCheckTimeUpdate is set. Each
 * frame it lowers m_fillAmountTime by m_growSpeed per second, shows that as formatted time and
 * fills the gauge by the share already grown. When the countdown ends it stops, disables the grow
 * button, shows the max marker and pins the gauge full.
 */
using UnityEngine;

public class UIFishGrowTimeController : MonoBehaviour {

    public UISprite m_uiGuage;
    public UISprite m_uiMax;
    public UILabel m_uiTime;
    public UIButton m_uiGrowupFishButton;

    public long m_fishGradeGold;
    public long m_fishGradeGrowthValue;

    public float m_fillAmountTime = 1000;

    public float m_maxGrowTime = 1000;
    public float m_growSpeed = 1;

    public bool m_isCheckTimeUpdate = false;

    void Update() {
        if (!m_uiMax.gameObject.activeSelf) {
            if (m_isCheckTimeUpdate) {

                m_fillAmountTime -= m_growSpeed * Time.smoothDeltaTime;

                m_uiTime.text = Util.GetFormatTime((int)m_fillAmountTime);

                float growValue = m_maxGrowTime - m_fillAmountTime;
                // Example: with a maximum of 1000 and 250 left, the fill is 0.75.
                m_uiGuage.fillAmount = growValue / m_maxGrowTime;

                if (m_fillAmountTime < 0 || m_uiGuage.fillAmount >= 1) {

                    m_isCheckTimeUpdate = false;

                    //최대 성장치일 경우 버튼 비활성화 및 시간 0
                    m_uiGrowupFishButton.isEnabled = false;
                    m_uiMax.gameObject.SetActive (true);
                    m_uiTime.text = Util.GetFormatTime (0);
                    m_uiGuage.fillAmount = 1;
                }
            }
        }
    }
}
