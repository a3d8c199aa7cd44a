/*
 * Activates the pause menu parent object on a pause click and deactivates it again on a resume
 * click.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
	public GameObject PauseMenuParent;

	private void OnEnable()
	{
		PauseButton.OnPauseClick += PauseClickHandler;
		ResumeButton.OnResumeClick += ResumeClickHandler;
	}

	private void OnDisable()
	{
		PauseButton.OnPauseClick -= PauseClickHandler;
		ResumeButton.OnResumeClick -= ResumeClickHandler;
	}

	private void PauseClickHandler()
	{
		PauseMenuParent.SetActive(true);
	}

	private void ResumeClickHandler()
	{
		PauseMenuParent.SetActive(false);
	}
}
