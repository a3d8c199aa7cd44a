/*
 * Drives single-player and two-player rounds through the scene builders and the Host input and
 * frame helpers, then checks game objects, saved PlayerPrefs and the active scene. Each test wires
 * the components it needs onto fresh objects and activates their root last, so they wake with
 * those references in place. It then advances frames or engine time to let timed behaviour finish.
 * Two-player tests change the static Player.IsSinglePlayer and restore it in a finally block.
 * _states carries each round's CanJump states into the next round, which exits them first.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
    /// <summary>
    /// Screen points for taps: Bottom acts for player one and Top for player two, as the two-player
    /// tests choose Bottom or Top by which player serves.
    /// </summary>
    private static readonly Vector2 Bottom = new Vector2(540, 400), Top = new Vector2(540, 1500);

    /// <summary>
    /// xUnit builds a new instance for every test case, so EngineLoop.Reset runs before each one
    /// and instance fields such as _states start afresh.
    /// </summary>
    public GameplayTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// Saving a power-up's flag and a date of now before the scene is built makes it active for
    /// that round. Two taps at Bottom and one hit then leave the score at 1 with no power-up, or 2
    /// with ScoreX2.
    /// </summary>
    private static GameScene Rally(string powerUp = null)
    {
        if (powerUp != null)
        {
            PlayerPrefs.SetInt(powerUp + "PowerUpKey", 1);
            PlayerPrefs.SetString(powerUp + "PowerUpDateKey", DateTime.Now.ToBinary().ToString());
        }
        var s = GameScene.Build();
        Host.Tap(Bottom);
        Host.Tap(Bottom);
        s.PutBallOnBat();
        return s;
    }

    [Fact]
    public void ExtraLifeRevivesTheBallOnceThenAMissEndsTheRound()
    {
        var s = Rally("ExtraLife");
        var msg = Host.New("ExtraLifeMsg");
        var animation = msg.With<ExtraLifeAnimation>();
        var ui = Host.New("ExtraLifeUi");
        ui.With<ExtraLifeShower>(e => e.ExtraLifeMsg = msg);
        var countdown = Host.NewText("Countdown", ui);
        ui.With<ReviveCountdown>(c => c.CountdownText = countdown);
        // The message and countdown are wired before the miss, and the countdown text starts
        // hidden so the revive can be seen turning it on.
        ui.SetActive(true);
        countdown.gameObject.SetActive(false);

        // First miss with an extra life: the round does not end; the message shows, the ball stops
        // dead and the player is not marked missed.
        Host.Enter(s.Ball, s.MissZone);
        Host.Frames(40);
        Assert.True(msg.activeSelf);
        Assert.Equal(Vector2.zero, s.Ball.GetComponent<Rigidbody2D>().velocity);
        Assert.False(s.PlayerAnimator.GetBool("missed"));
        animation.Deactivate(); // the animation's closing event
        Assert.False(msg.activeSelf);
        // Closing the message starts the countdown at 3. After 3.1 s it has hidden itself and the
        // ball is back at (-5.5, 3), heading right.
        Assert.Equal("3", countdown.text);
        EngineLoop.Run(3.1f);
        Assert.False(countdown.gameObject.activeSelf);
        Assert.Equal(new Vector3(-5.5f, 3), s.Ball.transform.position);
        Assert.True(s.Ball.GetComponent<Rigidbody2D>().velocity.x > 0);
        // Score trace: Rally's hit gives 1, the revive 1 more, and this hit 1 more, making 3.
        s.PutBallOnBat();
        Assert.Equal("3", s.ScoreText.text); // the revive counts as a hit

        // The extra life is spent, so a second miss ends the round: the player is marked missed
        // and the ball is deactivated.
        Host.Enter(s.Ball, s.MissZone);
        Host.Frames(40);
        Assert.True(s.PlayerAnimator.GetBool("missed"));
        Assert.False(s.Ball.gameObject.activeSelf);
    }

    [Fact]
    public void WallHaltsAtMinXThenABottomSmashAndTheBallEnteringItExplodeTheWall()
    {
        var s = GameScene.Build();
        var wall = s.Wall.gameObject;
        var faces = new SpriteRenderer[3];
        // The three faces start hidden; the changer shows face 0 on the first tap, then face 2,
        // with face 0 off, once the wall has halted.
        for (var i = 0; i < 3; i++) faces[i] = Host.New("face" + i, wall).With<SpriteRenderer>(r => r.enabled = false);
        Host.New("base", wall).With<SpriteRenderer>();
        wall.With<WallFaceChanger>();
        wall.With<assets.scripts.WallResetPositionOnExplode>();
        var exploder = wall.With<WallExploder>(e => { e.WallBoomPrefab = Host.New("Boom"); e.BoomSound = wall.With<AudioSource>(); });
        var ui = Host.New("Ui");
        var topWhack = Host.New("TopWhack", ui);
        var topWhackText = Host.New("TopWhackText", topWhack);
        // Both TopWhack texts start hidden; TopWhackText appears only after 2 s of engine time
        // with the wall at its stop.
        Host.New("SingularityText", topWhack).SetActive(false);
        topWhackText.SetActive(false);
        topWhack.With<TopWhackNow>();
        var superlative = Host.New("Superlative", ui);
        superlative.SetActive(false);
        ui.With<SuperlativeShower>(h => { h.Texts = new[] {superlative}; h.BossText = Host.New("BossText", ui); });
        var bar = Host.New("Bar", ui).With<Animator>();
        bar.gameObject.With<InGameBossProgressBar>();
        // The player's bottom point sits 0.5 up and 0.5 right of the player; BottomSmashChecker
        // uses it to tell a normal smash from a bottom smash.
        var bottom = Host.New("Bottom", s.Player.gameObject).transform;
        bottom.localPosition = new Vector3(0.5f, 0.5f);
        ui.With<BottomSmashChecker>(b => b.PlayerBottom = bottom);
        ui.SetActive(true);
        Host.Tap(Bottom);
        Assert.True(faces[0].enabled);
        // Assert.Equal with precision 1 rounds both values to one decimal. So 0.01 accepts any bar
        // time that rounds to 0.0, and 0.99 later accepts one that rounds to 1.0.
        Assert.Equal(0.01f, bar.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
        Host.Tap(Bottom);
        s.PutBallOnBat();
        // 100 frames let the wall travel to its stop; 60 more with no change prove it halted, at
        // an x from 3.9 to 4.
        Host.Frames(100);
        var halted = wall.transform.position.x;
        Host.Frames(60);
        Assert.InRange(halted, 3.9f, 4);
        Assert.Equal(halted, wall.transform.position.x);
        Assert.True(faces[2].enabled && !faces[0].enabled);
        Assert.Equal(0.99f, bar.GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
        Assert.False(topWhackText.activeSelf);
        EngineLoop.Run(2); // TimeInMin 2, raised by half at MinX
        Assert.True(topWhackText.activeSelf);

        // Calls the IsJumping state's enter callback on the player's animator directly, as the
        // animator would when that state starts, before the two smashes.
        ScriptableObject.CreateInstance<IsJumping>().OnStateEnter(s.PlayerAnimator, default(AnimatorStateInfo), 0);
        s.PutBallOnBat(); // level with the player's bottom: a normal smash
        Assert.Equal(1f, Time.timeScale);
        // With the ball 0.3 below the bat box, one frame later time runs at a quarter speed and
        // the wall's collider becomes a trigger.
        s.Ball.transform.position = s.BatBox.transform.position - new Vector3(0, 0.3f);
        Host.Frames(1);
        Assert.Equal(0.25f, Time.timeScale);
        Assert.True(wall.GetComponent<Collider2D>().isTrigger);

        // The ball's trigger contact with the wall explodes it once. The sound plays once, the
        // superlative shows and the top-whack text hides. The wall returns to x 8 with a solid
        // collider, and time runs at normal speed again.
        Host.Enter(exploder, s.Ball.gameObject);
        Assert.Equal(1, exploder.BoomSound.PlayCount);
        Assert.True(superlative.activeSelf);
        Assert.False(topWhackText.activeSelf);
        Assert.Equal(8f, wall.transform.position.x);
        Assert.False(wall.GetComponent<Collider2D>().isTrigger);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// Filled by LevelScreen for the level tests' asserts; static because LevelScreen is static,
    /// and overwritten on every call.
    /// </summary>
    private static GameObject[] _bgs;
    private static GameObject _edge;
    private static Text _label, _barText;
    private static Animator _bar;

    // The backgrounds and the level bar and label, awake with a saved total score.
    private static void LevelScreen(int totalScore, int gameCount, bool withCounter)
    {
        // Saved before the root is activated, so the level components read these values when they
        // wake.
        PlayerPrefs.SetInt("oija3f3atsadfnetst", totalScore);
        PlayerPrefs.SetInt("GameCountKey", gameCount);
        var root = Host.New("Level");
        if (withCounter) root.With<GameCounter>();
        // One background per Bg.BgType value 0 to 4, named after its type; the tests expect
        // exactly one of them active.
        _bgs = new GameObject[5];
        for (var i = 0; i < 5; i++)
        {
            var type = (Bg.BgType) i;
            _bgs[i] = Host.New(type.ToString(), root);
            _bgs[i].With<Bg>(b => b.Type = type);
        }
        _label = Host.NewText("Label", root);
        _label.gameObject.With<LevelBarLabel>(l => { l.Text = _label; l.TestScore = new int[0]; });
        _barText = Host.NewText("BarText", root);
        _edge = Host.New("Edge", root);
        // The bar edge starts hidden; only the max-level case expects LevelBar to show it.
        _edge.SetActive(false);
        _bar = Host.New("Bar", root).With<Animator>();
        _bar.gameObject.With<assets.scripts.LevelBar>(b => { b.BarText = _barText; b.BarEdge = _edge; b.TestScore = new int[0]; });
        // Activated last, after every reference is set, so every component wakes with its wiring
        // complete.
        root.SetActive(true);
    }

    [Fact]
    public void SavedTotalScoreGivesLevelLabelBarBackgroundAndTopSpeed()
    {
        // A total of 600 gives level 3 with a goal of 800, the bar at about 0.465 of its
        // animation, and the third background.
        LevelScreen(600, 0, false);
        var s = GameScene.Build();
        s.Ball.MaxVelocityX = 40;
        Host.Frames(40);
        Assert.Equal("LVL 3", _label.text);
        Assert.Equal("Score: 600/800", _barText.text);
        Assert.InRange(_bar.GetCurrentAnimatorStateInfo(0).normalizedTime, 0.455f, 0.475f);
        Assert.Equal(new[] {false, false, true, false, false}, Array.ConvertAll(_bgs, b => b.activeSelf));

        Host.Tap(Bottom);
        Host.Tap(Bottom);
        // The ball comes in at 30 to the left. Although MaxVelocityX is 40, the hit returns it at
        // 24 to the right, the top speed this level gives.
        s.Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(-30, 0);
        s.PutBallOnBat();
        Assert.Equal(24f, s.Ball.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Theory]
    [InlineData(2, Bg.BgType.OuterSpace)]
    [InlineData(13, Bg.BgType.PurpleCity)]
    [InlineData(14, Bg.BgType.DormedorGreen)]
    public void MaxLevel_BackgroundsTakeTurnsByGameCount(int savedGames, Bg.BgType shown)
    {
        // At a total of 5000, the label, bar text and edge show the max level whatever the game
        // count. The active background still follows the saved game count: 2, 13 and 14 pick the
        // types in the data rows.
        LevelScreen(5000, savedGames, true);
        Host.Frames(60);
        Assert.Equal("MAX LVL", _label.text);
        Assert.Equal("Score: 5000", _barText.text);
        Assert.True(_edge.activeSelf);
        for (var i = 0; i < 5; i++) Assert.Equal((int) shown == i, _bgs[i].activeSelf);
    }

    [Fact]
    public void ScoreX2_DoublesEachHit()
    {
        var s = Rally("ScoreX2");
        // With ScoreX2, Rally's hit already scored 2; this second hit adds 2 more, giving 4.
        s.PutBallOnBat();
        Assert.Equal("4", s.ScoreText.text);
    }

    /// <summary>
    /// Set by TwoPlayerRound and NewPlayer for the two-player tests. _ball must be assigned before
    /// NewPlayer runs, because each player copies it into Player.Ball.
    /// </summary>
    private Player _one, _two;
    private Ball _ball;
    private GameObject _missZone, _matchPoint;
    /// <summary>
    /// Starts empty, so the first round's exit loop does nothing; each round then keeps its two
    /// CanJump states here for the next round to exit.
    /// </summary>
    private CanJump[] _states = new CanJump[0];

    // The "2players" scene: two players, the ball and its miss zone, score and match UI.
    private void TwoPlayerRound(int winScore)
    {
        foreach (var state in _states) state.OnStateExit(null, default(AnimatorStateInfo), 0); // gone with the last scene
        Host.NewMainCamera();
        var root = Host.New("Round");
        var input = root.With<InputHandler>();
        root.With<Score>();
        var loader = root.With<SceneLoader>();
        // Reaching WinScore loads the winner scene; otherwise the round scene loads again, within
        // the 1.6 s the tests wait.
        var miss = root.With<TwoPlayerMiss>(t => { t.WinScore = winScore; t.SceneLoader = loader; t.LoadingText = Host.NewText("Loading", root); });
        _matchPoint = Host.New("MatchPoint", root);
        // MatchPoints shows _matchPoint when a player is one point from WinScore; the tests see it
        // hidden again once the serve is made.
        root.With<MatchPoints>(m => { m.Ui = _matchPoint; m.TwoPlayerMiss = miss; });
        var ball = Host.New("Ball", root, "ball");
        ball.With<Rigidbody2D>();
        ball.With<Animator>();
        // Built before the players because NewPlayer reads _ball.
        _ball = ball.With<Ball>(b =>
        {
            b.TestTrail = new GameObject[0];
            b.BallBumpSound = ball.With<AudioSource>();
            b.Trails = Host.NewObjects("Trail", 6, ball);
            b.RedTrails = Host.NewObjects("RedTrail", 4, ball);
            b.SingularityTrail = Host.New("Singularity", ball);
            b.BallCollider = ball.With<CircleCollider2D>(c => c.radius = 0.25f);
            b.Hand = Host.New("Hand", ball).With<SpriteRenderer>().gameObject;
        });
        _missZone = Host.New("MissZone", root, "miss_zone");
        _missZone.With<BoxCollider2D>();
        _one = NewPlayer(root, input, true);
        _two = NewPlayer(root, input, false);
        // Each player is given the other, so both links exist before the root wakes.
        _one.OtherPlayer = _two;
        _two.OtherPlayer = _one;
        root.SetActive(true);
        // Entering CanJump on both animators lets either player jump from the start.
        _states = new[] {ScriptableObject.CreateInstance<CanJump>(), ScriptableObject.CreateInstance<CanJump>()};
        _states[0].OnStateEnter(_one.GetComponent<Animator>(), default(AnimatorStateInfo), 0);
        _states[1].OnStateEnter(_two.GetComponent<Animator>(), default(AnimatorStateInfo), 0);
        Host.Frames(1);
    }

    private Player NewPlayer(GameObject root, InputHandler input, bool one)
    {
        var go = Host.New(one ? "One" : "Two", root);
        // Player one stands at y -3, below player two at y 3; both are at x -6.
        go.transform.position = new Vector3(-6, one ? -3 : 3);
        go.With<Rigidbody2D>();
        go.With<BoxCollider2D>();
        go.With<Animator>();
        var bat = Host.New("bat", go, "bat");
        bat.With<CircleCollider2D>(c => c.radius = 0.3f);
        // Both bats start with BallCollideBox off. After player one's hit, the tests see it on for
        // player two's bat and off for player one's.
        bat.With<BallCollideBox>(b => b.enabled = false);
        return go.With<Player>(p =>
        {
            p.IsPlayerOne = one;
            p.InputHandler = input;
            p.Bat = bat;
            p.Ball = _ball;
            p.ServeSound = go.With<AudioSource>();
            p.JumpSound = go.With<AudioSource>();
            p.HandSprite = new Sprite("hand");
            p.YJumpRange = 3;
        });
    }

    // The "winner2" scene: a winner bat for each player, in the selected skin.
    private static GameObject[] Winners()
    {
        var skin = Host.New("Skin");
        // The skin's winner sprite, named "winner", is what the winning bat is expected to show.
        skin.With<BatSpriteReplacer>(r => { r.BatSprite = assets.scripts.BatSprite.HappyFace; r.WinnerBatSprite = new Sprite("winner"); });
        skin.SetActive(true);
        var winners = new GameObject[2];
        for (var i = 0; i < 2; i++)
        {
            // Indexes 0 and 1 become TwoPlayerWinner.PlayerNum values, giving one winner bat per
            // player. One frame after activation, a losing bat has hidden itself.
            var number = (TwoPlayerWinner.PlayerNum) i;
            winners[i] = Host.New("Winner" + i);
            winners[i].With<SpriteRenderer>();
            winners[i].With<WinnerBat>();
            winners[i].With<TwoPlayerWinner>(w => w.PlayerNumber = number);
            winners[i].SetActive(true);
        }
        Host.Frames(1);
        return winners;
    }

    [Fact]
    public void TwoPlayerServesByParityHitsPassTheTurnAndTheWinnerIsShown()
    {
        // A score left from an earlier match, which TwoPlayers must clear to 0.
        PlayerPrefs.SetInt(Score.PlayerOneScoreKey, 4); // left from the last match
        try
        {
            Host.New("Menu").With<PlayerNumberSelector>().TwoPlayers();
            Assert.False(Player.IsSinglePlayer);
            Assert.Equal(0, PlayerPrefs.GetInt(Score.PlayerOneScoreKey));

            TwoPlayerRound(2); // 0 : 0, player one serves
            Assert.False(_matchPoint.activeSelf);
            // A Top tap is player two's and plays no serve sound while player one serves. Player
            // one's two Bottom taps and a hit on its bat then pass the turn: player two's collide
            // box turns on and player one's turns off.
            Host.Tap(Top);
            Assert.Equal(0, _two.ServeSound.PlayCount);
            Host.Tap(Bottom);
            Host.Tap(Bottom);
            _ball.transform.position = _one.Bat.transform.position;
            Host.Frames(1);
            Assert.True(_two.Bat.GetComponent<BallCollideBox>().enabled);
            Assert.False(_one.Bat.GetComponent<BallCollideBox>().enabled);
            // The next Bottom tap makes player one jump. The miss that follows is player two's, so
            // player one's saved score goes from 0 to 1.
            Host.Tap(Bottom);
            Assert.Equal(1, _one.JumpSound.PlayCount);
            Host.Enter(_ball, _missZone);
            Assert.Equal(1, PlayerPrefs.GetInt(Score.PlayerOneScoreKey));
            EngineLoop.Run(1.6f);
            Assert.True(_one == null); // the round scene was loaded again

            TwoPlayerRound(2); // 1 : 0, player two serves; one point from winning
            Assert.True(_matchPoint.activeSelf);
            // Player two serves now: a Bottom tap plays no serve sound, a Top tap does, and the
            // match-point UI hides on that serve.
            Host.Tap(Bottom);
            Assert.Equal(0, _one.ServeSound.PlayCount);
            Host.Tap(Top);
            Assert.Equal(1, _two.ServeSound.PlayCount);
            Assert.False(_matchPoint.activeSelf);
            // Nobody hit the serve, so the miss is player two's. Player one reaches 2, the
            // WinScore, and the winner scene loads.
            Host.Enter(_ball, _missZone);
            EngineLoop.Run(1.6f);
            Assert.Equal("winner2", SceneManager.GetActiveScene().name);

            var winners = Winners();
            // Player one won: its bat shows the skin's winner sprite and player two's bat is
            // hidden.
            Assert.Equal("winner", winners[0].GetComponent<SpriteRenderer>().sprite.name);
            Assert.False(winners[1].activeSelf);
        }
        finally
        {
            // IsSinglePlayer is static, so it is reset even after a failed assert, keeping later
            // tests single-player.
            Player.IsSinglePlayer = true;
        }
    }

    [Theory]
    [InlineData(0, 0, false, 0, 1, "2players")]
    [InlineData(2, 1, true, 2, 2, "2players")]
    [InlineData(2, 2, false, 2, 3, "winner2")]
    public void TwoPlayer_AMissScoresForTheOtherPlayerAndWinScoreEndsTheMatch(int one, int two, bool hit, int oneAfter, int twoAfter, string next)
    {
        Player.IsSinglePlayer = false;
        try
        {
            PlayerPrefs.SetInt(Score.PlayerOneScoreKey, one);
            PlayerPrefs.SetInt(Score.PlayerTwoScoreKey, two);
            TwoPlayerRound(3);
            // Player one serves when the score sum is even and player two when it is odd; a miss
            // scores for the player whose turn it was not. At 0:0 with no hit, one misses and two
            // gets 1. At 2:1 with a hit, two serves and hits, one misses, and two reaches 2. At
            // 2:2 with no hit, one misses and two reaches WinScore 3, so winner2 loads.
            var server = (one + two) % 2 == 0 ? _one : _two;
            Host.Tap(server == _one ? Bottom : Top);
            Host.Tap(server == _one ? Bottom : Top);
            if (hit) _ball.transform.position = server.Bat.transform.position;
            Host.Frames(1);
            Host.Enter(_ball, _missZone);
            Assert.Equal(oneAfter, PlayerPrefs.GetInt(Score.PlayerOneScoreKey));
            Assert.Equal(twoAfter, PlayerPrefs.GetInt(Score.PlayerTwoScoreKey));
            EngineLoop.Run(1.6f);
            Assert.Equal(next, SceneManager.GetActiveScene().name);
        }
        finally
        {
            Player.IsSinglePlayer = true;
        }
    }

    [Theory]
    [InlineData(3, 1, true, false)]
    [InlineData(2, 3, false, true)]
    [InlineData(3, 3, true, true)]
    public void TwoPlayer_WinnerScreenKeepsTheWinnerOrBothOnATie(int one, int two, bool oneShown, bool twoShown)
    {
        // A 3:1 score keeps only player one's bat, 2:3 only player two's, and a 3:3 tie keeps
        // both.
        PlayerPrefs.SetInt(Score.PlayerOneScoreKey, one);
        PlayerPrefs.SetInt(Score.PlayerTwoScoreKey, two);
        Assert.Equal(new[] {oneShown, twoShown}, Array.ConvertAll(Winners(), w => w.activeSelf));
    }
}
