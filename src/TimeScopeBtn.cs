/*
 * Acts as one button per leaderboard time scope. Select lights its own bar and broadcasts its
 * scope to every enabled button, the caller included. Each button then locks until CloudHighScore
 * reports fetched scores, and each whose scope differs turns its bar off, which leaves only the
 * selected bar lit. On the Android high-score event the buttons deactivate themselves.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class TimeScopeBtn : MonoBehaviour
{

    public delegate void TimeScopeChangeAction(TimeScope timeScope);

    public TimeScope TimeScope;
    public Button Button;
    public Image SelectBar;

    public static event TimeScopeChangeAction OnTimeScopeChange;

    [UsedImplicitly]
    void OnEnable()
    {
        OnTimeScopeChange += TimeScopeChangeHandler;
        CloudHighScore.OnHighScoreFetched += ScoresFetchedHandler;
        CloudHighScore.OnHighScoreAndroid += DeActivateSelf;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        OnTimeScopeChange -= TimeScopeChangeHandler;
        CloudHighScore.OnHighScoreFetched -= ScoresFetchedHandler;
        CloudHighScore.OnHighScoreAndroid -= DeActivateSelf;
    }

    private void DeActivateSelf()
    {
        gameObject.SetActive(false);
    }

    private void TimeScopeChangeHandler(TimeScope timescope)
    {
        // This runs on every button, the selected one included, so no scope can be picked again
        // until scores arrive in ScoresFetchedHandler.
        Button.interactable = false;

        if (TimeScope == timescope)
        {
            return;
        }

        SelectBar.enabled = false;
    }

    private void ScoresFetchedHandler(IScore userscore, IScore[] toptenscores, string[] names)
    {
        Button.interactable = true;
    }

    public void Select()
    {
        SelectBar.enabled = true;

        if (OnTimeScopeChange != null)
        {
            OnTimeScopeChange(TimeScope);
        }
    }
}
