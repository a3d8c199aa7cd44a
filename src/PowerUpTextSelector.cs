/*
 * Sets this object's Text to the first PowerUpTexts entry that matches each power-up type
 * announced by PowerUps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpTextSelector : MonoBehaviour
{
    [Serializable]
    public struct PowerUpText
    {
        public PowerUps.Type PowerUp;
        public string Text;
    }

    public PowerUpText[] PowerUpTexts;

    void OnEnable()
    {
        PowerUps.OnPowerUpActive += SelectText;
    }

    void OnDisable()
    {
        PowerUps.OnPowerUpActive -= SelectText;
    }

    void SelectText(PowerUps.Type powerup, DateTime starttime)
    {
        foreach(var powerText in PowerUpTexts)
        {
            if(powerText.PowerUp != powerup)
            {
                continue;
            }
            GetComponent<Text>().text = powerText.Text;
            return;
        }
        // An unmapped type throws, and PowerUps announces None when nothing is active, so the
        // array needs an entry for None as well.
        throw new NotSupportedException("No text mapping found for powerup: " + powerup);
    }
}
