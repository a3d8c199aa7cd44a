/*
 * Reads the first touch each frame and rebroadcasts it as static start, move and end events in
 * world coordinates. The start screen position is kept between frames so that a gesture beginning
 * on any listed UI rect is ignored for all of its phases. Move and end events report the world
 * position where the gesture began, and setting ReadInput false stops all reading.
 */
using JetBrains.Annotations;
using UnityEngine;

public class StoreInputHandler : MonoBehaviour {
    public bool IsUnityRemote;
    /// <summary>
    /// Rects that, if they contain the touch start point, suppress every event of that gesture.
    /// </summary>
    public RectTransform[] ScaleWithScreenSizeUiRectsToIgnore;
    public bool ReadInput = true;
    public static event TouchStartAction OnTouchStart;
    public delegate void TouchStartAction(Vector2 pos);

    public static event TouchMovedAction OnTouchMoved;
    public delegate void TouchMovedAction(Vector2 startPos, Vector2 currPos, Vector2 deltaMove, float deltaTime);

    public static event TouchEndAction OnTouchEnd;
    public delegate void TouchEndAction(Vector2 startPos, Vector2 endPos);

    Vector2 _startScreenPos;
    /// <summary>
    /// Updated only when a start is not on a UI rect, so move and end events report this origin.
    /// </summary>
    Vector2 _startWorldPos;

    bool _isMobile;

    void Start() {
        if (IsUnityRemote) {
            Debug.LogWarning("IsUnityRemote!");
        }

        _isMobile = true;
    }

    [UsedImplicitly]
    void Update() {
        if (!ReadInput) {
            return;
        }

        ReadPlatformInput();
    }

    void ReadPlatformInput() {
        var delta = Time.deltaTime;
        Vector2 pos;
        Vector2 screenPos;
        var phase = TouchPhase.Ended;
        var deltamove = Vector2.zero;

        if (!_isMobile) {
            screenPos = Input.mousePosition;
            pos = Camera.main.ScreenToWorldPoint(screenPos);

            if (Input.GetMouseButtonDown(0)) {
                phase = TouchPhase.Began;
            }
            else if (Input.GetMouseButton(0)) {
                phase = TouchPhase.Moved;
                deltamove = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                deltamove *= 15f;
            }
            else if (Input.GetMouseButtonUp(0)) {
                phase = TouchPhase.Ended;
            }
            else {
                return;
            }
        }
        else {
            // With no touches nothing is raised this frame.
            if (Input.touches.Length <= 0) {
                return;
            }

            var touch = Input.GetTouch(0);
            screenPos = touch.position;
            phase = touch.phase;
            pos = Camera.main.ScreenToWorldPoint(screenPos);
            // deltaPosition is in screen pixels while the positions passed along are world
            // coordinates.
            deltamove = Input.GetTouch(0).deltaPosition;
        }

        switch (phase) {
        case TouchPhase.Began:
            // Saved before the UI check so the later phases of the same gesture test the same
            // start point.
            _startScreenPos = screenPos;
            if (DidStartOnUiButton()) {
                return;
            }

            _startWorldPos = pos;
            if (OnTouchStart != null) {
                OnTouchStart(pos);
            }
            break;
        case TouchPhase.Moved:
            if (DidStartOnUiButton()) {
                return;
            }

            if (OnTouchMoved != null) {
                // Passes the stored gesture origin rather than the previous frame's position, plus
                // this frame's pixel delta and Time.deltaTime.
                OnTouchMoved(_startWorldPos, pos, deltamove, delta);
            }
            break;

        case TouchPhase.Ended:
            if (DidStartOnUiButton()) {
                return;
            }

            if (OnTouchEnd != null) {
                OnTouchEnd(_startWorldPos, pos);
            }
            break;

        case TouchPhase.Stationary:
            // A finger that has not moved raises no event.
            Debug.Log("TouchPhase.Stationary");
            break;

        // A cancelled touch raises no end event, so listeners see no end for that gesture.
        case TouchPhase.Canceled:
            break;
        default:
            Debug.LogError("Unhandled Input Phase: " + phase);
            break;
        }
    }

    /// <summary>
    /// Tests the remembered start point, not the current one, against each rect; a null or empty
    /// array means nothing is ignored. No camera is passed, which suits screen-space overlay
    /// canvases.
    /// </summary>
    bool DidStartOnUiButton() {
        if (ScaleWithScreenSizeUiRectsToIgnore == null || ScaleWithScreenSizeUiRectsToIgnore.Length == 0) {
            return false;
        }

        foreach (var rect in ScaleWithScreenSizeUiRectsToIgnore) {
            if (RectTransformUtility.RectangleContainsScreenPoint(rect.GetComponent<RectTransform>(), _startScreenPos)) {
                return true;
            }
        }

        return false;
    }
}
