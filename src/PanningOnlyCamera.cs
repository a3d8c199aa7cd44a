/*
 * Pans a rigidbody camera in X and Y from touch drags and eases it to a stop after release. A
 * touch start zeroes velocity and stored deltas. Each move shifts the body opposite to the finger
 * by Speed, clamped to the Min and Max bounds. A touch end arms an ease-out that FixedUpdate runs
 * from the last move's deltas down to zero. DidMove reports whether the current touch has moved
 * the camera.
 */
using UnityEngine;

public class PanningOnlyCamera : MonoBehaviour
{
    public delegate void EaseStart(GameObject camera);

    public static EaseStart OnEaseStart;
    public static EaseStart OnPanMove;

    public float MinSlowDownTime;
    public float MaxSlowDownTime;
    public float Speed = 0.1f;
    public float SlowDownSpeed = 2f;

    public float MinY;
    public float MaxY;
    public float MinX;
    public float MaxX;

    private bool _ignoreTouch;
    private bool _easePanToStop;
    private float _prevDeltaY;
    private float _prevDeltaX;
    private float _timeSinceEnd;
    private float _slowDownTime;

    /// <summary>
    /// Static, so every instance shares it, and it is reset at each touch start.
    /// </summary>
    private static bool _didMove;

    public static bool DidMove()
    {
        return _didMove;
    }

    private void OnEnable()
    {
        ListenToTouchEvents();
    }

    private void ListenToTouchEvents()
    {
        StoreInputHandler.OnTouchStart += HandleStart;
        StoreInputHandler.OnTouchMoved += HandleMove;
        StoreInputHandler.OnTouchEnd += HandleEnd;
    }

    private void OnDisable()
    {
        StoreInputHandler.OnTouchStart -= HandleStart;
        StoreInputHandler.OnTouchMoved -= HandleMove;
        StoreInputHandler.OnTouchEnd -= HandleEnd;
    }
    
    private void HandleStart(Vector2 pos)
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        _easePanToStop = false;
        _didMove = false;
        _prevDeltaY = 0;
        _prevDeltaX = 0;
    }

    private void HandleMove(Vector2 startPos, Vector2 currPos, Vector2 deltaMove, float deltaTime)
    {
        if (_ignoreTouch) return;
        PanCamera(deltaMove);
    }

    private void HandleEnd(Vector2 startpos, Vector2 endpos)
    {
        _timeSinceEnd = 0;
        // Easing is skipped when the touch was being ignored, and the flag is then cleared for the
        // next touch.
        _easePanToStop = !_ignoreTouch;
        _ignoreTouch = false;
        if (_easePanToStop && OnEaseStart != null) OnEaseStart.Invoke(gameObject);

        // Ease duration scales with the last vertical delta only; for example, 0.5 / 2 gives 0.25
        // seconds before clamping to MinSlowDownTime..MaxSlowDownTime.
        _slowDownTime = Mathf.Abs(_prevDeltaY) / SlowDownSpeed;
        _slowDownTime = Mathf.Clamp(_slowDownTime, MinSlowDownTime, MaxSlowDownTime);
    }

    private void PanCamera(Vector2 deltaMove)
    {
        if (OnPanMove != null) OnPanMove.Invoke(gameObject);
        var rigidbody = GetComponent<Rigidbody>();

        // Negated so the content follows the finger: dragging up moves the camera down.
        var deltaY = (-deltaMove.y) * Speed;
        deltaY = LimitDelta(deltaY, rigidbody.position.y, MinY, MaxY);

        var deltaX = (-deltaMove.x) * Speed;
        deltaX = LimitDelta(deltaX, rigidbody.position.x, MinX, MaxX);

        // Once true, this stays true until the next touch start.
        _didMove = _didMove || Mathf.Abs(deltaY) > 0;
        _didMove = _didMove || Mathf.Abs(deltaX) > 0;
        var position = rigidbody.position;
        rigidbody.MovePosition(new Vector3(position.x + deltaX, position.y + deltaY, position.z));

        _prevDeltaY = deltaY;
        _prevDeltaX = deltaX;
    }

    private void EasePanToStop()
    {
        if (!_easePanToStop) return;

        _timeSinceEnd += Time.deltaTime;
        var rigidbody = GetComponent<Rigidbody>();

        // SmoothStep clamps its fraction, so once _timeSinceEnd reaches _slowDownTime the delta is
        // exactly 0 and easing ends below.
        var deltaY = Mathf.SmoothStep(_prevDeltaY, 0, _timeSinceEnd / _slowDownTime);
        deltaY = LimitDelta(deltaY, rigidbody.position.y, MinY, MaxY);

        var deltaX = Mathf.SmoothStep(_prevDeltaX, 0, _timeSinceEnd / _slowDownTime);
        deltaX = LimitDelta(deltaX, rigidbody.position.x, MinX, MaxX);

        var rigidbody1 = GetComponent<Rigidbody>();
        var position = rigidbody1.position;
        rigidbody1.MovePosition(new Vector3(position.x + deltaX, position.y + deltaY, position.z));

        // Easing also ends when LimitDelta has cut both deltas to zero at a bound.
        if (Mathf.Abs(deltaX) > Mathf.Epsilon || Mathf.Abs(deltaY) > Mathf.Epsilon) return;
        _easePanToStop = false;
    }

    private static float LimitDelta(float delta, float position, float min, float max)
    {
        // Keeps position + delta inside min..max; for example, position 9, delta 3 and max 10 give
        // 1. The max check runs last, so it wins if min exceeds max.
        delta = position + delta < min ? min - position : delta;
        delta = position + delta > max ? max - position : delta;
        return delta;
    }
    
    private void FixedUpdate()
    {
        EasePanToStop();
    }
}
