/*
 * Animator state behaviour that relays each ball-on-bat hit as its own static OnHitBallInAir event
 * carrying the ball, but only while its state is active. The combo count is dropped. This event is
 * separate from the event of the same name on IsJumping.
 */
using JetBrains.Annotations;
using UnityEngine;

public class IsWhackingInAir : StateMachineBehaviour {
	
	public delegate void HitBallInAir (Transform ball);
	public static event HitBallInAir OnHitBallInAir;

	private bool _active;

	private void OnEnable() {
		Ball.OnHitBat += BallHitBatHandler;
	}

	private void OnDisable() {
		Ball.OnHitBat -= BallHitBatHandler;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		_active = true;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		_active = false;
	}

	private void BallHitBatHandler (int whackComboCounter, Transform ball) {
		if (!_active) {
			return;
		}

		Debug.Log("OnHitBallInAir");		

		if (OnHitBallInAir == null) {
			return;
		}

		OnHitBallInAir(ball);
	}
}
