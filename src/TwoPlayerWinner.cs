/*
 * Sits on each player's winner banner. On start it compares the stored two-player scores and
 * deactivates the banner of the player with the lower score.
 */
using JetBrains.Annotations;
using UnityEngine;

public class TwoPlayerWinner : MonoBehaviour
{
    public enum PlayerNum
    {
        PlayerOne,
        PlayerTwo
    }

    public PlayerNum PlayerNumber;

    [UsedImplicitly]
    void Start()
    {
        var playerOne = PlayerPrefs.GetInt("player_one_score");
        var playerTwo = PlayerPrefs.GetInt("player_two_score");

        if (PlayerNumber == PlayerNum.PlayerOne)
        {
            DisableIfLost(playerOne, playerTwo);
        }
        else
        {
            DisableIfLost(playerTwo, playerOne);
        }
    }

    private void DisableIfLost(int myScore, int otherPlayerScore)
    {
        // A tie returns early for both players, so both banners stay visible when the scores are
        // equal.
        if (myScore >= otherPlayerScore)
        {
            return;
        }
        
        gameObject.SetActive(false);
    }
}
