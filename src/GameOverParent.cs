/*
 * Runs the game-over sequence. It raises OnCanShowInterstitialAd, fills and shows the GameOver
 * panel, then after ShowUiDelay seconds raises OnGameOverUiWillShow and activates GameOverUi.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class GameOverParent : MonoBehaviour {
        public GameObject GameOver;
        public PlayerSelector PlayerSelector;
        public GameObject GameOverUi;
        public float ShowUiDelay;

        public static event Action OnGameOverUiWillShow;
        public static event Action OnCanShowInterstitialAd;

        public void ShowGameOver()
        {
            Debug.Log("Show Game Over");
            if (OnCanShowInterstitialAd != null) OnCanShowInterstitialAd();
            GameOver.GetComponent<GameOver>().ShowGameOver();
            // Invoke finds the method by its name string, so renaming ShowGameOverUi needs this
            // string changed too.
            Invoke("ShowGameOverUi", ShowUiDelay);
        }

        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void ShowGameOverUi()
        {
            // The event is raised before activation, so listeners such as DisableOnGameOver hide
            // themselves before the UI appears.
            if (OnGameOverUiWillShow != null) OnGameOverUiWillShow();
            GameOverUi.SetActive(true);
        }
    }
