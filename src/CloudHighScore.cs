/*
 * Signs in to Google Play Games, submits the locally stored best score for a chosen time scope,
 * then opens the platform leaderboard UI. Start calls Login after 0.1 s, a successful sign-in
 * loads the all-time scope, and TimeScopeBtn changes reload with their scope. LoadCloudScores
 * authenticates again and reports the score, unless the stored dates show it was already sent. It
 * then waits 2 s before showing the leaderboard and raising OnHighScoreAndroid. A 10 s timer
 * raises OnHighScoreError unless cancelled, and _timeScope, _leaderboard and _didTry carry state
 * between these asynchronous callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Impl = UnityEngine.SocialPlatforms.Impl;

public class CloudHighScore : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs key under which the all-time rank is stored.
    /// </summary>
    private const string RankKey = "suchWowMany235";
    /// <summary>
    /// Names are requested for every top score and then for the local user, in that order.
    /// </summary>
    public delegate void HighScoreFetchedAction(IScore userScore, IScore[] topTenScores, string[] names);
    public delegate void HighScoreErrorAction();
    public delegate void HighScoreAndroidAction();
    public static event HighScoreFetchedAction OnHighScoreFetched;
    public static event HighScoreErrorAction OnHighScoreError;
    public static event HighScoreAndroidAction OnHighScoreAndroid;
    /// <summary>
    /// When true, LoadCloudScores skips sign-in and reporting and sends canned scores and names to
    /// OnHighScoreFetched.
    /// </summary>
    public bool _mock;

    /// <summary>
    /// Set after one retry of a fetch whose cloud score was below the local one. A second mismatch
    /// raises the error.
    /// </summary>
    private bool _didTry;
    private ILeaderboard _leaderboard;
    private TimeScope _timeScope;

    [UsedImplicitly]
    void OnEnable() {
        TimeScopeBtn.OnTimeScopeChange += HandleTimeScopeChange;
    }

    [UsedImplicitly]
    void OnDisable() {
        TimeScopeBtn.OnTimeScopeChange -= HandleTimeScopeChange;
    }

    private void HandleTimeScopeChange(TimeScope timescope) {
        LoadCloudScores(timescope);
    }

    // Use this for initialization
    void Start() {
        // Invoke finds the method by name, so renaming Login silently breaks this delayed call.
        Invoke("Login", 0.1f);
    }

    private void Login() {
        Debug.Log("Running PlayGamesPlatform.Activate");
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        // The instance must be initialized with a configuration before Activate makes Play Games
        // the Social.Active implementation.
        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate(HandleLogin);
    }

    private void HandleLogin(bool didLogin) {
        Debug.Log(didLogin ? "GameCenter Login Successful" : "GameCenter Login Failed");
        if (!didLogin) {
            HandleGameCenterLoginError();
            return;
        }
        // A fresh sign-in always starts with the all-time scope.
        LoadCloudScores(TimeScope.AllTime);
    }

    private void MockCloudScores(TimeScope timeScope) {
        _timeScope = timeScope;

        // Builds an in-memory leaderboard so the mock scores can read its id.
        _leaderboard = new Impl.Leaderboard {
            timeScope = _timeScope,
            id = GetLeaderboardId(_timeScope)
        };

        LoadScoresHandler();
    }

    /// <summary>
    /// Authenticates again on every call, so each scope change passes through ProcessAuthentication
    /// before reporting.
    /// </summary>
    public void LoadCloudScores(TimeScope timeScope) {
        if (_mock) {
            MockCloudScores(timeScope);
            return;
        }

        _timeScope = timeScope;
        // Clears the retry flag so each load gets exactly one retry of its own.
        _didTry = false;
        // Timeout: the error event fires after 10 seconds unless cancelled by the leaderboard being
        // shown or by the LoadUsers callback.
        Invoke("HandleGameCenterLoginError", 10);
        Social.localUser.Authenticate(ProcessAuthentication);
    }

    private void ProcessAuthentication(bool success) {
        if (success) {
            ReportHighScore();
        } else {
            Debug.Log("error: Social.localUser.Authenticate failed");
            HandleGameCenterLoginError();
        }
    }

    private void HandleGameCenterLoginError() {
        Debug.Log("GameCenter Login Failed (scores screen)");

        if (OnHighScoreError != null) {
            OnHighScoreError();
        }
    }

    private void ReportHighScore() {
        Debug.Log("Authenticated");
        Debug.Log(Social.localUser);


        // A new leaderboard object is created per load so its id and timeScope match the current
        // _timeScope.
        _leaderboard = Social.Active.CreateLeaderboard();
        _leaderboard.timeScope = _timeScope;
        _leaderboard.id = GetLeaderboardId(_timeScope);

        var localScoreFromDb = GetLocalScoreFromDb(_timeScope);

        Debug.Log("Reporting HighScore: " + localScoreFromDb + ", TimeScope: " + _timeScope);

        var didAlreadyReportScore = DidAlreadyReportScore();
        Debug.Log("DidAlreadyReportScore: " + didAlreadyReportScore);
        // A score already sent still goes through the 2 s delay and the leaderboard UI; only the
        // report call is skipped.
        if (didAlreadyReportScore) {
            StartCoroutine(DelayedFetchScores());
        } else {
            Social.ReportScore(localScoreFromDb, _leaderboard.id, ReportHighScoreHandler);
        }
    }

    private bool DidAlreadyReportScore() {
        var localScoreDateKey = GetLocalScoreDateKey();
        // The all-time scope has no date key, so its score is reported on every load.
        if (localScoreDateKey == null) {
            return false;
        }

        // PlayerPrefs.GetString returns an empty string for a missing key, so an unset date also
        // counts as not yet reported.
        var scoreDateString = PlayerPrefs.GetString(localScoreDateKey);
        if (string.IsNullOrEmpty(scoreDateString)) {
            return false;
        }

        var reportedScoreDate = PlayerPrefs.GetString(GetOnlineScoreReportDateKey());
        // The score counts as sent only when the stored report-date string equals the local
        // score's date string.
        return reportedScoreDate == scoreDateString;
    }

    /// <summary>
    /// Every scope maps to the same leaderboard id; only the leaderboard's timeScope differs.
    /// </summary>
    private static string GetLeaderboardId(TimeScope timeScope) {
        switch (timeScope) {
            case TimeScope.AllTime:
            case TimeScope.Week:
            case TimeScope.Today:
            default:
                return "LEADERBOARD_ID_PLACEHOLDER";
        }
    }

    private void ReportHighScoreHandler(bool didReportHighScore) {
        if (!didReportHighScore) {
            Debug.Log("Failed to report high score");
            if (OnHighScoreError != null) {
                OnHighScoreError();
            }
            return;
        }
        // Stores the report marker before showing the leaderboard, so the next load of this scope
        // can skip sending the same score.
        UpdateLocalDbTimestamp();
        StartCoroutine(DelayedFetchScores());
    }
    private void UpdateLocalDbTimestamp() {
        var localScoreFromDb = GetLocalScoreFromDb(_timeScope);

        var scoreFromDbKey = Score.GetScoreKeyForTimeScope(_timeScope);
        // WriteNewRecordIfNeeded gets -1 as the new score alongside the stored one. The string it
        // returns is saved as the report date that DidAlreadyReportScore compares later.
        var writeResult = Score.WriteNewRecordIfNeeded(-1, localScoreFromDb, scoreFromDbKey, _timeScope);
        var reportDateKey = GetOnlineScoreReportDateKey();
        // The all-time scope has no report-date key, so nothing is saved for it.
        if (reportDateKey == null) {
            return;
        }
        PlayerPrefs.SetString(reportDateKey, writeResult);
        PlayerPrefs.Save();
    }

    private string GetOnlineScoreReportDateKey() {
        switch (_timeScope) {
            case TimeScope.Today:
                return "LastOnlineDailyScoreReportDate";
            case TimeScope.Week:
                return "LastOnlineWeeklyScoreReportDate";
            default:
                return null;
        }
    }

    private string GetLocalScoreDateKey() {
        switch (_timeScope) {
            case TimeScope.Today:
                return "DailyDateKey";
            case TimeScope.Week:
                return "WeeklyDateKey";
            default:
                return null;
        }
    }

    /// <summary>
    /// Cancels the 10 s error timer only after the 2 s wait. If a report callback came late enough
    /// for the timer to fire first, the error is raised and the leaderboard still opens afterward.
    /// </summary>
    private IEnumerator DelayedFetchScores() {
        yield return new WaitForSeconds(2.0f);
        CancelInvoke("HandleGameCenterLoginError");
        PlayGamesPlatform.Instance.ShowLeaderboardUI(_leaderboard.id);
        if (OnHighScoreAndroid != null) {
            OnHighScoreAndroid();
        }
    }

    /// <summary>
    /// Outside mock mode it reads the scores already loaded into _leaderboard and checks them
    /// against the locally stored score.
    /// </summary>
    private void LoadScoresHandler() {
        IScore localUserScore;
        IScore[] leaderboardScores;
        List<string> names;

        if (_mock) {
            localUserScore = MockUserScore();
            leaderboardScores = MockScores();
            names = MockScoreNames();

            FireOnHighScoreFetched(localUserScore, leaderboardScores, names);
            return;
        }

        leaderboardScores = _leaderboard.scores;
        localUserScore = _leaderboard.localUserScore;
        var localScoreFromDb = GetLocalScoreFromDb(_timeScope);
        var localScoreFromCloud = (int)localUserScore.value;
        // A cloud score lower than the local one gets one retry through DelayedFetchScores, and a
        // second mismatch in the same load raises the error. For example, local 500 against cloud
        // 480 retries once, then fails.
        if (localScoreFromDb > localScoreFromCloud) {
            if (_didTry) {
                Debug.Log("error: localScoreFromDb > localScoreFromCloud");
                HandleGameCenterLoginError();
            } else {
                _didTry = true;
                StartCoroutine(DelayedFetchScores());
            }

            return;
        }

        // For all time only, a higher cloud score overwrites the local best: local 300 against
        // cloud 450 stores 450.
        if (localScoreFromDb < localScoreFromCloud && _timeScope.Equals(TimeScope.AllTime)) {
            PlayerPrefs.SetInt("AllTimeHighScoreKey", localScoreFromCloud);
            PlayerPrefs.Save();
        }

        // An empty leaderboard is treated as a failure.
        if (leaderboardScores.Length <= 0) {
            Debug.Log("error: leaderboardScores.Length <= 0");
            HandleGameCenterLoginError();
            return;
        }

        Debug.Log("Received " + leaderboardScores.Length + " scores");

        var userIds = UserIds(leaderboardScores, localUserScore);
        Social.LoadUsers(userIds.ToArray(), (IUserProfile[] profiles) => {
            var localNames = UserNames(profiles);
            if (_timeScope == TimeScope.AllTime) {
                // Only the all-time scope updates the saved rank.
                SaveAllTimeRank(localUserScore.rank);
            }
            // The 10 second timeout is cancelled on this success path.
            CancelInvoke("HandleGameCenterLoginError");
            FireOnHighScoreFetched(localUserScore, leaderboardScores, localNames);
        });
    }

    /// <summary>
    /// Converts the names to an array. With no subscribers, nothing happens.
    /// </summary>
    private static void FireOnHighScoreFetched(IScore localUserScore, IScore[] leaderboardScores, List<string> names) {
        if (OnHighScoreFetched != null) {
            OnHighScoreFetched(localUserScore, leaderboardScores, names.ToArray());
        }
    }

    /// <summary>
    /// Today and week come from Score's stored records, and all time comes from
    /// "AllTimeHighScoreKey". Negative values are clamped, so -1 returns 0.
    /// </summary>
    public static int GetLocalScoreFromDb(TimeScope timeScope) {
        int score;

        switch (timeScope) {
            case TimeScope.Today:
                score = Score.GetOldDailyRecord();
                break;
            case TimeScope.Week:
                score = Score.GetOldWeeklyRecord();
                break;
            default:
                score = PlayerPrefs.GetInt("AllTimeHighScoreKey");
                break;
        }

        return score < 0 ? 0 : score;
    }

    public static int GetAllTimeRankFromDb() {
        var rank = PlayerPrefs.GetInt(RankKey);
        // PlayerPrefs returns 0 for a missing key, so an unsaved rank, or any value below 1,
        // becomes -1.
        return rank < 1 ? -1 : rank;
    }

    private static void SaveAllTimeRank(int rank) {
        PlayerPrefs.SetInt(RankKey, rank);
        PlayerPrefs.Save();
    }

    private static List<string> UserNames(IUserProfile[] profiles) {
        var ret = new List<string>();
        foreach (var p in profiles) {
            ret.Add(p.userName);
        }
        return ret;
    }

    private static List<string> UserIds(IScore[] leaderboardScores, IScore localUserScore) {
        var topTenIds = new List<string>();
        for (var i = 0; i < leaderboardScores.Length; i++) {
            topTenIds.Add(leaderboardScores[i].userID);
        }

        topTenIds.Add(localUserScore.userID);
        return topTenIds;
    }

    /// <summary>
    /// Mock local user with 999 points at rank 17.
    /// </summary>
    private IScore MockUserScore() {
        return new Impl.Score(_leaderboard.id, 999, "وفاة أبو أحمد", System.DateTime.Now, "999", 17);
    }

    /// <summary>
    /// Ten mock entries ranked 1 to 10 with falling values, mixed scripts and one very long name.
    /// </summary>
    private IScore[] MockScores() {
        var bigScore = new Impl.Score(_leaderboard.id, 10254987L, "אבא של כלב", System.DateTime.Now, "10,254,987", 1);
        var long1 = new Impl.Score(_leaderboard.id, 999999L, "supercalifragilisticexpialidociouswhat a long name geez", System.DateTime.Now, "999,999", 2);
        var serene = new Impl.Score(_leaderboard.id, 800000L, "сирене", System.DateTime.Now, "800,000", 3);
        var cheese = new Impl.Score(_leaderboard.id, 75111L, "起司", System.DateTime.Now, "75,111", 4);
        var german = new Impl.Score(_leaderboard.id, 10000L, "Käse", System.DateTime.Now, "10,000", 5);
        var six = new Impl.Score(_leaderboard.id, 5474L, "six", System.DateTime.Now, "5,474", 6);
        var arr = new Impl.Score(_leaderboard.id, 999L, "وفاة أبو أحمد", System.DateTime.Now, "999", 7);
        var eight = new Impl.Score(_leaderboard.id, 100L, "eight", System.DateTime.Now, "100", 8);
        var nine = new Impl.Score(_leaderboard.id, 21L, "nine", System.DateTime.Now, "21", 9);
        var ten = new Impl.Score(_leaderboard.id, 5L, "ten", System.DateTime.Now, "5", 10);

        return new IScore[] { bigScore, long1, serene, cheese, german, six, arr, eight, nine, ten };
    }

    /// <summary>
    /// Eleven names: the ten mock scorers in rank order, then the mock local user's name again,
    /// matching the order the real path requests.
    /// </summary>
    private List<string> MockScoreNames() {
        return new List<string>() { "אבא של כלב", "supercalifragilisticexpialidociouswhat a long name geez", "сирене", "起司", "Käse", "six", "وفاة أبو أحمد", "eight", "nine", "ten", "وفاة أبو أحمد"};
    }
}
