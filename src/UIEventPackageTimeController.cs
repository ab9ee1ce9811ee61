/*
 * Counts a remaining time in seconds down by one each second while m_isCheckTimeUpdate is set, and
 * rewrites m_uiTimeCount as days, as hours or as a one-hour floor from string table entries. The
 * caller sets m_diffTime and the flag. The component clears the flag itself once under an hour
 * remains or the count goes negative.
 */
using UnityEngine;

public class UIEventPackageTimeController : MonoBehaviour {

    public UILabel m_uiTimeCount;
    public long m_diffTime = 0;

    float m_timer = 0;
    float m_time = 1.0f;
    public bool m_isCheckTimeUpdate = false;

    long m_dayCheck = 30;

    void Update() {
        if (m_isCheckTimeUpdate) {
            if (Time.time > m_timer + m_time) {
                m_timer = Time.time;

                m_diffTime -= (long)m_time;

                if (m_diffTime > 0) {
                    long hourDiff = m_diffTime / 3600;
                    // Example: 90000 seconds gives 25 hours, so 1 day. Exactly 24 hours falls to
                    // the hour text, and more than m_dayCheck days shows nothing.
                    if (hourDiff > 24) {
                        var dayCount = hourDiff / 24;
                        if (dayCount > m_dayCheck) {
                            m_uiTimeCount.text = string.Empty;
                        } else {
                            m_uiTimeCount.text = dayCount.ToString() + SingletonMonoBehaviour<TableManager>.Instance.GetString ("ingame_ui_message_06");
                        }
                    } else if (hourDiff > 0) {
                        m_uiTimeCount.text = SingletonMonoBehaviour<TableManager>.Instance.GetString ("event_text_03", hourDiff); //n시간남음
                    } else {
                        m_uiTimeCount.text = SingletonMonoBehaviour<TableManager>.Instance.GetString ("event_text_03", 1); //남은시간 1시간

                        m_isCheckTimeUpdate = false;
                    }
                }

                if (m_diffTime < 0) {
                    m_uiTimeCount.text = SingletonMonoBehaviour<TableManager>.Instance.GetString ("event_text_03", 1); //남은시간 1시간
                    m_isCheckTimeUpdate = false;
                }
            }
        }
    }
}
