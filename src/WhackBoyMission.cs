/*
 * Unlocks the avatar when a bat hit reports a combo of at least WhackComboLength, 20 here;
 * subclasses set their own length in Awake. A ball miss ends listening.
 */
using JetBrains.Annotations;
using UnityEngine;

public class WhackBoyMission : MissionListener
{
    protected int WhackComboLength;

    [UsedImplicitly]
    void Awake()
    {
        base.Awake();
        WhackComboLength = 20;
    }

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
        // A combo of 19 returns; 20 completes.
        if (whackComboCounter < WhackComboLength) return;
        CompleteMission();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }
}
