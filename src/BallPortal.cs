/*
 * Each portal sends the ball to its linked portal's height while keeping its x. All portals are
 * destroyed when the wall explodes.
 */
using UnityEngine;

public class BallPortal : MonoBehaviour
{
    public BallPortal OtherPortal;

    private bool _active = true;

    void OnEnable()
    {
        WallExploder.OnExplode += DestroySelf;
    }

    void OnDisable()
    {
        WallExploder.OnExplode -= DestroySelf;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!_active)
            return;

        if (!other.gameObject.CompareTag("ball"))
            return;

        // The partner is switched off first so that arriving inside its trigger does not send the
        // ball straight back. The partner comes back on when the ball leaves it.
        OtherPortal._active = false;

        var ball = other.GetComponent<Rigidbody2D>();
        var ballX = ball.position.x;
        var otherY = OtherPortal.transform.position.y;

        ball.MovePosition(new Vector2(ballX, otherY));
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (!other.gameObject.CompareTag("ball"))
            return; 

        _active = true;
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
