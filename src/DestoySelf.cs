// ReSharper disable once CheckNamespace

using UnityEngine;

    // ReSharper disable once InconsistentNaming
    public class DestoySelf : MonoBehaviour {
        /// <summary>
        /// Deactivates rather than destroys, so the object can be enabled again.
        /// </summary>
        public void TurnSelfOff()
        {
            gameObject.SetActive(false);
        }
    }
