/*
 * Decides whether to show an interstitial ad at game over. Each game-count increment arms and
 * preloads an ad on every third game, or on every game when ShowForTest is set. The game-over
 * signal then shows the ad only if it is armed, the level and total play times reach their
 * minimums, and no rewarded video has been shown.
 */
using JetBrains.Annotations;
using UnityEngine;

public class InterstitialAd : MonoBehaviour {
	
	public bool ShowForTest;
	public float MinTimeInLevelBeforeAd;
	public float MinTimeInGameBeforeAd;

	private bool _showAd;
	private bool _doNotShow;

	[UsedImplicitly]
	private void OnEnable() {
		GameCounter.OnGameCountIncr += InitAd;
		GameOverParent.OnCanShowInterstitialAd += ShowAd;
		AdsShower.OnShowedRewardedVideo += DontShowAd;
	}

	[UsedImplicitly]
	private void OnDisable() {
		GameCounter.OnGameCountIncr -= InitAd;
		GameOverParent.OnCanShowInterstitialAd -= ShowAd;
		AdsShower.OnShowedRewardedVideo -= DontShowAd;
	}

	private void DontShowAd() {
		_doNotShow = true;
	}

	private void Start() {
		if (ShowForTest) {
			Debug.LogError("InterstitialAd.ShowForTest is true! Disable before building!");
		}
	}

	private void InitAd(int count) {
		if (ShowForTest) {
			_showAd = true;
			LoadAd();
			return;
		}
		// Counts 0, 3, 6 and 9 arm an ad; 1, 2, 4 and 5 do not.
		if (count % 3 != 0) return; 
		_showAd = true;
		LoadAd();
	}

	private static void LoadAd() {
		AdsShower.LoadInterstitialAd();
	}

	private void ShowAd() {
		if (!_showAd) {
			Debug.LogWarning("No need to show interstitial ad");
			return;
		}
		// The checks run in this order, and the first one that fails logs its reason and returns.
		if (Time.timeSinceLevelLoad < MinTimeInLevelBeforeAd) {
			Debug.LogWarning("Do not show intersitial ad if game was too short");
			return;
		}
		if (Time.time < MinTimeInGameBeforeAd) {
			Debug.LogWarning("Do not show intersitial ad if total time in game is too short");
			return;
		}
		if (_doNotShow) {
			Debug.LogWarning("Do not show interstitial after showing a rewarded video");
			return;
		}

		Debug.LogWarning("Showing Interstitial Ad");
		AdsShower.Instance.ShowInterstitialAd();
	}

}
