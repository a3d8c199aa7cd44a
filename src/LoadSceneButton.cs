/*
 * Loads SceneName when a touch starts inside the box collider's bounds; when IsScreenSpace is set,
 * the comparison is done in screen space. A hit shows the fade-out object and loads the scene one
 * second later, and each hit schedules its own load.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneButton : MonoBehaviour {
	
	public InputHandler InputHandler;
	public BoxCollider2D BoxCollider2D;
	public bool IsScreenSpace;
	public string SceneName;
	public GameObject FadeOutObj;

	[UsedImplicitly]
	private void OnEnable() {
		InputHandler.DidTouchStart += HandleTap;
	}

	private void HandleTap(Vector2 pos) {
		if (IsScreenSpace) {
			pos = Camera.main.WorldToScreenPoint(pos);
		}
		if (BoxCollider2D.bounds.Contains(pos)) {
			LoadGame();
		}
			
	}

	[UsedImplicitly]
	private void LoadGame() {
		this.FadeOutObj.SetActive(true);
		Invoke (nameof(LoadScene), 1);
	}

	[UsedImplicitly]
	private void OnDisable() {
		InputHandler.DidTouchStart -= HandleTap;

	}

	[UsedImplicitly]
	private void LoadScene() {
		SceneManager.LoadScene(SceneName);
	}
}
