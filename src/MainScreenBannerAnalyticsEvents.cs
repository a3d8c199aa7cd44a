/*
 * Sends an analytics event through EventReporter when PushAboveBanner decides the screen is tall
 * enough for a banner, and a different event when it decides the screen is too short. The handlers
 * are static because they use no instance state.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Put this on a GameObject to report banner show/hide events
/// </summary>
public class MainScreenBannerAnalyticsEvents : MonoBehaviour {

	[UsedImplicitly]
	private void OnEnable () {
		PushAboveBanner.OnScreenBigEnoughForBanner += ReportWillShowBanner;
		PushAboveBanner.OnScreenTooShortForBanner += ReportWillHideBanner;
	}

	[UsedImplicitly]
	private void OnDisable () {
		PushAboveBanner.OnScreenBigEnoughForBanner -= ReportWillShowBanner;
		PushAboveBanner.OnScreenTooShortForBanner -= ReportWillHideBanner;
	}

	private static void ReportWillShowBanner() {
		EventReporter.ReportEvent("main_screen_show_banner");
	}
	
	private static void ReportWillHideBanner() {
		EventReporter.ReportEvent("main_screen_hide_banner");
	}

}
