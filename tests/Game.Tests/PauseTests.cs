/*
 * Checks the pause flow, the response to the app being suspended and resumed, and whether a tap on
 * the pause button counts as game input. Build sets up the game scene with its pause button, pause
 * menu, scene loader and suspend handler, and marks consent as already answered. Suspend sends the
 * app away, back-dates the handler's private suspend time, then sends the return messages. Five
 * minutes away or more sends the game back to a start scene and records one report in Connects;
 * anything shorter just pauses.
 */
using assets.scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PauseTests
{
    static readonly Vector2 Touch = new Vector2(540, 400);
    GameScene s;
    PauseButton pause;
    GameObject menu;
    GameResetAfterSuspend suspend;

    static System.Collections.Generic.IList<bool?> Connects
    {
        // The list of reports recorded by the analytics instance; a long suspend adds exactly one
        // entry.
        get { return Tenjin.getInstance("YOUR_TENJIN_API_KEY").Connects; }
    }

    static string Scene
    {
        get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
    }

    public PauseTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>The game scene with its pause button, pause menu (resume and home), scene loader,
    /// ads, consent already answered, and the suspend handler.</summary>
    void Build(bool consentScreen = false)
    {
        // Marks the consent popup as already shown, so the consent flow does not run during these
        // tests.
        PlayerPrefs.SetInt("ShowedPopupForConsentsKey", 1);
        s = GameScene.Build();
        var ui = Host.New("PauseUi");
        ui.With<AdsShower>();
        ui.With<ConsentHandler>();
        var loader = ui.With<SceneLoader>();
        pause = Host.New("PauseBtn", ui).With<PauseButton>();
        pause.gameObject.With<Button>();
        pause.gameObject.With<Image>();
        menu = Host.New("PauseMenu", ui);
        menu.With<PauseMenuAnimation>();
        menu.SetActive(false);
        ui.With<PauseMenu>(m => m.PauseMenuParent = menu);
        ui.With<PauserResumer>();
        ui.With<HomeScreenLoader>(h =>
        {
            h.SceneLoader = loader;
            h.PauseMenu = menu;
        });
        suspend = ui.With<GameResetAfterSuspend>(g =>
        {
            g.SceneLoader = loader;
            g.PauseButton = pause;
            g.IsConsentScreen = consentScreen;
        });
        ui.SetActive(true);
        Host.Frames(1);
    }

    /// <summary>The OS sends the app away and back; the time away is set on the handler's record.</summary>
    void Suspend(double seconds, string leave = "OnApplicationPause")
    {
        suspend.SendMessage(leave, leave == "OnApplicationPause");
        // Overwrites the private _suspendTime by reflection so the time away can be set without a
        // real wait. It must run after the leave message, which records the time.
        typeof(GameResetAfterSuspend).GetField("_suspendTime", System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance)
            .SetValue(suspend, System.DateTime.Now.AddSeconds(-seconds));
        suspend.SendMessage("OnApplicationPause", false);
        suspend.SendMessage("OnApplicationFocus", true);
    }

    [Fact]
    public void PauseFreezesShowsMenuIgnoresInputKeepsTotal_ResumeRestores_HomeGoesToSplash()
    {
        Build();
        Host.Tap(Touch);
        Host.Tap(Touch);
        s.PutBallOnBat();
        s.PutBallOnBat();
        // The total score stays at 0 during play and takes in the two hits only when the game
        // pauses.
        Assert.Equal(0, TotalScoreCounter.GetTotalScore());

        pause.Click();
        // The pause button first slows time to 0.1; the menu animation's PauseGame then stops it
        // at 0.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(menu.activeSelf);
        Assert.False(pause.GetComponent<Image>().enabled);
        Assert.Equal(2, TotalScoreCounter.GetTotalScore());
        menu.GetComponent<PauseMenuAnimation>().PauseGame();
        Assert.Equal(0f, Time.timeScale);
        Host.Tap(Touch);
        // A tap under the pause plays no jump sound, so the count stays at 1.
        Assert.Equal(1, s.Player.JumpSound.PlayCount);

        new GameObject("Resume").AddComponent<ResumeButton>().Click();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(menu.activeSelf);
        Assert.True(pause.GetComponent<Image>().enabled && pause.GetComponent<Button>().enabled);
        Host.Tap(Touch);
        Assert.Equal(2, s.Player.JumpSound.PlayCount);

        pause.Click();
        new GameObject("Home").AddComponent<PauseHomeButton>().Click();
        Assert.Equal(1f, Time.timeScale);
        Host.Frames(15);
        Assert.False(menu.activeSelf);
        // Going home restores time at once, but the splash loads only later: the scene is
        // unchanged after 15 frames and has changed after 50 more.
        Assert.Equal("game_synotra", Scene);
        Host.Frames(50);
        Assert.Equal("splash", Scene);
    }

    [Fact]
    public void UnderThePauseTheWallMovesATenthAsFarPerRealSecond()
    {
        Build();
        Host.Tap(Touch);
        Host.Tap(Touch);
        s.PutBallOnBat(); // the hit sets the wall moving
        var wall = s.Wall.transform;
        var x = wall.position.x;
        Host.Frames(30);
        // Distance covered in 30 frames, half a second of game time.
        var halfSecond = x - wall.position.x;
        pause.Click();
        x = wall.position.x;
        Host.Frames(120);
        // 120 frames at a time scale of 0.1 give 0.2 seconds of game time, which is 0.4 times the
        // half-second distance.
        Assert.InRange(x - wall.position.x, halfSecond * 0.4f - 0.05f, halfSecond * 0.4f + 0.05f); // within one step
    }

    [Fact]
    public void LongSuspendReportsOneAppOpenAndResetsToSplash_ShortOnePauses()
    {
        Build();
        Suspend(240);
        // 240 seconds is under the limit, so the game only pauses and sends no report.
        Assert.True(menu.activeSelf);
        Assert.Equal(0.1f, Time.timeScale);
        Assert.Empty(Connects);

        menu.GetComponent<PauseMenuAnimation>().PauseGame();
        // 600 seconds sends one report and, 61 frames later, the splash.
        Suspend(600);
        Assert.Single(Connects);
        Host.Frames(61);
        Assert.Equal("splash", Scene);
        var splash = Host.New("Splash");
        splash.With<ResetTimeScale>();
        splash.SetActive(true);
        Host.Frames(1);
        Assert.Equal(1f, Time.timeScale);
    }

    [Theory]
    [InlineData(299.5, false)]
    [InlineData(300.5, true)]
    public void SuspendOfFiveMinutesOrMoreResetsAndReportsTogether(double seconds, bool reset)
    {
        Build();
        Suspend(seconds, "OnApplicationFocus");
        // 299.5 seconds only pauses; 300.5 seconds reports and resets. A return through focus
        // alone behaves the same.
        Assert.Equal(!reset, menu.activeSelf);
        Assert.Equal(reset ? 1 : 0, Connects.Count);
        Host.Frames(61);
        Assert.Equal(reset ? "splash" : "game_synotra", Scene);
    }

    [Fact]
    public void LongSuspendOnConsentScreenReturnsToConsentCheck()
    {
        Build(true);
        Suspend(600);
        Host.Frames(61);
        // On the consent screen a long suspend goes to consent_check instead of the splash.
        Assert.Equal("consent_check", Scene);
    }

    [Fact]
    public void ShortSuspendDoesNotPauseDuringAnAdOrAfterThePlayerPaused()
    {
        Build();
        AdsShower.LoadInterstitialAd();
        AdsShower.Instance.ShowInterstitialAd();
        // With an ad showing, coming back does not open the pause menu.
        Suspend(10);
        Assert.False(menu.activeSelf);

        IronSource.Agent.CloseInterstitialForHost();
        pause.Click();
        var clicks = 0;
        PauseButton.PauseClickAction count = () => clicks++;
        PauseButton.OnPauseClick += count;
        try
        {
            Suspend(10);
            // When the player has already paused, coming back raises no further pause click.
            Assert.Equal(0, clicks);
        }
        finally
        {
            PauseButton.OnPauseClick -= count;
        }
    }

    [Fact]
    public void TapOnThePauseButtonIsNoGamePress()
    {
        Build();
        var rect = Host.New("PauseRect").With<RectTransform>();
        rect.position = new Vector3(540, 400);
        // The pause button's rect lies under the test's tap point, so the first tap lands on it
        // and must not serve.
        s.Input.PauseBtn = rect.gameObject.With<Button>();
        Host.Tap(Touch);
        Assert.Equal(0, s.Player.ServeSound.PlayCount);
        Host.Tap(new Vector2(540, 900));
        Assert.Equal(1, s.Player.ServeSound.PlayCount);
    }
}
