/*
 * Fires the camera Animator's "shake" trigger each time a boss is activated.
 */
using assets.scripts;
using UnityEngine;

public class CameraShake : MonoBehaviour {

	private void OnEnable() {
		BossLevel.OnActivateBoss += ShakeCamera;
	}

	private void OnDisable() {
		BossLevel.OnActivateBoss -= ShakeCamera;
	}

	private void ShakeCamera(GameObject boss) {
		GetComponent<Animator>().SetTrigger("shake");
	}
}
