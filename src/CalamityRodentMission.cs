/*
 * Completes the mission the first time a cloud high-score fetch is reported, whatever scores or
 * names it carries; a ball miss before that ends listening without unlocking.
 */
using JetBrains.Annotations;
using UnityEngine.SocialPlatforms;

public class CalamityRodentMission : MissionListener
{
    [UsedImplicitly]
    void OnEnable()
    {
        base.OnEnable();
        CloudHighScore.OnHighScoreFetched += HandleScoreShare;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        base.OnDisable();
        CloudHighScore.OnHighScoreFetched -= HandleScoreShare;
    }

    private void HandleScoreShare(IScore userscore, IScore[] toptenscores, string[] names)
    {
        CompleteMission();
    }
    
    protected override void BallMissHandler()
    {
        DoneListening();
    }
}
