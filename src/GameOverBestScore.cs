/*
 * When Score.OnGameOver fires, sets its Text to the saved all-time high score.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class GameOverBestScore : MonoBehaviour {
        [UsedImplicitly]
        private void OnEnable()
        {
            Score.OnGameOver += ShowText;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            Score.OnGameOver -= ShowText;
        }

        private void ShowText(int finalscore, bool didWin)
        {
            // This reads PlayerPrefs, not finalscore. The n0 format adds group separators, so
            // 12345 shows as "Best Score: 12,345" in a culture that uses commas.
            GetComponent<Text>().text = "Best Score: " + string.Format("{0:n0}", PlayerPrefs.GetInt("AllTimeHighScoreKey"));
        }
    }
