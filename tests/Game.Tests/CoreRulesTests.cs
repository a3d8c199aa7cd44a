/*
 * Checks rules kept outside any single frame. These cover when stored daily and weekly records
 * lapse, when a new record is written and which date comes back, how scores map to levels, and how
 * the wall's wait and speed grow each time it reaches its minimum x. The record tests seed
 * PlayerPrefs with a score and a ToBinary date string, then call the static Score methods. The
 * wall test runs the full GameScene.
 */
using System;
using assets.scripts;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

public class CoreRulesTests
{
    public CoreRulesTests()
    {
        EngineLoop.Reset();
    }

    [Theory]
    [InlineData(TimeScope.Today, 23, 7)]
    [InlineData(TimeScope.Today, 25, 0)]
    [InlineData(TimeScope.Week, 167, 7)]
    [InlineData(TimeScope.Week, 169, 0)]
    public void Score_DailyAndWeeklyRecordsLapseOnceTheirDateHasPassed(TimeScope scope, int hoursAgo, int expected)
    {
        // A day is 24 hours and a week 168. Records set 23 or 167 hours ago survive, while those
        // set 25 or 169 hours ago read as 0.
        var key = Score.GetScoreKeyForTimeScope(scope);
        PlayerPrefs.SetInt(key, 7);
        PlayerPrefs.SetString(scope == TimeScope.Today ? Score.DailyDateKey : Score.WeeklyDateKey,
            DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString());
        Assert.Equal(expected, scope == TimeScope.Today ? Score.GetOldDailyRecord() : Score.GetOldWeeklyRecord());
    }

    [Theory]
    [InlineData(-1, 0, TimeScope.Today, true)]
    [InlineData(5, 5, TimeScope.Week, false)]
    [InlineData(5, 6, TimeScope.AllTime, true)]
    public void Score_WritesARecordOnlyAboveTheOldOneAndReturnsTheScopesDate(int oldRecord, int score, TimeScope scope, bool written)
    {
        var key = Score.GetScoreKeyForTimeScope(scope);
        var oldDate = DateTime.Now.AddDays(-3).ToBinary().ToString();
        PlayerPrefs.SetInt(key, 5);
        PlayerPrefs.SetString(Score.DailyDateKey, oldDate);
        PlayerPrefs.SetString(Score.WeeklyDateKey, oldDate);

        // Only a strictly higher score is written: 0 beats -1 and 6 beats 5, but 5 does not beat
        // 5. The date returned is null for AllTime, now when a record is written, and the stored
        // date otherwise.
        var date = Score.WriteNewRecordIfNeeded(oldRecord, score, key, scope);
        Assert.Equal(written ? score : 5, PlayerPrefs.GetInt(key));
        if (scope == TimeScope.AllTime) Assert.Null(date);
        else if (written) Assert.True(DateTime.Now - DateTime.FromBinary(long.Parse(date)) < TimeSpan.FromMinutes(1));
        else Assert.Equal(oldDate, date);
    }

    [Theory]
    [InlineData(149, 1, 0, 150)]
    [InlineData(150, 2, 150, 400)]
    [InlineData(4999, 8, 2500, 5000)]
    [InlineData(5000, 9, int.MaxValue, int.MaxValue)]
    public void LevelsMap_ThresholdsGiveLevelAndItsBounds(int score, int level, int prev, int next)
    {
        // 150 starts level 2 (prev 150, next 400), and 4999 is still level 8 below 5000. 5000
        // reaches the top level, 9, whose bounds are both int.MaxValue.
        Assert.Equal(level, LevelsMap.GetLevelNum(score));
        Assert.Equal(level == 9, LevelsMap.IsMaxLevel(level));
        Assert.Equal(prev, LevelsMap.GetPrevLevel(score));
        Assert.Equal(next, LevelsMap.GetNextLevelUp(score));
    }

    [Fact]
    public void Wall_EachTripToMinXRaisesTheWaitAndTheSpeed()
    {
        var s = GameScene.Build();
        var wall = s.Wall.gameObject;
        wall.With<WallResetPositionOnExplode>();
        var exploder = wall.With<WallExploder>(e => { e.WallBoomPrefab = Host.New("Boom"); e.BoomSound = wall.With<AudioSource>(); });
        Host.Tap(Vector2.zero);
        Host.Tap(Vector2.zero);
        s.PutBallOnBat();
        // From x 8 at 0.05 per frame, the wall needs 80 frames to reach MinX 4, so after 85 frames
        // it is there.
        Host.Frames(85); // at MinX
        EngineLoop.Run(2.8f);
        // Exploding is still not allowed 2.8 s in, past the first TimeInMin of 2, so the wait has
        // grown.
        Assert.False(wall.GetComponent<Animator>().GetBool("allow_explode"));
        EngineLoop.Run(0.3f);

        Host.Enter(exploder, s.Ball.gameObject);
        Host.Frames(1);
        // The ball's hit resets the wall to x 8, and its first step is now 0.05 × 1.2 = 0.06.
        Assert.Equal(8 - 0.05f * 1.2f, wall.transform.position.x, 4);
    }
}
