/*
 * Works out the ball's top speed, which Ball uses to clamp its horizontal velocity. Start takes a
 * level from the total score (or ForcedLevel) and looks up its speed. A boss-level event overrides
 * that with BossLevelTopSpeed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace assets.scripts
{
    public class BallTopSpeed : MonoBehaviour
    {
        public int BossLevelTopSpeed;
        public bool ForceLevel;
        public int ForcedLevel;

        private static readonly Dictionary<int, int> LevelTopSpeeds = new Dictionary<int, int>
        {
            {1, 20},
            {2, 22},
            {3, 24}
        };

        private const int MaxTopSpeed = 30;

        private int _level;
        /// <summary>
        /// Stays 0 until Start or the boss event sets it.
        /// </summary>
        private int _topSpeed;

        private void OnEnable()
        {
            BossLevel.OnIsBossLevel += ForceBossLevelTopSpeed;
        }

        private void OnDisable()
        {
            BossLevel.OnIsBossLevel -= ForceBossLevelTopSpeed;
        }

        private void ForceBossLevelTopSpeed()
        {
            // Start assigns _topSpeed unconditionally, so this override holds only if the boss
            // event comes after Start.
            _topSpeed = BossLevelTopSpeed;
        }

        public int GetTopSpeed()
        {
            return _topSpeed;
        }

        void Start()
        {
            var totalScore = TotalScoreCounter.GetTotalScore();
            _level = LevelsMap.GetLevelNum(totalScore);

            if (ForceLevel)
            {
                Debug.LogWarning("ForceLevel is on!");
                _level = ForcedLevel;
            }

            // Levels 1, 2 and 3 give 20, 22 and 24. Any other level, for example 4 or 0, gets
            // MaxTopSpeed 30.
            _topSpeed = LevelTopSpeeds.ContainsKey(_level) ? LevelTopSpeeds[_level] : MaxTopSpeed;
        }
    }
}
