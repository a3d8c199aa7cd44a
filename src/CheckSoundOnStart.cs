/*
 * Applies the saved volume from SoundToggleButton to the global AudioListener when the scene
 * starts.
 */
using UnityEngine;

public class CheckSoundOnStart : MonoBehaviour {
    void Start() {
        AudioListener.volume = SoundToggleButton.GetVolume();
    }
}
