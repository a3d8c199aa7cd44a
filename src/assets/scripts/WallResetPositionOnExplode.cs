/*
 * After every wall explosion, puts this object's rigidbody at its Wall's MaxX, keeping y, and
 * fires the "reset_wall" animator trigger.
 */
using UnityEngine;

/// Resets the wall position to the front.

namespace assets.scripts
{
	public class WallResetPositionOnExplode : MonoBehaviour {

		void OnEnable(){
			WallExploder.OnExplode += ResetPosition;
		}

		void OnDisable(){
			WallExploder.OnExplode -= ResetPosition;
		}

		void ResetPosition(){
			float maxX = GetComponent<Wall> ().MaxX;
			// The cast to Vector2 drops z; the move goes through Rigidbody2D.position.
			GetComponent<Rigidbody2D>().position = (Vector2) new Vector3 (maxX, transform.position.y, transform.position.z);
			GetComponent<Animator> ().SetTrigger ("reset_wall");
		}
	}
}
