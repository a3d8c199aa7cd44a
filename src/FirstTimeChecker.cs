/*
 * Raises OnFirstTime on the first Start that finds no saved flag, after saving the flag, so it
 * fires once per PlayerPrefs store.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

// ReSharper disable once InconsistentNaming

    public class FirstTimeChecker : MonoBehaviour
    {
        public delegate void FirstTime();

        public static event FirstTime OnFirstTime;
        private const string UserDidOpen = "firstTimeKey";

        private void Start()
        {
            // GetInt defaults to 0 for a missing key, so only a stored 1 counts as an earlier
            // open.
            if (IsNotFirstTime()) return;
            PlayerPrefs.SetInt(UserDidOpen, 1);
            PlayerPrefs.Save();

            if (OnFirstTime != null) OnFirstTime();
        }

        private static bool IsNotFirstTime()
        {
            return PlayerPrefs.GetInt(UserDidOpen) == 1;
        }
    }
