using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class Force60Fps : MonoBehaviour {
        private void Start()
        {
            // Applies from Start. QualitySettings.vSyncCount, when set, takes precedence.
            UnityEngine.Application.targetFrameRate = 60;
        }
    }
