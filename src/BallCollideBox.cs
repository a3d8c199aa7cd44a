/*
 * Each frame, checks every collider on this object against the ball, and on the first contact
 * calls CollideWithBat with the parent Player. All instances share one static event, so a contact
 * on any box blocks every box for 0.2 s and one swing counts once.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BallCollideBox : MonoBehaviour
{
    private delegate void BallCollision();

    private static event BallCollision OnBallCollision;

    public Collider2D Ball;
    private Player _player;
    private Collider2D[] _colliders;
    private bool _allowCollision = true;

    private void OnEnable()
    {
        OnBallCollision += BlockCollisions;
    }

    private void OnDisable()
    {
        OnBallCollision -= BlockCollisions;
    }

    void Start()
    {
        _colliders = GetComponents<Collider2D>();
        _player = GetComponentInParent<Player>();
    }

    void Update()
    {
        if (!isActiveAndEnabled)
            return;

        foreach (var boxCollider in _colliders)
        {
            if (!IsTouchingBall(boxCollider))
                continue;
            Ball.gameObject.GetComponent<Ball>().CollideWithBat(_player);
            break;
        }
    }

    private bool IsTouchingBall(Collider2D boxCollider)
    {
        if (!boxCollider.IsTouching(Ball))
            return false;

        if (!_allowCollision)
            return false;

        // Raising the shared event makes every enabled box, this one included, block collisions
        // until AllowCollisions runs.
        OnBallCollision();
        return true;
    }

    private void BlockCollisions()
    {
        _allowCollision = false;
        Invoke("AllowCollisions", 0.2f);
    }

    [UsedImplicitly]
    private void AllowCollisions()
    {
        _allowCollision = true;
    }
}
