/*
 * Hides its text when WallExploder.OnCanExplode, TextHider.OnHideTexts or Score.OnGameOver fires,
 * and raises OnDisableSuperlative first.
 */
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class DisableSuperlativeText : MonoBehaviour {
        public static event DisableSuperlative OnDisableSuperlative;

        public delegate void DisableSuperlative();

        private void OnEnable()
        {
            WallExploder.OnCanExplode += DisableNow;
            TextHider.OnHideTexts += DisableNow;
            Score.OnGameOver += HideTextOnGameOver;
        }
        private void OnDisable()
        {
            WallExploder.OnCanExplode -= DisableNow;
            TextHider.OnHideTexts -= DisableNow;
            Score.OnGameOver -= HideTextOnGameOver;
        }

        [UsedImplicitly]
        public void DisableNow()
        {
            // The event is raised before SetActive(false), because deactivation runs OnDisable and
            // drops this object's subscriptions.
            if (OnDisableSuperlative != null) OnDisableSuperlative();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Discards the score and win arguments so the Score.OnGameOver signature can reach
        /// DisableNow.
        /// </summary>
        private void HideTextOnGameOver(int finalscore, bool didwin)
        {
            DisableNow();
        }
    }
