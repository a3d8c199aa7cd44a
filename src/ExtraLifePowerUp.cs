/*
 * Singleton that gives one extra life per instance Start, usable only while the ExtraLife power-up
 * is active or OnForTest is set.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace


    public class ExtraLifePowerUp : MonoBehaviour
    {
        /// <summary>
        /// _lives is reset to this value in every Start.
        /// </summary>
        private const int NumberOfExtraLives = 1;
        public bool OnForTest;
        private int _lives;

        // ReSharper disable once InconsistentNaming

        public static ExtraLifePowerUp Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        private void Start()
        {
            if (OnForTest)
            {
                Debug.LogError("ExtraLifePowerUp On for Testing, deactivate before building!");
            }
            _lives = NumberOfExtraLives;
        }

        public bool HasExtraLife()
        {
            // Both conditions use the same counter, so with OnForTest set the life works whatever
            // PowerUps reports.
            if (OnForTest || IsPowerUpActive())
            {
                return _lives > 0;
            }
            return false;
        }

        public void UseExtraLife()
        {
            // There is no floor here, but any value at or below zero reads as no life in
            // HasExtraLife.
            _lives--;
        }

        private static bool IsPowerUpActive()
        {
            // Needs PowerUps.Instance to exist when HasExtraLife runs without OnForTest.
            return PowerUps.Instance.IsPowerUpActive(PowerUps.Type.ExtraLife);
        }
    }
