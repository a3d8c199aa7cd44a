using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class DisableBeforeBuild : MonoBehaviour
    {

        // ReSharper disable once UnusedMember.Local

        private void Start()
        {
            // Logs an error every time an object carrying this component starts.
            Debug.LogError("DISABLE [" + gameObject.name + "] BEFORE BUILDING!");
        }
    }
