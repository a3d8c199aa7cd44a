// Stand-in for the Social part of the Unity engine (UnityEngine.Social and the
// UnityEngine.SocialPlatforms interfaces), holding only what the game's code calls. Social
// forwards to the active platform, which Google Play Games' stand-in installs on Activate().
using System;

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The platform Social's calls go through; none until one is installed.</summary>
        public static SocialPlatforms.ISocialPlatform Active { get; set; }

        public static SocialPlatforms.ILocalUser localUser
        {
            get { return Platform.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Platform.ReportScore(score, board, callback);
        }

        public static void LoadUsers(string[] userIDs, Action<SocialPlatforms.IUserProfile[]> callback)
        {
            Platform.LoadUsers(userIDs, callback);
        }

        // host side
        public static void ResetForHost()
        {
            Active = null;
        }

        private static SocialPlatforms.ISocialPlatform Platform
        {
            get
            {
                if (Active == null) throw new InvalidOperationException("No social platform is active.");
                return Active;
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Declaration order Today, Week, AllTime is relied on (TimeScopeChecker).</summary>
    public enum TimeScope
    {
        Today,
        Week,
        AllTime
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        ILeaderboard CreateLeaderboard();
    }

    public interface IUserProfile
    {
        string userName { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        long value { get; }
        string userID { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        TimeScope timeScope { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class Score : IScore
    {
        public Score(string leaderboardID, long value, string userID, DateTime date, string formattedValue, int rank)
        {
            this.leaderboardID = leaderboardID;
            this.value = value;
            this.userID = userID;
            this.date = date;
            this.formattedValue = formattedValue;
            this.rank = rank;
        }

        public string leaderboardID { get; private set; }
        public long value { get; private set; }
        public string userID { get; private set; }
        public DateTime date { get; private set; }
        public string formattedValue { get; private set; }
        public int rank { get; private set; }
    }

    /// <summary>Holds the values it is given; until scores are set it holds none.</summary>
    public class Leaderboard : ILeaderboard
    {
        public Leaderboard()
        {
            scores = new IScore[0];
        }

        public string id { get; set; }
        public TimeScope timeScope { get; set; }
        public IScore[] scores { get; set; } // setter: host side
        public IScore localUserScore { get; set; } // setter: host side
    }
}
