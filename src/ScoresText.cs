using System.Text;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// Lists the fetched leaderboard: one line per top score (rank, name, score), and the user's own
/// line, which is marked when the user has a rank. Cleared while a new scope loads or on error; an
/// error also shows the error text (its message set by HighScoreErrorText), which a fetch or a new
/// scope hides again.
/// </summary>
public class ScoresText : MonoBehaviour
{
    public delegate void ShouldHighlightUserAction();

    public static event ShouldHighlightUserAction OnShouldHighlightUser;

    public Text TopScoresText;
    public Text UserScoreText;
    public GameObject ErrorText;

    /// <summary>
    /// Longer names are cut and end in "..."; 0 keeps names whole.
    /// </summary>
    public int MaxNameLength;

    [UsedImplicitly]
    private void OnEnable()
    {
        CloudHighScore.OnHighScoreFetched += ShowScores;
        CloudHighScore.OnHighScoreError += ShowError;
        TimeScopeBtn.OnTimeScopeChange += Clear;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        CloudHighScore.OnHighScoreFetched -= ShowScores;
        CloudHighScore.OnHighScoreError -= ShowError;
        TimeScopeBtn.OnTimeScopeChange -= Clear;
    }

    /// <summary>
    /// names holds one entry per top score, in the same order, then the user's name last.
    /// </summary>
    private void ShowScores(IScore userScore, IScore[] topTenScores, string[] names)
    {
        ErrorText.SetActive(false);
        var lines = new StringBuilder();
        for (var i = 0; i < topTenScores.Length; i++)
        {
            if (i > 0) lines.Append('\n');
            lines.Append(Line(topTenScores[i], NameAt(names, i)));
        }
        TopScoresText.text = lines.ToString();

        if (userScore == null || userScore.rank < 1)
        {
            UserScoreText.text = "";
            return;
        }

        UserScoreText.text = Line(userScore, NameAt(names, names.Length - 1));
        if (OnShouldHighlightUser != null) OnShouldHighlightUser();
    }

    private void Clear(TimeScope timeScope)
    {
        ErrorText.SetActive(false);
        Clear();
    }

    private void ShowError()
    {
        Clear();
        ErrorText.SetActive(true);
    }

    private void Clear()
    {
        TopScoresText.text = "";
        UserScoreText.text = "";
    }

    private string Line(IScore score, string name)
    {
        return score.rank + ". " + ShortName(name) + "  " + score.formattedValue;
    }

    private static string NameAt(string[] names, int index)
    {
        return index >= 0 && index < names.Length ? names[index] : "";
    }

    private string ShortName(string name)
    {
        if (MaxNameLength <= 0 || name.Length <= MaxNameLength) return name;
        return name.Substring(0, MaxNameLength) + "...";
    }
}
