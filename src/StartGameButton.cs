/*
 * Starts a game when a touch begins inside the box collider. It shows a fade object, triggers the
 * music fade-out, then after FaderTime loads the single-player or two-player scene.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGameButton : MonoBehaviour {
    public InputHandler InputHandler;
    public BoxCollider2D BoxCollider2D;
    public bool IsSinglePlayer;
    public float FaderTime;
    public Animator MusicFadeOut;
    public GameObject FadeOutObj;

    void Start() {
    }

    void Update() {
    }

    [UsedImplicitly]
    void OnEnable() {
        InputHandler.DidTouchStart += HandleTap;
    }

    void HandleTap(Vector2 pos) {
        // Collider bounds are in world space, so this matches only if pos is given in world
        // coordinates.
        var contains = BoxCollider2D.bounds.Contains(pos);
        if (!contains) {
            return;
        }

        FadeOutObj.SetActive(true);
        MusicFadeOut.SetTrigger("music_fade_out");

        // Each tap inside the box schedules its own LoadGame call.
        Invoke("LoadGame", FaderTime);
    }

    [UsedImplicitly]
    void LoadGame() {
        // Kept in a static field, which survives the scene load.
        Player.IsSinglePlayer = IsSinglePlayer;

        if (IsSinglePlayer) {
            SceneManager.LoadScene("game_synotra");
        }
        else {
            // Set score to 0 for 2 players.
            PlayerPrefs.SetInt("player_one_score", 0);
            PlayerPrefs.SetInt("player_two_score", 0);
            PlayerPrefs.Save();
            SceneManager.LoadScene("2players");
        }
    }

    [UsedImplicitly]
    void OnDisable() {
        InputHandler.DidTouchStart -= HandleTap;
    }
}
