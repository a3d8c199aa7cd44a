/*
 * Times how long the app was suspended, using its focus and pause callbacks. On leaving, it
 * records the time and marks a pending in-game pause, unless it is on the consent screen, an ad is
 * showing, or the game is already paused. On return after less than 300 seconds without
 * AlwaysReset, it only applies that pending pause. Otherwise it reloads consent_check or splash,
 * and a gap of 300 s or more is reported as an app open.
 */
using UnityEngine;

namespace assets.scripts {
    public class GameResetAfterSuspend : MonoBehaviour {
        public bool AlwaysReset;
        public SceneLoader SceneLoader;
        public PauseButton PauseButton;
        public bool IsConsentScreen;

        private const int FiveMinutes = 300;
        bool _shouldPause;
        bool _isPaused;
        /// <summary>
        /// MinValue means no suspension has been recorded, and ResetToSplash does nothing while it
        /// holds.
        /// </summary>
        System.DateTime _suspendTime = System.DateTime.MinValue;

        void OnEnable() {
            if (PauseButton != null) {
                PauseButton.OnPauseClick += HandleInGamePause;
            }
            ResumeButton.OnResumeClick += HandleInGameResume;
        }

        void OnDisable() {
            if (PauseButton != null) {
                PauseButton.OnPauseClick -= HandleInGamePause;
            }
            ResumeButton.OnResumeClick -= HandleInGameResume;
        }

        void HandleInGamePause() {
            _isPaused = true;
        }

        void HandleInGameResume() {
            _isPaused = false;
        }

        void OnApplicationFocus(bool hasFocus) {
            if (!hasFocus) {
                // Focus loss and pause can both arrive, and the later call overwrites the recorded
                // time.
                RecordSuspendTime();

                if (!IsConsentScreen && !AdsShower.Instance.IsShowingAd && !_isPaused) {

                    _shouldPause = true;
                }
                return;
            }

            ResetToSplash();
        }

        void OnApplicationPause(bool pauseStatus) {
            if (pauseStatus) {
                RecordSuspendTime();

                if (!IsConsentScreen && !AdsShower.Instance.IsShowingAd && !_isPaused) {

                    _shouldPause = true;
                }
                return;
            }

            ResetToSplash();
        }

        void RecordSuspendTime() {
            _suspendTime = System.DateTime.Now;
        }

        void ResetToSplash() {
            if (_suspendTime == System.DateTime.MinValue) {
                return;
            }

            var diffInSeconds = (int)(System.DateTime.Now - _suspendTime).TotalSeconds;
            // The time is cleared at once, so the second return callback finds MinValue and exits
            // early. This way one return is handled only once.
            _suspendTime = System.DateTime.MinValue;

            HandleNewSessionReporting(diffInSeconds);

            // For example, after 120 s away, 120 < 300, so only the pending pause runs. After 300
            // s away, the scene reloads.
            if (!AlwaysReset && diffInSeconds < FiveMinutes) {
                if (_shouldPause) {
                    _shouldPause = false;
                    PauseButton.Click();
                }
                return;

            }

            if (IsConsentScreen) {
                SceneLoader.FadeOutToScene("consent_check");
                return;
            }

            SceneLoader.FadeOutToScene("splash");
        }

        static void HandleNewSessionReporting(int diffInSeconds) {
            // 300 s or more, as for the reset.
            if (diffInSeconds >= FiveMinutes) {
                TenjinAppOpen.ReportAppOpen();
            }
        }
    }

}
