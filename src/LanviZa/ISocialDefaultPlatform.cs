using System;

namespace LanviZa
{
	/// <summary>
	/// A sign-in platform with achievements and leaderboards (Google Play Games, Game Center).
	/// </summary>
	public interface ISocialDefaultPlatform
	{
		void Init(Action<ISocialDefaultResult> callback);
		void Login(Action<ISocialDefaultResult> callback);
		bool IsLogin { get; }
		User LocalUser { get; }
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void ReportScore(long score);
		void ReportProgress(long achievementId, double progress);
	}

	public interface ISocialDefaultResult
	{
		bool Success { get; }
	}
}
