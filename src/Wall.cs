/*
 * Moves the wall toward MinX once the ball hits a bat, a fixed step per physics tick; freeze and
 * unfreeze events pause and resume it. On reaching MinX it halts, raises its own difficulty, and
 * after TimeInMin seconds sets the animator's allow_explode trigger and raises OnEnableExploder. A
 * boss-level start multiplies its speed.
 */
using System.Collections;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class Wall : MonoBehaviour
{
    public float ForwardSpeed;
    public float MinX;
    public float TimeInMin;
    public float BossLevelSpeedIncreaseFactor;

    public delegate void EnableExploder();

    public static event EnableExploder OnEnableExploder;

    public float MaxX { get; private set; }

    private Vector2 _force;
    private bool _goingBack;
    private bool _shouldMove;

    [UsedImplicitly]
    void OnEnable()
    {
        Ball.OnHitBat += StartMoving;
        WallFreeze.OnFreezeWall += StopMoving;
        WallFreeze.OnUnfreezeWall += ContinueMoving;
        BossLevel.OnBossLevelStart += IncreaseWallSpeedForBossLevel;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        Ball.OnHitBat -= StartMoving;
        WallFreeze.OnFreezeWall -= StopMoving;
        WallFreeze.OnUnfreezeWall -= ContinueMoving;
        BossLevel.OnBossLevelStart -= IncreaseWallSpeedForBossLevel;
    }

    private void Start ()
    {
        // The starting x is recorded as MaxX, the edge at which forward motion is restored.
        MaxX = transform.position.x;
        _force = new Vector2(ForwardSpeed, 0);
	}

    private void StartMoving(int whackComboCounter, Transform ball)
    {
        _shouldMove = true;
    }

    private void StopMoving()
    {
        _shouldMove = false;
    }

    private void ContinueMoving()
    {
        _shouldMove = true;
    }

    private void FixedUpdate()
    {
        if (_shouldMove == false)
        {
            return;
        }

        SwitchDirectionOnEdge();
        var rg = GetComponent<Rigidbody2D>();
        // The distance per physics step is the fixed vector and is not scaled by time: a
        // ForwardSpeed of 0.1 moves the wall 0.1 units toward smaller x on each FixedUpdate.
        rg.position -= _force;
    }

    private void SwitchDirectionOnEdge()
    {
        // _goingBack lets this branch run once per trip, so difficulty rises and the delayed
        // exploder starts once each time MinX is reached.
        if (transform.position.x <= MinX && _goingBack == false)
        {
            _goingBack = true;
            _force = Vector2.zero;
            IncreaseDifficulty();
            StartCoroutine(DelayedEnableExploding());
        }
        else if (transform.position.x >= MaxX)
        {
            _goingBack = false;
            _force = new Vector2(ForwardSpeed, 0);
        }
    }

    /// <summary>
    /// The increase compounds on each trip: a TimeInMin of 2 becomes 3 and a ForwardSpeed of 0.1
    /// becomes 0.12. The new speed reaches the motion only when _force is rebuilt at MaxX.
    /// </summary>
    private void IncreaseDifficulty()
    {
        TimeInMin *= 1.5f;
        ForwardSpeed *= 1.2f;
    }

    private void IncreaseWallSpeedForBossLevel(Boss boss, bool isImpossibleMode)
    {
        // This changes ForwardSpeed only; the motion picks it up once _force is rebuilt, in Start
        // or at MaxX.
        ForwardSpeed *= BossLevelSpeedIncreaseFactor;
    }

    private IEnumerator DelayedEnableExploding()
    {
        yield return new WaitForSeconds(TimeInMin);
        GetComponent<Animator>().SetTrigger("allow_explode");

        if (OnEnableExploder != null)
        {
            OnEnableExploder();
        }
    }
}
