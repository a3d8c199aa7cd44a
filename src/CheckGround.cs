/*
 * Animator state behaviour that, on entering its state, fires the Player's ground trigger if that
 * Player already reports being on the ground.
 */
using UnityEngine;

public class CheckGround : StateMachineBehaviour {
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        var playerScript = animator.gameObject.GetComponent<Player>();
        if (playerScript.IsOnGround()) {
            animator.SetTrigger(Player.Trigger.Ground);
        }
    }
}
