using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class Enabler : MonoBehaviour
    {
        public GameObject[] GameObjects;

        /// <summary>
        /// Listed objects turn on when this is enabled and off when this is disabled, so they follow
        /// its state.
        /// </summary>
        private void OnEnable()
        {
            foreach (GameObject o in GameObjects) {
                o.SetActive(true);
            }
        }

        private void OnDisable()
        {
            foreach (GameObject o in GameObjects)
            {
                o.SetActive(false);
            }
        }
    }
