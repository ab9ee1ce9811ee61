// Stands in for Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): a social platform whose local user is never signed in.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        readonly PlayGamesLocalUser m_localUser = new PlayGamesLocalUser();

        public ILocalUser localUser => m_localUser;

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            if (Instance == null) InitializeInstance(new PlayGamesClientConfiguration.Builder().Build());
            Social.Active = Instance;
            return Instance;
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public string userName => "";
        public string id => "0";
        public bool authenticated => false;
        public bool underage => false;
        public string AvatarURL => "";
        public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;

            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}
