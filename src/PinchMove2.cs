/*
 * Moves the object whenever exactly two fingers touch. The change in the spacing between the two
 * fingers since the last frame is multiplied by each per-axis sensitivity and added to the local
 * position. Pinching in pushes the object along the sensitivity direction, and spreading the
 * fingers pushes it the opposite way.
 */
using UnityEngine;

public class PinchMove2 : MonoBehaviour {

	public float sensitivityX;
	public float sensitivityY;
	public float sensitivityZ;

	public Touch touchZero;
	public Touch touchOne;
	
	void Update () {
		if (Input.touchCount == 2 && Input.touchCount < 3)
		{
			touchZero = Input.GetTouch (0);
			touchOne = Input.GetTouch (1);
			
			
			// Subtracting deltaPosition gives where each finger was on the previous frame.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			float prevTouchDeltaMag = (touchZeroPrevPos- touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			// Positive when the fingers close. For example, fingers 100 px apart last frame and 90
			// px now give 10, so with sensitivityX at 0.01 the object moves 0.1 along x.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			transform.localPosition += new Vector3(
				deltaMagnitudeDiff * sensitivityX,
				deltaMagnitudeDiff * sensitivityY,
				deltaMagnitudeDiff * sensitivityZ);
		}
	}

}
