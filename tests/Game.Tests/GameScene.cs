/*
 * Builds the game scene for tests in a fixed order. Every root is created inactive and wired field
 * by field, an optional callback may add more objects, and then all roots wake together. The
 * returned GameScene keeps references to the parts tests poke or read, so tests need not search
 * the hierarchy. After waking, the game-over summary and UI are switched off, the player's
 * idle-state behaviour is entered by hand, and one frame passes so every Start has run before the
 * caller acts. PutBallOnBat lets a test land a hit once the ball is in play.
 */
using assets.scripts;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The single-player game scene ("game_synotra") as the engine would load it: a player with its bat
/// collider, whack trigger and animator, a ball with its hand, trails and miss zone, a wall, input,
/// camera, score, missions, counters and the game-over UI.
/// </summary>
public class GameScene
{
    public Camera Camera;
    public InputHandler Input;
    public Player Player;
    public Animator PlayerAnimator;
    public BallCollideBox BatBox;
    public WhackTrigger WhackTrigger;
    public Ball Ball;
    public Animator HandAnimator;
    public GameObject[] Trails;
    public GameObject MissZone;
    public Wall Wall;
    public Score Score;
    public Text ScoreText;
    public GameOverParent GameOverParent;
    public GameObject GameOverUi;
    public Text Combos, HighScore, BestScore, TotalScore;
    public CanJump CanJump;

    public static GameScene Build(System.Action<GameScene> addBeforeActivation = null)
    {
        // Setting the active scene name first means code that reads SceneManager.GetActiveScene
        // sees the game scene.
        UnityEngine.SceneManagement.SceneManager.SetActiveSceneName("game_synotra");
        var s = new GameScene();
        var roots = new System.Collections.Generic.List<GameObject>();
        s.Camera = Host.NewMainCamera();

        var input = Host.New("Input");
        s.Input = input.With<InputHandler>();
        roots.Add(input);

        var managers = Host.New("Managers");
        managers.With<PowerUps>();
        managers.With<ExtraLifePowerUp>();
        managers.With<MissionEvents>();
        managers.With<GameCounter>();
        managers.With<TotalScoreCounter>();
        roots.Add(managers);

        s.ScoreText = Host.NewText("ScoreText");
        s.Score = s.ScoreText.gameObject.With<Score>(c => c.ScoreText = s.ScoreText);
        roots.Add(s.ScoreText.gameObject);

        var ball = Host.New("Ball", null, "ball");
        // The ball starts at x -5.5, the bat's world x (player -6 plus bat 0.5), one unit above
        // the bat.
        ball.transform.position = new Vector3(-5.5f, 0);
        ball.With<Rigidbody2D>(r => r.simulated = false);
        var ballCollider = ball.With<CircleCollider2D>(c => c.radius = 0.25f);
        ball.With<SpriteRenderer>();
        ball.With<Animator>();
        ball.With<assets.scripts.BallTopSpeed>();
        var hand = Host.New("Hand", ball);
        hand.With<SpriteRenderer>();
        s.HandAnimator = hand.With<Animator>();
        hand.With<Hand>();
        // Only the six plain trails are kept on the scene; the four red ones go only to the ball.
        s.Trails = Host.NewObjects("Trail", 6, ball);
        var redTrails = Host.NewObjects("RedTrail", 4, ball);
        var singularity = Host.New("SingularityTrail", ball);
        // Deactivated under an inactive parent, the singularity trail stays hidden when the ball
        // root wakes.
        singularity.SetActive(false);
        s.Ball = ball.With<Ball>(b =>
        {
            b.TestTrail = new GameObject[0];
            b.WhackForce = 1.2f;
            b.BumpVelocityX = 3;
            b.MaxVelocityX = 18;
            b.GravityAfterServe = 1;
            b.BallBumpSound = ball.With<AudioSource>();
            b.Trails = s.Trails;
            b.RedTrails = redTrails;
            b.SingularityTrail = singularity;
            b.BallCollider = ballCollider;
            b.Hand = hand;
            b.Reviver = Host.New("Reviver", ball).With<Reviver>();
        });
        roots.Add(ball);

        s.MissZone = Host.New("MissZone", null, "miss_zone");
        // A 30-wide trigger at y -6 lies beneath the player's y of -1.5 across the play area.
        s.MissZone.transform.position = new Vector3(0, -6);
        s.MissZone.With<BoxCollider2D>(c =>
        {
            c.isTrigger = true;
            c.size = new Vector2(30, 1);
        });
        roots.Add(s.MissZone);

        var wall = Host.New("Wall", null, "wall");
        // At x 8 moving 0.05 per frame, the wall reaches MinX 4 after 80 frames and then waits
        // TimeInMin there.
        wall.transform.position = new Vector3(8, 0);
        wall.With<Rigidbody2D>();
        wall.With<BoxCollider2D>();
        wall.With<Animator>();
        s.Wall = wall.With<Wall>(w =>
        {
            w.ForwardSpeed = 0.05f;
            w.MinX = 4;
            w.TimeInMin = 2;
            w.BossLevelSpeedIncreaseFactor = 1.5f;
        });
        roots.Add(wall);

        // GameOverUi and the summary have no parent, so they are added as roots, woken with the
        // rest and only then hidden.
        s.GameOverUi = Host.New("GameOverUi");
        var summary = Host.New("GameOver");
        s.Combos = Host.NewText("Combos", summary);
        s.HighScore = Host.NewText("HighScore", summary);
        var gameOver = summary.With<GameOver>(g =>
        {
            g.Combos = s.Combos;
            g.HighScore = s.HighScore;
        });
        var gameOverParent = Host.New("GameOverParent");
        s.BestScore = Host.NewText("BestScore", gameOverParent);
        s.BestScore.gameObject.With<GameOverBestScore>();
        s.TotalScore = Host.NewText("TotalScore", gameOverParent);
        s.TotalScore.gameObject.With<GameOverTotalScore>();
        s.GameOverParent = gameOverParent.With<GameOverParent>(g =>
        {
            g.GameOver = gameOver.gameObject;
            g.GameOverUi = s.GameOverUi;
            g.ShowUiDelay = 1;
        });
        roots.Add(gameOverParent);

        var player = Host.New("Player");
        player.transform.position = new Vector3(-6, -1.5f);
        player.With<Rigidbody2D>();
        player.With<BoxCollider2D>(c => c.size = new Vector2(0.5f, 1));
        s.PlayerAnimator = player.With<Animator>();
        player.With<SpriteRenderer>();
        player.With<PlayerSpriteReplacer>(r => r.TestPlayer = new PlayerAvatar[0]);
        var bat = Host.New("bat", player, "bat");
        // Local (0.5, 0.5) under the player at (-6, -1.5) puts the bat at world (-5.5, -1),
        // directly below the ball's start.
        bat.transform.localPosition = new Vector3(0.5f, 0.5f);
        bat.With<CircleCollider2D>(c => c.radius = 0.3f);
        s.BatBox = bat.With<BallCollideBox>(b => b.enabled = false);
        s.WhackTrigger = Host.New("WhackTrigger", player).With<WhackTrigger>(w => w.enabled = false);
        s.Player = player.With<Player>(p =>
        {
            p.InputHandler = s.Input;
            p.JumpForce = 300;
            p.BallThrowForce = 400;
            p.IsPlayerOne = true;
            p.Bat = bat;
            p.Ball = s.Ball;
            p.ServeSound = player.With<AudioSource>();
            p.JumpSound = player.With<AudioSource>();
            p.GameOverParent = s.GameOverParent;
            p.PlayerAvatar = PlayerAvatar.Ball;
            p.HandSprite = new Sprite("hand");
            p.GroundCollider2D = Host.New("Ground").With<BoxCollider2D>();
        });
        roots.Add(player);
        roots.Add(s.GameOverUi);
        roots.Add(summary);

        // Objects a test adds here wake with the scene, before any Start (as the player's first serving).
        if (addBeforeActivation != null) addBeforeActivation(s);
        // Roots wake in the order they were added, so input and the managers wake before the
        // score, ball, wall and player.
        foreach (var root in roots) root.SetActive(true);
        // Both are hidden only after waking, so each has gone through activation once.
        summary.SetActive(false);
        s.GameOverUi.SetActive(false);
        // The animator enters the player's idle state, whose behaviour lets taps jump.
        s.CanJump = ScriptableObject.CreateInstance<CanJump>();
        s.CanJump.OnStateEnter(s.PlayerAnimator, s.PlayerAnimator.GetCurrentAnimatorStateInfo(0), 0);
        // One frame lets every Start run before the test acts.
        Host.Frames(1);
        return s;
    }

    /// <summary>The ball placed on the bat for the frame that registers the hit.</summary>
    public void PutBallOnBat()
    {
        // One frame with the ball at the bat's world position registers the hit. The ball is then
        // moved to (0, 0) and 15 frames let the game react, so where the ball goes next is under
        // the test's control.
        Ball.transform.position = BatBox.transform.position;
        Host.Frames(1);
        Ball.transform.position = new Vector3(0, 0);
        Host.Frames(15);
    }
}
