// Stand-in for Google Play Games: sign-in (only after a test's SignInForTest), leaderboard scores and saved games kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform s_Instance;
        static bool s_SignInAllowed;

        public static readonly List<(string board, long score)> ReportedScores = new List<(string board, long score)>();
        public static readonly Dictionary<string, byte[]> SavedGames = new Dictionary<string, byte[]>();

        readonly PlayGamesLocalUser m_LocalUser = new PlayGamesLocalUser();

        public static PlayGamesPlatform Instance => s_Instance ?? (s_Instance = new PlayGamesPlatform());

        public ILocalUser localUser => m_LocalUser;
        public ISavedGameClient SavedGame { get; } = new SavedGameClient();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (s_Instance == null)
            {
                s_Instance = new PlayGamesPlatform();
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public static void SignInForTest()
        {
            s_SignInAllowed = true;
        }

        // Выход и очистка; активация и экземпляр остаются на весь процесс
        public static void ResetStandIn()
        {
            s_SignInAllowed = false;
            if (s_Instance != null)
            {
                s_Instance.m_LocalUser.authenticated = false;
            }
            ReportedScores.Clear();
            SavedGames.Clear();
        }

        internal static bool SignedIn => s_Instance != null && s_Instance.m_LocalUser.authenticated;

        internal static bool TrySignIn() => s_SignInAllowed;

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (SignedIn)
            {
                ReportedScores.Add((board, score));
            }
            callback(SignedIn);
        }

        /// <summary>
        /// In this stub this only writes a log line, while the real plugin opens the leaderboard
        /// screen.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("ShowLeaderboardUI: " + (SignedIn ? "leaderboard shown" : "not signed in"));
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; internal set; }

        /// <summary>
        /// Sign-in succeeds only after SignInForTest, with no account or network involved, unlike
        /// the real plugin, which signs in through Google Play Games services.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            authenticated = PlayGamesPlatform.TrySignIn();
            callback(authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public enum DataSource
    {
        ReadCacheOrNetwork = 1
    }
}
