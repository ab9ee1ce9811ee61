/*
 * Base component for one ad network. The public show, isLoaded and request methods dispatch by ad
 * type to protected per-type hooks that subclasses override. A show hook stores the single caller
 * callback and marks isShowing; the subclass later calls runCallBack, which invokes that callback
 * and clears isShowing. The base hooks report nothing loaded and return false from show.
 */
using System;
using UnityEngine;

public class AdCom : MonoBehaviour
{
	public enum eCallBackResult
	{
		Done,
		Fail,
		Stop,
	}

	public enum eAdType
	{
		Image,
		Video,
		Reward,
	}

	public enum eAdCom
	{
		None,
		AdMob,
		AdColony,
		AdYeahmobi,
		AdUnityAds,
		AppLovin,
	}


	private Action<eCallBackResult, eAdCom> m_callBack;
	private bool m_isShowing;

	protected bool m_isRecvedReward;


	public bool isShowing
	{
		get { return m_isShowing; }
		set { m_isShowing = value; }
	}
		
	public virtual eAdCom adCom
	{
		get { return eAdCom.None; }
	}
		

	public virtual void initialize(bool loadBanner)
	{
	}
	

	protected virtual bool showReward(Action<eCallBackResult, eAdCom> callback)
	{
		// Stores the callback and flags showing even though the base returns false, so an override
		// that calls base must still reach runCallBack, the only method here that clears isShowing
		// besides the setter.
		m_callBack = callback;
		isShowing = true;
		
		return false;
	}
	
	protected virtual bool showImage(Action<eCallBackResult, eAdCom> callback)
	{
		m_callBack = callback;
		isShowing = true;
		
		return false;
	}
	
	protected virtual bool showVideo(Action<eCallBackResult, eAdCom> callback)
	{
		m_callBack = callback;
		isShowing = true;
		
		return false;
	}


	public virtual bool show(eAdType adType, Action<eCallBackResult, eAdCom> callback)
	{
		if (adType == eAdType.Image)
			return showImage(callback);
		else if (adType == eAdType.Video)
			return showVideo(callback);
		else if (adType == eAdType.Reward)
			return showReward(callback);
		
		// An adType outside the three values shows nothing and returns false.
		return false;
	}
		

	public virtual void showBanner()
	{
	}

	public virtual void hideBanner()
	{
	}


	public void clearCallBack()
	{
		m_callBack = null;
	}

	/// <summary>
	/// isShowing is reset even when no callback is stored, for example after clearCallBack dropped
	/// it.
	/// </summary>
	protected void runCallBack(eCallBackResult result, eAdCom adCom)
	{
		if(m_callBack != null)
			m_callBack(result, adCom);

		isShowing = false;
	}
		

	protected virtual bool isLoadedImage()
	{
		return false;
	}
	
	protected virtual bool isLoadedVideo()
	{
		return false;
	}
	
	protected virtual bool isLoadedReward()
	{
		return false;
	}

	public bool isLoaded(eAdType adType)
	{
		if (adType == eAdType.Image)
			return isLoadedImage();
		else if (adType == eAdType.Video)
			return isLoadedVideo();
		else if (adType == eAdType.Reward)
			return isLoadedReward();
		
		return false;
	}

	public void request(eAdType adType)
	{
		if (adType == eAdType.Image)
			requestImage();
		else if (adType == eAdType.Video)
			requestVideo();
		else if (adType == eAdType.Reward)
			requestReward();
	}
	
	protected virtual void requestImage()
	{
	}

	protected virtual void requestVideo()
	{
	}

	protected virtual void requestReward()
	{
	}
}
