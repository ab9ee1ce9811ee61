/*
 * Base class for cloud saves. Every operation here only reports FAIL through its callback (or 0
 * for the saved-data time), so subclasses override the operations they support. isValid gives
 * subclasses one shared precondition check to run before they touch the cloud.
 */
using UnityEngine;
using System;

/// <summary>
/// Platform cloud.
/// </summary>
public class PlatformCloud
{
	public enum eResult
	{
		SUCCESS,
		INTERNET_REACHABLE,
		NOT_LOGIN,
		FAIL,
	}

	protected const string FILENAME = "MonsterFishing2018Data";

	public PlatformCloud()
	{

	}

	/// <summary>
	/// 가능 테스트
	/// </summary>
	/// <param name="callback">Callback.</param>
	public virtual void testLoad(Action<eResult> callback)
	{
		if(null != callback)
		{
			callback(eResult.FAIL);
		}
	}


	/// <summary>
	/// 가능 테스트
	/// </summary>
	/// <param name="callback">Callback.</param>
	public virtual void testSave(Action<eResult> callback)
	{
		if(null != callback)
		{
			callback(eResult.FAIL);
		}
	}

	/// <summary>
	/// クラウドセーブデータのロード
	/// </summary>
	/// <param name="callback">Callback.</param>
	public virtual void load(Action<eResult> callback)
	{
		if(null != callback)
		{
			callback(eResult.FAIL);
		}
	}


	/// <summary>
	/// クラウドセーブ
	/// </summary>
	public virtual void save(Action<eResult> callback)
	{
		if(null != callback)
		{
			callback(eResult.FAIL);
		}
	}

	/// <summary>
	/// Checks in order. With no internet it returns INTERNET_REACHABLE, even when a user is signed
	/// in. Otherwise it returns NOT_LOGIN when SocialDefaultManager reports no signed-in user, and
	/// SUCCESS when both checks pass.
	/// </summary>
	protected eResult isValid()
	{
		AppController appController = SingletonMonoBehaviour<AppController>.Instance;
		if(false == appController.isInternetReachable())
		{
			return eResult.INTERNET_REACHABLE;
		}

		SocialDefaultManager social = SingletonMonoBehaviour<SocialDefaultManager>.Instance;
		if(false == social.IsLogin)
		{
			return eResult.NOT_LOGIN;
		}

		return eResult.SUCCESS;
	}

	protected TimeSpan getPlayedTime()
	{
		return new TimeSpan(DateTime.Now.Ticks);
	}

	public virtual void getSavedDataTime(Action<long> callback)
	{
		if(null != callback)
		{
			callback(0);
		}
	}
}
