using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class Fader : MonoBehaviour
    {
        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            var faderAnimator = GetComponent<Animator>();
            faderAnimator.SetTrigger("fade_out");
            // Destroyed 1.1 s after the trigger, so fade_out must finish within that time. The
            // call is by method name.
            Invoke("DestroySelf", 1.1f);
        }

        // ReSharper disable once UnusedMember.Local
        private void DestroySelf()
        {
            Destroy(gameObject);
        }

        // ReSharper disable once UnusedMember.Local
        private void Update()
        {

        }
    }
