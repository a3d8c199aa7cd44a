/*
 * Adds translate to objectTransform's local position each time onButton runs.
 */
using UnityEngine;


public class moveButton : MonoBehaviour {
	public Transform objectTransform;
	public Vector3 translate;

	public void onButton () {
	objectTransform.localPosition += translate;
	}
}
