/*
 * Spins the object about its local Y axis from horizontal drags and lets it coast to a stop after
 * release. Each move adds deltaMove.x times Speed degrees and remembers that step. On touch end
 * the remembered step eases to zero in FixedUpdate, over a time scaled by its size, and then an
 * optional CircleSnapper aligns the angle. Static hooks report pans, the start of easing, and
 * whether the last gesture actually rotated anything.
 */
using System;
using UnityEngine;

public class TouchRotator : MonoBehaviour
{

    public float Speed = 0.1f;
    public float SlowDownSpeed;
    public float MinSlowDownTime;
    public float MaxSlowDownTime;
    public CircleSnapper OptionalCircleSnapper;

    public delegate void EaseStart(GameObject camera);
    public static EaseStart OnEaseStart;
    public static EaseStart OnPanMove;
    public static event Action OnDidMove;

    private bool _ignoreTouch;

    private bool _easePanToStop;
    private float _prevDeltaY;
    private float _timeSinceEnd;
    /// <summary>
    /// Static, so DidMove reflects the latest gesture across all instances; it is reset on each
    /// touch start.
    /// </summary>
    private static bool _didMove;
    private float _slowDownTime;

    public static bool DidMove()
    {
        return _didMove;
    }

    void OnEnable()
    {
        ListenToTouchEvents();
    }

    private void ListenToTouchEvents()
    {
        StoreInputHandler.OnTouchStart += HandleStart;
        StoreInputHandler.OnTouchMoved += HandleMove;
        StoreInputHandler.OnTouchEnd += HandleEnd;
    }

    void OnDisable()
    {
        StoreInputHandler.OnTouchStart -= HandleStart;
        StoreInputHandler.OnTouchMoved -= HandleMove;
        StoreInputHandler.OnTouchEnd -= HandleEnd;
    }

    private void HandleStart(Vector2 pos)
    {
        _easePanToStop = false;
        _didMove = false;
        // Clearing the last step means a tap with no movement eases from a zero step and snaps on
        // the first physics step.
        _prevDeltaY = 0;
    }

    private void HandleMove(Vector2 startPos, Vector2 currPos, Vector2 deltaMove, float deltaTime)
    {
        if (_ignoreTouch)
        {
            return;
        }

        RotateSelf(deltaMove);
    }

    private void HandleEnd(Vector2 startpos, Vector2 endpos)
    {
        _timeSinceEnd = 0;
        _easePanToStop = !_ignoreTouch;
        _ignoreTouch = false;

        if (_easePanToStop && OnEaseStart != null)
        {
            OnEaseStart(gameObject);
        }

        // Slow-down time grows with release speed: a last step of 3 degrees with SlowDownSpeed 10
        // gives 0.3 s, which is then clamped into MinSlowDownTime..MaxSlowDownTime.
        _slowDownTime = Mathf.Abs(_prevDeltaY) / SlowDownSpeed;
        _slowDownTime = Mathf.Clamp(_slowDownTime, MinSlowDownTime, MaxSlowDownTime);
    }


    private void RotateSelf(Vector2 deltaMove)
    {
        if (OnPanMove != null)
        {
            OnPanMove(gameObject);
        }

        var dy = deltaMove.x * Speed;
        _didMove = _didMove || Mathf.Abs(dy) > 0;

        if (_didMove && OnDidMove != null)
        {
            OnDidMove();
        }

        transform.localEulerAngles += new Vector3(0, dy, 0) ;

        _prevDeltaY = dy;
    }

    private void EasePanToStop()
    {
        if (_easePanToStop == false)
        {
            return;
        }

        _timeSinceEnd += Time.deltaTime;
        // SmoothStep clamps its fraction to 0..1, so once _timeSinceEnd reaches _slowDownTime the
        // step is exactly 0 and the stop branch below runs. Inside FixedUpdate, Time.deltaTime
        // returns the fixed timestep.
        var actdy = Mathf.SmoothStep(_prevDeltaY, 0, _timeSinceEnd / _slowDownTime);

        transform.localEulerAngles += new Vector3(0, actdy, 0);

        if (Mathf.Abs(actdy) <= Mathf.Epsilon)
        {
            _easePanToStop = false;

            if (OptionalCircleSnapper != null)
            {
                OptionalCircleSnapper.SnapToAngle();
            }
        }
    }

    // ReSharper disable once UnusedMember.Local
    void FixedUpdate()
    {
        EasePanToStop ();
    }
}
