/*
 * Shows the Image that marks the player's own leaderboard row when ScoresText asks for it. It
 * hides that Image on a score-fetch error or whenever a time-scope button changes the scope, so a
 * highlight from the previous list is not left behind.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class UserScoreHighlight : MonoBehaviour {

    [UsedImplicitly]
    void OnEnable()
    {
        ScoresText.OnShouldHighlightUser += ShowHighlight;
        CloudHighScore.OnHighScoreError += HideHighlight;
        TimeScopeBtn.OnTimeScopeChange += HideHighlight;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        ScoresText.OnShouldHighlightUser -= ShowHighlight;
        CloudHighScore.OnHighScoreError -= HideHighlight;
        TimeScopeBtn.OnTimeScopeChange -= HideHighlight;
    }

    private void ShowHighlight()
    {
        GetComponent<Image>().enabled = true;
    }

    /// <summary>
    /// This overload matches the time-scope event's signature; the scope itself is ignored.
    /// </summary>
    private void HideHighlight(TimeScope timescope)
    {
        HideHighlight();
    }

    private void HideHighlight()
    {
        GetComponent<Image>().enabled = false;
    }
}
