/*
 * Stores a mute flag in PlayerPrefs and maps it to an AudioListener volume of 0 or 1; Start syncs
 * the toggle to that volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundToggleButton : MonoBehaviour
{
	private const string IsMuteKey = "IsMuteKey";

	public void Start()
	{
		AudioListener.volume = GetVolume();
		GetComponent<Toggle>().isOn = AudioListener.volume > 0;
	}

	public void ToggleSounds(bool isOn)
	{
		PlayerPrefs.SetInt(IsMuteKey, isOn ? 0 : 1);
		PlayerPrefs.Save();
		AudioListener.volume = GetVolume();
	}

	public static int GetVolume()
	{
		// A missing key reads as 0, so sound defaults to on.
		return PlayerPrefs.GetInt(IsMuteKey) == 1 ? 0 : 1;
	}
}
