/*
 * Remembers the latest game count and, on ball miss, unlocks the avatar if it is above 2,
 * otherwise stops listening.
 */
using JetBrains.Annotations;

public class CoachCalebMission : MissionListener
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
        // Counts of 0, 1 or 2 end listening; 3 or more completes.
        if (_count > 2)
        {
            CompleteMission();
            return;
        }
        DoneListening();
    }
}
