/*
 * Drives the ad components through the SDK agent and the engine loop, then checks what the agent
 * recorded: when the banner shows and where, pauses reaching the SDK, banner destruction, and when
 * an interstitial loads and shows. Scene builds the game-over parent and the ad wrapper that both
 * tests share, and Menu adds the delayed banner on top of it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AdsTests
{
    private static IronSource Sdk
    {
        get { return IronSource.Agent; }
    }

    public AdsTests()
    {
        // xUnit builds a new instance for each test, so every test starts from a reset engine
        // loop.
        EngineLoop.Reset();
    }

    /// <summary>A scene root holding the ad wrapper and the game-over parent with its summary and UI.</summary>
    private static GameOverParent Scene(out GameObject root)
    {
        root = Host.New("Scene");
        root.With<AdsShower>();
        var summary = Host.New("GameOver", root);
        summary.With<GameOver>(g =>
        {
            g.Combos = Host.NewText("Combos", summary);
            g.HighScore = Host.NewText("HighScore", summary);
        });
        summary.SetActive(false);
        var ui = Host.New("GameOverUi", root);
        ui.SetActive(false);
        return root.With<GameOverParent>(g =>
        {
            g.GameOver = summary;
            g.GameOverUi = ui;
            g.ShowUiDelay = 1;
        });
    }

    private static void Menu(GameObject root)
    {
        root.With<BannerAd>(b =>
        {
            b.ShowBanner = true;
            b.ShowDelay = 2;
        });
        Host.New("Menu", root).With<RectTransform>().gameObject.With<PushAboveBanner>(p =>
        {
            p.MinHeightToWidthRatio = 1.7f;
            p.BannerHeightToScreenHeight = 0.08f;
        });
    }

    [Fact]
    public void BannerShowsMovesHidesAndIsDestroyedAndTheSdkHearsPauses()
    {
        GameObject root;
        var gameOver = Scene(out root);
        Menu(root);
        root.With<IronSrcPause>();
        root.SetActive(true);
        // ShowDelay is 2, so one second is too early; after 1.5 more seconds (2.5 in all) the
        // banner is up at the bottom.
        EngineLoop.Run(1);
        Assert.False(Sdk.BannerShown);
        EngineLoop.Run(1.5f);
        Assert.True(Sdk.BannerShown);
        Assert.Equal(IronSourceBannerPosition.BOTTOM, Sdk.BannerPosition);
        gameOver.ShowGameOver();
        // ShowUiDelay is 1, so 1.5 seconds after game over the banner has moved to the top.
        EngineLoop.Run(1.5f);
        Assert.True(Sdk.BannerShown);
        Assert.Equal(IronSourceBannerPosition.TOP, Sdk.BannerPosition);
        root.SendMessage("OnApplicationPause", true);
        Assert.True(Sdk.IsPaused);

        SceneManager.LoadScene("store");
        Host.New("NoBanner").With<DestroyBanner>().gameObject.SetActive(true);
        Assert.False(Sdk.BannerLoaded);

        SceneManager.LoadScene("splash");
        // A new splash scene with the screen height set to 1500 runs past the 2-second delay, yet
        // shows no banner.
        Screen.height = 1500;
        Scene(out root);
        Menu(root);
        root.SetActive(true);
        EngineLoop.Run(3);
        Assert.False(Sdk.BannerShown);
    }

    [Theory]
    [InlineData(3, 20, false, true)]
    [InlineData(4, 20, false, false)] // not a third game
    [InlineData(6, 8, false, false)] // too short
    [InlineData(6, 20, true, false)] // after a rewarded video
    public void InterstitialAd_ShowsOnEveryThirdLongEnoughGameWithoutARewardedVideo(int game, float seconds, bool rewarded, bool shows)
    {
        // Saving game − 1 makes the game that GameCounter counts the given one; only multiples of
        // 3 load an interstitial.
        PlayerPrefs.SetInt("GameCountKey", game - 1);
        GameObject root;
        var gameOver = Scene(out root);
        root.With<GameCounter>();
        root.With<InterstitialAd>(i =>
        {
            i.MinTimeInLevelBeforeAd = 10;
            i.MinTimeInGameBeforeAd = 10;
        });
        root.SetActive(true);
        // Both minimums are 10 seconds, and 20 seconds passes them while 8 does not. So game 6
        // after 8 seconds loads an ad but does not show it.
        EngineLoop.Run(seconds);
        Assert.Equal(game % 3 == 0, Sdk.InterstitialLoaded);
        if (rewarded)
        {
            AdsShower.Instance.ShowRewardedVideoAd(() => { }, null);
            Sdk.FinishRewardedVideoForHost(true);
        }
        gameOver.ShowGameOver();
        Assert.Equal(shows ? 1 : 0, Sdk.InterstitialsShown);
        Assert.Equal(shows, AdsShower.Instance.IsShowingAd);
    }
}
