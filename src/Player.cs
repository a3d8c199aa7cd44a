/*
 * Drives one bat-wielding player through serving the ball, jumping and whacking. In two-player
 * mode it also passes turns and slides sideways as the other player rises. Start decides who
 * serves: player one in single-player, otherwise by the parity of the total score. It disables
 * body colliders so only the bat meets the served ball, and the first bat hit or first jump
 * re-enables them. In single-player, game-over events set animator triggers, and Update polls the
 * resulting state to show the game-over or win screen, or to fade to the splash scene after a
 * mission event.
 */
using System.Collections;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class Player : MonoBehaviour
{
	public delegate void PlayerJumpAction ();
	public delegate void PlayerTurnAction (bool isPlayerOne, GameObject player);
	public delegate void ServeAction ();

	public static event ServeAction OnServe;
	public static event PlayerJumpAction OnPlayerJump;
	public static event PlayerTurnAction OnPlayerServing;
	public static event System.Action OnMiss;

	/// <summary>
	/// Static mode flag shared by all players; in single-player the second player deactivates
	/// itself in Start.
	/// </summary>
	public static bool IsSinglePlayer = true;
	/// <summary>
	/// Set from the database avatar in ReplaceSprites, in single-player only.
	/// </summary>
	public static PlayerAvatar LastPlayedPlayer;

	public InputHandler InputHandler;

	public int JumpForce;
	public int BallThrowForce;

	public bool IsPlayerOne;
	public float WhackTimeSec;
	public float BatAngleRange;
	public float BatWhackForce;

	public GameObject Bat;
	public Ball Ball;
	
	public Player OtherPlayer;

	public AudioSource ServeSound;
	public AudioSource JumpSound;

	public GameOverParent GameOverParent;
	public WinScreenHandler WinScreenHandler;
	public string GroundTag;
	public PlayerAvatar PlayerAvatar;
	public Sprite HandSprite;
	public Collider2D GroundCollider2D;
    public SceneLoader SceneLoader;

    private float _xStart;
	private bool _onGround;
	private bool _isTurn;
	private bool _shouldServe;
	private bool _didJump;
	private bool _didHitBall;
    private bool _goToSplash;
	public float XMoveAway;
	public float YOtherPlayerStart;
	public float YJumpRange;
	
	private Animator _animator;
	private Rigidbody2D _rigidBody2d;

	/// <summary>
	/// State holds state-name hashes compared against the animator's current state, while Trigger
	/// holds parameter hashes, some with the same names.
	/// </summary>
	internal class State
	{
		public static readonly int Missed = Animator.StringToHash("missed");
		public static readonly int Won = Animator.StringToHash("won");
	}

	internal class Trigger
	{
		public static readonly int Jump = Animator.StringToHash("jump");
		public static readonly int JumpBat = Animator.StringToHash("jump_bat");
		public static readonly int Whack = Animator.StringToHash("whack");
		public static readonly int WhackBody = Animator.StringToHash("whack_body");
		public static readonly int WhackFinished = Animator.StringToHash("whack_finished");
		public static readonly int Missed = Animator.StringToHash("missed");
		public static readonly int Won = Animator.StringToHash("won");
		public static readonly int ThrowBallUp = Animator.StringToHash("throw_ball_up");
		public static readonly int BallNear = Animator.StringToHash("ball_near");
		public static readonly int Ground = Animator.StringToHash("ground");
		public static readonly int LiftUp = Animator.StringToHash("lift_up");
		public static readonly int LiftDown = Animator.StringToHash("lift_down");
	}

	private void Awake ()
	{
		_animator = GetComponent<Animator>();
		_rigidBody2d = GetComponent<Rigidbody2D>();
		// Horizontal anchor that MoveX interpolates from.
		_xStart = GetComponent<Transform>().position.x;
	}
	
	[UsedImplicitly]
	private void Start ()
	{
		ReplaceSprites();
		if (IsSinglePlayer && !IsPlayerOne)
		{
			gameObject.SetActive(false);
			return;
		}
		
		// In two-player mode the non-serving player ends its turn without starting the other
		// player's turn.
		if (!IsSinglePlayer && !IsPlayerServing())
		{
			_shouldServe = false;
			EndTurn(false);
		}
		else
		{
			_shouldServe = true;
			_isTurn = true;
			if (OnPlayerServing != null) OnPlayerServing(IsPlayerOne, gameObject);
			// While the serve is pending, the ball's hand object shows this player's sprite.
			Ball.Hand.GetComponent<SpriteRenderer>().sprite = HandSprite;
			Ball.Hand.SetActive(true);
			DisableNonBatBallColliders();
		}
        
        // Ignore diff collisions
	    Physics2D.IgnoreCollision(Bat.GetComponent<CircleCollider2D>(), GetComponent<BoxCollider2D>());
	    // Repeated in ResetServe, because each new ball has its own collider.
	    Physics2D.IgnoreCollision(Ball.GetComponent<Collider2D>(), GetComponent<BoxCollider2D>());
	    if (OtherPlayer != null) Physics2D.IgnoreCollision(OtherPlayer.GetComponent<Collider2D>(), GetComponent<BoxCollider2D>());
	}

	private void ResetServe(GameObject newBall)
	{
		// A new ball replaces the reference, so the collision boxes and the hand are re-pointed at
		// it; _isTurn keeps its previous value.
		this.Ball = newBall.GetComponent<Ball>();
		SetBallCollisionActive(false);
		if (OnPlayerServing != null) OnPlayerServing(IsPlayerOne, gameObject);
		Ball.Hand.GetComponent<SpriteRenderer>().sprite = HandSprite;
		Ball.Hand.SetActive(true);
		DisableNonBatBallColliders();
        
        // Ignore diff collisions
	    Physics2D.IgnoreCollision(Ball.GetComponent<Collider2D>(), GetComponent<BoxCollider2D>());
	    _shouldServe = true;
	    _didJump = false;
	    _didHitBall = false;
	}

	private void ReplaceSprites()
	{
		if (!IsSinglePlayer) return;
		var dbAvatar = PlayerSelector.GetSelectedAvatarFromDb();
		GetComponent<PlayerSpriteReplacer>().ReplaceSprites(dbAvatar);
		LastPlayedPlayer = dbAvatar;
	}

	private bool IsPlayerServing()
	{
		var score = PlayerPrefs.GetInt("player_one_score") + PlayerPrefs.GetInt("player_two_score");
		// An even total means player one serves; for example, 3 + 2 = 5 is odd, so player two
		// serves.
		return (score % 2 == 0) == IsPlayerOne;
	}
	
	[UsedImplicitly]
    private void Update()
    {
		if (!IsSinglePlayer) return;
		// Reacts to the animator states reached after HandleGameOver's triggers; _goToSplash, set
		// by any mission event, takes priority.
		if (IsState(State.Missed))
        {
	        if (_goToSplash)
	        {
		        SceneLoader.SlowFadeOutToScene("splash");
	        }
	        else
	        {
		        GameOverParent.ShowGameOver();
		        Destroy(gameObject);
	        }
        }
		else if (IsState(State.Won))
        {
	        if (_goToSplash)
	        {
		        SceneLoader.SlowFadeOutToScene("splash");	
	        }
	        else
	        {
		        WinScreenHandler.ShowWinScreen();
	        }
        }
    }

	private void MissionCompletedHandler(MissionListener missionlistener)
	{
		// Any mission event sends the end-of-game flow to the splash scene instead of the
		// game-over or win screen.
		_goToSplash = true;
	}

	[UsedImplicitly]
	private void FixedUpdate()
	{
		if (!IsSinglePlayer) MoveX();
	}

	private void MoveX()
	{
		var otherPlayerY = OtherPlayer.GetComponent<Transform>().position.y;
		// Lerp clamps, so the offset stays within 0..XMoveAway; for example, start 0, range 4 and
		// the other player at 2 give half of XMoveAway.
		var percentAway = (otherPlayerY - YOtherPlayerStart) / YJumpRange;
		var x = Mathf.Lerp(_xStart, _xStart + XMoveAway, percentAway);
		GetComponent<Transform>().position = new Vector2(x, GetComponent<Transform>().position.y);
	}

	[UsedImplicitly]
	private void OnEnable()
    {
		Score.OnGameOver += HandleGameOver;
		Ball.OnHitBat += EnableAllBallColliders;
		MissionListener.OnMissionEvent += MissionCompletedHandler;
		BossLevel.OnNewBall += ResetServe;
    }

	[UsedImplicitly]
	private void OnDisable()
	{
		Score.OnGameOver -= HandleGameOver;
		Ball.OnHitBat -= EnableAllBallColliders;
		MissionListener.OnMissionEvent -= MissionCompletedHandler;
		BossLevel.OnNewBall -= ResetServe;
	}

	public bool IsOnGround()
	{
		return GetComponent<Collider2D>().IsTouching(GroundCollider2D);
	}

	private void Serve ()
	{
		if (!_isTurn) return;
		Debug.Log(gameObject.name + "Serve()");
		_shouldServe = false;
		ServeSound.Play ();

		BallServeWithPhysics ();
		if (OnServe != null) OnServe();
	}

	private void SetBallCollisionActive(bool isActive)
	{
		// Includes inactive children, so objects hidden by DisableNonBatBallColliders are still
		// updated.
		var ballCollisions = GetComponentsInChildren<BallCollideBox>(true);
		var whackTriggers = GetComponentsInChildren<WhackTrigger>(true);
		foreach (var ballCollision in ballCollisions)
		{
			ballCollision.enabled = isActive;
			ballCollision.Ball = Ball.GetComponent<CircleCollider2D>();
		}
		foreach (var whackTrigger in whackTriggers)
		{
			whackTrigger.enabled = isActive;
		}
	}

	private void DisableNonBatBallColliders()
	{
		var ballCollisions = GetComponentsInChildren<BallCollideBox>(true);
		foreach (var ballCollision in ballCollisions)
		{
			// Only the bat keeps colliding until EnableAllBallColliders reactivates the rest on
			// the first bat hit.
			if (!ballCollision.gameObject.CompareTag("bat")) ballCollision.gameObject.SetActive(false);
		}
	}

	private void EnableAllBallColliders(int whackComboCounter, Transform ball)
	{
		// Runs once per serve, because ResetServe clears the flag.
		if (_didHitBall) return;
		_didHitBall = true;
		var ballCollisions = GetComponentsInChildren<BallCollideBox>(true);
		foreach (var ballCollision in ballCollisions)
		{
			ballCollision.gameObject.SetActive(true);
		}
	}
	
	private void BallServeWithPhysics()
	{
		Ball.GetComponent<Animator> ().enabled = false;
		var ballRigidbody2d = Ball.GetComponent<Rigidbody2D> ();
		ballRigidbody2d.simulated = true;
		// Low gravity and an unconstrained body let the thrown ball float; player two throws with
		// the opposite sign.
		ballRigidbody2d.gravityScale = 0.25f;
		ballRigidbody2d.constraints = RigidbodyConstraints2D.None;
		var throwForce = IsPlayerOne ? BallThrowForce : BallThrowForce * -1;
		ballRigidbody2d.AddForce(new Vector2(0, throwForce));
	}

    public void DropDown()
    {
        if (_rigidBody2d == null) return;
		_rigidBody2d.velocity = Vector2.zero;
    }

	public void EndTurn (bool startOtherPlayerTurn)
	{
		// Turns are not used in single-player.
		if (IsSinglePlayer) return;
		Debug.Log ("Ending Turn, Player: " + (IsPlayerOne ? "1" : "2") + "startOtherPlayerTurn: " + startOtherPlayerTurn);
		_isTurn = false;
		SetBallCollisionActive (false);
		// Passing false only ends this turn, as Start does for the player who is not serving.
		if (!startOtherPlayerTurn) return;
		OtherPlayer.StartTurn ();
	}

	private void StartTurn ()
	{
		Debug.Log ("StartTurn: " + gameObject.name);
		_isTurn = true;
		SetBallCollisionActive (true);
	}

	public void BallNear ()
	{
		if (!_isTurn) return;
		Debug.Log (gameObject.name + "BallNear()");
		_animator.SetTrigger (Trigger.BallNear);
	}

	public void Whack ()
	{
		if (!_isTurn) return;
		Debug.Log (gameObject.name + "Whack()");
		_animator.SetTrigger (Trigger.Whack);
		_animator.SetTrigger (Trigger.WhackBody);
	}

	public void Jump ()
	{
		if (!_isTurn) return;
		// While a serve is pending, the first tap serves instead of jumping.
		if (_shouldServe)
		{
			Serve ();
			return;
		}
		
		// The first real jump after a serve switches the ball collision boxes and whack triggers
		// on.
		if (!_didJump)
		{
			SetBallCollisionActive (true);
			_didJump = true;
		}
		Debug.Log (gameObject.name + "Jump()");
		_rigidBody2d.AddForce (new Vector2 (0, JumpForce));
		JumpSound.Play ();
		_onGround = false;
		if (OnPlayerJump != null) OnPlayerJump();
		_animator.SetTrigger (Trigger.Jump);
		_animator.SetTrigger (Trigger.JumpBat);
	}

	private void HandleGameOver(int finalscore, bool didWin)
	{
		if (!IsSinglePlayer) return;
		if (didWin)
		{
			_animator.SetTrigger(Trigger.Won);
		}
		else
		{
            if (OnMiss != null) OnMiss();
			_animator.SetTrigger(Trigger.Missed);
		}
	}

	private int CurrState(){
		// Short-name hash of layer 0's current state, which matches the hashes in State.
		return  _animator.GetCurrentAnimatorStateInfo(0).shortNameHash;
	}

	private bool IsState(int state)
	{
		return CurrState() == state;
	}

	public IEnumerator CheckGround(IsJumping isJumping)
	{
		// Measured in scaled seconds, so the delay stretches when pausing lowers the time scale.
		yield return new WaitForSeconds(0.2f);
		isJumping.CheckGround = true;
	}
}
