/*
 * Catches a ball that hits the cannon and fires it where the aiming arrow settles. A collision
 * stores the ball, lines the arrow and holder up with it, starts the arrow moving and freezes the
 * wall. When CanonArrow.OnDirectionSelected fires, the ball is moved slightly left and given a
 * velocity. The wall then unfreezes and OnShootBall is raised.
 */
using assets.scripts;
using UnityEngine;

namespace assets.scripts {
    public class Canon : MonoBehaviour {
                        
        public static event System.Action OnHoldBall;
        public static event System.Action OnShootBall;
        public CanonArrow CanonArrow;
        public CanonHolder CanonHolder;
        public float Force;
        public AudioSource ShootSound;
        public AudioSource StickSound;
        private Ball _ball;

        private void OnEnable() {
            // OnDirectionSelected is static, so every enabled Canon reacts to any arrow's
            // selection.
            CanonArrow.OnDirectionSelected += FireBall;
        }

        private void OnDisable() {
            CanonArrow.OnDirectionSelected -= FireBall;
        }
        
        private void OnCollisionEnter2D(Collision2D other) {
            if (!other.gameObject.CompareTag("ball")) {
                return;
            }
            // _ball is set only here, so the direction handler relies on a ball having arrived
            // first.
            _ball = other.gameObject.GetComponent<Ball>();

            CanonArrow.transform.position = new Vector2(CanonArrow.transform.position.x, other.transform.position.y);
            CanonHolder.transform.position = new Vector2(CanonHolder.transform.position.x, other.transform.position.y);
            CanonArrow.MoveArrow();
            WallFreeze.FreezeWall();

            // The stick sound plays only when OnHoldBall has at least one listener.
            if (OnHoldBall == null) {
                return;
            }
            OnHoldBall();
            StickSound.Play();
        }

        private void FireBall(Vector2 direction) {
            // The arrow's direction has length 1, so the launch speed equals Force: a Force of 12
            // gives speed 12.
            FireBall(direction * Force, _ball);
            ShootSound.Play();
        }

        public static void FireBall(Vector2 velocity, Ball ball) {
            // Shifts the ball 0.1 to the left before launch, so x 5.0 becomes 4.9.
            var posX = ball.transform.position.x - 0.1f;
            var posY = ball.transform.position.y;
            ball.transform.position = new Vector2(posX, posY);
                
            ball.SetVelocity(velocity);
            WallFreeze.UnFreezeWall();
            
            if (OnShootBall == null) {
                return;
            }
            OnShootBall();
        }
    }
}
