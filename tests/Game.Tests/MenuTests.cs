/*
 * Drives the splash and menu scripts through the test host and checks what the player would see or
 * hear: volume, shares, scene changes, first-launch hints and the menu ball's placement. Each test
 * builds its objects with Host.New and With, activates them, then advances time with Host.Frames
 * or EngineLoop.Run. Because the engine state is static, the constructor resets EngineLoop before
 * every test. Tests that change the static Player.IsSinglePlayer flag put it back in a finally
 * block, so later tests still start in single-player mode.
 */
using AppAdvisory.SharingSystem;
using assets.scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    public MenuTests()
    {
        // The constructor runs once per test, so each test starts from a freshly reset engine
        // loop.
        EngineLoop.Reset();
    }

    static string Scene
    {
        // Reads the active scene's name at the moment of the call, so each assertion sees the
        // scene after any load that has run.
        get { return SceneManager.GetActiveScene().name; }
    }

    static GameObject Fade()
    {
        // The fade object starts inactive, so a test can tell from activeSelf whether a button has
        // started the fade.
        var fade = Host.New("FadeOut");
        fade.SetActive(false);
        return fade;
    }

    /// <summary>A tap button on the splash: a world-space collider read through the scene's input.</summary>
    static BoxCollider2D NewButton(GameObject go, Vector3 at)
    {
        go.transform.position = at;
        // The 2 by 1 box is centred on the given position and gives the input handler something to
        // hit.
        return go.With<BoxCollider2D>(c => c.size = new Vector2(2, 1));
    }

    [Fact]
    public void SoundToggleSavesMuteAndTheNextStartAppliesIt()
    {
        var go = Host.New("SoundToggle");
        var toggle = go.With<Toggle>();
        var button = go.With<SoundToggleButton>();
        go.SetActive(true);
        Host.Frames(1);
        // After one frame the toggle reads the saved setting; with nothing saved it starts on, at
        // full volume.
        Assert.True(toggle.isOn);
        Assert.Equal(1f, AudioListener.volume);

        button.ToggleSounds(false);
        Assert.Equal(0f, AudioListener.volume);

        // The scene is reloaded and the volume forced back to 1, so the later 0 can only come from
        // CheckSoundOnStart applying the saved mute.
        SceneManager.LoadScene("splash");
        AudioListener.volume = 1;
        var next = Host.New("Sound");
        next.With<CheckSoundOnStart>();
        next.SetActive(true);
        Host.Frames(1);
        Assert.Equal(0f, AudioListener.volume);
        // A toggle on a fresh object, never started, still unmutes, so ToggleSounds does not
        // depend on Start having run.
        new GameObject("Toggle").AddComponent<SoundToggleButton>().ToggleSounds(true);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void ShareTakesAScreenshotThenSharesIt_LinksOpen()
    {
        var go = Host.New("Share");
        var share = go.With<NativeShare>();
        go.With<assetUrl>(a => a.link = "https://example.com/asset");
        go.SetActive(true);
        share.Show();
        // The screenshot is taken at once, but the share waits; 0.8 seconds of engine time is
        // enough for it to go out.
        Assert.Equal(1, VSSHARE.ScreenshotsTaken);
        Assert.Empty(VSSHARE.Shares);
        EngineLoop.Run(0.8f);
        Assert.True(VSSHARE.Shares[0].HadScreenshot);
        Assert.Equal(ShareType.Native, VSSHARE.Shares[0].Type);

        // Both link scripts record their address in Application.OpenedUrls, in call order.
        go.GetComponent<assetUrl>().url();
        go.With<OpenUrl>().OpenURL("https://example.com/privacy");
        Assert.Equal(new[] {"https://example.com/asset", "https://example.com/privacy"}, Application.OpenedUrls);
    }

    [Theory]
    [InlineData(true, "game_synotra")]
    [InlineData(false, "2players")]
    public void TapOnStartFadesThenStartsTheGame(bool single, string scene)
    {
        PlayerPrefs.SetInt("player_one_score", 3);
        SceneManager.SetActiveSceneName("splash");
        Host.NewMainCamera();
        var input = Host.New("Input");
        input.With<InputHandler>();
        var fade = Fade();
        var start = Host.New("Start");
        var music = start.With<Animator>();
        start.With<StartGameButton>(b =>
        {
            b.BoxCollider2D = NewButton(start, new Vector3(0, -2));
            b.IsSinglePlayer = single;
            b.FaderTime = 1;
            b.MusicFadeOut = music;
            b.FadeOutObj = fade;
        });
        input.SetActive(true);
        start.SetActive(true);
        try
        {
            // The first tap is far from the button at world (0, -2) and must not start the fade;
            // the second is on the button.
            Host.Tap(new Vector2(540, 1500));
            Assert.False(fade.activeSelf);
            Host.Tap(new Vector2(540, 576));
            Assert.True(fade.activeSelf);
            Assert.True(music.GetBool("music_fade_out"));
            // The tap only starts the fade and the music fade; the scene stays on the splash until
            // FaderTime (1 second) has passed.
            Assert.Equal("splash", Scene);
            EngineLoop.Run(1);
            Assert.Equal(scene, Scene);
            Assert.Equal(single, Player.IsSinglePlayer);
            // Single player keeps the stored score of 3; two players clears it to 0.
            Assert.Equal(single ? 3 : 0, PlayerPrefs.GetInt("player_one_score"));
        }
        finally
        {
            // Restores the static default, whatever the theory row set.
            Player.IsSinglePlayer = true;
        }
    }

    [Fact]
    public void SceneButtonsLoadTheirScenes()
    {
        Host.NewMainCamera();
        var input = Host.New("Input");
        input.With<InputHandler>();
        var fade = Fade();
        var store = Host.New("StoreButton");
        store.With<LoadSceneButton>(b =>
        {
            b.BoxCollider2D = NewButton(store, new Vector3(540, 200));
            // IsScreenSpace makes the collider's position (540, 200) a screen point, which the tap
            // below hits directly.
            b.IsScreenSpace = true;
            b.SceneName = "store";
            b.FadeOutObj = fade;
        });
        input.SetActive(true);
        store.SetActive(true);
        Host.Tap(new Vector2(540, 200));
        Assert.True(fade.activeSelf);
        EngineLoop.Run(1);
        Assert.Equal("store", Scene);

        var back = Host.New("Back").With<changeScene>(c => c.sceneName = "splash");
        // changeScene loads its scene at once, with no fade or delay.
        back.button();
        Assert.Equal("splash", Scene);

        PlayerPrefs.SetInt("player_two_score", 2);
        var mode = Host.New("Mode").With<PlayerNumberSelector>();
        try
        {
            mode.TwoPlayers();
            Assert.False(Player.IsSinglePlayer);
            Assert.Equal(0, PlayerPrefs.GetInt("player_two_score"));
        }
        finally
        {
            // Runs even if an assertion fails, so the static single-player flag is restored for
            // the next test.
            mode.SinglePlayer();
        }
        Assert.True(Player.IsSinglePlayer);
    }

    [Fact]
    public void FirstLaunchShowsHintsAndTheSplashShowsTheSelectedAvatar()
    {
        PlayerSelector.Select(PlayerAvatar.NinjaNeil);
        // Two launches in one test: the first is a first launch and the second is not, so the
        // state FirstTimeChecker leaves behind must carry over between loads.
        for (var launch = 0; launch < 2; launch++)
        {
            SceneManager.LoadScene("splash");
            var splash = Host.New("Splash");
            var hint = Host.New("Hint", splash).With<Image>(i => i.enabled = false);
            hint.gameObject.With<ShowOnFirstTime>();
            var logo = Host.New("Logo", splash);
            logo.With<HideOnFirstTime>();
            var ball = Host.New("BallAvatar", splash).With<SplashPlayer>(p => p.PlayerAvatar = PlayerAvatar.Ball);
            var neil = Host.New("NeilAvatar", splash).With<SplashPlayer>(p => p.PlayerAvatar = PlayerAvatar.NinjaNeil);
            splash.With<FirstTimeChecker>();
            splash.SetActive(true);
            Host.Frames(1);
            // The hint shows only on the first launch, and the logo only on later ones.
            Assert.Equal(launch == 0, hint.enabled);
            Assert.Equal(launch != 0, logo.activeSelf);
            // Only the tile of the selected avatar (NinjaNeil) is active, on both launches.
            Assert.False(ball.gameObject.activeSelf);
            Assert.True(neil.gameObject.activeSelf);
        }
    }

    class Menu
    {
        /// <summary>
        /// Handles that BuildMenu returns so a test can fire the menu-in event and read the
        /// results.
        /// </summary>
        public MenuInAnimationDone In;
        public Image ShownOnShrink, ChangedOnIn;
        public Transform BallParent, Ball, Follower;
        public Animator BallAnimator;
    }

    /// <summary>The splash menu on an overlay canvas 2000 high on a 1920 screen, its shrink checker and
    /// the menu ball (with a follower) that waits for the menu to be in place over a target rect.</summary>
    static Menu BuildMenu(bool afterBanner)
    {
        var m = new Menu();
        var camera = Host.NewMainCamera();
        var canvas = Host.New("Menu");
        canvas.With<Canvas>();
        canvas.With<CanvasScaler>().referenceResolution = new Vector2(1080, 1920);
        // The checker is 2000 high on a 1920 reference, so the canvas must shrink by 1920 / 2000 =
        // 0.96 to become fully visible.
        var checker = Host.New("Checker", canvas).With<RectTransform>();
        checker.position = new Vector3(540, 960);
        checker.sizeDelta = new Vector2(1080, 2000);
        m.In = canvas.With<MenuInAnimationDone>();
        canvas.With<ShrinkCanvasUntilFullyVisible>(c =>
        {
            // The shrink starts 0.5 seconds in, so a run of 1 second covers it.
            c.Delay = 0.5f;
            c.VisibilityChecker = checker.gameObject.With<ScreenSpaceOverlayVisibilityChecker>();
        });
        m.ShownOnShrink = Host.New("Title", canvas).With<Image>();
        m.ShownOnShrink.gameObject.With<ShowImageOnShrinkDone>();
        m.ChangedOnIn = Host.New("Play", canvas).With<Image>();
        m.ChangedOnIn.gameObject.With<ChangeImageOnMenuIn>(c =>
        {
            c.Menu = m.In;
            c.NewSprite = new Sprite("play");
        });
        var target = Host.New("Target", canvas).With<RectTransform>();
        target.position = new Vector3(540, 1440);
        Host.New("BannerPush", canvas).With<RectTransform>().gameObject.With<PushAboveBanner>();

        var parent = Host.New("BallParent");
        m.BallParent = parent.transform;
        m.Ball = Host.New("MenuBall", parent).transform;
        // The ball is offset from its parent, so the checks on its final position also exercise
        // the parent's scale.
        m.Ball.localPosition = new Vector3(0.5f, 0);
        // The ball's animator starts off; the mover turns it on only once the ball is placed.
        m.BallAnimator = m.Ball.gameObject.With<Animator>(a => a.enabled = false);
        m.Follower = Host.New("Shadow").transform;
        m.Ball.gameObject.With<MoveBallToPlaceAndShowAfterMenuIn>(b =>
        {
            b.Target = target;
            b.PlayerCam = camera;
            b.Animator = m.BallAnimator;
            b.Followers = new[] {m.Follower.gameObject};
            b.Menu = canvas;
            // With IsAfterBanner set, the ball also waits for the banner push before placing
            // itself.
            b.IsAfterBanner = afterBanner;
        });
        canvas.SetActive(true);
        parent.SetActive(true);
        m.Follower.gameObject.SetActive(true);
        Host.Frames(1);
        return m;
    }

    [Fact]
    public void MenuInAndCanvasShrinkPlaceTheMenuBall()
    {
        var m = BuildMenu(false);
        // The title stays hidden until the shrink has finished.
        Assert.False(m.ShownOnShrink.enabled);
        m.In.FireEvent();
        // The play image changes as soon as the menu-in event fires, without waiting for the
        // shrink.
        Assert.Equal("play", m.ChangedOnIn.sprite.name);
        Assert.False(m.BallAnimator.enabled);
        EngineLoop.Run(1);
        Assert.True(m.ShownOnShrink.enabled);
        // After the shrink the ball's parent takes the canvas factor on x (0.96), while z keeps 1.
        Assert.Equal(1920f / 2000, m.BallParent.localScale.x, 4);
        Assert.Equal(1f, m.BallParent.localScale.z);
        Assert.Equal(0f, m.Ball.position.x, 4);
        Assert.Equal(2.5f, m.Ball.position.y, 4);
        // The follower is moved to the ball's height and scaled by the same 0.96.
        Assert.Equal(m.Ball.position.y, m.Follower.position.y, 4);
        Assert.Equal(1920f / 2000, m.Follower.localScale.x, 4);
        Assert.True(m.BallAnimator.enabled);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BallWaitingForTheBannerTakesTheShrunkScaleWhicheverComesFirst(bool menuInFirst)
    {
        var m = BuildMenu(true);
        // The menu-in event fires either before or after the one-second run, so both orders of
        // event and shrink are covered.
        if (menuInFirst) m.In.FireEvent();
        EngineLoop.Run(1);
        if (!menuInFirst) m.In.FireEvent();
        Assert.True(m.BallAnimator.enabled);
        Assert.Equal(1920f / 2000, m.BallParent.localScale.x, 4);
    }

    [Fact]
    public void IntroLogoLeadsToSplash_FaderFadesThenGoes_FrameRateIs60()
    {
        var intro = Host.New("Intro");
        var fader = Host.New("Fader", intro);
        var faderAnimator = fader.With<Animator>();
        fader.With<Fader>();
        intro.With<limitFramerate>();
        var logo = intro.With<RennotoLogo>(l => l.SceneLoader = intro.With<SceneLoader>());
        intro.SetActive(true);
        // limitFramerate sets 60 fps as soon as its object is activated, before any frame has run.
        Assert.Equal(60, Application.targetFrameRate);
        Host.Frames(1);
        Assert.True(faderAnimator.GetBool("fade_out"));
        EngineLoop.Run(1.2f);
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // checks that the fader removed itself after fading.
        Assert.True(fader == null);

        logo.LoadSplash();
        EngineLoop.Run(1.1f);
        Assert.Equal("splash", Scene);
        // Clears the limit so that the 60 read below can only come from Force60Fps.
        Application.targetFrameRate = -1;
        var splash = Host.New("Splash");
        splash.With<Force60Fps>();
        splash.SetActive(true);
        Host.Frames(1);
        Assert.Equal(60, Application.targetFrameRate);
    }
}
