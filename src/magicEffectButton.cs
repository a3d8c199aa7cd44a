/*
 * On a key press, reactivates this particle object, but only after all earlier particles,
 * including those of children, have died.
 */
using UnityEngine;




public class magicEffectButton : MonoBehaviour {
	public string button;
	public ParticleSystem ps;

	// Use this for initialization


	 void Start () {

		ps = GetComponent<ParticleSystem> ();
		// Clearing at start makes IsAlive false, so the first key press goes through.
		ps.Stop (true, ParticleSystemStopBehavior.StopEmittingAndClear);
		
	}

	public void offOnButton (){

		if (ps.IsAlive(true)) {

			return;
		} 

		gameObject.SetActive (false);
		gameObject.SetActive (true);
		return;
		
	}

	void Update () {
		if (Input.GetKeyDown (button)) {
			offOnButton ();
			return;
		}
	}
}
