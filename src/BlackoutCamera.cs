using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlackoutCamera : MonoBehaviour {
    public Camera BlackoutValues;
    private int _normalCullingMask;
    private Camera _camera;

    private void Awake() {
        _camera = GetComponent<Camera>();
    }

    private void OnEnable() {
        assets.scripts.Blackout.OnBlackoutStart += StartBlackoutAnimation;
        assets.scripts.Blackout.OnBlackoutStop += StopBlackOutAnimation;
    }

    private void OnDisable() {
        assets.scripts.Blackout.OnBlackoutStart -= StartBlackoutAnimation;
        assets.scripts.Blackout.OnBlackoutStop -= StopBlackOutAnimation;
    }

    private void StopBlackOutAnimation() {
        // Restores the mask saved when the blackout started, and cancels a mask switch still
        // waiting if Stop arrives within 0.2 s of Start.
        StopAllCoroutines();
        _camera.cullingMask = _normalCullingMask;
        GetComponent<Animator>().SetTrigger("light");
    }

    private void StartBlackoutAnimation() {
        GetComponent<Animator>().SetTrigger("blackout");
        // The current mask is saved before the switch, so Stop can restore it.
        _normalCullingMask = _camera.cullingMask;
        StartCoroutine(ChangeCullingMask());
    }

    private IEnumerator ChangeCullingMask() {
        // The mask switch is delayed 0.2 s, presumably so the blackout animation can cover the
        // screen first.
        yield return new WaitForSeconds(.2f);
        _camera.cullingMask = BlackoutValues.cullingMask;
    }
}
