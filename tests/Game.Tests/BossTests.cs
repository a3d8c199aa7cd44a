/*
 * Covers the boss flow end to end: the boss selection screen, the boss level inside the rally
 * scene, and the saved defeats and power-ups that pass between them. BuildScreen assembles the
 * "boss_challenge" screen from its components, and BuildBossLevel adds every boss wall and the
 * objects that react to them to a GameScene. The tests defeat, lose or skip bosses, then load
 * scenes or rebuild the screen. They check texts, active objects, PlayerPrefs keys and the
 * analytics events that Reported searches. Game counts, defeats and power-ups go into PlayerPrefs
 * before a screen is built, because the screen reads them when it wakes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using assets.scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    public BossTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// Enum.GetValues lists the bosses in declaration order. This is the default boss order, and
    /// the order the impossible-mode test walks.
    /// </summary>
    private static readonly Boss[] AllBosses = (Boss[]) Enum.GetValues(typeof(Boss));

    /// <summary>The boss screen ("boss_challenge") with the singletons kept across scenes.</summary>
    private class BossScreen
    {
        public Text Name, Description, PowerUp, OpensIn;
        public GameObject Fight, Locked, Reward;
        public BossBtnTotem[] Totems;
        public TotemsAxisStop Axis;
        public ClaimItButton Claim;
        public BossLevelEnabler Enabler;

        /// <summary>
        /// The one impossible-mode totem is left out, so the result lists only the active per-boss
        /// totems.
        /// </summary>
        public Boss[] ShownTotems()
        {
            return Totems.Where(t => t.gameObject.activeSelf && !t.IsImpossible).Select(t => t.Boss).ToArray();
        }
    }

    private static BossScreen BuildScreen(params Boss[] order)
    {
        SceneManager.SetActiveSceneName("boss_challenge");
        var s = new BossScreen();
        var kept = Host.New("Kept");
        // An empty argument list falls back to every boss, so BuildScreen() offers them in enum
        // order.
        kept.With<BossOrder>(o => o.Bosses = order.Length > 0 ? order : AllBosses);
        kept.With<CompletedBossState>();
        var root = Host.New("BossScreen");
        root.With<PowerUps>();
        root.With<NextBossSelector>();
        root.With<BossScreenAnalytics>();
        s.Enabler = root.With<BossLevelEnabler>();
        s.Claim = root.With<ClaimItButton>();
        s.Name = Host.NewText("Name", root);
        s.Name.gameObject.With<BossNameSelector>();
        s.Description = Host.NewText("Description", root);
        s.Description.gameObject.With<BossDescriptionSelector>(d => d.BossDescriptions = AllBosses
            .Select(b => new BossDescriptionSelector.BossDescription {Boss = b, Text = "about " + b}).ToArray());
        s.PowerUp = Host.NewText("PowerUp", root);
        s.PowerUp.gameObject.With<BossBtnPowerUpName>();
        s.Fight = Host.New("Fight", root);
        s.Fight.With<BossBtnToggler>();
        s.Locked = Host.New("Locked", root);
        s.Locked.With<BossBtnToggler>(b => b.IsLocked = true);
        s.OpensIn = Host.NewText("OpensIn", s.Locked);
        s.OpensIn.gameObject.With<HideUntilNumGamesText>();
        // One totem per boss, then a last one flagged as the impossible-mode totem with no boss
        // set.
        s.Totems = AllBosses.Select(b => Host.New("Totem", root).With<BossBtnTotem>(t => t.Boss = b))
            .Concat(new[] {Host.New("Impossible", root).With<BossBtnTotem>(t => t.IsImpossible = true)}).ToArray();
        var reward = Host.New("RewardPanel", root);
        reward.With<ShowChildOnBossScreenState>(c => c.State = BossScreenState.State.Reward);
        s.Reward = Host.New("Reward", reward);
        var axis = Host.New("Axis", root);
        axis.With<Animator>();
        s.Axis = axis.With<TotemsAxisStop>();
        // The state machine wakes after the texts, so its names are the last ones set.
        var state = Host.New("State", root);
        state.With<BossScreenState>(b => b.SceneLoader = state.With<SceneLoader>());
        // The kept order and defeat state are woken before the screen that reads them.
        kept.SetActive(true);
        root.SetActive(true);
        return s;
    }

    private static bool Reported(string name)
    {
        // Any analytics event whose key matches counts, however many times it was sent.
        return UnityEngine.Analytics.Analytics.Events.Any(e => e.Key == name);
    }

    private static void SavePowerUp(PowerUps.Type type, double hoursAgo)
    {
        PlayerPrefs.SetInt(type + "PowerUpKey", 1);
        // The date is stored as the string of DateTime.ToBinary, set hoursAgo hours before now.
        // For example, SavePowerUp(ExtraLife, 1) writes ExtraLifePowerUpKey 1 and a date one hour
        // back.
        PlayerPrefs.SetString(type + "PowerUpDateKey", DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
    }

    [Fact]
    public void ADefeatShowsCompleteThenTheRewardThenTheNextBossLocked()
    {
        // Three games played lifts the games-played lock, so the locked button here must come from
        // something else; the tests below show a running power-up locks the next boss.
        PlayerPrefs.SetInt("GameCountKey", 3);
        var s = BuildScreen(Boss.ZigZag, Boss.Portals, Boss.Blackout);
        // The won boss level saved the defeat; the screen's power-ups start with its reward.
        DefeatedBosses.SaveBossDefeated(Boss.ZigZag);
        Host.Frames(1);
        Assert.True(Reported("boss_screen_Complete_ZigZag_False"));
        Assert.Equal("Beat THE ZIGZAG!", s.Name.text);
        Assert.Equal("about ZigZag", s.Description.text);
        Assert.Equal("Get Score Boost!", s.PowerUp.text);
        // ZigZag is defeated, so among the ordered bosses only Portals still shows a totem.
        Assert.Equal(new[] {Boss.Portals}, s.ShownTotems());
        Assert.False(s.Fight.activeSelf);
        Assert.True(s.Locked.activeSelf);

        s.Axis.BossStop();
        Assert.True(s.Axis.GetComponent<Animator>().GetBool("ZigZag"));
        Assert.False(s.Reward.activeSelf);
        // After the axis stops on the defeated boss's totem, 3.1 seconds bring the reward state
        // and show the reward.
        EngineLoop.Run(3.1f);
        Assert.True(Reported("boss_screen_Reward_Portals_False"));
        Assert.True(s.Reward.activeSelf);

        s.Claim.Click();
        // Claiming, then 1.1 seconds, moves to the next boss, Portals, still locked.
        EngineLoop.Run(1.1f);
        Assert.True(Reported("boss_screen_Locked_Portals_False"));
        Assert.Equal("Beat THE PORTALS!", s.Name.text);
        Assert.False(s.Reward.activeSelf);
    }

    /// <summary>The game scene of a boss level: the rally scene with the boss level, its bosses and
    /// what reacts to them (bottom smashes, wall exploders, camera shake and zoom, texts).</summary>
    private class BossLevelScene
    {
        public GameScene G;
        public GameObject Remover, BossAlert, Kept, Removed, NormalOnly;
        public Animator Camera;
        public readonly Dictionary<Boss, GameObject> Bosses = new Dictionary<Boss, GameObject>();

        /// <summary>Serve, let the camera zoom out, whack until the wall may explode, smash it and let the ball enter it.</summary>
        public void SmashWall(GameObject wall)
        {
            // The first tap serves and 1.2 seconds let the camera zoom out. The second tap jumps,
            // and the two bat hits on either side of a 2-second wait let the wall reach its
            // minimum before the ball enters it.
            Host.Tap(new Vector2(540, 400));
            EngineLoop.Run(1.2f);
            Host.Tap(new Vector2(540, 400));
            G.PutBallOnBat();
            EngineLoop.Run(2);
            G.PutBallOnBat();
            Host.Enter(wall.GetComponent<WallExploder>(), G.Ball.gameObject);
        }

        /// <summary>The boss appears, its intro animation ends, the camera zooms in and serves a new ball.</summary>
        public void MeetBoss(Boss boss)
        {
            // 0.6 seconds covers ShowBossDelay 0.5. After the intro ends, a second covers the
            // zoom-in that serves the new ball.
            EngineLoop.Run(0.6f);
            Bosses[boss].SendMessage("FireBossIntroDone");
            EngineLoop.Run(1);
            // The served ball replaces the first one, which is destroyed, so later steps must use
            // the player's current ball.
            G.Ball = G.Player.Ball;
        }
    }

    private static void AddExploder(GameObject wall)
    {
        var boom = Host.New("Boom");
        wall.With<WallExploder>(x =>
        {
            x.WallBoomPrefab = boom;
            x.BoomSound = wall.With<AudioSource>();
        });
    }

    private static BossLevelScene BuildBossLevel(int wallsUntilBoss = 1)
    {
        var b = new BossLevelScene();
        var root = Host.New("BossLevelRoot");
        var walls = Host.New("BossWalls", root);
        foreach (var boss in AllBosses)
        {
            var wall = b.Bosses[boss] = Host.New(boss.ToString(), walls, "wall");
            // Each boss wall waits inactive at x 4. MinX 4 puts it at its minimum from the start,
            // so it needs only TimeInMin 0.1 before it may explode.
            wall.transform.position = new Vector3(4, 0);
            wall.With<Rigidbody2D>();
            wall.With<BoxCollider2D>();
            wall.With<Animator>();
            wall.With<Wall>(w => (w.ForwardSpeed, w.MinX, w.TimeInMin) = (0.05f, 4, 0.1f));
            AddExploder(wall);
            wall.With<WallDestroyer>(d => d.Boss = boss);
            wall.With<BossType>(t => t.Boss = boss);
            wall.With<BossIntro>();
            wall.SetActive(false);
        }
        // Activating the remover later runs its Destroyer on the normal wall, and this is how the
        // tests see that the boss is coming.
        b.Remover = Host.New("NormalWallRemover", root);
        b.Remover.SetActive(false);
        var level = Host.New("BossLevel", root).With<BossLevel>(l =>
        {
            (l.WallsUntilBoss, l.ShowBossDelay, l.ZoomInDelay) = (wallsUntilBoss, 0.5f, 0.2f);
            (l.NormalWallRemover, l.BossWallParent) = (b.Remover, walls);
        });
        b.Kept = Host.New("ZigZagProp", root);
        b.Kept.With<DisableIfDifferentBoss>(d => d.Boss = Boss.ZigZag);
        b.Removed = Host.New("BlackoutProp", root);
        b.Removed.With<DisableIfDifferentBoss>(d => d.Boss = Boss.Blackout);
        b.NormalOnly = Host.New("NormalOnly", root);
        b.NormalOnly.With<DestroyIfBossLevel>();
        var texts = Host.New("Superlatives", root);
        b.BossAlert = Host.New("BossAlert", texts);
        b.BossAlert.SetActive(false);
        texts.With<SuperlativeShower>(t => (t.Texts, t.BossText) = (new[] {Host.New("Wow", texts)}, b.BossAlert));
        root.With<BossLevelEnd>(e => e.SceneLoader = root.With<SceneLoader>());
        root.With<BossGameoverListener>();
        // The jumping player's bottom, above the ball on the bat: air hits are bottom smashes.
        root.With<BottomSmashChecker>(c => c.PlayerBottom = root.transform);
        ScriptableObject.CreateInstance<IsWhackingInAir>().OnStateEnter(null, default(AnimatorStateInfo), 0);
        // Awake before the ball starts, so the boss level keeps a copy of it for the serve after the boss.
        root.SetActive(true);
        b.G = GameScene.Build();
        level.InputHandler = b.G.Input;
        b.G.Wall.TimeInMin = 0.1f;
        AddExploder(b.G.Wall.gameObject);
        // The Destroyer is attached only here because the normal wall it removes is created by
        // GameScene.Build after the level woke.
        b.Remover.With<Destroyer>(d => (d.GameObjects, d.Components) = (new[] {b.G.Wall.gameObject}, new Component[0]));
        var camera = b.G.Camera.gameObject;
        b.Camera = camera.With<Animator>();
        camera.With<CameraShake>();
        camera.With<CameraZoomV2>(z => (z.BallObj, z.ZoomInTime, z.MaxSize) = (b.G.Ball.gameObject, 0.5f, 8));
        return b;
    }

    [Fact]
    public void TheBossAppearsAfterTheExplosionAndItsDefeatLeadsBackToTheBossScreen()
    {
        var screen = BuildScreen();
        Host.Frames(1);
        screen.Enabler.EnableBossLevel();
        SceneManager.LoadScene("game_synotra");
        var b = BuildBossLevel();
        // The screen enabled the first boss of the enum order, reported as a ZigZag game. Only the
        // ZigZag prop survives, and the normal-only object is gone.
        Assert.True(Reported("ZigZag_game"));
        Assert.True(b.Kept != null);
        Assert.True(b.Removed == null);
        Assert.True(b.NormalOnly == null);

        var firstBall = b.G.Ball;
        b.SmashWall(b.G.Wall.gameObject);
        Assert.True(b.BossAlert.activeSelf);
        Assert.True(b.Remover.activeSelf);
        b.MeetBoss(Boss.ZigZag);
        Assert.True(b.Bosses[Boss.ZigZag].activeSelf);
        Assert.True(b.Camera.GetBool("shake"));
        // Meeting the boss destroyed the first ball, serves a new one held in hand, and lets input
        // presses through again.
        Assert.True(firstBall == null);
        Assert.True(b.G.Ball.Hand.activeSelf);
        Assert.True(b.G.Input.ReadPresses);
        // The new ball's serve zooms out over a second again, from the view near the player.
        Host.Tap(new Vector2(540, 400));
        b.G.Ball.transform.position = new Vector3(19, 0);
        Host.Frames(1);
        Assert.InRange(b.G.Camera.orthographicSize, 5, 5.1f);

        b.SmashWall(b.Bosses[Boss.ZigZag]);
        // Defeating ZigZag saves it, grants the ExtraLife power-up and destroys its wall. After
        // 7.5 seconds the game returns to the boss screen, which then reports ZigZag complete.
        Assert.True(DefeatedBosses.IsDefeated(Boss.ZigZag));
        Assert.Equal(1, PlayerPrefs.GetInt("ExtraLifePowerUpKey"));
        Assert.True(Reported("ZigZag_defeated"));
        Assert.True(b.Bosses[Boss.ZigZag] == null);
        EngineLoop.Run(7.5f);
        Assert.Equal("boss_challenge", SceneManager.GetActiveScene().name);
        BuildScreen();
        Host.Frames(1);
        Assert.True(Reported("boss_screen_Complete_ZigZag_False"));
    }

    [Fact]
    public void WithTwoWallsUntilTheBossOnlyTheSecondExplosionBringsIt()
    {
        BossLevel.EnableSingleBossLevel(Boss.Portals);
        var b = BuildBossLevel(2);
        // Resetting the wall's position on explosion lets the same normal wall be smashed a second
        // time.
        b.G.Wall.gameObject.With<WallResetPositionOnExplode>();
        b.SmashWall(b.G.Wall.gameObject);
        // With WallsUntilBoss 2 the first explosion neither alerts nor removes the wall; only the
        // second does.
        Assert.False(b.BossAlert.activeSelf || b.Remover.activeSelf);
        b.SmashWall(b.G.Wall.gameObject);
        Assert.True(b.BossAlert.activeSelf && b.Remover.activeSelf);
        b.MeetBoss(Boss.Portals);
        Assert.True(b.Bosses[Boss.Portals].activeSelf);
        Assert.True(b.Camera.GetBool("shake"));
        b.SmashWall(b.Bosses[Boss.Portals]);
        Assert.True(DefeatedBosses.IsDefeated(Boss.Portals));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CerberusIsSavedAsBeatenOnlyOnceItsWallIsDestroyed(bool win)
    {
        BossLevel.EnableSingleBossLevel(Boss.Cerberus);
        var b = BuildBossLevel();
        var wall = b.Bosses[Boss.Cerberus];
        var praise = Host.New("Praise", wall);
        wall.With<Cerberus>(c => (c.SuperlativeShower, c.HitSound) =
            (praise.With<SuperlativeShower>(p => (p.Texts, p.BossText) = (new[] {Host.New("Text", praise)}, praise)),
                wall.With<AudioSource>()));
        b.SmashWall(b.G.Wall.gameObject);
        b.MeetBoss(Boss.Cerberus);
        b.SmashWall(wall);
        // One smash into Cerberus only plays its hit sound; it takes four in all (1 + 3 below) to
        // destroy the wall.
        Assert.Equal(1, wall.GetComponent<Cerberus>().HitSound.PlayCount);
        if (!win)
        {
            // A miss ends the game before the wall is destroyed. Cerberus is then not saved as
            // beaten, no SuperBall power-up or defeat event is recorded, and the game does not
            // return to the boss screen.
            Host.Enter(b.G.Ball, b.G.MissZone);
            Host.Frames(40);
            Assert.True(b.G.PlayerAnimator.GetBool("missed"));
        }
        else
            for (var i = 0; i < 3; i++) b.SmashWall(wall);
        Assert.Equal(win, DefeatedBosses.IsDefeated(Boss.Cerberus));
        Assert.Equal(win ? 1 : 0, PlayerPrefs.GetInt("SuperBallPowerUpKey"));
        Assert.Equal(win ? 1 : 0, UnityEngine.Analytics.Analytics.Events.Count(e => e.Key == "Cerberus_defeated"));
        EngineLoop.Run(7.5f);
        Assert.Equal(win, SceneManager.GetActiveScene().name == "boss_challenge");
    }

    [Fact]
    public void ImpossibleModeWalksEveryBossThenSavesItsDefeatWithAllPowerUps()
    {
        BossLevel.EnableImpossibleModeBossLevel();
        var b = BuildBossLevel();
        var met = new List<string>();
        Action<GameObject> record = boss => met.Add(boss.name);
        // OnActivateBoss is static, so the handler is removed in finally. Otherwise it would keep
        // collecting names in later tests.
        BossLevel.OnActivateBoss += record;
        try
        {
            var wall = b.G.Wall.gameObject;
            foreach (var boss in AllBosses)
            {
                b.SmashWall(wall);
                // No defeat is saved until the last boss in the walk falls, then the level saves
                // the impossible-mode defeat, the AllPowerUps power-up and the imp_mode_defeated
                // event.
                Assert.False(DefeatedBosses.IsImpossibleModeDefeated());
                b.MeetBoss(boss);
                wall = b.Bosses[boss];
            }
            b.SmashWall(wall);
            Assert.Equal(AllBosses.Select(x => x.ToString()), met);
            Assert.True(DefeatedBosses.IsImpossibleModeDefeated());
            Assert.Equal(1, PlayerPrefs.GetInt("AllPowerUpsPowerUpKey"));
            Assert.True(Reported("imp_mode_defeated"));
        }
        finally
        {
            BossLevel.OnActivateBoss -= record;
        }
    }

    [Fact]
    public void AMissInABossLevelEndsTheGameWithNoScore()
    {
        BossLevel.EnableSingleBossLevel(Boss.ZigZag);
        var b = BuildBossLevel();
        var scores = new List<int>();
        // A won game is recorded as -1, so the single 0 shows one game over, not won, with score
        // 0.
        Score.GameOverAction record = (score, won) => scores.Add(won ? -1 : score);
        Score.OnGameOver += record;
        try
        {
            Host.Tap(new Vector2(540, 400));
            Host.Tap(new Vector2(540, 400));
            b.G.PutBallOnBat();
            b.G.PutBallOnBat();
            Host.Enter(b.G.Ball, b.G.MissZone);
            Host.Frames(40);
            Assert.Equal(new[] {0}, scores);
            Assert.Equal(0, PlayerPrefs.GetInt(Score.AllTimeHighScoreKey));
            Assert.True(b.G.PlayerAnimator.GetBool("missed"));
        }
        finally
        {
            Score.OnGameOver -= record;
        }
    }

    [Fact]
    public void ABossLevelIsPlayedOnceThenGamesAreNormalAgain()
    {
        BossLevel.EnableSingleBossLevel(Boss.Curves);
        Host.New("BossLevel").With<BossLevel>().gameObject.SetActive(true);
        Assert.True(Reported("Curves_game"));
        var next = Host.New("BossLevel").With<BossLevel>();
        next.gameObject.SetActive(true);
        // The second BossLevel reports a normal game and destroys itself, because a single boss
        // level is played only once.
        Assert.True(Reported("normal_game"));
        Assert.True(next == null);
    }

    [Theory]
    [InlineData("", PowerUps.Type.None, "Ready_Portals_False")]
    [InlineData("Portals ZigZag", PowerUps.Type.None, "Ready_Blackout_False")]
    [InlineData("Portals", PowerUps.Type.ExtraLife, "Locked_ZigZag_False")]
    [InlineData("all", PowerUps.Type.None, "Ready_Blackout_True")]
    [InlineData("all impossible", PowerUps.Type.AllPowerUps, "Complete_Blackout_True")]
    public void TheScreenOffersTheFirstUndefeatedBossOfTheOrder(string defeated, PowerUps.Type running, string state)
    {
        // Three games played, so only defeats and running power-ups decide the offered state.
        PlayerPrefs.SetInt("GameCountKey", 3);
        // "all" at the start saves every boss. Otherwise each boss whose name appears in the
        // string is saved, so "Portals ZigZag" saves those two.
        foreach (var boss in AllBosses.Where(b => defeated.StartsWith("all") || defeated.Contains(b.ToString())))
            DefeatedBosses.SaveBossDefeated(boss);
        if (defeated.EndsWith("impossible")) DefeatedBosses.SaveImpossibleModeDefeated();
        if (running != PowerUps.Type.None) SavePowerUp(running, 1);
        var s = BuildScreen(Boss.Portals, Boss.ZigZag, Boss.Blackout, Boss.Curves, Boss.Hungry, Boss.Flipper,
            Boss.Cerberus, Boss.Cannon);
        Host.Frames(1);
        // The state names read state, boss and impossible flag. For example, with Portals defeated
        // and ExtraLife running, ZigZag is next but locked. Only a Ready state shows the fight
        // button.
        Assert.True(Reported("boss_screen_" + state));
        Assert.Equal(state.StartsWith("Ready"), s.Fight.activeSelf);
    }

    [Theory]
    [InlineData(1, "Opens in: 2 Games")]
    [InlineData(2, "Opens in: 1 Games")]
    public void BeforeThreeGamesOnlyTheLockedButtonShowsTheGamesLeft(int games, string text)
    {
        PlayerPrefs.SetInt("GameCountKey", games);
        var s = BuildScreen();
        Host.Frames(1);
        Assert.False(s.Fight.activeSelf);
        Assert.True(s.Locked.activeSelf);
        // The count shown is 3 minus the games played: 1 game gives 2, 2 games give 1.
        Assert.Equal(text, s.OpensIn.text);
    }

    [Fact]
    public void AfterImpossibleModeTheClaimLeavesForTheSplashWithAllPowerUps()
    {
        DefeatedBosses.SaveImpossibleModeDefeated();
        // The power-up is dated 100 hours back, where the tests that need a running power-up use 1
        // hour.
        SavePowerUp(PowerUps.Type.AllPowerUps, 100);
        var s = BuildScreen();
        Host.Frames(1);
        Assert.Equal("IMPOSSIBLE MODE", s.Name.text);
        s.Axis.BossStop();
        s.Axis.ForceStop();
        // After both stops and 3.1 seconds the reward for impossible mode is reported. After the
        // claim, 3.5 seconds end in the splash scene rather than the boss screen.
        EngineLoop.Run(3.1f);
        Assert.True(Reported("boss_screen_Reward_Blackout_True"));
        s.Claim.Click();
        EngineLoop.Run(3.5f);
        Assert.Equal("splash", SceneManager.GetActiveScene().name);
    }
}
