// The host's part for one single-player round of the game scene ("game_synotra"): it builds the
// objects the scene holds, as the engine would, plays the round through EngineLoop and prints what a
// player would see. PlayerPrefs are saved to a file, so a second run shows the best score kept.
using System;
using System.IO;
using assets.scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The real console writer, captured before Console.Out is redirected; the host prints through
    /// it, so only the game's own output is dropped.
    /// </summary>
    private static TextWriter _out;

    public static void Main(string[] args)
    {
        // The game's own log lines go nowhere; the host prints what shows on screen.
        _out = Console.Out;
        Console.SetOut(TextWriter.Null);
        // The first argument names the prefs file, else prefs.json; GetFullPath makes it absolute,
        // so the last line shows a full path.
        PlayerPrefs.FilePath = Path.GetFullPath(args.Length > 0 ? args[0] : "prefs.json");
        SceneManager.SetActiveSceneName("game_synotra");

        // Roots made by New start inactive, so every field set below is in place before any Awake
        // or OnEnable runs in the activation loop.
        var camera = New("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        var input = New("Input").AddComponent<InputHandler>();
        var managers = New("Managers");
        managers.AddComponent<PowerUps>();
        managers.AddComponent<MissionEvents>();
        managers.AddComponent<GameCounter>();
        managers.AddComponent<TotalScoreCounter>();
        var scoreText = New("Score").AddComponent<Text>();
        scoreText.gameObject.AddComponent<Score>().ScoreText = scoreText;

        var ball = New("Ball", null, "ball");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<Animator>();
        // Children made by New keep their own active flag, so Hand wakes together with Ball.
        var hand = New("Hand", ball);
        hand.AddComponent<SpriteRenderer>();
        hand.AddComponent<Animator>();
        hand.AddComponent<Hand>();
        var ballScript = ball.AddComponent<Ball>();
        ballScript.TestTrail = new GameObject[0];
        ballScript.WhackForce = 1.2f;
        ballScript.BumpVelocityX = 3;
        ballScript.MaxVelocityX = 18;
        ballScript.GravityAfterServe = 1;
        ballScript.BallBumpSound = ball.AddComponent<AudioSource>();
        // Children switches each trail off, so the trails stay inactive after Ball activates:
        // ActivateTree skips children whose own flag is off.
        ballScript.Trails = Children("Trail", 6, ball);
        ballScript.RedTrails = Children("RedTrail", 4, ball);
        ballScript.SingularityTrail = Children("Singularity", 1, ball)[0];
        ballScript.BallCollider = ball.AddComponent<CircleCollider2D>();
        ballScript.Hand = hand;
        var missZone = New("MissZone", null, "miss_zone");
        missZone.transform.position = new Vector3(0, -6);
        var missCollider = missZone.AddComponent<BoxCollider2D>();
        // No overlap is ever simulated; the host sends OnTriggerEnter2D to Ball itself, with this
        // collider as the argument.
        missCollider.isTrigger = true;

        var wall = New("Wall", null, "wall");
        wall.transform.position = new Vector3(8, 0);
        wall.AddComponent<Rigidbody2D>();
        wall.AddComponent<Animator>();
        var wallScript = wall.AddComponent<Wall>();
        wallScript.ForwardSpeed = 0.05f;
        wallScript.MinX = 4;
        wallScript.TimeInMin = 2;

        // GameOverUi and GameOver are left out of the activation loop, and the host never
        // activates them, so they stay inactive until something else does.
        var gameOverUi = New("GameOverUi");
        var summary = New("GameOver");
        var gameOver = summary.AddComponent<GameOver>();
        gameOver.Combos = Label("Combos", summary, "Longest combo: ");
        gameOver.HighScore = Label("HighScore", summary, "High score: ");
        var gameOverParentObject = New("GameOverParent");
        var bestScore = Label("BestScore", gameOverParentObject, "");
        bestScore.gameObject.AddComponent<GameOverBestScore>();
        var totalScore = Label("TotalScore", gameOverParentObject, "");
        totalScore.gameObject.AddComponent<GameOverTotalScore>();
        var gameOverParent = gameOverParentObject.AddComponent<GameOverParent>();
        gameOverParent.GameOver = summary;
        gameOverParent.GameOverUi = gameOverUi;
        gameOverParent.ShowUiDelay = 1;

        var playerObject = New("Player");
        playerObject.transform.position = new Vector3(-6, -1.5f);
        playerObject.AddComponent<Rigidbody2D>();
        playerObject.AddComponent<BoxCollider2D>();
        var animator = playerObject.AddComponent<Animator>();
        playerObject.AddComponent<PlayerSpriteReplacer>().TestPlayer = new PlayerAvatar[0];
        var bat = New("bat", playerObject, "bat");
        bat.transform.localPosition = new Vector3(0.5f, 0.5f);
        bat.AddComponent<CircleCollider2D>();
        // Disabled while the root is still inactive, so activation gives these components Awake
        // but no OnEnable.
        bat.AddComponent<BallCollideBox>().enabled = false;
        New("WhackTrigger", playerObject).AddComponent<WhackTrigger>().enabled = false;
        var player = playerObject.AddComponent<Player>();
        player.InputHandler = input;
        player.JumpForce = 300;
        player.BallThrowForce = 400;
        player.IsPlayerOne = true;
        player.Bat = bat;
        player.Ball = ballScript;
        player.ServeSound = playerObject.AddComponent<AudioSource>();
        player.JumpSound = playerObject.AddComponent<AudioSource>();
        player.GameOverParent = gameOverParent;
        player.PlayerAvatar = PlayerAvatar.Ball;
        player.HandSprite = new Sprite("hand");

        // For each root in this order, each enabled behaviour down its active children gets Awake
        // and then OnEnable; Start waits for the first frame.
        foreach (var root in new[] {camera, input.gameObject, managers, scoreText.gameObject, ball, missZone, wall,
                     gameOverParentObject, playerObject})
            root.SetActive(true);
        // The player's idle state lets taps jump; the host plays the animator controller's part.
        ScriptableObject.CreateInstance<CanJump>().OnStateEnter(animator, animator.GetCurrentAnimatorStateInfo(0), 0);
        EngineLoop.Frame(1 / 60f);

        // The handler prints the score text as it stands when the event fires, together with the
        // combo value passed in.
        Ball.OnHitBat += (combo, b) => _out.WriteLine("Hit! score " + scoreText.text + ", combo x" + combo);
        Tap();
        _out.WriteLine("Serve: the ball is thrown up");
        Tap();
        _out.WriteLine("Jump");
        // The ball sits on the bat for one frame, then at the origin for 0.3 s: Run steps t by
        // 1/60 while t < 0.3 - 1e-5, which gives 18 frames.
        for (var hit = 0; hit < 4; hit++)
        {
            ball.transform.position = bat.transform.position;
            EngineLoop.Frame(1 / 60f);
            ball.transform.position = Vector3.zero;
            EngineLoop.Run(0.3f);
        }
        // Runs OnTriggerEnter2D on every MonoBehaviour of Ball within one Dispatch, so objects it
        // destroys go only when the message ends.
        ball.SendMessage("OnTriggerEnter2D", missCollider);
        _out.WriteLine("Missed!");
        EngineLoop.Run(0.5f);
        // Frames run one at a time until GameOverUi becomes active; the host itself never
        // activates it.
        while (!gameOverUi.activeSelf)
        {
            // With no controller to make the transition, the host plays the missed state from its
            // start whenever the missed parameter is set.
            if (player != null && animator.GetBool("missed")) animator.Play("missed", 0, 0);
            EngineLoop.Frame(1 / 60f);
        }
        _out.WriteLine("GAME OVER");
        _out.WriteLine(gameOver.Combos.text);
        _out.WriteLine(gameOver.HighScore.text);
        _out.WriteLine(bestScore.text);
        _out.WriteLine(totalScore.text);
        _out.WriteLine("Records kept in " + PlayerPrefs.FilePath);
    }

    /// <summary>
    /// Roots start inactive; a child keeps its local position under the parent and its own active
    /// flag.
    /// </summary>
    private static GameObject New(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) {tag = tag};
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// A count of 6 with the name Trail gives Trail0 to Trail5, each set inactive.
    /// </summary>
    private static GameObject[] Children(string name, int count, GameObject parent)
    {
        var children = new GameObject[count];
        for (var i = 0; i < count; i++)
        {
            children[i] = New(name + i, parent);
            children[i].SetActive(false);
        }
        return children;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        var label = New(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A finger on the screen for a frame, then lifted.</summary>
    private static void Tap()
    {
        // A touch at (540, 400) lasts one frame; SetTouches with no arguments then clears it for
        // the next frame.
        UnityEngine.Input.SetTouch(new Vector2(540, 400), TouchPhase.Began);
        EngineLoop.Frame(1 / 60f);
        UnityEngine.Input.SetTouches();
        EngineLoop.Frame(1 / 60f);
    }
}
