using UnityEngine;
// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class DummyScript : MonoBehaviour {
        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            // Only logs at start. The empty Update below is still called every frame by Unity.
            Debug.Log("dummy");
        }

        // ReSharper disable once UnusedMember.Local
        private void Update()
        {
        }
    }
