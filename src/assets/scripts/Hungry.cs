/*
 * Swallows a ball that hits the wall and spits it back after SpitDelay. DelayedSpitBackBall
 * freezes the wall, hides the ball, plays the swallow animation and stick sound, and schedules
 * SpitBall. SpitBall moves the ball to a random height, shows it again, fires it left through
 * Canon.FireBall and plays the spit animation and shoot sound.
 */
using UnityEngine;

namespace assets.scripts
{
    public class Hungry : MonoBehaviour
    {
        public float SpitDelay;
        public float SpitForce;
        public AudioSource ShootSound, StickSound;

        /// <summary>
        /// Holds the latest swallowed ball; SpitBall acts on whatever is stored here when its delay
        /// ends.
        /// </summary>
        private GameObject _ball;
        private Animator _animator;

        private void OnEnable()
        {
            BallHitWall.OnBallHitWall += DelayedSpitBackBall;
            _animator = GetComponent<Animator>();
        }

        private void OnDisable()
        {
            BallHitWall.OnBallHitWall -= DelayedSpitBackBall;
        }

        private void DelayedSpitBackBall(GameObject ball)
        {
            WallFreeze.FreezeWall();

            _ball = ball;
            _ball.GetComponent<SpriteRenderer>().enabled = false;

            // Invoke finds SpitBall by its name as a string, so renaming the method also means
            // changing this string.
            Invoke("SpitBall", SpitDelay);

            _animator.SetTrigger("swallow");

            StickSound.Play();
        }

        private void SpitBall()
        {
            // Float Random.Range includes both ends, so the ball comes back anywhere from y -4 to
            // 3.5, at the x where it was swallowed.
            float ySpit = Random.Range(-4f, 3.5f);
            float xPos = _ball.transform.position.x;
            _ball.transform.position = new Vector2(xPos, ySpit);

            _ball.GetComponent<SpriteRenderer>().enabled = true;

            var force = Vector2.left*SpitForce;
            Canon.FireBall(force, _ball.GetComponent<Ball>());

            _animator.SetTrigger("spit");

            ShootSound.Play();
        }
    }
}
