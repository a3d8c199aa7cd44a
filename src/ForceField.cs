using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class ForceField : MonoBehaviour {

        public void TurnOff()
        {
            // Removes the whole object rather than deactivating it.
            Destroy(gameObject);
        }
    }
