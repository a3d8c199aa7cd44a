/*
 * Starts at the first target, then moves at speed units per second toward each next target in
 * turn, wrapping from the last target back to the first.
 */
using UnityEngine;

public class autoTarget : MonoBehaviour {

	public float speed;
	float step;
	public Transform[] targets;
	int count;
	int next;
	
	// Use this for initialization
	void Start () {
		transform.position = targets[0].position;
	}
	
	// Update is called once per frame
	void Update () {
	step = speed * Time.deltaTime;

	if (count == targets.Length-1 )
		{
			next = 0;

		}
		else 
		{
			next = count+1;
		}
	
		transform.position = Vector3.MoveTowards (transform.position,targets[next].position,step);

		// Exact equality holds because MoveTowards lands on the target once it is within a step;
		// only then does count advance.
		if (transform.position == targets[next].position)
				{
		 		 if (count == targets.Length-1 )
					{
						count = 0;

					}
				else 
					{count++;}
		
				}
	}
}
