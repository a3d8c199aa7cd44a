/*
 * Caches one consent flag per ConsentSwitch.ConsentTargetEnum value, read from PlayerPrefs, and
 * decides at load whether the consent-check scene is needed. Awake on the first instance calls
 * LoadConsents. Outside the consent-check scene, LoadConsents runs CheckDates, which fades to that
 * scene if any granted consent has no usable date or TimeScopeChecker reports a new month. If
 * every date passes and the check was shown before, OnNoConsentCheckNeeded is raised. Changes
 * arrive through the static ConsentBtn and ConsentSwitch events, are reported through
 * EventReporter, and are written back by SaveConsent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// ReSharper disable once CheckNamespace

    public class ConsentHandler : MonoBehaviour
    {
        // ReSharper disable once InconsistentNaming
        private const string TenjinConsentKey = "tenjinUserConsentKey";
        private const string TenjinDateKey = "tenjinUserDateConsentKey";

        private const string DidShowConsentCheckKey = "ShowedPopupForConsentsKey";
        /// <summary>
        /// Set by the first Awake; any later instance destroys its own GameObject, so the static
        /// keeps pointing at the first one.
        /// </summary>
        public static ConsentHandler Instance;
        /// <summary>
        /// Raised only from LoadConsents, and only outside the consent-check scene, when the check
        /// was shown before and CheckDates returned true.
        /// </summary>
        public static event Action OnNoConsentCheckNeeded;
        public SceneLoader SceneLoader;

        /// <summary>
        /// Filled by LoadConsents with one entry per enum value; IsConsent indexes it directly, so
        /// it needs Awake to have run first.
        /// </summary>
        private Dictionary<ConsentSwitch.ConsentTargetEnum, bool> _consents;
        private bool _didShowConsentCheck;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                LoadConsents();
            }
            else if (Instance != this)
            {
                Destroy(gameObject);
            }
        }

        public bool IsConsent(ConsentSwitch.ConsentTargetEnum consentTarget)
        {
            return _consents[consentTarget];
        }

        public bool DidShowConsentCheck()
        {
            return _didShowConsentCheck;
        }
        // ReSharper disable once IdentifierTypo
        private void OnEnable()
        {
            // Subscribed only while enabled, so consent saves are handled only by an enabled
            // handler.
            ConsentBtn.OnConsent += SaveConsentPopup;
            ConsentSwitch.OnConsentChange += SaveConsentSettings;
        }

        private void OnDisable()
        {
            ConsentBtn.OnConsent -= SaveConsentPopup;
            ConsentSwitch.OnConsentChange -= SaveConsentSettings;
        }

        private void LoadConsents()
        {
            // GetInt returns 0 for a missing key, so on a fresh install the check counts as not
            // shown and every consent as refused.
            _didShowConsentCheck = PlayerPrefs.GetInt(DidShowConsentCheckKey) == 1;

            // The dictionary is rebuilt on each call, so the Add below never meets a duplicate key
            // when SaveConsent reloads after a grant.
            _consents = new Dictionary<ConsentSwitch.ConsentTargetEnum, bool>();
            foreach (ConsentSwitch.ConsentTargetEnum consent in Enum.GetValues(typeof(ConsentSwitch.ConsentTargetEnum)))
            {
                var consentValue = PlayerPrefs.GetInt(GetConsentKey(consent)) == 1;
                _consents.Add(consent, consentValue);
                Debug.Log(consent + " : " + consentValue);
            }

            if (SceneManager.GetActiveScene().name == "consent_check") return;

            var withinTime = CheckDates();

            // If withinTime is false, CheckDates has already started the fade; if the check was
            // never shown, nothing is raised.
            if (!withinTime || !_didShowConsentCheck) return;

            if (OnNoConsentCheckNeeded != null) OnNoConsentCheckNeeded();
        }

        private bool CheckDates()
        {
            // Refused consents are skipped. A granted one passes only if its stored date is
            // non-empty, is not "0" and is not in a new month. The first target that fails starts
            // the fade and returns false.
            foreach (var consentTarget in _consents.Keys)
            {
                var consentValue = _consents[consentTarget];
                if (!consentValue) continue;

                // This holds the DateTime.ToBinary() text written by SaveConsent, which long.Parse
                // turns back into the long value.
                var dateString = PlayerPrefs.GetString(GetDateKey(consentTarget));
                if (!string.IsNullOrEmpty(dateString) 
                    && dateString != "0" 
                    && !TimeScopeChecker.IsNowNewMonth(long.Parse(dateString))) continue;

                SceneLoader.SlowFadeOutToScene("consent_check");
                return false;

            }

            return true;
        }

        private void SaveConsentSettings(ConsentSwitch.ConsentTargetEnum consentTarget, bool isConsent)
        {
            // bool.ToString gives "True" or "False", so a grant reports "consent_settings_True".
            const string reportName = "consent_settings_";
            var eventName = reportName + isConsent;
            EventReporter.ReportEvent(eventName);

            SaveConsent(consentTarget, isConsent);
        }

        private void SaveConsentPopup(ConsentSwitch.ConsentTargetEnum consentTarget, bool isConsent)
        {
            const string reportName = "consent_popup_";
            var eventName = reportName + isConsent;
            EventReporter.ReportEvent(eventName);

            SaveConsent(consentTarget, isConsent);

            // Only the popup path moves on to another scene; a change from the settings switch
            // stays in place.
            SceneLoader.SlowFadeOutToScene("rennoto_intro");
        }

        private void SaveConsent(ConsentSwitch.ConsentTargetEnum consentTarget, bool isConsent)
        {
            // Any save, grant or refusal, marks the check as shown.
            PlayerPrefs.SetInt(DidShowConsentCheckKey, 1);

            var consentKey = GetConsentKey(consentTarget);
            var dateKey = GetDateKey(consentTarget);

            // A refusal stores 0 and a "0" date, and sets the cache itself instead of calling
            // LoadConsents.
            if (!isConsent)
            {
                _consents[consentTarget] = false;
                PlayerPrefs.SetInt(consentKey, 0);
                PlayerPrefs.SetString(dateKey, "0");
                PlayerPrefs.Save();
                return;
            }

            // ToBinary packs the DateTime kind together with the ticks into one long, stored as
            // text for CheckDates to parse.
            var newDateString = DateTime.Now.ToBinary().ToString();
            PlayerPrefs.SetString(dateKey, newDateString);
            
            PlayerPrefs.SetInt(consentKey, 1);
            PlayerPrefs.Save();
            // The reload also re-runs the scene and date checks, so a grant made outside the
            // consent-check scene can raise OnNoConsentCheckNeeded again.
            LoadConsents();
        }

        /// <summary>
        /// Each enum value maps to its own PlayerPrefs key, and any value without a case throws. A
        /// new enum member therefore needs a case here and in GetConsentKey before LoadConsents
        /// reaches it.
        /// </summary>
        private static string GetDateKey(ConsentSwitch.ConsentTargetEnum consentTarget)
        {
            switch (consentTarget) {
                case ConsentSwitch.ConsentTargetEnum.Tenjin:
                    return TenjinDateKey;
                default:
                    throw new ArgumentOutOfRangeException("consentTarget", consentTarget, null);
            }
        }

        private static string GetConsentKey(ConsentSwitch.ConsentTargetEnum consentTarget)
        {
            switch (consentTarget)
            {
                case ConsentSwitch.ConsentTargetEnum.Tenjin:
                    return TenjinConsentKey;
                default:
                    throw new ArgumentOutOfRangeException("consentTarget", consentTarget, null);
            }
        }
    }
