/*
 * Checks the boss behaviours one at a time in the rally scene that GameScene builds. Each test
 * adds the behaviour's components, serves and hits the ball with Play and Hit, and fakes wall
 * contacts with HitWall and SmashIntoWall. It then asserts on camera, sprite, sound, time scale
 * and ball physics values. Scene prepares a wall that explodes once it is smashed from above.
 * Tests that must act before the first serve pass false and call Play themselves.
 */
using assets.scripts;
using UnityEngine;
using Xunit;

public class BossBehaviourTests
{
    public BossBehaviourTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>
    /// The game scene with a wall that reports ball hits and explodes after a smash from above; the
    /// ball is served and hit once, which brings the wall to its minimum and lets it explode.
    /// </summary>
    private static GameScene Scene(bool serve = true)
    {
        var s = GameScene.Build();
        var wall = s.Wall.gameObject;
        // MinX 9 and a zero TimeInMin let the wall count as at its minimum at once, so the first
        // smash may explode it.
        s.Wall.MinX = 9;
        s.Wall.TimeInMin = 0;
        wall.With<BallHitWall>();
        wall.With<WallExploder>(e =>
        {
            e.WallBoomPrefab = Host.New("Boom");
            e.BoomSound = wall.With<AudioSource>();
        });
        var smash = Host.New("SmashChecker");
        smash.With<BottomSmashChecker>(c => c.PlayerBottom = Host.New("PlayerBottom").transform);
        smash.SetActive(true);
        // Entering the air-whack state up front makes the later bat hits count as smashes from
        // above for BottomSmashChecker.
        ScriptableObject.CreateInstance<IsWhackingInAir>().OnStateEnter(s.PlayerAnimator, default(AnimatorStateInfo), 0);
        if (serve) Play(s);
        return s;
    }

    /// <summary>Serve, jump and a first bat hit.</summary>
    private static void Play(GameScene s)
    {
        Host.Tap(new Vector2(540, 400));
        Host.Tap(new Vector2(540, 400));
        Hit(s);
    }

    /// <summary>The ball the player serves now meets the bat: a smash from above.</summary>
    private static void Hit(GameScene s)
    {
        // One frame with the ball at the bat box is enough for the contact. The ball is then moved
        // to the origin, away from the bat, before 15 more frames let the hit's effects run.
        var ball = s.Player.Ball.transform;
        ball.position = s.BatBox.transform.position;
        Host.Frames(1);
        ball.position = Vector3.zero;
        Host.Frames(15);
    }

    private static void HitWall(Component wall, GameScene s)
    {
        // The collision is sent as a message rather than produced by physics. It carries the
        // ball's collider, so any component's object (wall, cannon, ceiling) reacts as if the
        // served ball had struck it.
        wall.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(s.Player.Ball.GetComponent<Collider2D>()));
    }

    /// <summary>A smash, then the ball enters the wall it made a trigger.</summary>
    private static void SmashIntoWall(GameScene s)
    {
        // Half a second passes before the smash, and the ball then enters the wall as a trigger,
        // which is the contact that explodes it.
        EngineLoop.Run(0.5f);
        Hit(s);
        Host.Enter(s.Wall, s.Player.Ball.gameObject);
    }

    [Fact]
    public void BlackoutAndFlipper_DarkenFadeAndTurnTheViewUntilTheBossExplodes()
    {
        var s = Scene(false);
        var camera = s.Camera.gameObject;
        var cameraAnimator = camera.With<Animator>();
        // The dark camera's cullingMask of 2 is the value the blackout is expected to copy onto
        // the scene camera.
        camera.With<BlackoutCamera>(c => c.BlackoutValues = Host.New("Dark").With<Camera>(d => d.cullingMask = 2));
        var boss = Host.New("Boss");
        boss.With<Blackout>(b =>
        {
            b.PlayerObj = s.Player.gameObject;
            b.FadeTime = 1;
        });
        boss.With<Flipper>(f => f.CameraTransform = camera.transform);
        boss.SetActive(true);
        var player = s.Player.GetComponent<SpriteRenderer>();

        var intro = boss.With<BossIntro>();
        intro.FireBossIntroDone();
        // Fifteen frames after the intro ends, the camera animator is in blackout and the scene
        // camera uses the dark mask.
        Host.Frames(15);
        Assert.True(cameraAnimator.GetBool("blackout"));
        Assert.Equal(2, s.Camera.cullingMask);
        Play(s);
        // After the serve the player sprite is part-way through a fade, and after FadeTime (1
        // second) it is fully transparent.
        Assert.InRange(player.color.a, 0.7f, 0.8f);
        EngineLoop.Run(1);
        Assert.Equal(0, player.color.a);

        // Each wall hit turns the camera by 180 degrees around z, so the angle alternates between
        // 180 and 0.
        HitWall(s.Wall, s);
        Assert.Equal(180, camera.transform.eulerAngles.z, 3);
        HitWall(s.Wall, s);
        Assert.Equal(0, camera.transform.eulerAngles.z, 3);
        HitWall(s.Wall, s); // turned again: the explosion sets it upright

        SmashIntoWall(s);
        // The explosion undoes the boss: the boom sound plays once, the player is opaque again,
        // the mask is back to -1 (every layer), and the camera animator switches to light.
        Assert.Equal(1, s.Wall.GetComponent<AudioSource>().PlayCount);
        Assert.Equal(1, player.color.a);
        Assert.Equal(-1, s.Camera.cullingMask);
        Assert.True(cameraAnimator.GetBool("light"));
        Assert.Equal(0, camera.transform.eulerAngles.z, 3);

        // A blackout that stops before its mask switch leaves the normal mask.
        intro.FireBossIntroDone();
        boss.SendMessage("StopBlackout");
        Host.Frames(15);
        Assert.Equal(-1, s.Camera.cullingMask);
    }

    [Fact]
    public void Portals_OpenWhereTheBallWillPassAndSendItToTheOtherPortal()
    {
        var s = Scene(false);
        // 1 << 8 is the mask for layer 8, the layer given to the portal zone below, so the
        // predictor looks for that zone only.
        s.Ball.gameObject.With<BallHitPredictor>(p => p.PortalLayer = 1 << 8);
        var zone = Host.New("PortalZone");
        zone.layer = 8;
        zone.transform.position = new Vector3(0, 4);
        // The zone is a 30-wide, 1-high strip at y 4, so the served ball's predicted path meets it
        // somewhere along that line.
        zone.With<BoxCollider2D>(c => c.size = new Vector2(30, 1));
        var group = Host.New("Portals");
        var top = Portal(group, 4);
        var bottom = Portal(group, -4);
        top.OtherPortal = bottom;
        bottom.OtherPortal = top;
        group.With<PortalShower>();
        group.SetActive(true);
        zone.SetActive(true);
        Host.Frames(1);

        Host.Tap(new Vector2(540, 400));
        // The tap serves the ball. The predictor then moves the whole portal group to x -5.5,
        // where the ball is expected to cross the zone, and both portals open.
        Assert.Equal(-5.5f, group.transform.position.x, 3);
        Assert.True(top.GetComponent<Animator>().GetBool("open"));
        Assert.True(bottom.GetComponent<Animator>().GetBool("open"));

        var ball = s.Ball.gameObject;
        ball.transform.position = new Vector3(-5.4f, 4);
        var velocity = s.Ball.GetComponent<Rigidbody2D>().velocity;
        // Entering the top portal at (-5.4, 4) teleports the ball to (-5.4, -4): x and velocity
        // are kept and only y becomes the other portal's.
        Host.Enter(top, ball);
        Assert.Equal(new Vector2(-5.4f, -4), (Vector2) ball.transform.position);
        Assert.Equal(velocity, s.Ball.GetComponent<Rigidbody2D>().velocity);
        // The portal the ball arrived at ignores it until the ball leaves its trigger. The first
        // entry changes nothing; after the exit message the next entry sends it back up to y 4.
        Host.Enter(bottom, ball);
        Assert.Equal(-4, ball.transform.position.y);
        bottom.gameObject.SendMessage("OnTriggerExit2D", s.Ball.BallCollider);
        Host.Enter(bottom, ball);
        Assert.Equal(4, ball.transform.position.y);
    }

    private static BallPortal Portal(GameObject group, float y)
    {
        var portal = Host.New("Portal", group);
        portal.transform.position = new Vector3(0, y);
        portal.With<BoxCollider2D>(c => c.isTrigger = true);
        portal.With<Animator>();
        portal.With<VisualPortal>();
        return portal.With<BallPortal>();
    }

    [Fact]
    public void CurvesHungryAndStickyBall_ActOnTheBallTheBossLevelServes()
    {
        // EnableSingleBossLevel is expected to make the BossLevel woken next a Hungry boss level.
        BossLevel.EnableSingleBossLevel(Boss.Hungry);
        var level = Host.New("BossLevel").With<BossLevel>(l => l.BossWallParent = Host.New("BossWall"));
        level.gameObject.SetActive(true);
        var s = Scene(false);
        level.InputHandler = s.Input;
        var boss = Host.New("Boss");
        var hungryAnimator = boss.With<Animator>();
        boss.With<CurveGravity>(c =>
        {
            c.Gravity = -2;
            c.BallSlowDownFactor = 0.5f;
        });
        boss.With<Hungry>(h =>
        {
            h.SpitDelay = 1;
            h.SpitForce = 10;
            h.ShootSound = boss.With<AudioSource>();
            h.StickSound = boss.With<AudioSource>();
        });
        boss.With<MakeSticky>(m => m.Ball = s.Ball);
        boss.SetActive(true);
        Host.Frames(1);

        // The end of the zoom-in serves a new sticky ball, so the player's ball is no longer the
        // one GameScene built.
        CameraZoomV2.FireOnZoomInDoneEvent();
        var ball = s.Player.Ball;
        Assert.NotSame(s.Ball, ball);
        Assert.True(ball.IsSticky);
        Play(s);
        var body = ball.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(10, 3);
        // The ball hears its own collision and the wall hears the hit. Hungry then swallows it:
        // velocity zero, sprite hidden, swallow set.
        ball.SendMessage("OnCollisionEnter2D", new Collision2D(s.Wall.GetComponent<Collider2D>()));
        HitWall(s.Wall, s);
        Assert.Equal(Vector2.zero, body.velocity);
        Assert.False(ball.GetComponent<SpriteRenderer>().enabled);
        Assert.True(hungryAnimator.GetBool("swallow"));
        // After SpitDelay (1 second) the ball is shown again and spat left at SpitForce 10 with no
        // vertical speed.
        EngineLoop.Run(1.1f);
        Assert.True(ball.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new Vector2(-10, 0), body.velocity);
        Assert.InRange(ball.transform.position.y, -4, 3.5f);
        Assert.True(hungryAnimator.GetBool("spit"));
        // While curving, gravityScale is CurveGravity's -2 and the maximum x speed is 9. That is
        // 18 times the 0.5 slow-down factor, and a second wall hit does not halve it again.
        Assert.Equal(-2, body.gravityScale);
        Assert.Equal(9, ball.MaxVelocityX);
        HitWall(s.Wall, s);
        Assert.Equal(9, ball.MaxVelocityX);

        Hit(s);
        // A bat hit ends the curve: gravity back to 1 and the maximum x speed back to 18.
        Assert.Equal(1, body.gravityScale);
        Assert.Equal(18, ball.MaxVelocityX);
    }

    [Fact]
    public void CerberusCannonAndCeiling_DelayedHitsAimedShotAndForceField()
    {
        var s = Scene();
        var praise = Host.New("Superlatives");
        var text = Host.New("Text", praise);
        var superlatives = praise.With<SuperlativeShower>(p =>
        {
            p.Texts = new[] {text};
            p.BossText = Host.New("BossText", praise);
        });
        var cerberus = s.Wall.gameObject.With<Cerberus>(c =>
        {
            c.SuperlativeShower = superlatives;
            c.HitSound = s.Wall.gameObject.With<AudioSource>();
        });
        praise.SetActive(true);
        Host.Frames(1);
        // Cerberus takes three smashes without exploding. Each plays its hit sound, not the wall's
        // boom, and leaves time at a quarter speed until 15 frames later.
        for (var i = 0; i < 3; i++) SmashIntoWall(s);
        Assert.Equal(3, cerberus.HitSound.PlayCount);
        Assert.Equal(0, s.Wall.GetComponent<AudioSource>().PlayCount);
        Assert.Equal(0.25f, Time.timeScale);
        Host.Frames(15);
        Assert.Equal(1, Time.timeScale);
        // The fourth smash explodes the wall and shows the praise text.
        SmashIntoWall(s);
        Assert.Equal(1, s.Wall.GetComponent<AudioSource>().PlayCount);
        Assert.True(text.activeSelf);

        var canon = Host.New("Canon");
        var arrow = Host.New("Arrow", canon);
        arrow.transform.eulerAngles = new Vector3(0, 0, 30);
        arrow.With<Animator>();
        var arrowSprite = arrow.With<SpriteRenderer>();
        var holderParent = Host.New("CanonHolder", canon);
        var holder = Host.New("Holder", holderParent);
        holder.SetActive(false);
        var shoot = canon.With<Canon>(c =>
        {
            c.CanonArrow = arrow.With<CanonArrow>(a => a.ArrowSprite = arrowSprite);
            c.CanonHolder = holderParent.With<CanonHolder>(h => h.Holder = holder);
            c.Force = 10;
            c.ShootSound = canon.With<AudioSource>();
            c.StickSound = canon.With<AudioSource>();
        });
        canon.SetActive(true);
        Host.Frames(1);
        var ball = s.Ball.transform;
        ball.position = new Vector3(3, 2);
        // A hit on the cannon moves the arrow to the ball's height (y 2), shows the arrow and
        // holder, and plays the stick sound.
        HitWall(shoot, s);
        Assert.Equal(2, arrow.transform.position.y);
        Assert.True(arrowSprite.enabled && holder.activeSelf);
        Assert.Equal(1, shoot.StickSound.PlayCount);
        // After 2.6 seconds the cannon has fired along the arrow's 30-degree angle. The velocity
        // is Force 10 split into -10·cos 30 ≈ -8.66 and -10·sin 30 = -5, and by then the ball has
        // moved from x 3 to 2.9.
        EngineLoop.Run(2.6f);
        Assert.False(arrowSprite.enabled || holder.activeSelf);
        Assert.Equal(1, shoot.ShootSound.PlayCount);
        Assert.Equal(2.9f, ball.position.x, 3);
        Assert.Equal(-10 * Mathf.Cos(30 * Mathf.Deg2Rad), s.Ball.GetComponent<Rigidbody2D>().velocity.x, 3);
        Assert.Equal(-5, s.Ball.GetComponent<Rigidbody2D>().velocity.y, 3);

        var fieldPrefab = Host.New("ForceField");
        fieldPrefab.transform.position = new Vector3(0, 6);
        fieldPrefab.With<ForceField>();
        var ceiling = Host.New("Ceiling").With<Ceiling>(c => c.ForceFieldObj = fieldPrefab);
        ceiling.gameObject.SetActive(true);
        ball.position = new Vector3(30, 5);
        // Hitting the ceiling with the ball at (30, 5) spawns a force field with its y kept from
        // the prefab's 6 and x at 7.81.
        HitWall(ceiling, s);
        var field = Object.FindObjectsOfType<ForceField>()[0];
        Assert.Equal(new Vector2(7.81f, 6), (Vector2) field.transform.position);
        field.TurnOff();
        // Unity's overloaded == reports a destroyed object as null, so this shows TurnOff
        // destroyed the field.
        Assert.True(field == null);
    }

    /// <summary>A boss level keeps only its own boss's objects, or in impossible mode only the flagged ones.</summary>
    [Theory]
    [InlineData(Boss.Portals, false, false, true)]
    [InlineData(Boss.Curves, false, false, false)]
    [InlineData(Boss.Portals, false, true, false)]
    [InlineData(Boss.Portals, true, false, false)]
    [InlineData(Boss.Curves, true, true, true)]
    public void BossLevelStart_KeepsOnlyTheObjectsOfItsBoss(Boss owner, bool forImpossible, bool impossible, bool kept)
    {
        // The level is always the Portals one. The rows vary the item's boss and flag and whether
        // impossible mode is on, and only an item whose flag matches the mode and, outside
        // impossible mode, whose boss matches survives.
        BossLevel.EnableSingleBossLevel(Boss.Portals);
        if (impossible) BossLevel.EnableImpossibleModeBossLevel();
        var objects = Host.New("Objects");
        Host.New("BossLevel", objects).With<BossLevel>(l => l.BossWallParent = objects);
        var item = Host.New("Item", objects).With<DisableIfDifferentBoss>(d =>
        {
            d.Boss = owner;
            d.IsImpossibleMode = forImpossible;
        });
        objects.SetActive(true);
        Host.Frames(1);
        // A removed item compares equal to null through Unity's == once it is destroyed.
        Assert.Equal(kept, item != null);
    }
}
