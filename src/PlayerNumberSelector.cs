/*
 * Sets the static single- or two-player mode flag; choosing two players first zeroes and saves
 * both stored player scores.
 */
using UnityEngine;

public class PlayerNumberSelector : MonoBehaviour
{
    public void SinglePlayer()
    {
        Player.IsSinglePlayer = true;
    }

    public void TwoPlayers()
    {
        // reset score values between 2 player games
        PlayerPrefs.SetInt("player_one_score", 0);
        PlayerPrefs.SetInt("player_two_score", 0);
        PlayerPrefs.Save();

        Player.IsSinglePlayer = false;
    }
}
