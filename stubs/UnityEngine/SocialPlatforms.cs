// Stands in for UnityEngine.Social and UnityEngine.SocialPlatforms(.GameCenter): no platform; the local user is never signed in and every report fails.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>
        /// Settable and defaulting to a platform whose user never signs in; Unity picks GameCenter
        /// on iOS and a local platform elsewhere.
        /// </summary>
        public static ISocialPlatform Active { get; set; } = new SocialPlatforms.Impl.LocalPlatform();
        public static ILocalUser localUser => Active.localUser;
        public static void ShowAchievementsUI() { }
        public static void ShowLeaderboardUI() { }
        public static void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        bool underage { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class LocalUser : ILocalUser
    {
        public string userName => "";
        public string id => "0";
        public bool authenticated => false;
        public bool underage => false;
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }

    public class LocalPlatform : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ShowDefaultAchievementCompletionBanner(bool value) { }
    }
}
