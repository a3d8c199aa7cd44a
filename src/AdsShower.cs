using System;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Singleton over the ironSource agent: the banner at the bottom or the top, interstitials loaded
/// ahead and shown on request, and rewarded videos that call back their reward. Banners and
/// interstitials are skipped once the player has removed ads.
/// </summary>
public class AdsShower : MonoBehaviour
{
    public static event Action OnShowedRewardedVideo;

    public static AdsShower Instance { get; private set; }

    /// <summary>
    /// True from showing an interstitial or a rewarded video until the SDK reports it closed.
    /// </summary>
    public bool IsShowingAd { get; private set; }

    private Action _onReward;
    private Action _onFail;
    private bool _didReward;

    [UsedImplicitly]
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // A duplicate instance is destroyed so only one owns the static Instance.
            Destroy(gameObject);
        }
    }

    [UsedImplicitly]
    private void OnEnable()
    {
        IronSource.Agent.onInterstitialAdClosed += HandleInterstitialClosed;
        IronSource.Agent.onRewardedVideoAdRewarded += HandleRewarded;
        IronSource.Agent.onRewardedVideoAdClosed += HandleRewardedVideoClosed;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        IronSource.Agent.onInterstitialAdClosed -= HandleInterstitialClosed;
        IronSource.Agent.onRewardedVideoAdRewarded -= HandleRewarded;
        IronSource.Agent.onRewardedVideoAdClosed -= HandleRewardedVideoClosed;
    }

    // ReSharper disable once IdentifierTypo
    public void ShowBanerAtBottom()
    {
        ShowBanner(IronSourceBannerPosition.BOTTOM);
    }

    public void ShowBannerAtTop()
    {
        ShowBanner(IronSourceBannerPosition.TOP);
    }

    public void HideBanner()
    {
        IronSource.Agent.hideBanner();
    }

    /// <summary>
    /// A banner cannot move, so the old one is destroyed and a new one loaded where asked.
    /// </summary>
    private static void ShowBanner(IronSourceBannerPosition position)
    {
        if (IAPChecker.DidUserRemovedAds()) return;
        IronSource.Agent.destroyBanner();
        IronSource.Agent.loadBanner(position);
        IronSource.Agent.displayBanner();
    }

    public static void LoadInterstitialAd()
    {
        if (IAPChecker.DidUserRemovedAds()) return;
        IronSource.Agent.loadInterstitial();
    }

    public void ShowInterstitialAd()
    {
        if (IAPChecker.DidUserRemovedAds()) return;
        if (!IronSource.Agent.isInterstitialReady())
        {
            Debug.LogWarning("Interstitial ad not loaded");
            return;
        }
        IsShowingAd = true;
        IronSource.Agent.showInterstitial();
    }

    public static bool IsRewardedVideoReady()
    {
        return IronSource.Agent.isRewardedVideoAvailable();
    }

    /// <summary>
    /// onReward runs when the video has earned its reward; onFail, which may be null, when no
    /// video is available or it closes without a reward.
    /// </summary>
    public void ShowRewardedVideoAd(Action onReward, Action onFail)
    {
        if (!IsRewardedVideoReady())
        {
            Debug.LogWarning("Rewarded video not available");
            if (onFail != null) onFail();
            return;
        }
        _onReward = onReward;
        _onFail = onFail;
        _didReward = false;
        IsShowingAd = true;
        IronSource.Agent.showRewardedVideo();
    }

    private void HandleInterstitialClosed()
    {
        IsShowingAd = false;
    }

    private void HandleRewarded()
    {
        _didReward = true;
        var onReward = _onReward;
        _onReward = null;
        if (onReward != null) onReward();
    }

    private void HandleRewardedVideoClosed()
    {
        IsShowingAd = false;
        var onFail = _onFail;
        _onFail = null;
        _onReward = null;
        if (!_didReward && onFail != null) onFail();
        if (OnShowedRewardedVideo != null) OnShowedRewardedVideo();
    }
}
