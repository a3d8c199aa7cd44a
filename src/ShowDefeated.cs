/*
 * Plays the "dead" trigger on this object's Animator once after start if the chosen boss is
 * recorded as defeated, or impossible mode when that flag is set.
 */
using System.Collections;
using UnityEngine;

public class ShowDefeated : MonoBehaviour {
    public Boss Boss;
    public bool IsImpossibleMode;
    public bool IsTest;

    const float Delay = 0f;
    bool _isDefeated;
    Animator _animator;

    void Start() {
        _isDefeated = IsDefeated();
        _animator = GetComponent<Animator>();

        // IsTest forces the defeated animation whatever the saved progress and logs an error so
        // the setting is noticed.
        if (IsTest) {
            Debug.LogError("ShowDefeated IsTest == true");
            _isDefeated = true;
        }

        StartCoroutine(DelayedShowDefeated());
    }

    bool IsDefeated() {
        // Impossible mode uses its own check and ignores Boss.
        return IsImpossibleMode ? DefeatedBosses.IsImpossibleModeDefeated() : DefeatedBosses.IsDefeated(Boss);
    }

    IEnumerator DelayedShowDefeated() {
        yield return new WaitForSeconds(Delay);

        // The state is read once in Start, so a defeat recorded later does not trigger the
        // animation.
        if (!_isDefeated) {
            yield break;
        }

        _animator.SetTrigger("dead");
    }
}
