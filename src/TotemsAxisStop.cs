/*
 * Drives the boss-selection axis animation. Each BossScreenState change resets the animator and a
 * stop counter. Every later BossStop call advances the counter, and the call whose count equals
 * the boss's enum value plays that boss's trigger and raises OnAxisAnimationStopped. In impossible
 * mode BossStop does nothing, and ForceStop plays the Impossible trigger instead.
 */
using System;
using UnityEngine;

public class TotemsAxisStop : MonoBehaviour {

    public static event Action OnAxisAnimationStopped;
    private Boss _boss;
    private bool _isImpossible;
    private int _count;

    void OnEnable()
    {
        BossScreenState.OnStateChange += SaveBoss;
    }

    void OnDisable()
    {
        BossScreenState.OnStateChange -= SaveBoss;
    }

    private void SaveBoss(BossScreenState.State state, Boss boss, bool isImpossible)
    {
        _count = 0;
        _boss = boss;
        _isImpossible = isImpossible;
        var axisAnimator = GetComponent<Animator>();
        axisAnimator.SetTrigger("reset");
    }

    public void BossStop()
    {
        if (_isImpossible)
        {
            return;
        }

        // Counting starts at 0, so a boss whose enum value is 2 stops on the third call. Later
        // calls move the counter past that value and do not fire again until the next reset.
        if (_count == (int)_boss)
        {
            var axisAnimator = GetComponent<Animator>();
            // The trigger name is the enum member's name, so renaming a Boss member needs a
            // matching animator trigger.
            axisAnimator.SetTrigger(_boss.ToString());
            if (OnAxisAnimationStopped != null)
            {
                OnAxisAnimationStopped();
            }
        }
        _count++;
    }

    public void ForceStop()
    {
        var axisAnimator = GetComponent<Animator>();
        axisAnimator.SetTrigger("Impossible");
        if (OnAxisAnimationStopped != null)
        {
            OnAxisAnimationStopped();
        }
    }

}
