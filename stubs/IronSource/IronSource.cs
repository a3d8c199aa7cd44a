// Stand-in for the ironSource ad mediation SDK, holding only what the game's code calls
// (AdsShower, DestroyBanner, IronSrcPause). IronSource.Agent keeps the banner's state (loaded,
// shown, position), the interstitial's (loaded, shown) and a rewarded video that is available
// and, when shown, stays on screen until the host has it watched (the reward, then the close) or
// skipped (the close only). No ad is fetched or drawn.
using System;

public enum IronSourceBannerPosition
{
    TOP,
    BOTTOM
}

public class IronSource
{
    private static IronSource _agent = new IronSource();
    private bool _rewardedVideoOnScreen;

    public static IronSource Agent
    {
        get { return _agent; }
    }

    public event Action onInterstitialAdClosed;
    public event Action onRewardedVideoAdRewarded;
    public event Action onRewardedVideoAdClosed;

    public void loadBanner(IronSourceBannerPosition position)
    {
        BannerLoaded = true;
        BannerShown = false;
        BannerPosition = position;
    }

    public void displayBanner()
    {
        if (BannerLoaded) BannerShown = true;
    }

    public void hideBanner()
    {
        BannerShown = false;
    }

    public void destroyBanner()
    {
        BannerLoaded = false;
        BannerShown = false;
    }

    public void loadInterstitial()
    {
        InterstitialLoaded = true;
    }

    public bool isInterstitialReady()
    {
        return InterstitialLoaded;
    }

    /// <summary>Shows a loaded interstitial, which stays on screen until the host closes it.</summary>
    public void showInterstitial()
    {
        if (!InterstitialLoaded) return;
        InterstitialLoaded = false;
        InterstitialShown = true;
        InterstitialsShown++;
    }

    public bool isRewardedVideoAvailable()
    {
        return RewardedVideoAvailable;
    }

    /// <summary>Puts an available video on screen, where it stays until the host finishes it.</summary>
    public void showRewardedVideo()
    {
        if (!RewardedVideoAvailable) return;
        RewardedVideosShown++;
        _rewardedVideoOnScreen = true;
    }

    public void onApplicationPause(bool isPaused)
    {
        IsPaused = isPaused;
    }

    // host side: the player closes the interstitial on screen
    public void CloseInterstitialForHost()
    {
        if (!InterstitialShown) return;
        InterstitialShown = false;
        if (onInterstitialAdClosed != null) onInterstitialAdClosed();
    }

    // host side: the player watches the video on screen to its end (the reward, then the close) or
    // skips it (the close only)
    public void FinishRewardedVideoForHost(bool watched)
    {
        if (!_rewardedVideoOnScreen) return;
        _rewardedVideoOnScreen = false;
        if (watched && onRewardedVideoAdRewarded != null) onRewardedVideoAdRewarded();
        if (onRewardedVideoAdClosed != null) onRewardedVideoAdClosed();
    }

    // host side
    public bool BannerLoaded { get; private set; }
    // host side
    public bool BannerShown { get; private set; }
    // host side: where the banner was last loaded
    public IronSourceBannerPosition BannerPosition { get; private set; }
    // host side
    public bool InterstitialLoaded { get; private set; }
    // host side: an interstitial is on screen
    public bool InterstitialShown { get; private set; }
    // host side
    public int InterstitialsShown { get; private set; }
    // host side: whether a rewarded video is there to show (true unless the host says otherwise)
    public bool RewardedVideoAvailable { get; set; }
    // host side
    public int RewardedVideosShown { get; private set; }
    // host side: the last pause state the app reported
    public bool IsPaused { get; private set; }

    private IronSource()
    {
        RewardedVideoAvailable = true;
    }

    // host side
    public static void ResetForHost()
    {
        _agent = new IronSource();
    }
}
