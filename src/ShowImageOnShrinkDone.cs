/*
 * Hides this object's Image on Awake, then shows it once any canvas shrinker reports it has
 * finished, ignoring the shrink factor.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowImageOnShrinkDone : MonoBehaviour {
    void OnEnable() {
        ShrinkCanvasUntilFullyVisible.OnCanvasShrinkDone += ShowImage;
    }

    void OnDisable() {
        ShrinkCanvasUntilFullyVisible.OnCanvasShrinkDone -= ShowImage;
    }

    void Awake() {
        GetComponent<Image>().enabled = false;
    }

    void ShowImage(float shrinkFactor) {
        GetComponent<Image>().enabled = true;
    }
}
