/*
 * When the ball's velocity changes or a serve happens, casts a ray from the ball along its
 * velocity into PortalLayer. It reports the x of the first portal hit through
 * OnPredictBallHitPortal.
 */
using System;
using UnityEngine;

public class BallHitPredictor : MonoBehaviour
{
    public static event Action<float> OnPredictBallHitPortal;

    public LayerMask PortalLayer;

    private Rigidbody2D _rigidbody2D;

    void OnEnable()
    {
        Ball.OnVelocityChange += PredictHit;
        Player.OnServe += PredictHit;
    }

    void OnDisable()
    {
        Ball.OnVelocityChange -= PredictHit;
        Player.OnServe -= PredictHit;
    }

    void Start()
    {
        _rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void PredictHit()
    {
        var portalHit = GetPortalHit();

        // No portal on the path means no event at all, not a default value.
        if (portalHit.collider == null)
            return;

        if (OnPredictBallHitPortal == null)
            return;

        OnPredictBallHitPortal(portalHit.point.x);
    }

    private RaycastHit2D GetPortalHit()
    {
        var velocity = _rigidbody2D.velocity;

        // A ball at rest casts straight up, since a zero vector gives no direction.
        if (velocity.Equals(Vector2.zero))
            velocity = Vector2.up;

        var hit = Physics2D.Raycast(_rigidbody2D.position, velocity, float.PositiveInfinity, PortalLayer);
        return hit;
    }
}
