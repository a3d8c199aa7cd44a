/*
 * Sets the time scale to 0.1 on a pause click and back to 1 on resume; other code also calls these
 * static methods directly.
 */
using UnityEngine;

public class PauserResumer : MonoBehaviour
{
	private void OnEnable()
	{
		PauseButton.OnPauseClick += SlowDownGame;
		ResumeButton.OnResumeClick += ResumeGame;
	}

	private void OnDisable()
	{
		PauseButton.OnPauseClick -= SlowDownGame;
		ResumeButton.OnResumeClick -= ResumeGame;
	}
	
	public static void SlowDownGame()
	{
		Time.timeScale = 0.1f;
	}

	public static void ResumeGame()
	{
		Time.timeScale = 1f;
	}
}
