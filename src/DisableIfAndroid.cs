using UnityEngine;
// ReSharper disable once CheckNamespace
    public class DisableIfAndroid : MonoBehaviour
    {
        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
#if UNITY_ANDROID
            // Removes its object on wake in Android builds, wherever it sits in a scene.
            Destroy(gameObject);
#endif
        }
    }
