/*
 * Wraps Unity's Social API for Game Center behind ISocialDefaultPlatform. Init fills a map from
 * local keys to achievement and leaderboard IDs, turns on the built-in achievement completion
 * banner, and then logs in. Init must therefore run before any report call, or the map is empty.
 * Login answers at once when the user is already authenticated; otherwise it keeps the callback
 * until ProcessAuthentication runs. SocialGameCenterResult carries only a success flag back to the
 * caller.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using System;
using System.Collections.Generic;

namespace LanviZa
{
	public class SocialGameCenter : ISocialDefaultPlatform
	{
		/// <summary>
		/// Holds the pending callback only while Authenticate is in flight. It is cleared after one
		/// use, so a later authentication event cannot fire it again.
		/// </summary>
		private Action<ISocialDefaultResult> m_tempLoginCallBack = null;

		/// <summary>
		/// Maps keys such as "achievement_3" to platform IDs. The report methods skip any key that
		/// is not in this map.
		/// </summary>
		private Dictionary<string, string> m_resources = new Dictionary<string, string>();

		public SocialGameCenter()
		{
			
		}

		public void Init(Action<ISocialDefaultResult> callback)
		{
			// Dictionary.Add throws on a key already present, so Init is meant to run once per
			// instance.
			m_resources.Add("achievement_1", "YOUR_ACHIEVEMENT_ID_1");
			m_resources.Add("achievement_2", "YOUR_ACHIEVEMENT_ID_2");
			m_resources.Add("achievement_3", "YOUR_ACHIEVEMENT_ID_3");
			m_resources.Add("achievement_4", "YOUR_ACHIEVEMENT_ID_4");
			m_resources.Add("achievement_5", "YOUR_ACHIEVEMENT_ID_5");
			m_resources.Add("leaderboard_1", "YOUR_LEADERBOARD_ID_1");
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			Login(callback);
		}

		public void Login(Action<ISocialDefaultResult> callback)
		{
			if(IsLogin)
			{
				// Answered at once with true, with no Authenticate round trip.
				callback(new SocialGameCenterResult(true));
			}
			else
			{
				m_tempLoginCallBack = callback;
				Debug.Log("-------------------Social.localUser.Authenticate");
				Social.localUser.Authenticate(ProcessAuthentication);
			}
		}

		void ProcessAuthentication(bool success)
		{
			if (success)
			{
				Debug.Log("GameCenter authentication successful");

				// Built only for the debug log below; it does not affect the result.
				string str = 
					"Username: " + Social.localUser.userName + 
						"\nUser ID: " + Social.localUser.id + 
						"\nIsUnderage: " + Social.localUser.underage;
				if(AppSettings.Instance.IsDebug)
				{
					Debug.Log("gamecenter: " + str);
				}
				if(null != m_tempLoginCallBack)
				{
					m_tempLoginCallBack(new SocialGameCenterResult(true));
					m_tempLoginCallBack = null;
				}
			}
			else
			{
				Debug.Log("gamecenter: authentication failed");
				if(null != m_tempLoginCallBack)
				{
					m_tempLoginCallBack(new SocialGameCenterResult(false));
					m_tempLoginCallBack = null;
				}
			}
		}

		public bool IsLogin
		{
			get
			{
				// Either null check returns false instead of throwing when no social platform is
				// set up.
				if(null == Social.Active)
				{
					return false;
				}

				if(null == Social.Active.localUser)
				{
					return false;
				}

				return Social.Active.localUser.authenticated;
			}
		}

		public User LocalUser
		{
			get
			{
				string strUrl = string.Empty;
				string strFirstName = string.Empty;

				// Tagged "a", with the image URL and first name left empty because nothing here
				// reads them from Game Center.
				return new User("a", Social.Active.localUser.id, Social.Active.localUser.userName, strUrl, strFirstName);
			}
		}

		public void ShowAchievementsUI()
		{
			Social.ShowAchievementsUI();
		}

		public void ShowLeaderboardUI()
		{
			Social.ShowLeaderboardUI();
		}

		public void ReportScore(long score)
		{
			if(m_resources.ContainsKey("leaderboard_1"))
			{
				Social.ReportScore(score, m_resources["leaderboard_1"], null);
			}
		}

		public void ReportProgress(long achievementId, double progress)
		{
			// Example: achievementId 3 becomes the key "achievement_3". An id with no entry, such
			// as 9, is ignored without error.
			if(m_resources.ContainsKey("achievement_" + achievementId.ToString()))
			{
				Social.ReportProgress(m_resources["achievement_" + achievementId.ToString()], progress, null);
			}
		}
	}

	public class SocialGameCenterResult : ISocialDefaultResult
	{
		private bool m_success;
		public SocialGameCenterResult(bool success)
		{
			m_success = success;
		}

		public bool Success
		{
			get
			{
				return m_success;
			}
			set
			{
				m_success = value;
			}
		}
	}
}
