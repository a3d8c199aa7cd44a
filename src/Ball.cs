/*
 * Runs one ball's physics and looks, and reports what happens to it through static events. A
 * serve, a bat contact or a revive goes through HitBat, which sets gravity and a new velocity,
 * raises the combo counter and fires the hit events. Then HandleCollisionTrailsAndSounds swaps the
 * visible trail, choosing between the combo trail, a one-shot red trail armed by TriggerRedTrail,
 * and a singularity trail armed by ShowSingularityTrailIfSuperBall. Entering the miss zone either
 * starts the Reviver flow or calls BallMiss, and BallRevive or BallMiss later finish it.
 * FixedUpdate keeps the vertical speed within a fixed cap.
 */
using System;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

public class Ball : MonoBehaviour
{
    public delegate void MissedAction();
    public delegate void WhackHandler(int whackComboCounter, Transform ball);
    public delegate void AfterHitBatEvents(int whackComboCounter, Transform ball);
    public delegate void BallStartAction(SpriteRenderer spriteRenderer);

    public static event Action OnVelocityChange;
    public static event MissedAction OnMiss;
    public static event WhackHandler OnHitBat;
    public static event AfterHitBatEvents OnAfterHitBatEvents;
    public static event BallStartAction OnBallStart;
    public static event Action<GameObject> OnBallAfterStart;
    public static event Action OnSingularityTrail;

    public bool DisableTrails;
    public float TestSpeed;
    public GameObject[] TestTrail;
    public float WhackForce;
    public float BumpVelocityX;
    public float MaxVelocityX;
    public float GravityAfterServe;
    public AudioSource BallBumpSound;
    public GameObject[] Trails;
    public GameObject[] RedTrails;
    public Collider2D BallCollider;
    public GameObject Hand;
    public Reviver Reviver;
    public bool IsSticky;
    public GameObject SingularityTrail;

    private Rigidbody2D _rigidbody2D;
    private bool _allowCollision = true;
    private float _trailVelocity;
    private bool _didTouchBat;
    /// <summary>
    /// Rises by one on each HitBat and drives GetNextTrail; no code here resets it, so it counts
    /// hits over the ball's lifetime.
    /// </summary>
    private int _whackComboCounter;
    private int _prevTrail;
    private BallTopSpeed _ballTopSpeed;
    private Vector2 _debugVelocity;

    /// <summary>
    /// Set by TriggerRedTrail and cleared by the next trail change, so a red trail shows for
    /// exactly one hit.
    /// </summary>
    private bool _isRedTrail;
    private bool _isSingularityTrail;
    /// <summary>
    /// Index into RedTrails, from 0 to 3; RedTrails needs at least four entries.
    /// </summary>
    private int _redTrailNum;

    [UsedImplicitly]
    private void OnEnable()
    {
        Player.OnPlayerServing += PlayerServingHandler;
        Reviver.OnGiveUp += BallMiss;
        ReviveCountdown.OnReviveCountdownFinished += BallRevive;
        BottomSmashCombo.OnBottomSmashCombo += TriggerRedTrail;
        WallExploder.OnPrepareToExplode += ShowSingularityTrailIfSuperBall;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        Player.OnPlayerServing -= PlayerServingHandler;
        Reviver.OnGiveUp -= BallMiss;
        ReviveCountdown.OnReviveCountdownFinished -= BallRevive;
        BottomSmashCombo.OnBottomSmashCombo -= TriggerRedTrail;
        WallExploder.OnPrepareToExplode -= ShowSingularityTrailIfSuperBall;
    }

    [UsedImplicitly]
    private void Awake()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        _ballTopSpeed = GetComponent<BallTopSpeed>();
    }

    void FixedUpdate()
    {
        ClampVelocityY();
    }

    private void ClampVelocityY()
    {
        // Caps the vertical speed at magnitude 25 and keeps its sign; for example vY = -30 becomes
        // -25 and vY = 12 is left alone.
        Vector2 v = _rigidbody2D.velocity;
        float vY = v.y;
        float sign = Mathf.Sign(vY);

        if (Mathf.Abs(vY) < 25)
            return;

        _rigidbody2D.velocity = new Vector2(v.x, sign * 25);
    }

    [UsedImplicitly]
    private void Start()
    {
        if (OnBallStart != null)
            OnBallStart(GetComponent<SpriteRenderer>());

        _rigidbody2D.AddForce(Vector2.right * TestSpeed, ForceMode2D.Force);

        if (TestTrail.Length == 1)
        {
            Debug.LogError("TestTrail activated! Delete array before build!");
            TestTrail[0].SetActive(true);
        }

        if (OnBallAfterStart != null)
            OnBallAfterStart(gameObject);
    }

    private void PlayerServingHandler(bool isPlayerOneTurn, GameObject player)
    {
        if (isPlayerOneTurn)
            return;

        // Only player two's serve moves the ball to y 0.5 and flips the sign of its gravity, so
        // each such serve reverses which way it falls.
        transform.position = new Vector2(transform.position.x, 0.5f);
        _rigidbody2D.gravityScale *= -1;
    }

    [UsedImplicitly]
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // In single player with a Reviver, the ball stops after 0.5 s while the Reviver decides;
        // it later ends in BallRevive or, through OnGiveUp, in BallMiss.
        if (coll.gameObject.CompareTag("miss_zone"))
            if (Player.IsSinglePlayer && Reviver != null)
            {
                Invoke("Freeze", 0.5f);
                Reviver.CheckRevive();
            }
            else
                BallMiss();
    }

    private void BallMiss()
    {
        // The collider goes off first so nothing else hits the ball. If OnMiss has no listeners
        // the method returns here and the ball is never deactivated.
        BallCollider.enabled = false;

        if (OnMiss == null)
            return;
        OnMiss();
        Debug.Log("ball/miss");

        Invoke("DestorySelf", 0.5f);
    }

    private void BallRevive()
    {
        // Going kinematic for the teleport keeps physics from acting during the jump to local
        // (-5.5, 3). HitBat(null) then launches the ball with no vertical speed.
        GetComponent<Rigidbody2D>().isKinematic = true;
        transform.localPosition = new Vector3(-5.5f, 3, transform.localPosition.z);
        GetComponent<Rigidbody2D>().isKinematic = false;
        HitBat(null);
    }

    private void Freeze()
    {
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        _rigidbody2D.gravityScale = 0;
    }

    public void CollideWithBat(Player player)
    {
        // Multiplayer hands the turn over after every hit. OnVelocityChange is raised here and not
        // in HitBat, so a revive does not raise it.
        player.DropDown();
        HitBat(player);

        if (!Player.IsSinglePlayer)
            player.EndTurn(true);

        if (OnVelocityChange != null)
            OnVelocityChange();
    }

    private void HitBat(Player player)
    {
        // Gravity changes from the serve value to GravityAfterServe on every hit.
        _rigidbody2D.gravityScale = GravityAfterServe;

        SetTrajectoryAndVelocity(player);

        _whackComboCounter++;

        if (OnHitBat != null)
        {
            OnHitBat(_whackComboCounter, transform);

            // OnAfterHitBatEvents fires only when OnHitBat has listeners, and always after them.
            if (OnAfterHitBatEvents != null)
                OnAfterHitBatEvents(_whackComboCounter, transform);
        }

        HandleCollisionTrailsAndSounds();
        BallBumpSound.Play();
    }

    private void SetTrajectoryAndVelocity(Player player)
    {
        // The angle value is used directly as the vertical speed. With no player, as in a revive,
        // the ball leaves level.
        float angle = player == null ? 0 : CalcSemiRandomAngle(player);
        float velocityX = CalcVelocityX();

        _rigidbody2D.velocity = new Vector2(velocityX, angle);
        _debugVelocity = _rigidbody2D.velocity;
    }

    public void SetVelocity(Vector2 velocity)
    {
        _rigidbody2D.velocity = velocity;
        _debugVelocity = _rigidbody2D.velocity;

        if (OnVelocityChange != null)
            OnVelocityChange();
    }

    private float CalcVelocityX()
    {
        // A horizontal speed at or below BumpVelocityX is replaced by -BumpVelocityX, so a slow
        // ball always leaves to the right. Example: vx = -3, BumpVelocityX 5, WhackForce 2,
        // MaxVelocityX 20 gives -5, then 10. With vx = -12 the result is 24, which is clamped to
        // 20.
        var velocity = Math.Abs(_rigidbody2D.velocity.x) > BumpVelocityX ? _rigidbody2D.velocity.x : BumpVelocityX*-1;
        // Both directions are held to the maximum and the top speed.
        var clampedVelocity = Mathf.Clamp(velocity*-1*WhackForce, -MaxVelocityX, MaxVelocityX);

        if (_ballTopSpeed != null)
            clampedVelocity = Mathf.Clamp(clampedVelocity, -_ballTopSpeed.GetTopSpeed(), _ballTopSpeed.GetTopSpeed());

        return clampedVelocity;
    }

    private void TriggerRedTrail(int combo)
    {
        _isRedTrail = true;
        RedTrails[_redTrailNum].SetActive(false);

        // Combo 1, 2 and 3 map to red trails 0, 1 and 2. Any other value, including 0 or 5, maps
        // to 3.
        switch (combo)
        {
            case 1:
            {
                _redTrailNum = 0;
                break;
            }
            case 2:
            {
                _redTrailNum = 1;
                break;
            }
            case 3:
            {
                _redTrailNum = 2;
                break;
            }
            default:
            {
                _redTrailNum = 3;
                break;
            }
        }
    }

    private void ShowSingularityTrailIfSuperBall()
    {
        if (!PowerUps.Instance.IsPowerUpActive(PowerUps.Type.SuperBall))
            return;
        
        // This runs only with the SuperBall power-up. It hides the current trails and shows the
        // singularity trail, and the flag makes the next hit leave that trail in place.
        Trails[_prevTrail].SetActive(false);
        RedTrails[_redTrailNum].SetActive(false);
        SingularityTrail.SetActive(true);
        _isSingularityTrail = true;

        if (OnSingularityTrail != null)
            OnSingularityTrail();
    }

    private void HandleCollisionTrailsAndSounds()
    {
        // With exactly one TestTrail entry, that trail is toggled off and on at each hit and the
        // normal trails are skipped.
        if (TestTrail.Length == 1)
        {
            TestTrail[0].SetActive(false);
            TestTrail[0].SetActive(true);
            return;
        }

        if (DisableTrails)
            return;

        // The first hit after a singularity trail only clears the flag. The singularity trail
        // stays visible until the following hit hides it.
        if (_isSingularityTrail)
        {
            _isSingularityTrail = false;
            return;
        }

        Trails[_prevTrail].SetActive(false);
        RedTrails[_redTrailNum].SetActive(false);
        SingularityTrail.SetActive(false);

        if (_isRedTrail)
        {
            RedTrails[_redTrailNum].SetActive(true);
            _isRedTrail = false;
        }
        else
        {
            _prevTrail = GetNextTrail();
            Trails[_prevTrail].SetActive(true);
        }
    }

    private int GetNextTrail()
    {
        // Combo 1 to 5 selects trails 0 to 4. Past 5, Random.Range(0, 3) yields 0, 1 or 2, so with
        // 8 trails the index is 7, 6 or 5.
        int nextTrail = _whackComboCounter - 1;

        if (_whackComboCounter > 5)
            nextTrail = Trails.Length - 1 - Random.Range(0, 3);

        Debug.Log("NextTrail: " + nextTrail);
        return nextTrail;
    }

    [UsedImplicitly]
    private void DestorySelf()
    {
        gameObject.SetActive(false);
    }

    [UsedImplicitly]
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // A sticky ball stops dead on a wall. Any other contact plays the bump sound and tells
        // listeners, such as the hit predictor, that the velocity changed.
        if (IsSticky && coll.gameObject.CompareTag("wall"))
            Freeze();
        else
        {
            BallBumpSound.Play();

            if (OnVelocityChange != null)
                OnVelocityChange();
        }
    }

    private static float CalcSemiRandomAngle(Player player)
    {
        // The sign comes from the player's vertical motion (-1, 0 or 1). A resting player below y
        // -0.2 gives 2. Otherwise Random.Range(-1, 1) gives -1 or 0.
        var velocitySign = Math.Sign(player.GetComponent<Rigidbody2D>().velocity.y);

        float sign = velocitySign != 0 ? velocitySign
            : player.GetComponent<Transform>().position.y < -0.2 ? 2 : Math.Sign(Random.Range(-1, 1));

        // Only sign 2 takes the first branch, giving 2, 4, 6 or 8. Otherwise the result is 0 to 4
        // times the sign, for example 0 to -4 when the player moves down.
        var angle = sign > 1 ? Random.Range(1, 5)*sign : Random.Range(0, 5)*sign;
        return angle;
    }
}
