/*
 * Counts m_diffTime down by smoothed frame time while m_isCheckTimeUpdate is set, showing it as
 * formatted time. Once it goes negative, it stops, swaps the timer label for the hook and gift
 * widgets, and enables the send button.
 */
using UnityEngine;

public class UIFriendGiftTimeController : MonoBehaviour {

    public UISprite m_uiHook;
    public UILabel m_uiGift;
    public UILabel m_uiTime;
    public UIButton m_uiSendGiftButton;

    public float m_diffTime = 0;

    public bool m_isCheckTimeUpdate = false;

    void Update() {
        if (m_isCheckTimeUpdate) {
            m_diffTime -= Time.smoothDeltaTime;

            m_uiTime.text = Util.GetFormatTime ((int)m_diffTime);

            if (m_diffTime < 0) {
                m_isCheckTimeUpdate = false;

                m_uiHook.gameObject.SetActive (true);
                m_uiGift.gameObject.SetActive (true);
                m_uiTime.gameObject.SetActive (false);

                m_uiSendGiftButton.isEnabled = true;
            }
        }
    }

}
