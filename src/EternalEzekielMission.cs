/*
 * Tracks the latest game count and, when the ball is missed, unlocks the avatar if that count is
 * at least 100, otherwise ends listening.
 */
using JetBrains.Annotations;
using UnityEngine;

public class EternalEzekielMission : MissionListener
{
    private int _count;

    [UsedImplicitly]
    void OnEnable()
    {
        base.OnEnable();
        GameCounter.OnGameCountIncr += GameCountIncrHandler;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        base.OnDisable();
        GameCounter.OnGameCountIncr -= GameCountIncrHandler;
    }

    private void GameCountIncrHandler(int count)
    {
        _count = count;
    }

    protected override void BallMissHandler()
    {
        // A count of 99 still fails; 100 completes.
        if (_count > 99)
        {
            CompleteMission();
            return;
        }
        DoneListening();
    }
}
