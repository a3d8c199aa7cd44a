/*
 * Checks that a power-up saved in PlayerPrefs is restored at startup and drives the screen's
 * label, material, badge, countdown and menu balls. The save is a flag key plus a start time in
 * DateTime.ToBinary text. Each test saves state, calls Build, then advances frames or the engine
 * loop before asserting.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Type = PowerUps.Type;

public class PowerUpTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so the engine loop is reset before each one.
    /// </summary>
    public PowerUpTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// Holds every enum value in declaration order; Build makes one text, material and ball per
    /// entry, so all three lists follow this order.
    /// </summary>
    private static readonly Type[] Types = (Type[]) Enum.GetValues(typeof(Type));

    /// <summary>A screen showing the active power-up: label, material, badge, countdown and menu balls.</summary>
    private class Shown
    {
        public Text Label, Countdown;
        public MeshRenderer Mesh;
        public Image Badge;
        public PowerUpBall3D[] Balls;

        /// <summary>
        /// A ball counts only if its object is active and its activator is enabled; the activator
        /// is searched including inactive children. Build creates every activator disabled, so a
        /// ball shows here only once something enables it.
        /// </summary>
        public Type[] ShownBalls()
        {
            return Balls.Where(b => b.gameObject.activeSelf &&
                                    b.GetComponentInChildren<MoveBallToPlaceAndShowAfterMenuIn>(true).enabled)
                .Select(b => b.PowerUpType).ToArray();
        }
    }

    /// <summary>
    /// Everything hangs under the Screen root, which is activated only at the end, after every
    /// component has its fields set.
    /// </summary>
    private static Shown Build()
    {
        var s = new Shown();
        var root = Host.New("Screen");
        root.With<PowerUps>();
        s.Label = Host.NewText("Label", root);
        // Each label text is the type name plus "!"; for example, SuperBall gives "SuperBall!",
        // which the asserts compare against.
        s.Label.gameObject.With<PowerUpTextSelector>(t => t.PowerUpTexts =
            Types.Select(p => new PowerUpTextSelector.PowerUpText {PowerUp = p, Text = p + "!"}).ToArray());
        var mesh = Host.New("Mesh", root);
        s.Mesh = mesh.With<MeshRenderer>();
        mesh.With<PowerupMaterialSelector>(m => m.PowerUpMaterials = Types.Select(p =>
            new PowerupMaterialSelector.PowerUpMaterial {PowerUp = p, Material = new Material(p.ToString())}).ToArray());
        // The badge starts disabled; the tests expect it enabled exactly when a type other than
        // None is restored.
        s.Badge = Host.New("X2", root).With<Image>(i => i.enabled = false);
        s.Badge.gameObject.With<ShowIfScoreX2>();
        s.Countdown = Host.NewText("Countdown", root);
        // The countdown leaves through the root's SceneLoader once it reaches zero.
        s.Countdown.gameObject.With<PowerUpCountdown>(c => (c.Prefix, c.SceneLoader) = ("Ends in ", root.With<SceneLoader>()));
        var menu = Host.New("Menu");
        menu.With<ShrinkCanvasUntilFullyVisible>();
        menu.With<MenuInAnimationDone>();
        s.Balls = Types.Select(p =>
        {
            var ball = Host.New(p + "Ball", root);
            Host.New("Activator", ball).With<MoveBallToPlaceAndShowAfterMenuIn>(a => (a.Menu, a.enabled) = (menu, false));
            return ball.With<PowerUpBall3D>(b => (b.PowerUpType, b.IsDefaultBall) = (p, p == Type.None));
        }).ToArray();
        root.SetActive(true);
        return s;
    }

    /// <summary>
    /// Backdates the start by hoursAgo; for example, 23 leaves one hour of a 24-hour power-up,
    /// while 25 leaves it expired.
    /// </summary>
    private static void SavePowerUp(Type type, double hoursAgo)
    {
        PlayerPrefs.SetInt(type + "PowerUpKey", 1);
        PlayerPrefs.SetString(type + "PowerUpDateKey", DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
    }

    [Fact]
    public void ADefeatedBossPowerUpIsRestoredAtTheNextStartAndShown()
    {
        var game = Host.New("Managers");
        game.With<PowerUps>();
        game.SetActive(true);
        // A saved Cerberus defeat followed by loading the splash scene is expected to grant
        // SuperBall.
        DefeatedBosses.SaveBossDefeated(Boss.Cerberus);
        SceneManager.LoadScene("splash");

        var s = Build();
        Host.Frames(1);
        Assert.Equal("SuperBall!", s.Label.text);
        Assert.Equal("SuperBall", s.Mesh.material.name);
        Assert.Equal(new[] {Type.SuperBall}, s.ShownBalls());
        Assert.False(s.Badge.enabled);
        var first = s.Countdown.text;
        // Just under 24 hours remain, so the text reads 23:59:5x; two loop seconds later it still
        // does, but the text must have changed.
        Assert.StartsWith("Ends in 23:59:5", first);
        EngineLoop.Run(2);
        Assert.StartsWith("Ends in 23:59:5", s.Countdown.text);
        Assert.NotEqual(first, s.Countdown.text);
    }

    [Theory]
    [InlineData(Type.ScoreX2, 23, Type.ScoreX2)]
    [InlineData(Type.ScoreX2, 25, Type.None)]
    [InlineData(Type.AllPowerUps, 500, Type.AllPowerUps)]
    public void APowerUpLastsADayAndAllPowerUpsNeverEnd(Type saved, double hoursAgo, Type restored)
    {
        SavePowerUp(saved, hoursAgo);
        var s = Build();
        Host.Frames(1);
        Assert.Equal(restored + "!", s.Label.text);
        // An expired power-up is expected to have its flag key cleared to 0.
        Assert.Equal(restored == saved ? 1 : 0, PlayerPrefs.GetInt(saved + "PowerUpKey"));
        Assert.Equal(restored != Type.None, s.Badge.enabled);
    }

    [Theory]
    [InlineData(2, Type.SuperBall)]
    [InlineData(25, Type.ScoreX2)]
    public void OfSeveralSavedPowerUpsTheFirstDeclaredUnexpiredIsRestored(double superBallHoursAgo, Type restored)
    {
        // ScoreX2 at one hour is live in both cases; SuperBall is expected to win at 2 hours but
        // is expired at 25, which leaves ScoreX2.
        SavePowerUp(Type.ScoreX2, 1);
        SavePowerUp(Type.SuperBall, superBallHoursAgo);
        var s = Build();
        Host.Frames(1);
        Assert.Equal(restored + "!", s.Label.text);
    }

    [Fact]
    public void TheCountdownLeavesForTheSplashAtZero()
    {
        // 3 / 3600 hours is three seconds, so the power-up is about three seconds from ending;
        // five loop seconds later the scene must have left boss_challenge for splash.
        SavePowerUp(Type.ExtraLife, 24 - 3 / 3600.0);
        SceneManager.SetActiveSceneName("boss_challenge");
        var s = Build();
        Host.Frames(1);
        Assert.Equal("Ends in 00:00:01", s.Countdown.text);
        EngineLoop.Run(5);
        Assert.Equal("splash", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(Type.SuperBall, true)]
    [InlineData(Type.ScoreX2, false)]
    public void OnlyASuperBallExplodesTheWallOnAGroundWhack(Type running, bool explodes)
    {
        SavePowerUp(running, 1);
        var g = GameScene.Build();
        var wall = g.Wall.gameObject;
        var exploder = wall.With<WallExploder>(x => (x.WallBoomPrefab, x.BoomSound) = (Host.New("Boom"), wall.With<AudioSource>()));
        g.Wall.TimeInMin = 0.1f;
        ScriptableObject.CreateInstance<IsWhackingOnGround>().OnStateEnter(g.PlayerAnimator, default(AnimatorStateInfo), 0);
        // The first tap serves and the second jumps, before the ball is hit twice.
        Host.Tap(new Vector2(540, 400));
        Host.Tap(new Vector2(540, 400));
        g.PutBallOnBat();
        EngineLoop.Run(2);
        g.PutBallOnBat();
        // Only SuperBall should show the singularity trail after the second hit.
        Assert.Equal(explodes, g.Ball.SingularityTrail.activeSelf);
        // Physics sends the trigger message only when the wall has turned into a trigger.
        if (wall.GetComponent<Collider2D>().isTrigger) Host.Enter(exploder, g.Ball.gameObject);
        Assert.Equal(explodes ? 1 : 0, exploder.BoomSound.PlayCount);
    }
}
