/*
 * Plays the boo sound when an object tagged ball enters this trigger, unless the player holds an
 * extra life or a new high score was reported while this was enabled.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class BooHandler : MonoBehaviour {
    public AudioSource Boo;
    private bool _playBoo = true;

    [UsedImplicitly]
    private void OnEnable() {
        Score.OnNewHighScore += CancelBoo;
    }

    [UsedImplicitly]
    private void OnDisable() {
        Score.OnNewHighScore -= CancelBoo;
    }

    /// <summary>
    /// Nothing here sets the flag back, so after one high score this instance stays silent.
    /// </summary>
    private void CancelBoo(int oldrecord, int newrecord, TimeScope timeScope) {
        _playBoo = false;
    }

    [UsedImplicitly]
    private void OnTriggerEnter2D(Collider2D coll) {
        if (ExtraLifePowerUp.Instance.HasExtraLife()) {
            return;
        }

        if (coll.gameObject.tag == "ball" && _playBoo) {
            Boo.Play();
        }
    }
}
