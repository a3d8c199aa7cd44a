/*
 * Shows the Holder object while any Canon holds a ball and hides it once a Canon fires. Canon's
 * static events drive this while the component is enabled.
 */
using assets.scripts;
using UnityEngine;

namespace assets.scripts {
    public class CanonHolder : MonoBehaviour {
        public GameObject Holder;
        
        private void OnEnable() {
            Canon.OnHoldBall += ShowHolder;
            Canon.OnShootBall += HideHolder;
        }

        private void OnDisable() {
            Canon.OnHoldBall -= ShowHolder;
            Canon.OnShootBall -= HideHolder;
        }

        private void ShowHolder() {
            Holder.SetActive(true);
        }

        private void HideHolder() {
            Holder.SetActive(false);
        }
    }
}
