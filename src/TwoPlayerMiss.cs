/*
 * After a miss in two-player mode it waits half a second, then reads both stored scores. If either
 * has reached WinScore it moves to the winner scene; otherwise it hides the loading text and
 * reloads the two-player scene for the next round.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

public class TwoPlayerMiss : MonoBehaviour
{
    public int WinScore;
    public SceneLoader SceneLoader;
    public Text LoadingText;

    [UsedImplicitly]
    void OnEnable()
    {
        Ball.OnMiss += MissHandler;
    }

    [UsedImplicitly]
    void OnDisable()
    {
        Ball.OnMiss -= MissHandler;
    }

    void MissHandler()
    {
        // Invoke looks the method up by its name string, so renaming FadeOutToScene silently stops
        // the scene change.
        Invoke("FadeOutToScene", 0.5f);
    }

    [UsedImplicitly]
    private void FadeOutToScene()
    {
        var playerOne = PlayerPrefs.GetInt("player_one_score");
        var playerTwo = PlayerPrefs.GetInt("player_two_score");
        
        if (playerOne >= WinScore || playerTwo >= WinScore)
        {
            SceneLoader.FadeOutToScene("winner2");
        }
        else
        {
            LoadingText.gameObject.SetActive(false);
            SceneLoader.FadeOutToScene("2players");
        }
    }
}
