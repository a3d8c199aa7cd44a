/*
 * Public entry point that fades out to the splash scene through the assigned SceneLoader.
 */
using JetBrains.Annotations;
using UnityEngine;

public class RennotoLogo : MonoBehaviour {
	
	public SceneLoader SceneLoader;

	[UsedImplicitly]
	public void LoadSplash () {
		SceneLoader.FadeOutToScene("splash");
	}
}
