/*
 * When an object tagged "ball" enters this trigger, raises the static slow-motion event, plays a
 * sound, sets the global time scale and divides the ball's velocity.
 */
using JetBrains.Annotations;
using UnityEngine;

public class SlowMoCollider : MonoBehaviour {
    public delegate void SlowMoAction();
    public static event SlowMoAction OnSlowMo;
    public float TimeScale;
    public float BallSlowDown;
    public AudioSource SlowMoSound;

    void Start() {
    }

    void Update() {
    }

    [UsedImplicitly]
    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "ball") {
            Debug.Log("slomo collider");

            if (OnSlowMo != null) {
                OnSlowMo();
            }

            SlowMoSound.Play();

            // Time.timeScale is global and is not restored here, so it stays at TimeScale until
            // other code changes it.
            Time.timeScale = TimeScale;
            Vector2 velocity = coll.gameObject.GetComponent<Rigidbody2D>().velocity;
            // Example: velocity (4, 6) with BallSlowDown 2 becomes (2, 3).
            velocity /= BallSlowDown;
            coll.gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
        }
    }
}
