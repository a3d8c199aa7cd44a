/*
 * Activates the first child of its transform when BossLevel.OnIsBossLevel fires.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace
    // ReSharper disable once InconsistentNaming
    public class EnableChildIfBossLevel : MonoBehaviour {

        private void OnEnable()
        {
            assets.scripts.BossLevel.OnIsBossLevel += EnableChild;
        }
        private void OnDisable()
        {
            assets.scripts.BossLevel.OnIsBossLevel -= EnableChild;
        }

        private void EnableChild()
        {
            // GetChild(0) needs at least one child, and the first one in hierarchy order is the
            // one enabled.
            var child = transform.GetChild(0).gameObject;

            Debug.Log("Enabling [" + child.name + "] in Boss level");

            child.SetActive(true);
        }
    }
