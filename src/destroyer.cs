/*
 * On Awake, destroys each listed GameObject and Component.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class Destroyer : MonoBehaviour
    {
        public GameObject[] GameObjects;
        public Component[] Components;

        private void Awake()
        {
            // Destroy takes effect at the end of the frame, so the targets still exist for the
            // rest of this Awake.
            foreach (GameObject o in GameObjects)
            {
                Destroy(o);
            }
            foreach (Component c in Components)
            {
                Destroy(c);
            }
        }
    }
