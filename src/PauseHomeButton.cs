/*
 * Raises OnGoHome and restores normal time scale, but only when a listener exists.
 */
using UnityEngine;

public class PauseHomeButton : MonoBehaviour
{
	public delegate void GoHomeAction ();
	public  static  event GoHomeAction OnGoHome;
	
	public void Click()
	{
		if (OnGoHome != null)
		{
			OnGoHome();
			PauserResumer.ResumeGame();
		}
	}
}
