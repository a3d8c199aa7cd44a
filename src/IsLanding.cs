/*
 * Raises the static OnPlayerLanded event each time the animator leaves the state this behaviour is
 * attached to.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

public class IsLanding : StateMachineBehaviour {
	public static event Action OnPlayerLanded;

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		if (OnPlayerLanded != null) {
			OnPlayerLanded();
		}
	}
}
