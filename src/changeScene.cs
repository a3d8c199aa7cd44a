/*
 * Loads the scene named in sceneName when button is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class changeScene : MonoBehaviour {
	public string sceneName;

	public void button () {
		SceneManager.LoadScene( sceneName);	

	}
	
}
