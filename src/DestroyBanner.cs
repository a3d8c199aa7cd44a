using UnityEngine;

// ReSharper disable once CheckNamespace

    // ReSharper disable once InconsistentNaming
    public class DestroyBanner : MonoBehaviour {

        // ReSharper disable once UnusedMember.Local
        private void Awake()
        {
            KillBanner();
        }

        // ReSharper disable once UnusedMember.Local
        private void Start()
        {
            KillBanner();
            // Retries over ten seconds so that a banner appearing after Start is still removed.
            // The calls are by method name, so renaming KillBanner breaks them without a compile
            // error.
            Invoke("KillBanner", 0.5F);
            Invoke("KillBanner", 1.5F);
            Invoke("KillBanner", 3F);
            Invoke("KillBanner", 5F);
            Invoke("KillBanner", 7F);
            Invoke("KillBanner", 10F);
        }

        private void KillBanner()
        {
            // Does nothing while the ironSource agent is absent.
            if (IronSource.Agent == null) return;
            IronSource.Agent.destroyBanner();
        }
    }
