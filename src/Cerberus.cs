/*
 * Reacts to WallExploder events. While an explosion is being prepared, it raises OnDelayExplode
 * until three hits have been counted, and after that it enables SuperlativeShower instead. Each
 * delayed explosion plays the hit sound and "hit" animation, counts a hit, and calls the
 * slow-motion stop shortly after.
 */
using UnityEngine;
using System.Collections;

public class Cerberus : MonoBehaviour {
    public static event System.Action OnDelayExplode;

    const int NumHits = 3;
    public SuperlativeShower SuperlativeShower;
    public AudioSource HitSound;

    private int _hits;
    private Animator _animator;

    private void OnEnable() {
        WallExploder.OnPrepareToExplode += PrepareToTakeHit;
        WallExploder.OnDelayedExplode += TakeHit;
    }

    private void OnDisable() {
        WallExploder.OnPrepareToExplode -= PrepareToTakeHit;
        WallExploder.OnDelayedExplode -= TakeHit;
    }

    /// <summary>
    /// stopSlowMo runs 0.05 s later. WaitForSeconds uses scaled time, so under slow motion the real
    /// wait is longer.
    /// </summary>
    private void TakeHit(System.Action stopSlowMo) {
        HitSound.Play();
        _animator.SetTrigger("hit");
        _hits++;
        StartCoroutine(DelayedCallMethod(stopSlowMo, 0.05f));
    }

    private static IEnumerator DelayedCallMethod(System.Action method, float delay) {
        yield return new WaitForSeconds(delay);
        method();
    }

    private void PrepareToTakeHit() {
        // With NumHits at 3, prepares at _hits 0, 1 and 2 raise OnDelayExplode. Once TakeHit has
        // run three times, later prepares enable the shower.
        if (_hits >= NumHits) {
            SuperlativeShower.enabled = true;
        } else {
            if (OnDelayExplode != null) {
                OnDelayExplode();
            }
        }
    }

    /// <summary>
    /// Keeps the shower off until the hit limit and caches the Animator that TakeHit triggers.
    /// </summary>
    private void Start() {
        SuperlativeShower.enabled = false;
        _animator = GetComponent<Animator>();
    }
}
