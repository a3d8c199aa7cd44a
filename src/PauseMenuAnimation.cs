/*
 * Freezes scaled time when the pause menu animation fires this event.
 */
using UnityEngine;

public class PauseMenuAnimation : MonoBehaviour
{
    //ANIMATION EVENT
    public void PauseGame()
    {
        Time.timeScale = 0f;
    }
}
