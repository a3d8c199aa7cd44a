/*
 * Deactivates its GameObject when GameOverParent announces the game-over UI.
 */
using UnityEngine;
// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class DisableOnGameOver : MonoBehaviour {
        private void OnEnable()
        {
            GameOverParent.OnGameOverUiWillShow += DisableSelf;
        }
        private void OnDisable()
        {
            GameOverParent.OnGameOverUiWillShow -= DisableSelf;
        }
        private void DisableSelf()
        {
            // Going inactive runs OnDisable, which unsubscribes, so this reacts once until the
            // object is re-enabled.
            gameObject.SetActive(false);
        }
    }
