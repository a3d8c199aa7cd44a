/*
 * An animator-state behaviour that, only while its state is active, turns OnBallNear into a
 * BallNear call on the Player. That Player is taken from the animator's GameObject when the state
 * is entered.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BatResting : StateMachineBehaviour
{
    private Animator _animator;
    private bool _active;
    private Player _player;

    [UsedImplicitly]
    void OnEnable()
    {
        BatLiftTrigger.OnBallNear += BallNearHandler;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        BatLiftTrigger.OnBallNear -= BallNearHandler;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _animator = animator;
        _active = true;
        _player = animator.gameObject.GetComponent<Player>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _active = false;
    }

    private void BallNearHandler()
    {
        // Outside the state, or before OnStateEnter has set _player, the event is ignored.
        if (!_active)
            return;

        _player.BallNear();
    }

}
