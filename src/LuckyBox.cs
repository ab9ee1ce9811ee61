using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Free lucky-box state, filled from lobby data by recvData.
/// </summary>
public class LuckyBox {

	long		m_lastFreeAdsCount;			// 무료 광고보기 횟수(0은 무제한)
	long		m_nextFreeOpenDateTick;		// 무료 상지화 시간
	bool		m_isFreeOpen;
	
	public LuckyBox(){
	}	
	
	public int lastFreeAdsCount {
		get { return (int)m_lastFreeAdsCount;}
	}
	
	public long nextFreeOpenDateTick {
		get { return m_nextFreeOpenDateTick;}
	}
	
	public bool isFreeOpen {
		get { return m_isFreeOpen;}
	}

	public void recvData(IDictionary dic) {
		// Each cast throws if a key is missing or holds another type.
		m_lastFreeAdsCount          = (long)dic["lastFreeAdsCount"];
		m_nextFreeOpenDateTick      = (long)dic["nextFreeOpenDateTick"];
		m_isFreeOpen                = (bool)dic["isFreeOpen"];
	}

	// 광고 보기 숫자가 있는지
	public bool isAdsOpen(){
		// Only a positive count counts as available; the server counts the free ad opens down to
		// 0, when none are left.
		if (m_lastFreeAdsCount > 0) {
			return true;
		}
		return false;
	}
}
