/*
 * Counts every bat hit while enabled; on ball miss the avatar unlocks only if exactly 21 hits were
 * counted, otherwise listening ends.
 */
using JetBrains.Annotations;
using UnityEngine;

public class EveningElfMission : MissionListener
{
    private int _whacks;

    [UsedImplicitly]
    void OnEnable()
    {
        base.OnEnable();
        Ball.OnHitBat += BallHitBatHandler;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        base.OnDisable();
        Ball.OnHitBat -= BallHitBatHandler;
    }

    private void BallHitBatHandler(int whackComboCounter, Transform ball)
    {
        _whacks += 1;
    }

    protected override void BallMissHandler()
    {
        // Equality, not a minimum: 20 or 22 hits both end listening without completing.
        if (_whacks == 21)
        {
            CompleteMission();
            return;
        }
        DoneListening();
    }
}
