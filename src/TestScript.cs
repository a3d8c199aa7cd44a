/*
 * Logs two fixed messages when the object starts; Update does nothing.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
  
	void Start ()
	{
		Debug.Log ("I AM AN OBJECT");
		Debug.Log ("YES I AM");
	}
	
	void Update ()
	{
	}
}
