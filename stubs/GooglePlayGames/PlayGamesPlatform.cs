// Stand-in for the Google Play Games plugin (sign-in and leaderboards), holding only what the
// game's code calls. Activate() installs it as Social.Active; sign-in is local and succeeds unless
// the host makes it fail; reported scores are kept per leaderboard id, best first.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;
        private static readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
        private static readonly List<string> ShownLeaderboards = new List<string>();

        private readonly PlayGamesLocalUser _localUser = new PlayGamesLocalUser();

        public static bool DebugLogEnabled { get; set; }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null) _instance = new PlayGamesPlatform();
                return _instance;
            }
        }

        /// <summary>The stand-in's configuration holds no settings, so the first instance is kept.</summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (_instance == null) _instance = new PlayGamesPlatform();
        }

        public static void Activate()
        {
            Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return _localUser; }
        }

        /// <summary>Fails while nobody is signed in; otherwise keeps the best score of the board.</summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            var ok = _localUser.authenticated;
            if (ok)
            {
                long best;
                if (!BestScores.TryGetValue(board, out best) || score > best) BestScores[board] = score;
            }
            if (callback != null) callback(ok);
        }

        /// <summary>Profiles for the ids it knows (the signed-in player); unknown ids are left out.</summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            var profiles = new List<IUserProfile>();
            foreach (var userID in userIDs)
            {
                if (_localUser.authenticated && userID == _localUser.id) profiles.Add(_localUser);
            }
            if (callback != null) callback(profiles.ToArray());
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new UnityEngine.SocialPlatforms.Impl.Leaderboard();
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShownLeaderboards.Add(leaderboardId);
        }

        // host side: when true, Authenticate reports failure
        public static bool SignInFails { get; set; }

        // host side: the best reported score of a board, or null when none was reported
        public static long? GetReportedScore(string leaderboardId)
        {
            long best;
            return BestScores.TryGetValue(leaderboardId, out best) ? best : (long?)null;
        }

        // host side: the ids passed to ShowLeaderboardUI, in order
        public static IList<string> ShownLeaderboardIds
        {
            get { return ShownLeaderboards.AsReadOnly(); }
        }

        // host side
        public static void ResetForHost()
        {
            _instance = null;
            SignInFails = false;
            DebugLogEnabled = false;
            BestScores.Clear();
            ShownLeaderboards.Clear();
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        // host side: the signed-in player's identity
        public string id { get; set; }
        public string userName { get; set; }

        public bool authenticated { get; private set; }

        public PlayGamesLocalUser()
        {
            id = "local_player";
            userName = "Local Player";
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = !PlayGamesPlatform.SignInFails;
            if (callback != null) callback(authenticated);
        }

        public override string ToString()
        {
            return userName + " (" + id + ")" + (authenticated ? ", signed in" : ", not signed in");
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        private PlayGamesClientConfiguration()
        {
        }

        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
