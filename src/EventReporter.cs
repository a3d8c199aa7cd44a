/*
 * Sends named custom events to Unity Analytics and logs an error instead of letting any exception
 * reach the caller.
 */
using UnityEngine;
using UnityEngine.Analytics;

// ReSharper disable once CheckNamespace

    public class EventReporter : MonoBehaviour
    {
        public static void ReportEvent(string eventName)
        {
            try
            {
                Analytics.CustomEvent(eventName);
            }
            catch (System.Exception)
            {
                Debug.LogError("Analytics exception!");
            }
        }
    }
