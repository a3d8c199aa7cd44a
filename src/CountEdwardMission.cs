/*
 * Unlocks the avatar when two minutes pass after a serve without a ball miss; a miss cancels every
 * pending completion and ends listening.
 */
using JetBrains.Annotations;
using UnityEngine;

public class CountEdwardMission : MissionListener
{
    private const float TwoMinutesInSeconds = 120f;

    [UsedImplicitly]
    void OnEnable()
    {
        base.OnEnable();
        Player.OnServe += ServeHandler;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        base.OnDisable();
        Player.OnServe -= ServeHandler;
    }

    private void ServeHandler()
    {
        // Each serve schedules its own call by method name; completions after the first are
        // ignored by CompleteMission.
        Invoke("CountEdwardCompleteMission", TwoMinutesInSeconds);        
    }

    protected override void BallMissHandler()
    {
        CancelInvoke("CountEdwardCompleteMission");
        DoneListening();
    }

    [UsedImplicitly]
    private void CountEdwardCompleteMission()
    {
        CompleteMission();
    }
}
