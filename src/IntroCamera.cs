/*
 * Turns its own GameObject off at the first serve; OnDisable then unsubscribes, so later serves no
 * longer reach it.
 */
using JetBrains.Annotations;
using UnityEngine;

public class IntroCamera : MonoBehaviour {

	[UsedImplicitly]
	private void OnEnable() {
		Player.OnServe += DisableSelf;
	}

	[UsedImplicitly]
	private void OnDisable() {
		Player.OnServe -= DisableSelf;
	}

	private void DisableSelf() {
		gameObject.SetActive(false);
	}

}
