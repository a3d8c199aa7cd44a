// ReSharper disable once CheckNamespace

using UnityEngine;

namespace assets.scripts
{
    // ReSharper disable once InconsistentNaming

    public class CurveGravity : MonoBehaviour
    {
        /// <summary>
        /// Replaced by SetBall each time BossLevel announces a new ball, and the cached fields
        /// below come from the ball set last.
        /// </summary>
        public Ball Ball;
        public float Gravity;
        public float BallSlowDownFactor;
        private Rigidbody2D _ballBody;
        /// <summary>
        /// Taken from Ball.GravityAfterServe, not from the body's current gravityScale, so
        /// NormalGravity restores that value.
        /// </summary>
        private float _normalGravity;
        private float _normalMaxVelocityX;

        /// <summary>
        /// Both NormalGravity and CurvyGravity use _ballBody and the values cached here. SetBall is
        /// the only caller, so these fields are unset until the first OnNewBall.
        /// </summary>
        private void CacheBallData()
        {
            _normalGravity = Ball.GravityAfterServe;
            _ballBody = Ball.gameObject.GetComponent<Rigidbody2D>();
            _normalMaxVelocityX = Ball.MaxVelocityX;
        }

        private void OnEnable()
        {
            // A bat hit restores normal gravity, and a wall hit switches to the curved gravity.
            global::Ball.OnHitBat += NormalGravity;
            BallHitWall.OnBallHitWall += CurvyGravity;
            BossLevel.OnNewBall += SetBall;
        }

        private void OnDisable()
        {
            global::Ball.OnHitBat -= NormalGravity;
            BallHitWall.OnBallHitWall -= CurvyGravity;
            BossLevel.OnNewBall -= SetBall;
        }

        private void SetBall(GameObject newBall)
        {
            Ball = newBall.GetComponent<Ball>();
            CacheBallData();
        }

        /// <summary>
        /// Puts the ball's cached values back when this component is destroyed, so the changed
        /// gravity does not outlast it.
        /// </summary>
        private void OnDestroy()
        {
            NormalGravity();
        }

        // ReSharper disable once UnusedParameter.Local
        // ReSharper disable UnusedParameter.Local
        private void NormalGravity(int whackComboCounter, Transform ball)
        {
            NormalGravity();
        }

        private void NormalGravity()
        {
            _ballBody.gravityScale = _normalGravity;
            Ball.MaxVelocityX = _normalMaxVelocityX;
        }

        private void CurvyGravity(GameObject ball)
        {
            _ballBody.gravityScale = Gravity;
            // For example, a cached MaxVelocityX of 10 with BallSlowDownFactor 0.5 sets 5, and
            // NormalGravity later puts back 10.
            Ball.MaxVelocityX = _normalMaxVelocityX * BallSlowDownFactor;
        }
        // ReSharper restore UnusedParameter.Local
    }
    // ReSharper restore InconsistentNaming
}
// ReSharper restore CheckNamespace
