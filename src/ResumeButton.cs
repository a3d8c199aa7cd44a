/*
 * Raises OnResumeClick when clicked; the pause menu, pause button and time-scale code listen to
 * it.
 */
using UnityEngine;

public class ResumeButton : MonoBehaviour
{
	public delegate void ResumeClickAction ();
	public  static  event ResumeClickAction OnResumeClick;
	
	public void Click()
	{
		if (OnResumeClick != null) OnResumeClick();
	}
	
}
