/*
 * Opens the link string with Application.OpenURL when url is called.
 */
using UnityEngine;

public class assetUrl : MonoBehaviour {

	public string link;

	public void url () {
	Application.OpenURL(link);

	}

}
