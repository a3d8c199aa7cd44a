/*
 * Keeps a lifetime score across games in PlayerPrefs. During play each score update adds only the
 * growth since the previous update to a running total, which is then broadcast. The total is
 * written back on pause, game over and mission events, and a write never lowers the stored value.
 */
using UnityEngine;

public class TotalScoreCounter : MonoBehaviour
{
    private const string Key = "oija3f3atsadfnetst";
    private int _totalScore;
    private int _prevScore;
    public delegate void TotalScoreIncrement(int totalScore);
    public static event TotalScoreIncrement OnTotalScoreIncrement;

    public static int GetTotalScore()
    {
        return PlayerPrefs.GetInt(Key);
    }

    void OnEnable()
    {
        Score.OnScoreUpdate += IncrementTotalScore;
        Score.OnGameOver += PersistGameOver;
        PauseButton.OnPauseClick += PersistPause;
        MissionEvents.OnMissionEvent += PersistMissionEvent;
    }

    void OnDisable()
    {
        Score.OnScoreUpdate -= IncrementTotalScore;
        Score.OnGameOver -= PersistGameOver;
        PauseButton.OnPauseClick -= PersistPause;
        MissionEvents.OnMissionEvent -= PersistMissionEvent;
    }

    void Start()
    {
        _totalScore = GetTotalScore();
    }

    private void IncrementTotalScore(int score)
    {
        // Adds only the change since the last update: with a loaded total of 100, score updates of
        // 5 then 12 give 105 then 112. _prevScore starts at 0 for each instance.
        _totalScore += (score - _prevScore);
        _prevScore = score;
        
        if (OnTotalScoreIncrement == null)
        {
            return;
        }

        OnTotalScoreIncrement(_totalScore);
    }

    private void PersistMissionEvent(MissionListener missionlistener)
    {
        PersistTotalScore();
    }

    private void PersistPause()
    {
        PersistTotalScore();
    }

    private void PersistGameOver(int finalscore, bool didwin)
    {
        PersistTotalScore();
    }

    private void PersistTotalScore()
    {
        // A total of zero or less is never saved, and one below the stored value is skipped, so a
        // saved 200 survives an in-memory 150.
        if (_totalScore <= 0)
        {
            return;
        }

        if (_totalScore < GetTotalScore())
        {
            return;
        }

        PlayerPrefs.SetInt(Key, _totalScore);
        PlayerPrefs.Save();
    }
}
