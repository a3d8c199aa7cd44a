/*
 * Keeps the latest total from TotalScoreCounter.OnTotalScoreIncrement and writes it into its Text
 * when Score.OnGameOver fires.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class GameOverTotalScore : MonoBehaviour {
        /// <summary>
        /// Starts at 0, so a game over before any increment shows "Total Score: 0".
        /// </summary>
        private int _totalScore;

        [UsedImplicitly]
        private void OnEnable()
        {
            Score.OnGameOver += ShowText;
            TotalScoreCounter.OnTotalScoreIncrement += UpdateScore;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            Score.OnGameOver -= ShowText;
            TotalScoreCounter.OnTotalScoreIncrement -= UpdateScore;
        }

        private void UpdateScore(int totalscore)
        {
            _totalScore = totalscore;
        }

        private void ShowText(int finalscore, bool didWin)
        {
            // Uses the cached total, not finalscore; n0 adds group separators, so 4500 shows as
            // 4,500 in a culture that uses commas.
            GetComponent<Text>().text = "Total Score: " + string.Format("{0:n0}", _totalScore);
        }
    }
