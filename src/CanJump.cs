/*
 * Attached to animator states, it lets the player act only while such a state is active. Taps on
 * the player's half of the screen trigger a jump, and WhackTrigger ball collisions trigger a
 * whack.
 */
using JetBrains.Annotations;
using UnityEngine;

public class CanJump : StateMachineBehaviour
{
	/// <summary>
	/// Static, so it is shared by every instance and read outside this state.
	/// </summary>
	public static bool IgnoreWhackFinish;

	public bool CancelWhackFinishOnJump;

	private Player _player;

	private Animator _animator;

	private bool _active;

	[UsedImplicitly]
	private void OnEnable()
	{
		InputHandler.DidTouchStart += HandleTap;
		WhackTrigger.OnBallCollision += HandleWhack;
	}

	[UsedImplicitly]
	private void OnDisable()
	{
		InputHandler.DidTouchStart -= HandleTap;
		WhackTrigger.OnBallCollision -= HandleWhack;
	}

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// The animator and Player are cached on entry, since the input handlers receive neither.
		_animator = animator;
		_player = animator.gameObject.GetComponent<Player>();
		_active = true;
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		_active = false;
	}

	private void HandleTap(Vector2 pos)
	{
		if (_active && DidPlayerTap(pos))
		{
			if (CancelWhackFinishOnJump)
			{
				IgnoreWhackFinish = true;
			}
			_player.Jump();
		}
	}

	private bool DidPlayerTap(Vector2 tapPos)
	{
		// The tap position is treated as a world point and converted to screen y. In single player
		// any tap counts. Otherwise player one owns the bottom half.
		float y = Camera.main.WorldToScreenPoint(tapPos).y;
		bool isBottomHalf = y < Screen.height / 2;
		if (Player.IsSinglePlayer)
		{
			return true;
		}
		return _player.IsPlayerOne == isBottomHalf;
	}

	private void HandleWhack()
	{
		if (_active)
		{
			_player.Whack();
		}
	}
}
