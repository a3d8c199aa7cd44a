/*
 * When the animator leaves this state, sets the WhackFinished trigger unless CanJump raised its
 * skip flag, which is cleared so only that one exit is skipped.
 */
using UnityEngine;

public class BatWhacking : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        if (CanJump.IgnoreWhackFinish) {
            CanJump.IgnoreWhackFinish = false;
            return;
        }

        animator.SetTrigger(Player.Trigger.WhackFinished);
    }
}
