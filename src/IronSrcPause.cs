/*
 * Forwards application pause and resume to the IronSource SDK agent.
 */
using UnityEngine;

public class IronSrcPause : MonoBehaviour {
	void OnApplicationPause(bool isPaused) {
		IronSource.Agent.onApplicationPause(isPaused);
	}
}
