/*
 * Tests the scores scene against PlayGamesPlatform: reporting the saved best, showing the
 * leaderboard, listing the mock scores, showing load errors, and reporting each time scope's
 * record once. Scores builds the scene and keeps the parts the asserts read.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

public class LeaderboardTests
{
    /// <summary>
    /// The leaderboard id the scene reports to and shows.
    /// </summary>
    private const string Board = "LEADERBOARD_ID_PLACEHOLDER";

    public LeaderboardTests()
    {
        EngineLoop.Reset();
    }

    /// <summary>The scores scene: scope buttons, the list texts and error text, the highlight, the cloud.</summary>
    private class Scores
    {
        public CloudHighScore Cloud;
        public TimeScopeBtn[] Buttons;
        public Text Top, User;
        public Image Highlight;
        public GameObject Error;

        public Scores(bool mock)
        {
            var root = Host.New("Scores");
            // Buttons are built in Today, Week, AllTime order, so index 1 is Week.
            Buttons = new[] {TimeScope.Today, TimeScope.Week, TimeScope.AllTime}.Select(scope =>
            {
                var b = Host.New(scope.ToString(), root);
                return b.With<TimeScopeBtn>(t =>
                {
                    t.TimeScope = scope;
                    t.Button = b.With<Button>();
                    t.SelectBar = Host.New("Bar", b).With<Image>();
                });
            }).ToArray();
            Top = Host.NewText("Top", root);
            User = Host.NewText("User", root);
            Error = Host.New("Error", root);
            Error.With<Text>();
            Error.With<HighScoreErrorText>();
            Error.SetActive(false);
            root.With<ScoresText>(t =>
            {
                t.TopScoresText = Top;
                t.UserScoreText = User;
                t.ErrorText = Error;
            });
            Highlight = Host.New("Highlight", root).With<Image>(i => i.enabled = false);
            Highlight.gameObject.With<UserScoreHighlight>();
            // _mock makes the cloud use its own score list instead of the platform.
            Cloud = Host.New("Cloud", root).With<CloudHighScore>(c => c._mock = mock);
            root.SetActive(true);
        }
    }

    [Fact]
    public void ReportsTheBestShowsTheBoardListsMockScoresAndShowsErrors()
    {
        PlayerPrefs.SetInt(Score.AllTimeHighScoreKey, 42);
        var s = new Scores(false);
        // Half a second is enough for the saved best of 42 to be reported.
        EngineLoop.Run(0.5f);
        Assert.Equal(42, PlayGamesPlatform.GetReportedScore(Board));
        // While Week loads, every button is disabled and only Week's bar is lit. 2.5 s later the
        // board is shown and the buttons are hidden.
        s.Buttons[1].Select();
        Assert.All(s.Buttons, b => Assert.False(b.Button.interactable));
        Assert.Equal(new[] {false, true, false}, s.Buttons.Select(b => b.SelectBar.enabled));
        EngineLoop.Run(2.5f);
        Assert.Contains(Board, PlayGamesPlatform.ShownLeaderboardIds);
        Assert.All(s.Buttons, b => Assert.False(b.gameObject.activeSelf));
        EngineLoop.Run(10);
        Assert.False(s.Error.activeSelf);

        SceneManager.LoadScene("scores");
        s = new Scores(true);
        EngineLoop.Run(0.5f);
        // The mock list fills ten lines and places the user 17th, which turns the highlight on.
        var lines = s.Top.text.Split('\n');
        Assert.Equal(10, lines.Length);
        Assert.Equal("1. אבא של כלב  10,254,987", lines[0]);
        Assert.Equal("17. وفاة أبو أحمد  999", s.User.text);
        Assert.True(s.Highlight.enabled);
        Assert.All(s.Buttons, b => Assert.True(b.Button.interactable));

        s.Cloud._mock = false;
        // With sign-in failing, the error shows, the highlight goes off and the list is cleared.
        PlayGamesPlatform.SignInFails = true;
        s.Cloud.LoadCloudScores(TimeScope.AllTime);
        Host.Frames(1);
        Assert.True(s.Error.activeSelf);
        Assert.StartsWith("could not load scores", s.Error.GetComponent<Text>().text);
        Assert.False(s.Highlight.enabled);
        Assert.Equal("", s.Top.text);
    }

    [Theory]
    [InlineData(TimeScope.Today, false)]
    [InlineData(TimeScope.Week, false)]
    [InlineData(TimeScope.AllTime, true)] // all time keeps no report date
    public void CloudHighScore_ReportsAScopesRecordOncePerRecord(TimeScope scope, bool reportedAgain)
    {
        var key = Score.GetScoreKeyForTimeScope(scope);
        Score.WriteNewRecordIfNeeded(0, 7, key, scope);
        var s = new Scores(false);
        EngineLoop.Run(3);
        // Each call first clears the platform's last report, so it returns only what this load
        // reported.
        System.Func<long?> report = () =>
        {
            PlayGamesPlatform.ResetForHost();
            s.Cloud.LoadCloudScores(scope);
            EngineLoop.Run(3);
            return PlayGamesPlatform.GetReportedScore(Board);
        };
        Assert.Equal(7, report());
        // A second load of the same record reports nothing for Today and Week but 7 again for
        // AllTime. A new record of 9 is reported under every scope.
        Assert.Equal(reportedAgain ? 7 : (long?) null, report());
        Score.WriteNewRecordIfNeeded(7, 9, key, scope);
        Assert.Equal(9, report());
    }
}
