/*
 * Counts balls hit on the ground while enabled and unlocks the avatar on the fifteenth; a ball
 * miss ends listening.
 */
using JetBrains.Annotations;
using UnityEngine;

public class EntropyAngelMission : MissionListener
{
    private int _hitsFromGroundCount;

    [UsedImplicitly]
    protected new void Awake()
    {
        base.Awake();
    }

    [UsedImplicitly]
    void OnEnable()
    {
        IsWhackingOnGround.OnHitBallOnGround += HandleHitBallOnGround;
        base.OnEnable();
    }

    [UsedImplicitly]
    void OnDisable()
    {
        IsWhackingOnGround.OnHitBallOnGround -= HandleHitBallOnGround;
        base.OnDisable();
    }

    private void HandleHitBallOnGround()
    {
        _hitsFromGroundCount += 1;
        // Hits 1 to 14 return here; the count keeps rising after 15, and the repeat completions
        // are ignored by CompleteMission.
        if (_hitsFromGroundCount < 15) return;
        CompleteMission();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }
}
