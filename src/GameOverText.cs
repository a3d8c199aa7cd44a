/*
 * Enables its Text component when Score.OnGameOver fires and ignores the score and outcome.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class GameOverText : MonoBehaviour {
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
            var text = GetComponent<Text>();
            // Only the component is enabled; the text shown is whatever it already held.
            text.enabled = true;
        }
    }
