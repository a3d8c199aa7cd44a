/*
 * Appends the saved longest combo and all-time high score to the labels' existing text, then shows
 * the game-over object.
 */
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class GameOver : MonoBehaviour
    {
        public Text Combos;
        public Text HighScore;
        public void ShowGameOver()
        {
            // The number is appended, so a label reading "Combos: " with a stored 12 becomes
            // "Combos: 12".
            Combos.text += PlayerPrefs.GetInt("longest_combo").ToString();
            HighScore.text += PlayerPrefs.GetInt("AllTimeHighScoreKey").ToString();
            gameObject.SetActive(true);
        }
    }
