/*
 * Counts games in PlayerPrefs: each Start increments and saves the stored count, then announces
 * the new value through OnGameCountIncr.
 */
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace

    public class GameCounter : MonoBehaviour
    {
        public delegate void GameCountAction(int count);

        public static event GameCountAction OnGameCountIncr;

        private const string GameCounterKey = "GameCountKey";

        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            // A missing key reads as 0, so the first game is announced as 1.
            var count = PlayerPrefs.GetInt(GameCounterKey);
            Debug.Log("Game Number: " + count);

            //iterate once for this "game"
            count++;
            PlayerPrefs.SetInt(GameCounterKey, count);
            PlayerPrefs.Save();

            if (OnGameCountIncr != null) OnGameCountIncr(count);
        }

        /// <summary>
        /// After Start this returns the same value that was just announced.
        /// </summary>
        public static int GetGameCount()
        {
            return PlayerPrefs.GetInt(GameCounterKey);
        }
    }
