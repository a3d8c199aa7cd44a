/*
 * Hides the medal image while a mission banner is on screen and shows it again when a banner
 * hides. When more banners are queued, the next show follows in the same call, so the image goes
 * off again at once.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class MedalHider : MonoBehaviour {
	public Image Image;

	[UsedImplicitly]
	private void OnEnable() {
		MissionBanner.OnBannerShow += BannerShowHandler;
		MissionBanner.OnBannerHide += BannerHideHandler;
	}

	[UsedImplicitly]
	private void OnDisable() {
		MissionBanner.OnBannerShow -= BannerShowHandler;
		MissionBanner.OnBannerHide -= BannerHideHandler;
	}

	#region Event Handlers
	private void BannerShowHandler() {
		this.Image.enabled = false;
	}

	private void BannerHideHandler(int bannersremaining) {
		this.Image.enabled = true;
	}
	#endregion
}
