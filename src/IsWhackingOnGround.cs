/*
 * Animator state behaviour that turns each ball-on-bat hit into the argument-free
 * OnHitBallOnGround event, dropping both the combo count and the ball.
 */
using JetBrains.Annotations;
using UnityEngine;

public class IsWhackingOnGround : StateMachineBehaviour {
	
	public delegate void HitBallOnGround ();
	public static event HitBallOnGround OnHitBallOnGround;

	/// <summary>
	/// Set by OnStateEnter and cleared by OnStateExit, so hits that arrive outside the state are
	/// ignored.
	/// </summary>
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

		Debug.Log("OnHitBallOnGround");

		if (OnHitBallOnGround == null) {
			return;
		}
		OnHitBallOnGround();
	}

}
