using UnityEngine;

public class limitFramerate : MonoBehaviour {

	
	// Use this for initialization
	void Awake () {
		// Asks for 60 frames per second. It is ignored while vsync is on.
		Application.targetFrameRate = 60;
	}
	

}
