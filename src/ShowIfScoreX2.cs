/*
 * Enables this object's Image when a power-up activation event arrives while ScoreX2 is active;
 * nothing here disables it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowIfScoreX2 : MonoBehaviour {
    void OnEnable() {
        PowerUps.OnPowerUpActive += ToggleImage;
    }

    void OnDisable() {
        PowerUps.OnPowerUpActive -= ToggleImage;
    }

    void ToggleImage(PowerUps.Type powerup, System.DateTime starttime) {
        // Checks the current ScoreX2 state rather than the event's type argument, so any power-up
        // event can reveal the image.
        if (!PowerUps.Instance.IsPowerUpActive(PowerUps.Type.ScoreX2)) {
            return;
        }

        GetComponent<Image>().enabled = true;
    }
}
