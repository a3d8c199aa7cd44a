/*
 * At Start, sets every active BallTopSpeed in the scene to ForcedLevel and turns its ForceLevel
 * flag on.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace
namespace assets.scripts
{
    public class ForceBallSpeed : MonoBehaviour
    {
        public int ForcedLevel;

        private void Start()
        {
            Debug.Log("Forcing Level 3 Ball Speed");

            // FindObjectsOfType returns only active objects, so inactive BallTopSpeed components
            // are not changed.
            var ballTopSpeeds = FindObjectsOfType<BallTopSpeed>();
                foreach (var ballTopSpeed in ballTopSpeeds)
            {
                ballTopSpeed.ForcedLevel = ForcedLevel;
                ballTopSpeed.ForceLevel = true;
            }

        }
    }
}
