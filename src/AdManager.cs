/*
 * Picks and shows ads across several network components that Awake creates as children. For each
 * ad type, a package keeps an ordered rotation of networks. showPackage walks that rotation, shows
 * from the first network with a loaded ad and asks the others to load, and routes the network's
 * completion through its own runCallBack to the caller. initialize must run once after Awake and
 * before any show or isLoaded call, since it builds the packages. A one-way remove-ads flag
 * suppresses banners and completes Image and Video shows at once.
 */
using System;
using System.Collections.Generic;

public class AdManager : SingletonMonoBehaviour<AdManager>
{
	public enum eResult
	{
		Show,
		Exhausted,
		InternetNotRechable,
	}

	/// <summary>
	/// Round-robin list of networks for one ad type; the index wraps to 0 past the end, so with two
	/// entries it goes 0, 1, 0. getCurAdCom throws on an empty list.
	/// </summary>
	private class AdPackage
	{
		private int m_curAdComIndex;

		private List<AdCom.eAdCom> m_adComs = new List<AdCom.eAdCom>();

	
		public void addAdCom(AdCom.eAdCom adCom)
		{
			m_adComs.Add(adCom);
		}

		public AdCom.eAdCom getCurAdCom()
		{
			return m_adComs[m_curAdComIndex];
		}

		public void setNextAdComIndex()
		{
			++m_curAdComIndex;
			if (m_adComs.Count <= m_curAdComIndex)
				m_curAdComIndex = 0;
		}

		public int curAdComIndex { get { return m_curAdComIndex; } }
		public int adComCount { get { return m_adComs.Count; } }
	}


	private bool m_isSystemPause;
	private AdCom.eAdCom m_lastShowAdCom;
	private bool m_isPauseStatus;
	private bool m_isShowPauseStatusAd;

	Dictionary<AdCom.eAdCom, AdCom> m_adComs = new Dictionary<AdCom.eAdCom, AdCom>();
	Dictionary<AdCom.eAdType, AdPackage> m_adPackages = new Dictionary<AdCom.eAdType, AdPackage>();

	System.Action<AdCom.eCallBackResult, AdCom.eAdCom> m_callback;

	private bool m_removeAds;
	private bool m_tempHidePauseAds;

	public bool isSystemPause
	{
		set { m_isSystemPause = value;  }
		get { return m_isSystemPause; }
	}

	public bool removeAds { get { return m_removeAds; } }
	public bool tempHidePauseAds { get { return m_tempHidePauseAds; } set { m_tempHidePauseAds = value; } }

	void Awake()
	{
		createAdComs();
	}

	void createAdComs()
	{
		addAdInChild<AdColonyClient>(AdCom.eAdCom.AdColony);
		addAdInChild<AdMobClient>(AdCom.eAdCom.AdMob);
		addAdInChild<AdUnityAds>(AdCom.eAdCom.AdUnityAds);
		addAdInChild<AppLovinClient>(AdCom.eAdCom.AppLovin);
	}

	/// <summary>
	/// Initialize removeAds
	/// </summary>
	public void initialize(bool _removeAds)
	{
		initAdPackages();
		initAdComs(!_removeAds);
		setRemoveAds(_removeAds);
	}

	void initAdComs(bool loadBanner)
	{
		foreach (var pair in m_adComs)
			pair.Value.initialize(loadBanner);

	}

	/// <summary>
	/// Only Video and Reward get packages, each holding AdMob alone. isLoaded or showPackage with
	/// Image throws KeyNotFoundException, and a second initialize throws on the duplicate key.
	/// </summary>
	void initAdPackages()
	{
		m_adPackages.Add(AdCom.eAdType.Video, new AdPackage());
		m_adPackages[AdCom.eAdType.Video].addAdCom(AdCom.eAdCom.AdMob);
		m_adPackages.Add(AdCom.eAdType.Reward, new AdPackage());
		m_adPackages[AdCom.eAdType.Reward].addAdCom(AdCom.eAdCom.AdMob);
	}

	void addAdInChild<T>(AdCom.eAdCom type) where T : AdCom
	{
		// make object
		T com = GetComponentInChildren<T>();
		// If a child already carries T, nothing is created and that component is not added to
		// m_adComs, so getAdCom returns null for its type.
		if (null != com)
			return;
			
		UnityEngine.GameObject comObj = new UnityEngine.GameObject();
		comObj.transform.parent = transform;
		comObj.transform.localPosition = UnityEngine.Vector3.zero;

		// create ad
		com = comObj.AddComponent<T>();

		// make name
		comObj.name = com.GetType().Name;

		m_adComs.Add(type, com);
	}

	AdCom getAdCom(AdCom.eAdCom type)
	{
		AdCom com;
		if (!m_adComs.TryGetValue(type, out com))
			return null;

		return com;
	}

	void clearCallBack()
	{
		foreach (var pair in m_adComs)
			pair.Value.clearCallBack();

		m_callback = null;
	}

	public void showBanner()
	{
        if (m_removeAds)
            return;

        AdCom com = getAdCom(AdCom.eAdCom.AdMob);
		if (null == com)
			return;

        com.showBanner();
	}

	public void hideBanner()
	{
        AdCom com = getAdCom(AdCom.eAdCom.AdMob);
		if (null == com)
			return;

        com.hideBanner();
	}

	public bool isLoaded(AdCom.eAdType adType)
	{
		AdCom.eAdCom curAdCom = m_adPackages[adType].getCurAdCom();
		AdCom com = getAdCom(curAdCom);
		return com.isLoaded(adType);
	}
	
	/// <summary>
	/// When nothing is ready, this asks the current network to load and returns false, leaving the
	/// index for the caller to advance. On success it advances the index itself, so the next show
	/// starts at the following network. Only one caller callback is kept, so a new show replaces
	/// one still pending.
	/// </summary>
	bool showCurAdPackage(AdCom.eAdType adType, System.Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
	{
		AdCom.eAdCom curAdCom = m_adPackages[adType].getCurAdCom();
		AdCom com = getAdCom(curAdCom);

		bool isReady = com.isLoaded(adType);
		if (!isReady)
		{
			// request load
			com.request(adType);

		    CDebug.logFormat("show Ad not ready, adType {0}, adCom {1}, index {2}", adType, com, m_adPackages[adType].curAdComIndex);

			return false;
		}
			
		CDebug.logFormat("show Ad, adType {0}, adCom {1}, index {2}", adType, com, m_adPackages[adType].curAdComIndex);

		m_callback = callback;
		com.show(adType, runCallBack);

		// 광고 큐 로테이션
		m_adPackages[adType].setNextAdComIndex();

		// Must be set before showAnalystics, which reports this network's name lowercased, such as
		// "admob"; showRewardAnalystics reads it too.
		m_lastShowAdCom = curAdCom;

		setActiveBlock(true);

		showAnalystics(adType);

		return true;
	}


	public eResult showPackage(AdCom.eAdType adType, System.Action<AdCom.eCallBackResult, AdCom.eAdCom> callback)
	{
		// With ads removed, Image and Video report Done with network None straight away and return
		// Show; Reward still goes through the normal path.
		if (m_removeAds)
		{
			if (adType == AdCom.eAdType.Image || adType == AdCom.eAdType.Video)
			{
				if (callback != null)
					callback(AdCom.eCallBackResult.Done, AdCom.eAdCom.None);

				return eResult.Show;
			}
		}
		if (!SingletonMonoBehaviour<AppController>.Instance.isInternetReachable())
		{
			return eResult.InternetNotRechable;
		}

		// Tries each network at most once. With one AdMob entry that is not loaded, the single
		// pass requests a load, wraps the index from 1 to 0 and returns Exhausted.
		for (int i=0; i<m_adPackages[adType].adComCount; ++i)
		{
			if (showCurAdPackage(adType, callback))
			{
				return eResult.Show;
			}
			else
			{
				m_adPackages[adType].setNextAdComIndex();
				continue;
			}
		}

		return eResult.Exhausted;
	}

	public void showApplicationQuit()
	{
		System.Action<AdCom.eCallBackResult, AdCom.eAdCom> callback = (result, adCom) => {
			UnityEngine.Application.Quit();
		};

        // The app quits after the video finishes with any result, or immediately when no video was
        // shown.
        if (showPackage(AdCom.eAdType.Video, callback) != eResult.Show)
        {
			UnityEngine.Application.Quit();
        }
	}
		

	void runCallBack(AdCom.eCallBackResult result, AdCom.eAdCom adCom)
	{
		if (m_callback != null)
			m_callback(result, adCom);

		setActiveBlock(false);
	}

	public void showRewardAnalystics(string itemType, long count)
	{
		SingletonMonoBehaviour<AnalyticsManager>.Instance.ShowRewardAds(m_lastShowAdCom.ToString().ToLower(), itemType, count);
	}

	private void showAnalystics(AdCom.eAdType adType)
	{
		SingletonMonoBehaviour<AnalyticsManager>.Instance.ShowAds(m_lastShowAdCom.ToString().ToLower(), adType.ToString().ToLower());
	}

	public void destroyContents()
	{
		clearCallBack();
	}

		
	void OnApplicationPause(bool pauseStatus)
	{
		// Repeated notifications with the same status are ignored.
		if (m_isPauseStatus == pauseStatus)
			return;

		m_isPauseStatus = pauseStatus;

		// A pause while an ad is on screen, or right after isSystemPause was set, clears the
		// pause-ad flag. isSystemPause is consumed here, so it exempts only the next pause.
		if (pauseStatus)
		{
			if (isShowing())
				m_isShowPauseStatusAd = false;
			else if (isSystemPause)
			{
				isSystemPause = false;
				m_isShowPauseStatusAd = false;
			}
			else
				m_isShowPauseStatusAd = true;
		}
		else
		{
			if (SingletonMonoBehaviour<AppController>.Instance.isFirstEnterLobby)
				return;

			if (tempHidePauseAds)
				return;
		}
	}

	bool isShowing()
	{
		foreach (var pair in m_adComs)
		{
			if (pair.Value.isShowing)
				return true;
		}

		return false;
	}


	private void setActiveBlock(bool active)
	{
		UnityEngine.GameObject obj = UnityEngine.GameObject.Find("Sprite(AdBlock)");
		if (null == obj)
			return;

		obj.SetActive(false);
	}

	public void setRemoveAds(bool removeAds)
	{
		// One-way latch: once ads are removed, later calls, including calls with false, change
		// nothing.
		if (m_removeAds)
			return;

		if (!removeAds)
			return;

		m_removeAds = removeAds;

		hideBanner();
	}
}
