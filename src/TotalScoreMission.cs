/*
 * Unlocks the avatar when the running total score reaches the value mapped for it in LevelsMap; a
 * ball miss ends listening.
 */
using assets.scripts;
using JetBrains.Annotations;

public class TotalScoreMission : MissionListener
{
    [UsedImplicitly]
    protected new void Awake()
    {
        base.Awake();
    }

    [UsedImplicitly]
    void OnEnable()
    {
        TotalScoreCounter.OnTotalScoreIncrement += CheckIfLevelReached;
        base.OnEnable();
    }

    [UsedImplicitly]
    void OnDisable()
    {
        TotalScoreCounter.OnTotalScoreIncrement -= CheckIfLevelReached;
        base.OnDisable();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }

    private void CheckIfLevelReached(int totalscore)
    {
        // Reaching is enough: with a mapped 100, a total of 100 completes.
        if (totalscore < (int)LevelsMap.Levels[PlayerAvatar]) return;
        CompleteMission();
    }
}
