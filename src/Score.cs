using System;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// Scores the round: points for each bat hit (doubled under ScoreX2), the records kept when the
/// round ends, and the point of a two-player miss.
/// </summary>
public class Score : MonoBehaviour
{
    /// <summary>
    /// The key strings are stored values, and other scripts read some of them by their literal
    /// text; changing them loses saved records.
    /// </summary>
    public const string AllTimeHighScoreKey = "AllTimeHighScoreKey";
    public const string DailyHighScoreKey = "DailyHighScoreKey";
    public const string WeeklyHighScoreKey = "WeeklyHighScoreKey";
    public const string DailyDateKey = "DailyDateKey";
    public const string WeeklyDateKey = "WeeklyDateKey";
    public const string LongestComboKey = "longest_combo";
    public const string PlayerOneScoreKey = "player_one_score";
    public const string PlayerTwoScoreKey = "player_two_score";

    public delegate void ScoreUpdateAction(int score);
    public delegate void NewHighScoreAction(int oldRecord, int newRecord, TimeScope timeScope);
    public delegate void GameOverAction(int finalScore, bool didWin);

    public static event ScoreUpdateAction OnScoreUpdate;
    public static event NewHighScoreAction OnNewHighScore;
    public static event GameOverAction OnGameOver;

    public Text ScoreText;
    public int PointsPerHit = 1;

    private int _score;
    private int _longestCombo;
    private bool _isPlayerOneTurn = true;
    private bool _isRoundOver;
    private bool _isBossLevel;
    private readonly bool[] _newHighScoreAnnounced = new bool[3];
    private static readonly TimeScope[] RecordScopes = {TimeScope.AllTime, TimeScope.Today, TimeScope.Week};

    [UsedImplicitly]
    private void OnEnable()
    {
        Ball.OnHitBat += AddPoints;
        Ball.OnMiss += GivePointToOtherPlayer;
        Player.OnPlayerServing += SetServingPlayer;
        MissionEvents.OnBallMissAndListenersDone += EndRound;
        BossLevel.OnIsBossLevel += SetBossLevel;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        Ball.OnHitBat -= AddPoints;
        Ball.OnMiss -= GivePointToOtherPlayer;
        Player.OnPlayerServing -= SetServingPlayer;
        MissionEvents.OnBallMissAndListenersDone -= EndRound;
        BossLevel.OnIsBossLevel -= SetBossLevel;
    }

    [UsedImplicitly]
    private void Start()
    {
        ShowScore();
    }

    public static void FireOnGameOver(int finalScore, bool didWin)
    {
        if (OnGameOver != null) OnGameOver(finalScore, didWin);
    }

    public static string GetScoreKeyForTimeScope(TimeScope timeScope)
    {
        switch (timeScope)
        {
            case TimeScope.Today:
                return DailyHighScoreKey;
            case TimeScope.Week:
                return WeeklyHighScoreKey;
            default:
                return AllTimeHighScoreKey;
        }
    }

    /// <summary>
    /// All Time has no date, so it gives null.
    /// </summary>
    private static string GetDateKeyForTimeScope(TimeScope timeScope)
    {
        switch (timeScope)
        {
            case TimeScope.Today:
                return DailyDateKey;
            case TimeScope.Week:
                return WeeklyDateKey;
            default:
                return null;
        }
    }

    /// <summary>
    /// The scope's old record; the daily and weekly ones read 0 once their time has passed.
    /// </summary>
    private static int GetOldRecord(TimeScope timeScope)
    {
        switch (timeScope)
        {
            case TimeScope.Today:
                return GetOldDailyRecord();
            case TimeScope.Week:
                return GetOldWeeklyRecord();
            default:
                return PlayerPrefs.GetInt(AllTimeHighScoreKey);
        }
    }

    /// <summary>
    /// The stored daily record, or 0 once more than 24 hours have passed since its date (or it
    /// has no date).
    /// </summary>
    public static int GetOldDailyRecord()
    {
        var date = PlayerPrefs.GetString(DailyDateKey);
        if (string.IsNullOrEmpty(date) || TimeScopeChecker.IsNowNewDay(long.Parse(date)))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(DailyHighScoreKey);
    }

    /// <summary>
    /// The stored weekly record, or 0 once more than 168 hours have passed since its date (or it
    /// has no date).
    /// </summary>
    public static int GetOldWeeklyRecord()
    {
        var date = PlayerPrefs.GetString(WeeklyDateKey);
        if (string.IsNullOrEmpty(date) || TimeScopeChecker.IsNowNewWeek(long.Parse(date)))
        {
            return 0;
        }
        return PlayerPrefs.GetInt(WeeklyHighScoreKey);
    }

    /// <summary>
    /// Saves newScore under key when it is strictly above oldRecord (-1 lets any score through)
    /// and stamps the scope's date with now, as a DateTime.ToBinary long in text form, the form
    /// TimeScopeChecker reads. Returns the scope's stored date string, null for All Time.
    /// </summary>
    public static string WriteNewRecordIfNeeded(int oldRecord, int newScore, string key, TimeScope timeScope)
    {
        var dateKey = GetDateKeyForTimeScope(timeScope);
        if (newScore > oldRecord)
        {
            PlayerPrefs.SetInt(key, newScore);
            if (dateKey != null)
            {
                PlayerPrefs.SetString(dateKey, DateTime.Now.ToBinary().ToString());
            }
            PlayerPrefs.Save();
        }
        return dateKey == null ? null : PlayerPrefs.GetString(dateKey);
    }

    private void AddPoints(int whackComboCounter, Transform ball)
    {
        if (_isRoundOver) return;

        if (whackComboCounter > _longestCombo)
        {
            _longestCombo = whackComboCounter;
        }

        // In two-player games every hit passes the turn to the other player.
        if (!Player.IsSinglePlayer)
        {
            _isPlayerOneTurn = !_isPlayerOneTurn;
        }

        var points = IsScoreX2() ? PointsPerHit * 2 : PointsPerHit;
        _score += points;
        ShowScore();

        // Listeners get the round's running total, not the points of this hit.
        if (OnScoreUpdate != null) OnScoreUpdate(_score);
        AnnounceNewHighScores();
    }

    /// <summary>
    /// A new high score is announced as soon as the running score passes a scope's old record, once
    /// per scope, so listeners hear it before the miss. Records are single-player records.
    /// </summary>
    private void AnnounceNewHighScores()
    {
        if (!Player.IsSinglePlayer || _isBossLevel) return;
        foreach (var timeScope in RecordScopes)
        {
            var oldRecord = GetOldRecord(timeScope);
            if (_score <= oldRecord || _newHighScoreAnnounced[(int) timeScope]) continue;
            _newHighScoreAnnounced[(int) timeScope] = true;
            if (OnNewHighScore != null) OnNewHighScore(oldRecord, _score, timeScope);
        }
    }

    private static bool IsScoreX2()
    {
        return PowerUps.Instance != null && PowerUps.Instance.IsPowerUpActive(PowerUps.Type.ScoreX2);
    }

    private void ShowScore()
    {
        if (ScoreText == null) return;
        ScoreText.text = _score.ToString();
    }

    private void SetServingPlayer(bool isPlayerOne, GameObject player)
    {
        _isPlayerOneTurn = isPlayerOne;
    }

    private void SetBossLevel()
    {
        _isBossLevel = true;
    }

    /// <summary>
    /// The player whose turn it was missed, so the other one gets the point. It is saved at once,
    /// before TwoPlayerMiss reads the counts half a second later.
    /// </summary>
    private void GivePointToOtherPlayer()
    {
        if (Player.IsSinglePlayer) return;

        var key = _isPlayerOneTurn ? PlayerTwoScoreKey : PlayerOneScoreKey;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
        PlayerPrefs.Save();
    }

    private void EndRound()
    {
        // A boss level ends with BossGameoverListener's game over instead.
        if (_isRoundOver || _isBossLevel) return;
        _isRoundOver = true;

        // Records are single-player records; a two-player rally keeps none.
        if (Player.IsSinglePlayer)
        {
            foreach (var timeScope in RecordScopes)
            {
                WriteNewRecordIfNeeded(GetOldRecord(timeScope), _score, GetScoreKeyForTimeScope(timeScope), timeScope);
            }
            KeepLongestCombo();
        }

        FireOnGameOver(_score, false);
    }

    private void KeepLongestCombo()
    {
        if (_longestCombo <= PlayerPrefs.GetInt(LongestComboKey)) return;
        PlayerPrefs.SetInt(LongestComboKey, _longestCombo);
        PlayerPrefs.Save();
    }
}
