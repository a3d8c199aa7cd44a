using UnityEngine;

public class lookAtTarget : MonoBehaviour {
	public Transform attacker;

	// Update is called once per frame
	void Update () {
		// Points this object's forward axis at the assigned transform every frame.
		transform.LookAt (attacker);
	}
}
