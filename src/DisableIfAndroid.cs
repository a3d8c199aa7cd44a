using UnityEngine;
// ReSharper disable once CheckNamespace
    public class DisableIfAndroid : MonoBehaviour
    {
        // ReSharper disable once UnusedMember.Local
        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            // Removes its object on wake, wherever it sits in a scene.
            Destroy(gameObject);
        }
    }
