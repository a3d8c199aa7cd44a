/*
 * Each frame, turns toward the attacker and sets the particle shape radius to the attacker's
 * distance, with a negative start speed so particles travel inward toward the emitter.
 */
using UnityEngine;

public class locateAttacker : MonoBehaviour {


	public GameObject attacker;
	ParticleSystem ps;
	ParticleSystem.MainModule main;
	ParticleSystem.ShapeModule shape;

	Transform master;
	Transform attackerpos;
	float dist;



	void OnEnable () {

		// Expects the particle system on the first child of the first child.
		master = gameObject.transform.GetChild (0).GetChild (0);
		master.localEulerAngles = new Vector3 (0f, -90f, 0f);
		ps = master.GetComponent<ParticleSystem> ();
		main = ps.main;
		shape = ps.shape;
		attackerpos = attacker.GetComponent<Transform> ();
	}

	// Update is called once per frame
	void Update () {


		transform.LookAt (attackerpos);
		dist = Vector3.Distance (attackerpos.position, master.position);

		shape.radius = dist;

		// For example, with dist 10 and a lifetime multiplier of 2, the speed is -10/2 - 0.5 =
		// -5.5.
		main.startSpeedMultiplier = (-dist/main.startLifetimeMultiplier-dist*.05f);
	}
}
