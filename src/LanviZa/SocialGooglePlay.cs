/*
 * Wraps the Google Play Games plugin behind ISocialDefaultPlatform and reaches it through Unity's
 * Social API. Init fills a map from local keys to achievement and leaderboard IDs, configures the
 * plugin with saved games enabled, and activates it, which makes it the platform behind
 * Social.Active. Init reports success without authenticating. Login answers at once when the user
 * is already authenticated; otherwise it keeps the callback until ProcessAuthentication passes the
 * plugin's result through. Score and progress reports are sent only while signed in, and only for
 * keys present in the map.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;

namespace LanviZa
{
	public class SocialGooglePlay : ISocialDefaultPlatform
	{
		/// <summary>
		/// The pending login callback, set only while Authenticate is in flight and cleared after
		/// its single use.
		/// </summary>
		private Action<ISocialDefaultResult> m_tempLoginCallBack = null;

		private Dictionary<string, string> m_resources = new Dictionary<string, string>();

		public SocialGooglePlay()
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

			Debug.Log("-------------------layGamesClientConfiguration.Builder().Build()");
			PlayGamesClientConfiguration config =
					new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

			Debug.Log("-------------------PlayGamesPlatform.InitializeInstance");
			// The configuration is applied before Activate makes the plugin the active platform.
			PlayGamesPlatform.InitializeInstance(config);

			Debug.Log("-------------------PlayGamesPlatform.Activate");
			PlayGamesPlatform.Activate();

			// Reports success without signing in, so callers still need Login to authenticate the
			// user.
			if(null != callback)
			{
				callback(new SocialGooglePlayResult(true));
			}
		}

		public void Login(Action<ISocialDefaultResult> callback)
		{
			if(IsLogin)
			{
				// Answered at once with true, with no Authenticate round trip.
				callback(new SocialGooglePlayResult(true));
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
				Debug.Log("GooglePlay authentication successful");
			}
			else
			{
				Debug.Log("GooglePlay authentication failed");
			}

			if(null != m_tempLoginCallBack)
			{
				// Passes the plugin's success flag through unchanged, then clears the field so the
				// callback fires only once.
				m_tempLoginCallBack(new SocialGooglePlayResult(success));
				m_tempLoginCallBack = null;
			}
		}

		public bool IsLogin
		{
			get
			{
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
				// An exact type match. Only the plugin's own local user exposes AvatarURL; for any
				// other user type the URL stays empty.
				if(typeof(PlayGamesLocalUser) == Social.Active.localUser.GetType())
				{
					PlayGamesLocalUser localUser = (PlayGamesLocalUser)Social.Active.localUser;
					strUrl = localUser.AvatarURL;
				}

				// Tagged "g"; the first name is always empty here.
				return new User("g", Social.Active.localUser.id, Social.Active.localUser.userName, strUrl, strFirstName);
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
			// Example: with no signed-in user, or before Init has filled the map, the score is
			// dropped without error.
			if(true == IsLogin && m_resources.ContainsKey("leaderboard_1"))
			{
				Social.ReportScore(score, m_resources["leaderboard_1"], null);
			}
		}

		public void ReportProgress(long achievementId, double progress)
		{
			// achievementId 2 looks up "achievement_2"; ids with no entry are skipped.
			if(true == IsLogin && m_resources.ContainsKey("achievement_" + achievementId.ToString()))
			{
				Social.ReportProgress(m_resources["achievement_" + achievementId.ToString()], progress, null);
			}
		}
	}

	public class SocialGooglePlayResult : ISocialDefaultResult
	{
		private bool m_success;
		public SocialGooglePlayResult(bool success)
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
