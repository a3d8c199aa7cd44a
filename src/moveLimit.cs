/*
 * Each frame, clamps local position on each axis into the box from MinRange to MaxRange; with the
 * defaults, an x of 8 becomes 6.
 */
using UnityEngine;

public class moveLimit : MonoBehaviour {

	public Vector3 MinRange = new Vector3(-6, -6, -6);
	public Vector3 MaxRange = new Vector3(6, 6, 6);
	
	// Update is called once per frame
	void Update () {
		
		transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, MinRange.x, MaxRange.x),
		                                      Mathf.Clamp(transform.localPosition.y, MinRange.y, MaxRange.y),
		                                      Mathf.Clamp(transform.localPosition.z, MinRange.z, MaxRange.z));
		
	}
}
