/*
 * Animator state behaviour for the jump state. While the state is active, it turns whack
 * collisions into Player.Whack calls and relays ball-on-bat hits as its own OnHitBallInAir event.
 * On entry it starts the player's ground-check coroutine, and once CheckGround is true it fires
 * the Ground trigger whenever the player is on the ground.
 */
using JetBrains.Annotations;
using UnityEngine;

public class IsJumping : StateMachineBehaviour {
	public bool CheckGround;

	private Player _player;
	private Animator _animator;
	private bool _active;

	public delegate void HitBallInAir (Transform ball);
	public static event HitBallInAir OnHitBallInAir;

	[UsedImplicitly]
	private void OnEnable() {
		WhackTrigger.OnBallCollision += HandleWhack;
		Ball.OnHitBat += BallHitBatHandler;
	}

	[UsedImplicitly]
	private void OnDisable() {
		WhackTrigger.OnBallCollision -= HandleWhack; 
		Ball.OnHitBat -= BallHitBatHandler;
	}

	private void BallHitBatHandler(int whackComboCounter, Transform ball) {
		// _active only becomes true after OnStateEnter has assigned _player, so this check also
		// keeps _player from being used before it is set.
		if (!this._active) {
			return;
		}

		Debug.Log("OnHitBallInAir");

		if (OnHitBallInAir == null) {
			return;
		}

		OnHitBallInAir(ball);
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		_active = true;
		_player = animator.gameObject.GetComponent<Player>();
		_animator = animator;

		// Cleared so that OnStateUpdate does nothing until CheckGround is set back to true.
		this.CheckGround = false;
		_player.StartCoroutine(_player.CheckGround(this));
	}

	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (!this.CheckGround) {
			return;
		}

		if (_player.IsOnGround()) {
			animator.SetTrigger(Player.Trigger.Ground);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		_active = false;
	}

	private void HandleWhack() {
		if (!_active) {
			return;
		}

		_player.Whack();
	}
}
