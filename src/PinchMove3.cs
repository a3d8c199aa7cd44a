/*
 * Works like the two-finger pinch, but only while exactly three fingers touch. It measures the
 * spacing between the first and third touches, and that change, scaled per axis, shifts the local
 * position.
 */
using UnityEngine;


public class PinchMove3 : MonoBehaviour {
	
	public float sensitivityX;
	public float sensitivityY;
	public float sensitivityZ;
	
	public Touch touchZero;
	public Touch touchOne;
	
	void Update () {
		if (Input.touchCount == 3 && Input.touchCount < 4)
		{
			touchZero = Input.GetTouch (0);
			// Index 2 pairs the first and third fingers, so the middle finger's motion has no
			// effect.
			touchOne = Input.GetTouch (2);
			
			
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
			
			float prevTouchDeltaMag = (touchZeroPrevPos- touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
			
			// For example, fingers 200 px apart last frame and 220 px now give -20, which moves
			// the object against the sensitivity direction.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
			
			transform.localPosition += new Vector3(
				deltaMagnitudeDiff * sensitivityX,
				deltaMagnitudeDiff * sensitivityY,
				deltaMagnitudeDiff * sensitivityZ);
		}
	}
	
}
