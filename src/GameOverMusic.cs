/*
 * Plays the game-over music when PopUp reports no popup, and deactivates its object when a boss
 * popup is about to show.
 */
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class GameOverMusic : MonoBehaviour
    {
        [UsedImplicitly]
        private void OnEnable()
        {
            PopUp.OnNoPopUp += NoPopupHandler;
            BossPopUpWillShow.OnBossPopUpWillShow += StopMusic;
        }

        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void OnDisable()
        {
            PopUp.OnNoPopUp -= NoPopupHandler;
            BossPopUpWillShow.OnBossPopUpWillShow -= StopMusic;
        }

        private void StopMusic()
        {
            // Deactivation also runs OnDisable, which removes both subscriptions.
            gameObject.SetActive(false);
        }

        private void NoPopupHandler()
        {
            // Needs an AudioSource on this same GameObject.
            gameObject.GetComponent<AudioSource>().Play();
        }
    }
