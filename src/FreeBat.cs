using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class FreeBat : MonoBehaviour {
        public delegate void FreeBatStartAction(SpriteRenderer spriteRenderer);

        public static event FreeBatStartAction OnFreeBatStart;

        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            // Only listeners subscribed before this Start receive the renderer.
            if (OnFreeBatStart == null) return;
            OnFreeBatStart(GetComponent<SpriteRenderer>());
        }
    }
