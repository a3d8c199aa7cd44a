/*
 * Reports, through OnBallHitWall, each ball-tagged object that collides with this wall.
 */
using System;
using UnityEngine;

public class BallHitWall : MonoBehaviour
{
    public static event Action<GameObject> OnBallHitWall;

    void OnCollisionEnter2D(Collision2D other)
    {
        if (!other.gameObject.CompareTag("ball"))
            return;

        if (OnBallHitWall != null)
            OnBallHitWall(other.gameObject);
    }
}
