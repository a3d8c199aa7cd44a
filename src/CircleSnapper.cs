/*
 * Rotates this transform about y to the nearest multiple of AngleSize over SnapTime seconds.
 * SnapToAngle starts the rotation and FixedUpdate steps it. The static OnSnapStart event gets the
 * start angle, and OnSnapEnd fires once the rotation completes.
 */
using UnityEngine;

public class CircleSnapper : MonoBehaviour {
    public delegate void Snap(CircleSnapper circleSnapper, float angle);
    public static event Snap OnSnapStart;
    public static event Snap OnSnapEnd;

    public float AngleSize;
    public float SnapTime;

    private bool _snapping;
    private float _currSnapTime;
    private float _start;
    private float _end;

    public void SnapToAngle() {
        _start = transform.localEulerAngles.y;
        _end = GetEnd(_start, AngleSize);
        _snapping = true;
        _currSnapTime = 0;
        if (OnSnapStart == null) {
            return;
        }
        OnSnapStart(this, _start);
    }

    private static float GetEnd(float start, float gridSize) {
        // Rounds to the nearer grid line. Start 50 with grid 30 gives down 30 and up 60, so the
        // result is 60. At an exact tie such as 45 it keeps the lower 30.
        var closestDown = (int)(start / gridSize) * gridSize;
        var closestUp = closestDown + gridSize;
        return Mathf.Abs(closestUp - start) < Mathf.Abs(closestDown - start) ? closestUp : closestDown;
    }

    void FixedUpdate() {
        SnappingStep();
    }

    void SnappingStep() {
        if (!_snapping) {
            return;
        }
        
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. Lerp clamps a percentage
        // above 1, so the last step lands exactly on _end.
        _currSnapTime += Time.deltaTime;
        var percentage = _currSnapTime / SnapTime;
        var newY = Mathf.Lerp(_start, _end, percentage);
        // Writing a fresh vector also zeroes any x and z rotation.
        transform.localEulerAngles = new Vector3(0, newY, 0);
            
        if (percentage < 1) {
            return;
        }
        _snapping = false;
        if (OnSnapEnd == null) {
            return;
        }
        // Reports the end angle mirrored into 0–360. An end of 60 sends 300, and an end of 360 or
        // 0 sends 0.
        OnSnapEnd(this, (360f - _end) % 360f);
    }
}
