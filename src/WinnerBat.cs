/*
 * On Start, passes this object's SpriteRenderer to any OnWinnerBatStart listeners, and does
 * nothing when none are subscribed.
 */
using JetBrains.Annotations;
using UnityEngine;

// ReSharper disable once CheckNamespace

    public class WinnerBat : MonoBehaviour {
        public delegate void WinnerBatStartAction(SpriteRenderer spriteRenderer);

        public static event WinnerBatStartAction OnWinnerBatStart;

        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            // Start runs once, so a listener that subscribes after it never receives this
            // renderer.
            if (OnWinnerBatStart == null) return;
            OnWinnerBatStart(GetComponent<SpriteRenderer>());
        }
    }
