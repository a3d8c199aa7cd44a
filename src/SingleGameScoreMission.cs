/*
 * Unlocks the avatar once a score update goes above the value mapped for it in ScoresMap; a ball
 * miss ends listening.
 */
using assets.scripts;
using JetBrains.Annotations;

public class SingleGameScoreMission : MissionListener
{

    [UsedImplicitly]
    protected new void Awake()
    {
        base.Awake();
    }

    [UsedImplicitly]
    void OnEnable()
    {
        Score.OnScoreUpdate += CheckIfScoreReached;
        base.OnEnable();
    }

    [UsedImplicitly]
    void OnDisable()
    {
        Score.OnScoreUpdate -= CheckIfScoreReached;
        base.OnDisable();
    }

    protected override void BallMissHandler()
    {
        DoneListening();
    }

    private void CheckIfScoreReached(int score)
    {
        // Strictly above: with a mapped 50, a score of 50 returns and 51 completes.
        if (score <= (int)ScoresMap.Scores[PlayerAvatar]) return;
        CompleteMission();
    }
}
