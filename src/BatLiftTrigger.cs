/*
 * Raises OnBallNear when a ball enters this trigger while moving left or standing still in x. All
 * instances share a static event that blocks them for 0.4 s after each accepted entry.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BatLiftTrigger : MonoBehaviour
{
    public delegate void BallNear();

    public static event BallNear OnBallNear;
    private delegate void BallCollision();

    private static event BallCollision OnBallCollision;
    private bool _allowCollision = true;

    private void OnEnable()
    {
        OnBallCollision += BlockCollisions;
    }

    private void OnDisable()
    {
        OnBallCollision -= BlockCollisions;
    }

    [UsedImplicitly]
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (!coll.gameObject.CompareTag("ball"))
            return;

        if (!_allowCollision)
            return;

        // A ball moving right (positive x) is leaving the bat, so it is ignored.
        if (coll.gameObject.GetComponent<Rigidbody2D>().velocity.x > 0)
            return;

        OnBallCollision();
        
        if(OnBallNear != null)
            OnBallNear();
    }

    private void BlockCollisions()
    {
        _allowCollision = false;
        Invoke("AllowCollisions", 0.4f);
    }

    [UsedImplicitly]
    private void AllowCollisions()
    {
        _allowCollision = true;
    }

}
