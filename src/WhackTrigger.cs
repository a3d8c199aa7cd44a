using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Tells the player's animator states that the ball has come within whacking range. Player turns
/// it on for its turn and off after.
/// </summary>
public class WhackTrigger : MonoBehaviour
{
    public delegate void BallCollision();

    public static event BallCollision OnBallCollision;

    [UsedImplicitly]
    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Trigger messages also reach a disabled behaviour, so a trigger that is off for the
        // other player's turn is checked here.
        if (!enabled) return;

        if (!coll.gameObject.CompareTag("ball")) return;

        if (OnBallCollision != null) OnBallCollision();
    }
}
