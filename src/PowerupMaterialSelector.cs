/*
 * Swaps this object's MeshRenderer material to the first PowerUpMaterials entry that matches each
 * power-up type announced by PowerUps.
 */
using System;
using UnityEngine;

public class PowerupMaterialSelector : MonoBehaviour
{
    [Serializable]
    public struct PowerUpMaterial
    {
        public PowerUps.Type PowerUp;
        public Material Material;
    }

    public PowerUpMaterial[] PowerUpMaterials;

    void OnEnable()
    {
        PowerUps.OnPowerUpActive += SelectMaterial;
    }

    void OnDisable()
    {
        PowerUps.OnPowerUpActive -= SelectMaterial;
    }

    void SelectMaterial(PowerUps.Type powerup, DateTime starttime)
    {
        foreach(var powerMaterial in PowerUpMaterials)
        {
            if(powerMaterial.PowerUp != powerup)
            {
                continue;
            }
            GetComponent<MeshRenderer>().material = powerMaterial.Material;
            return;
        }
        // Throws for an unmapped type; since PowerUps announces None when nothing is active, None
        // needs an entry too.
        throw new NotSupportedException("No material mapping found for powerup: " + powerup);
    }
}
