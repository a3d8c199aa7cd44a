/*
 * Fills this object's Text with the power-up a boss button awards, each time NextBossSelector
 * announces a boss.
 */
using UnityEngine;
using UnityEngine.UI;
using assets.scripts;

public class BossBtnPowerUpName : MonoBehaviour {
    private void OnEnable() {
        NextBossSelector.OnBossSelected += SetName;
    }

    private void OnDisable() {
        NextBossSelector.OnBossSelected -= SetName;
    }

    private void SetName(Boss boss, bool isimpossiblemode, bool islocked) {
        Text text = GetComponent<Text>();

        // Impossible mode always awards all power-ups; otherwise the boss's entry in
        // BossToPowerUpMap is cast to a PowerUps.Type.
        PowerUps.Type bossPowerUp = isimpossiblemode
            ? PowerUps.Type.AllPowerUps
            : (PowerUps.Type) BossToPowerUpMap.Bosses[boss];

        switch (bossPowerUp) {
            case PowerUps.Type.ExtraLife:
                text.text = "Get EXTRA LIFE!";
                break;
            case PowerUps.Type.SuperBall:
                text.text = "Get Smash Boost!";
                break;
            case PowerUps.Type.ScoreX2:
                text.text = "Get Score Boost!";
                break;
            case PowerUps.Type.AllPowerUps:
                text.text = "Get MAX POWER!";
                break;
            // None leaves the previous text in place; any value without a case throws
            // ArgumentOutOfRangeException.
            case PowerUps.Type.None:
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }
}
