/*
 * Runs a once-per-second countdown to the next ad time for currency views. A subclass supplies the
 * target date string through getAdsNextDate, and the loop writes the remaining time to
 * m_uiAdsRemainTime and enables m_adsButton only once that time has passed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UICurrencyBaseController : ViewController
{
	public UIButton m_adsButton;
	public UILabel m_uiAdsRemainTime;

	Coroutine m_adsRemainTimeCheck = null; 

	virtual protected string getAdsNextDate(){ return string.Empty; }

	protected void startAdsRemainTimeCheck()
	{
		// Stopping the old coroutine first keeps only one loop running when this method is called
		// again.
		if(m_adsRemainTimeCheck != null)
		{
			StopCoroutine(m_adsRemainTimeCheck);
			m_adsRemainTimeCheck = null;
		}
		
		m_adsRemainTimeCheck = StartCoroutine(coAdsRemainTimeCheck());
	}
	
	//--------------------------------------------------------------------------------------------
	// 다음 타임 까지 : 교체
	//--------------------------------------------------------------------------------------------
	IEnumerator coAdsRemainTimeCheck()
	{
		while (true)
		{
			// The date is read again and parsed on every pass, then compared with local
			// DateTime.Now, so a changed value takes effect within about a second.
			DateTime nextCashDate 	= DateTime.Parse(getAdsNextDate());
			
			TimeSpan timeSpan		= nextCashDate - DateTime.Now;
			
			int second	= 0;
			int min		= 0;
			int hour	= 0;
			
			bool enable = true;

			// Whole hours, minutes and seconds are shown, so 1 day 2 h 3 min shows as
			// "26:03:00". Once the time has passed the label reads "00:00:00" and the
			// button is enabled.
			if( 0 < timeSpan.TotalSeconds ) 
			{
				second	= timeSpan.Seconds;
				min		= timeSpan.Minutes;
				hour	= (int)timeSpan.TotalHours;
				enable = false;
			}

			m_uiAdsRemainTime.text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, min, second);
			
			if (enable)
			{
				if(m_adsButton.isEnabled == false)
					m_adsButton.isEnabled = true;
			}
			else
			{
				if(m_adsButton.isEnabled == true)
					m_adsButton.isEnabled = false;
			}

			yield return new WaitForSeconds(1f);
		}
	}
}
