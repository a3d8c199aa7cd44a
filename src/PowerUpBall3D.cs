/*
 * Keeps only the ball that matches the announced power-up. Each non-matching ball deactivates
 * itself on the power-up event, and the matching one enables its MoveBallToPlaceAndShowAfterMenuIn
 * child; the default ball enables that child already in Awake.
 */
using System;
using UnityEngine;

public class PowerUpBall3D : MonoBehaviour
{
    public bool IsDefaultBall;
    public PowerUps.Type PowerUpType;
    private MoveBallToPlaceAndShowAfterMenuIn _activator;

    void Awake()
    {
        _activator = transform.GetComponentInChildren<MoveBallToPlaceAndShowAfterMenuIn>(true);
        if (IsDefaultBall)
        {
            _activator.enabled = true;
        }
    }
	// Use this for initialization
	void OnEnable ()
	{
	    PowerUps.OnPowerUpActive += ToggleActivation;
	}

    void OnDisable()
    {
        PowerUps.OnPowerUpActive -= ToggleActivation;
    }

    void ToggleActivation(PowerUps.Type powerup, DateTime startTime)
    {
        if(PowerUpType != powerup)
        {
            // Deactivating runs OnDisable, which unsubscribes, so a ball hidden here ignores later
            // events.
            gameObject.SetActive(false);
            return;
        }
        _activator.enabled = true;
    }
}
