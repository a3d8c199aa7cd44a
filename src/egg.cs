using UnityEngine;
using JetBrains.Annotations;
// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class Egg : MonoBehaviour
    {
        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            MoveInRandomVector();
        }

        private void MoveInRandomVector()
        {
            // This local hides Component.transform but refers to the same Transform.
            var transform = GetComponent<Transform>();
            // Shifts the start position by up to 2 units on each axis, e.g. (1.5, -0.3). The
            // Vector2 cast sets z to 0.
            var offset = new Vector2(Random.Range(-2f, 2f), Random.Range(-2f, 2f));
            transform.position = (Vector2) transform.position + offset;
        }
    }
