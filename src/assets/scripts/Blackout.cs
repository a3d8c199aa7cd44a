/*
 * Controls the player's visibility during the blackout boss. The end of the boss intro starts the
 * blackout and a wall explosion stops it, each raised again as a static event for other objects.
 * In between, the player fades out over FadeTime after every serve and bat hit, and returns to
 * full alpha on a hit, on game over or when the blackout stops. Renderers are collected only when
 * the blackout starts, so alpha changes before that do nothing.
 */
using System;
using UnityEngine;

namespace assets.scripts {
    public class Blackout : MonoBehaviour {
        public GameObject PlayerObj;
        public float FadeTime;
        private SpriteRenderer[] _playerSprites;
        private bool _isFade;
        private float _currFadeTime;

        public static event Action OnBlackoutStart;
        public static event Action OnBlackoutStop;

        private void OnEnable() {
            Score.OnGameOver += ShowPlayer;
            Ball.OnHitBat += ShowAndFadeOutPlayer;
            Player.OnServe += FadeOutPlayer;
            WallExploder.OnExplode += StopBlackout;
            BossIntro.OnBossIntroDone += StartBlackout;
        }

        private void OnDisable() {
            Score.OnGameOver -= ShowPlayer;
            Ball.OnHitBat -= ShowAndFadeOutPlayer;
            Player.OnServe -= FadeOutPlayer;
            WallExploder.OnExplode -= StopBlackout;
            BossIntro.OnBossIntroDone -= StartBlackout;
        }

        private void StartBlackout() {
            if (OnBlackoutStart != null) {
                OnBlackoutStart();
            }

            // Includes inactive children; OnBlackoutStart is raised first, so its subscribers run
            // before this list exists.
            _playerSprites = PlayerObj.transform.GetComponentsInChildren<SpriteRenderer>(true);
        }

        private void StopBlackout() {
            if (OnBlackoutStop != null) {
                OnBlackoutStop();
            }

            // Clearing the fade first keeps Update from dimming the player again right after the
            // restore.
            _isFade = false;
            SetPlayerAlpha(1);
        }

        private void ShowPlayer(int finalscore, bool didwin) { SetPlayerAlpha(1); }

        private void SetPlayerAlpha(float alpha) {
            // Null until StartBlackout runs, which turns every earlier call into a no-op.
            if (_playerSprites == null) {
                return;
            }

            foreach (SpriteRenderer sprite in _playerSprites) {
                Color color = sprite.GetComponent<SpriteRenderer>().color;
                color.a = alpha;
                sprite.GetComponent<SpriteRenderer>().color = color;
            }
        }

        /// <summary>
        /// A hit shows the player at full alpha, then restarts the fade from zero.
        /// </summary>
        private void ShowAndFadeOutPlayer(int whackComboCounter, Transform ball) {
            SetPlayerAlpha(1);
            FadeOutPlayer();
        }

        private void FadeOutPlayer() {
            _isFade = true;
            _currFadeTime = 0;
        }

        private void Update() {
            FadeOutStep();
        }

        private void FadeOutStep() {
            if (!_isFade) {
                return;
            }

            _currFadeTime += Time.deltaTime;
            // InverseLerp clamps to 0..1: with FadeTime 2, after 0.5 s t is 0.25 and alpha 0.75,
            // and from 2 s on alpha is 0 and the fade stops.
            float t = Mathf.InverseLerp(0, FadeTime, _currFadeTime);
            SetPlayerAlpha(1 - t);

            if (t < 1) {
                return;
            }

            _isFade = false;
        }
    }
}
