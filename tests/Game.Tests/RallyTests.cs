/*
 * Plays rallies in a scene from GameScene.Build: the first tap serves, the second jumps, each
 * PutBallOnBat counts one hit, and entering the miss zone ends the round. After each stage the
 * tests check sounds, animator flags, texts and the records saved in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class RallyTests
{
    public RallyTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void FirstTapServesLaterTapsJumpAndBatHitsScore()
    {
        var s = GameScene.Build();
        var totals = new System.Collections.Generic.List<int>();
        // The handler goes on a static event that outlives the test, so the finally block removes
        // it to keep it from firing in later tests.
        TotalScoreCounter.TotalScoreIncrement record = totals.Add;
        TotalScoreCounter.OnTotalScoreIncrement += record;
        try
        {
            Host.Tap(new Vector2(540, 400));
            Assert.Equal(1, s.Player.ServeSound.PlayCount);
            Assert.True(s.Ball.GetComponent<Rigidbody2D>().velocity.y > 0);
            Assert.True(s.HandAnimator.GetBool("throw_ball_up"));

            Host.Tap(new Vector2(540, 400));
            Assert.Equal(1, s.Player.JumpSound.PlayCount);
            Assert.False(s.Ball.Hand.activeSelf);
            Assert.True(s.PlayerAnimator.GetBool("jump"));

            var wallStart = s.Wall.transform.position.x;
            s.PutBallOnBat();
            s.PutBallOnBat();
            Assert.Equal("2", s.ScoreText.text);
            // The event reports the running total after each hit: 1, then 2.
            Assert.Equal(new[] {1, 2}, totals);
            Assert.True(s.Trails[1].activeSelf);
            Assert.False(s.Trails[0].activeSelf);
            Assert.Equal(2, s.Ball.BallBumpSound.PlayCount);
            Assert.True(s.Wall.transform.position.x < wallStart);
        }
        finally
        {
            TotalScoreCounter.OnTotalScoreIncrement -= record;
        }
    }

    [Fact]
    public void MissEndsTheRoundKeepsRecordsAndShowsGameOver()
    {
        var s = GameScene.Build();
        Host.Tap(new Vector2(540, 400));
        Host.Tap(new Vector2(540, 400));
        s.PutBallOnBat();
        s.PutBallOnBat();
        s.PutBallOnBat();

        Host.Enter(s.Ball, s.MissZone);
        // Forty frames let the miss handling finish before records are read; three hits are
        // expected to set every record to 3.
        Host.Frames(40);
        Assert.True(s.PlayerAnimator.GetBool("missed"));
        Assert.Equal(3, PlayerPrefs.GetInt(Score.AllTimeHighScoreKey));
        Assert.Equal(3, PlayerPrefs.GetInt(Score.GetScoreKeyForTimeScope(UnityEngine.SocialPlatforms.TimeScope.Today)));
        Assert.Equal(3, PlayerPrefs.GetInt("longest_combo"));
        Assert.Equal(3, TotalScoreCounter.GetTotalScore());
        Assert.Equal("Best Score: 3", s.BestScore.text);
        Assert.False(s.Ball.gameObject.activeSelf);

        s.PlayerAnimator.Play("missed", 0, 0);
        // Playing the missed state from its start brings up game over, but the UI stays hidden
        // until 61 more frames pass.
        Host.Frames(1);
        Assert.True(s.GameOverParent.GameOver.activeSelf);
        Assert.Equal("3", s.Combos.text);
        Assert.Equal("3", s.HighScore.text);
        // Unity's == null is true for a destroyed object, so the player has been destroyed.
        Assert.True(s.Player == null);
        Assert.False(s.GameOverUi.activeSelf);
        Host.Frames(61);
        Assert.True(s.GameOverUi.activeSelf);
    }

    [Fact]
    public void ARoundPastTheRecordPlaysNoBooAndOneBelowItBoos()
    {
        // Round 0 scores 3 and sets the records; round 1 scores 1, below them, and only that round
        // should boo. PlayerPrefs carries the records across the scene reload, so all of them stay
        // at 3.
        int[] scores = {3, 1}, boos = {0, 1};
        for (var round = 0; round < 2; round++)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("game_synotra");
            BooHandler boo = null;
            var s = GameScene.Build(g => boo = g.MissZone.With<BooHandler>(b => b.Boo = g.MissZone.With<AudioSource>()));
            Host.Tap(new Vector2(540, 400));
            Host.Tap(new Vector2(540, 400));
            for (var i = 0; i < scores[round]; i++) s.PutBallOnBat();
            // The ball reaches the boo handler's trigger before it enters the miss zone.
            Host.Enter(boo, s.Ball.gameObject);
            Host.Enter(s.Ball, s.MissZone);
            Host.Frames(40);
            Assert.Equal(boos[round], boo.Boo.PlayCount);
            Assert.Equal(3, PlayerPrefs.GetInt(Score.AllTimeHighScoreKey));
            Assert.Equal(3, PlayerPrefs.GetInt(Score.WeeklyHighScoreKey));
            Assert.Equal(3, Score.GetOldDailyRecord());
        }
    }
}
