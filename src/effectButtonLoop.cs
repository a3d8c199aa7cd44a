/*
 * Links a particle system's emission to a UI toggle: emission starts off, offOnButton copies the
 * toggle state, and pressing the key named in button flips the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectButtonLoop : MonoBehaviour {
	public string button;
	public Toggle myToggle;
	public ParticleSystem ps;

	void Start () {
		ps = ps.GetComponent<ParticleSystem> ();
		var em = ps.emission;
		em.enabled = false;
	}


	public void  offOnButton (){


		var em = ps.emission;

		if (myToggle.isOn) {
			em.enabled = true;
		} 
		else {
			
		em.enabled = false;
		}


	}


	// Update is called once per frame
	void Update () {

		// An empty key name skips key polling entirely.
		if (button == string.Empty) {

		} else {

			if (Input.GetKeyDown (button)) {

				myToggle.isOn = !myToggle.isOn;
			}
		}

		
	}	
}
