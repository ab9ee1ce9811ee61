/*
 * A singleton that holds at most one active social platform and forwards login, leaderboard,
 * achievement, score and user queries to it. Init chooses the platform by its type. Until then
 * every forwarding call does nothing, IsLogin is false and LocalUser is null.
 */
using UnityEngine;
using LanviZa;
using System;

/// <summary>
/// ソーシャル機能
/// </summary>
public class SocialDefaultManager : SingletonMonoBehaviour<SocialDefaultManager>
{
	private ISocialDefaultPlatform m_activePlatform;

	public SocialDefaultManager()
	{
	}

	void Start()
	{

	}

	public void Init(Type type, Action<ISocialDefaultResult> callback)
	{
		Debug.Log ("--------------SocialDefaultManager.Init");
		// The type needs a public parameterless constructor and must implement
		// ISocialDefaultPlatform, or the creation or cast throws. Each Init replaces the previous
		// platform.
		m_activePlatform = (ISocialDefaultPlatform)Activator.CreateInstance(type);
		m_activePlatform.Init(callback);
	}

	public void Login(Action<ISocialDefaultResult> callback)
	{
		if(null != m_activePlatform)
		{
			m_activePlatform.Login(callback);
		}
	}

	public bool IsLogin
	{
		get
		{
			return (null != m_activePlatform) ? m_activePlatform.IsLogin : false;
		}
	}

	public void ShowLeaderboardUI()
	{
		if(null != m_activePlatform)
		{
			m_activePlatform.ShowLeaderboardUI();
		}
	}

	public void ShowAchievementsUI()
	{
		if(null != m_activePlatform)
		{
			m_activePlatform.ShowAchievementsUI();
		}
	}

	public bool IsActiveType(Type type)
	{
		if(null == m_activePlatform)
		{
			return false;
		}

		// An exact type comparison, so a subclass of the given type does not match.
		if(m_activePlatform.GetType() == type)
		{
			return true;
		}

		return false;
	}

	public void ReportProgress(long achievementId, double progress)
	{
		if(null != m_activePlatform)
		{
			m_activePlatform.ReportProgress(achievementId, progress);
		}
	}

	public void ReportScore(long score)
	{
		if(null != m_activePlatform)
		{
			m_activePlatform.ReportScore(score);
		}
	}

	public User LocalUser
	{
		get
		{
			return (null != m_activePlatform) ? m_activePlatform.LocalUser : null;
		}
	}
}
