/*
 * While m_isCheckTimeUpdate is set, counts m_diffTime down once per second, shows days above 24
 * hours and hours below that, then calls UpdateMessageTimeCallBack once the value goes negative.
 */
using UnityEngine;
using Zenderex.StateMachine;

public class UIMessageTimeController : MonoBehaviour
{
	public UILabel m_uiTimeCount;
	public UILabel m_uiTimeName;

	float m_timer;
	float m_time = 1;

	public long m_hour;

	bool m_isCheckTimeCount = true;

	public delegate void UpdateMessageGift();
	public UpdateMessageGift UpdateMessageTimeCallBack;

	public long m_diffTime;

	public bool m_isCheckTimeUpdate;

	void Update()
	{
		if (m_isCheckTimeUpdate && Time.time > m_timer + m_time)
		{
			m_timer = Time.time;

			// One second is taken per tick, and m_timer resets to now, so late ticks are not made
			// up.
			m_diffTime -= (long)m_time;
			// 시간표시 갱신
			if (m_diffTime > 0 && m_isCheckTimeCount == true)
			{
				long chkTime = m_diffTime / 3600;
				// Labels change only when the whole-hour count changes; 90000 seconds gives 25
				// hours, over 24, so 1 day shows.
				if (m_hour != chkTime)
				{
					m_hour = chkTime;

					if (m_hour > 24)
					{
						m_uiTimeCount.text = (chkTime / 24).ToString();
						m_uiTimeName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_06");
					}
					else
					{
						m_uiTimeName.text = SingletonMonoBehaviour<TableManager>.Instance.GetString("ingame_ui_message_07");
						if (chkTime > 0)
						{
							m_uiTimeCount.text = chkTime.ToString();
						}
						else
						{
							// Under one hour the label reads 1 and label updates stop.
							m_uiTimeCount.text = "1";
							m_isCheckTimeCount = false;
						}
					}
				}
			}

			// 시간 끝났음 갱신
			if (m_diffTime < 0)
			{
				// Ends the countdown, so the callback fires once per run.
				m_isCheckTimeUpdate = false;

				if (UpdateMessageTimeCallBack != null)
					UpdateMessageTimeCallBack();
			}
		}
	}
}
