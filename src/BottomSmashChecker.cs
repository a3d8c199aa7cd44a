/*
 * Sorts each in-air ball hit into one of two kinds. If the player's bottom point is above the
 * ball's centre of mass, it raises the bottom-smash event; otherwise it raises the normal-smash
 * event.
 */
using System;
using UnityEngine;

public class BottomSmashChecker : MonoBehaviour {

	public static event Action OnBottomSmash;
	public static event Action OnNormalSmash;
	public Transform PlayerBottom;
    // test
    public bool FireForTest;

    private void OnEnable() {
        IsWhackingInAir.OnHitBallInAir += CheckPosition;
        IsJumping.OnHitBallInAir += CheckPosition;
	}

    private void OnDisable() {
        IsWhackingInAir.OnHitBallInAir -= CheckPosition;
        IsJumping.OnHitBallInAir -= CheckPosition;
	}

	private void CheckPosition(Transform ball) {
        // While FireForTest is set, every hit counts as a bottom smash, whatever the positions.
        if (FireForTest) {
            FireOnBottomSmash();
            return;
        }

        var isUp = PlayerBottom.position.y > ball.GetComponent<Rigidbody2D>().worldCenterOfMass.y;
		if (!isUp) {
			if (OnNormalSmash != null) {
				OnNormalSmash();
			}
			return;
		}
        FireOnBottomSmash();
	}

    private static void FireOnBottomSmash() {
        Debug.Log("OnBottomSmash");
        if (OnBottomSmash != null) {
            OnBottomSmash();
        }
    }
}
