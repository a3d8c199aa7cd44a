using System;
using System.Collections;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace

    /// <summary>
    /// Counts down the seconds before a revived ball is served again. It starts when the
    /// extra-life animation ends and shows each second in its text.
    /// </summary>
    public class ReviveCountdown : MonoBehaviour
    {
        public static event Action OnReviveCountdownFinished;

        public Text CountdownText;
        public int Seconds = 3;

        [UsedImplicitly]
        private void OnEnable()
        {
            ExtraLifeAnimation.OnExtraLifeAnimationFinished += StartCountdown;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            ExtraLifeAnimation.OnExtraLifeAnimationFinished -= StartCountdown;
        }

        private void StartCountdown()
        {
            StartCoroutine(Countdown());
        }

        private IEnumerator Countdown()
        {
            if (CountdownText != null) CountdownText.gameObject.SetActive(true);

            // Example: 3 seconds show 3, 2 and 1, one second each.
            for (var secondsLeft = Seconds; secondsLeft > 0; secondsLeft--)
            {
                if (CountdownText != null) CountdownText.text = secondsLeft.ToString();
                yield return new WaitForSeconds(1f);
            }

            if (OnReviveCountdownFinished != null) OnReviveCountdownFinished();

            if (CountdownText != null) CountdownText.gameObject.SetActive(false);
        }
    }
