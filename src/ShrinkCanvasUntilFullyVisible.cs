/*
 * Shrinks a canvas step by step, raising the CanvasScaler's reference height until a visibility
 * checker reports its target visible. It then removes the checker, stops the loop and reports the
 * ratio of final to starting scale through a static event and a per-instance event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShrinkCanvasUntilFullyVisible : MonoBehaviour {
    public float Delay;
    public ScreenSpaceOverlayVisibilityChecker VisibilityChecker;

    public static event CanvasShrinkDone OnCanvasShrinkDone;
    public event CanvasShrinkDone OnInstanceCanvasShrinkDone;
    public delegate void CanvasShrinkDone(float shrinkFactor);

    const float Fps = 15f;
    /// <summary>
    /// Canvas scale at Start, the baseline for the reported shrink factor.
    /// </summary>
    float _startScaleFactor;

    void Start() {
        // Shrink runs 15 times per second, beginning after Delay seconds.
        InvokeRepeating("Shrink", Delay, 1f / Fps);
        _startScaleFactor = GetComponent<Canvas>().scaleFactor;
    }

    void Shrink() {
        if (VisibilityChecker.IsVisible) {
            // Destroying the checker and cancelling the repeat make this branch run once.
            Destroy(VisibilityChecker.gameObject);

            CancelInvoke("Shrink");

            var newScaleFactor = GetComponent<Canvas>().scaleFactor;

            // Example: starting scale 2 and final scale 1.5 give a shrink factor of 0.75.
            var shrinkFactor = newScaleFactor / _startScaleFactor;
            if (OnCanvasShrinkDone != null) {
                OnCanvasShrinkDone(shrinkFactor);
            }

            if (OnInstanceCanvasShrinkDone != null) {
                OnInstanceCanvasShrinkDone(shrinkFactor);
            }

            return;
        }

        var canvasScaler = GetComponent<CanvasScaler>();

        var width = canvasScaler.referenceResolution.x;
        // With a screen-size-scaling CanvasScaler, a taller reference resolution yields a smaller
        // scale factor, so each tick shrinks the content by 20 reference units of height.
        var height = canvasScaler.referenceResolution.y + 20;
        canvasScaler.referenceResolution = new Vector2(width, height);
    }
}
