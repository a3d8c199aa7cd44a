/*
 * Picks one locked prize at random when the object starts and announces it through a static event.
 * If both bats and balls are locked, a coin flip decides which kind; otherwise a bat is chosen if
 * any is locked, else a ball. Choosing a ball also moves this object to local y of -9. The events
 * are static, so listeners need no reference to the instance, but they must subscribe before Start
 * runs to hear the choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using assets.scripts;
using JetBrains.Annotations;
using Random = UnityEngine.Random;

public class PrizeChooser : MonoBehaviour
{
    public delegate void BatChoosenAction(BatSprite batSprite);

    public static event BatChoosenAction OnBatChoosen;

    public delegate void BallChoosenAction(BallSprite ballSprite);

    public static event BallChoosenAction OnBallChoosen;

    [UsedImplicitly]
    private void Start()
    {
        var allLockedBats = GearLocker.LockedBats();
        var allLockedBalls = GearLocker.LockedBalls();

        if (allLockedBats.Count > 0 && allLockedBalls.Count > 0)
        {
            // The float overload draws from 0 to 1, so each kind wins about half the time.
            if (Random.Range(0f, 1f) < 0.5f)
            {
                ChooseBat(allLockedBats);
            }
            else
            {
                ChooseBall(allLockedBalls);
            }

            return;
        }

        if (allLockedBats.Count > 0)
        {
            ChooseBat(allLockedBats);
            return;
        }

        ChooseBall(allLockedBalls);
    }

    private void ChooseBall(HashSet<BallSprite> lockedBalls)
    {
        var transformL = transform;
        var localPosition = transformL.localPosition;
        // Only y changes; x and z are kept.
        localPosition = new Vector3(localPosition.x, -9f, localPosition.z);
        transformL.localPosition = localPosition;

        var lockedBall = GetRandomBall(lockedBalls);

        if (OnBallChoosen != null)
        {
            OnBallChoosen(lockedBall);
        }

        Debug.Log("ChooseBall: " + lockedBall);
    }

    private static void ChooseBat(HashSet<BatSprite> lockedBats)
    {
        var lockedBat = GetRandomBat(lockedBats);

        if (OnBatChoosen != null)
        {
            OnBatChoosen(lockedBat);
        }

        Debug.Log("ChooseBat: " + lockedBat);
    }

    private static BatSprite GetRandomBat(HashSet<BatSprite> lockedBats)
    {
        // The integer overload excludes its upper bound, so with 3 locked bats the index is 0, 1
        // or 2.
        return lockedBats.ElementAt(Random.Range(0, lockedBats.Count));
    }

    private static BallSprite GetRandomBall(HashSet<BallSprite> lockedBalls)
    {
        return lockedBalls.ElementAt(Random.Range(0, lockedBalls.Count));
    }
}
