using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class FaceCamera : MonoBehaviour
    {
        // ReSharper disable once UnusedMember.Local
        private void Update()
        {
            // Clears world rotation every frame so the object stays upright whatever its parents
            // do.
            transform.SetPositionAndRotation(transform.position, Quaternion.identity);
        }
    }
